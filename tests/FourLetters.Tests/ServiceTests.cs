using System.Linq;
using MelriLor.Advertising;
using MelriLor.Store;
using UnityEngine;
using Xunit;

namespace FourLetters.Tests
{
	public class ServiceTests
	{
		const string DisableAds = "com.melrilor.fl.disableads";

		// A fresh start's tutorial game, ended and continued to the main menu.
		static Game ToMainMenu()
		{
			Game game = new Game();
			game.PlayTutorial();
			game.EndGame();
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 6");
			return game;
		}

		[Fact]
		public void ANewHighScoreIsInTheLeaderboardReadBack() => App.Run(() =>
		{
			Game game = ToMainMenu();
			game.Run("call Menu/MainMenu OnButtonPress_ConnectToFacebook", "wait 1");
			game.StartGame();
			game.Spell(game.Answer);
			game.Run("wait 1");
			game.EndGame();

			long user_id = ProfileManager.Instance.GetUserID();
			var scores = LeaderboardManager.Instance.GetLeaderboardResult(GameDefines.ELeaderboard.Normal).Scores;
			Assert.True(GameController.Instance.GetScore() > 0);
			Assert.Equal(GameController.Instance.GetScore(), scores.Single(score => score.UserID == user_id).Score);
		});

		[Fact]
		public void RemoveAdvertsFailsUnpaidAndDisablesTheAdvertsOncePaid() => App.Run(() =>
		{
			Game game = ToMainMenu();
			string[] buy = { "call Menu/MainMenu SetMainFlowTrigger to_disableAdvertsPopup", "wait 1", "call Menu/DisableAdvertsPopup OnDisableAdverts", "wait 1" };

			game.Run(buy);
			Assert.False(ProfileManager.Instance.GetAdvertsDisabled());
			Assert.False(Store.Instance.HasPurchasedDisableAds());
			Assert.True(Advertising.Banners.Last().IsShown);
			Assert.True(Game.Ui("Menu/MainMenu/MenuStrip/Holder/RemoveAdvertsButton").activeSelf);
			Assert.False(Game.Ui("Menu/DisableAdvertsPopup").activeSelf);

			GoogleIAB.SetTestPurchasesPay(true);
			game.Run(buy);
			Assert.True(ProfileManager.Instance.GetAdvertsDisabled());
			Assert.True(Store.Instance.HasPurchasedDisableAds());
			Assert.True(Advertising.Banners.Last().IsDestroyed);
			Assert.False(Game.Ui("Menu/MainMenu/MenuStrip/Holder/RemoveAdvertsButton").activeSelf);
			Assert.Equal(new[] { DisableAds }, UnityEngine.Analytics.Analytics.Transactions);
			Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, sent => sent.Key == "Purchase");
		});

		[Fact]
		public void AfterEnoughPlayTheInterstitialAdvertFollowsAGameFinishesAndTheFlowGoesOn() => App.Run(() =>
		{
			Game game = ToMainMenu();
			OverallStatsTracker.Instance.StatPlayTime = 120.0f; // the play time between interstitials (the upsells come later)
			game.StartGame();
			game.EndGame();
			bool finished = false;
			AdManager.Instance.EventInterstitialAdvertFinished += () => finished = true;

			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 1");
			Assert.False(finished);
			Assert.Equal(0f, AudioListener.volume);

			game.Run("wait 5");
			Assert.True(finished);
			Assert.Equal(1f, AudioListener.volume);
			Assert.Contains("HighScore", game.Show("Menu/MainMenu"));
			Assert.False(ProfileManager.Instance.ShouldShowInterstitialAdvert());
		});

		[Fact]
		public void SpellingACampaignWordShowsTheResultsBannerAtGameOver() => App.Run(() =>
		{
			UnityEngine.Random.InitState(1);
			Game game = ToMainMenu(); // entering the main menu starts the campaign that the server's remote config serves
			var campaign = GameObject.Find("BrandCampaignManager").GetComponent<BrandCampaignManager>().CampaignData;
			game.StartGame();
			for (int i = 0; i < 60 && !campaign.campaign_words.Contains(game.Answer); ++i)
			{
				game.Spell(game.Answer);
				game.Run("wait 1");
			}
			game.Spell(game.Answer);
			game.EndGame();

			Assert.Contains("CongratulationsPlusLink/SubText: You spelled 1 Sunrise words", game.Show("Menu/GameOver"));
		});

		[Fact]
		public void AFinishedTransactionMakesTheProductPurchasableAgain() => App.Run(() =>
		{
			Game game = new Game();
			game.Run("wait 2");
			GoogleIAB.SetTestPurchasesPay(true);
			int bought = 0;
			int failed = 0;
			Store.Instance.DisableAdsPurchasedEvent += () => ++bought;
			Store.Instance.DisableAdsPurchaseFailedEvent += () => ++failed;

			Store.Instance.PurchaseDisableAds();
			Store.Instance.PurchaseDisableAds();
			game.Run("wait 0.1");
			Assert.Equal((1, 1), (bought, failed));

			new StoreTransactionManager().FinishTransaction(new Transaction(DisableAds));
			Store.Instance.RestorePurchases();
			game.Run("wait 0.1");
			Assert.False(Store.Instance.HasPurchasedDisableAds());

			Store.Instance.PurchaseDisableAds();
			game.Run("wait 0.1");
			Assert.Equal(2, bought);
			Assert.True(Store.Instance.HasPurchasedDisableAds());
		});
	}
}
