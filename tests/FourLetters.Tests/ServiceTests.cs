using System.Collections.Generic;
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
		public void RemoveAdvertsFailsUnpaidDisablesTheAdvertsOncePaidAndARestoreGivesThemBackAfterAReset() => App.Run(() =>
		{
			Game game = ToMainMenu();
			string[] buy = { "call Menu/MainMenu SetMainFlowTrigger to_disableAdvertsPopup", "wait 1", "call Menu/DisableAdvertsPopup OnDisableAdverts", "wait 1" };

			game.Refused("call ProfileManager SetAdvertsDisabled true");
			game.Refused("call Menu/MainMenu OnDisableAdsPurchased");
			game.Run(buy);
			Assert.False(ProfileManager.Instance.GetAdvertsDisabled());
			Assert.True(Advertising.Banners.Last().IsShown);
			Assert.True(Game.Ui("Menu/MainMenu/MenuStrip/Holder/RemoveAdvertsButton").activeSelf);
			Assert.False(Game.Ui("Menu/DisableAdvertsPopup").activeSelf);

			GoogleIAB.SetTestPurchasesPay(true);
			game.Run(buy);
			Assert.True(ProfileManager.Instance.GetAdvertsDisabled());
			Assert.True(Advertising.Banners.Last().IsDestroyed);
			Assert.False(Game.Ui("Menu/MainMenu/MenuStrip/Holder/RemoveAdvertsButton").activeSelf);
			Assert.Equal(new[] { DisableAds }, UnityEngine.Analytics.Analytics.Transactions);
			Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, sent => sent.Key == "Purchase");

			game.Run("call Menu/MainMenu SetMainFlowTrigger to_debug", "wait 1", "call Menu/Debug OnButtonClick_ResetProfile", "key Escape", "wait 1");
			Assert.False(ProfileManager.Instance.GetAdvertsDisabled());
			game.Run("call Menu/MainMenu SetMainFlowTrigger to_settings", "wait 1", "call Menu/Settings OnButtonClick_RestorePurchases", "wait 0.1", "key Escape", "wait 1");
			Assert.True(ProfileManager.Instance.GetAdvertsDisabled());
			Assert.False(Game.Ui("Menu/MainMenu/MenuStrip/Holder/RemoveAdvertsButton").activeSelf);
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

		// The campaign popup comes after the first campaign game, then after 5 games (3 x 1.5); the banner speaks
		// the language in use, and its results music stops on the main menu.
		[Fact]
		public void TheCampaignPopupComesEveryFewGamesAndTheResultsBannerShowsTheWordsSpelled() => App.Run(() =>
		{
			UnityEngine.Random.InitState(1);
			Game game = ToMainMenu(); // entering the main menu starts the campaign that the server's remote config serves
			BrandCampaignManager manager = GameObject.Find("BrandCampaignManager").GetComponent<BrandCampaignManager>();
			GameObject popup = manager.campaign_upsell.gameObject;
			List<int> popup_games = new List<int>();
			for (int i = 1; i <= 6; ++i)
			{
				game.StartGame();
				game.EndGame();
				game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 6");
				if (popup.activeSelf)
				{
					popup_games.Add(i);
					game.Run("call CampaignUpsell SetActive false"); // its close button
				}
			}
			Assert.Equal(new[] { 1, 6 }, popup_games);

			game.Run("call UI OnButtonPress_NextLanguage");
			game.StartGame();
			for (int i = 0; i < 60 && !manager.CampaignData.campaign_words.Contains(game.Answer); ++i)
			{
				game.Spell(game.Answer);
				game.Run("wait 1");
			}
			game.Spell(game.Answer);
			game.EndGame();

			Assert.Contains("CongratulationsPlusLink/SubText: Vous avez écrit 1 mots Sunrise", game.Show("Menu/GameOver"));
			game.Run("call BrandCampaignManager OnBrandURLPressed"); // the results banner's link
			Assert.Equal(new[] { manager.CampaignData.results_banner_url }, Application.OpenedURLs);
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 6");
			Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, sent => sent.Value.TryGetValue("Impression Type", out object type) && (string)type == "Brand Results Music");
		});

		// Billing pays (the test's own call); a consumable product's transaction is finished after its purchase,
		// so it can be bought again.
		[Fact]
		public void AConsumableProductIsFinishedAfterItsPurchaseAndCanBeBoughtAgain() => App.Run(() =>
		{
			Game game = ToMainMenu();
			GoogleIAB.SetTestPurchasesPay(true);
			StoreManager.GetProduct(DisableAds).ReadFrom(new Dictionary<string, object> { { "is_consumable", true } });
			int bought = 0;
			Store.Instance.DisableAdsPurchasedEvent += () => ++bought;
			string[] buy = { "call Menu/MainMenu SetMainFlowTrigger to_disableAdvertsPopup", "wait 1", "call Menu/DisableAdvertsPopup OnDisableAdverts", "wait 1" };

			game.Run(buy);
			game.Run("call Menu/MainMenu SetMainFlowTrigger to_debug", "wait 1", "call Menu/Debug OnButtonClick_ResetProfile", "key Escape", "wait 1");
			game.Run(buy);

			Assert.Equal(2, bought);
			Assert.True(ProfileManager.Instance.GetAdvertsDisabled());
		});
	}
}
