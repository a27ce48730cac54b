using System;
using System.IO;
using System.Linq;
using MelriLor.PCubed;
using UnityEngine;
using Xunit;

namespace FourLetters.Tests
{
	public class MenuTests
	{
		// A fresh start's tutorial game, with the words given spelled after PLAY, ended and continued to the main menu.
		static Game ToMainMenu(int words = 0, string data_folder = null)
		{
			Game game = new Game(data_folder);
			game.PlayTutorial();
			EndAfter(game, words);
			game.Run("wait 7");
			return game;
		}

		// Spells the words quickly (1 word scores 2 points, 2 words 5), ends the game and continues.
		static void EndAfter(Game game, int words)
		{
			for (int i = 0; i < words; ++i)
			{
				game.Spell(game.Answer);
				game.Run("wait 0.5");
			}
			game.EndGame();
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 1");
		}

		static void PlayAGame(Game game, int words)
		{
			game.StartGame();
			EndAfter(game, words);
		}

		static string Open(Game game, string screen)
		{
			return game.Run("call Menu/MainMenu SetMainFlowTrigger to_" + screen.Substring(0, 1).ToLower() + screen.Substring(1), "wait 1", "show Menu/" + screen);
		}

		static string Stat(string label, object value)
		{
			return "SimpleStat(Clone)/Label: " + label + "\nScrollRect/Content/SimpleStat(Clone)/Value: " + value + "\n";
		}

		[Fact]
		public void StatisticsShowTheLastGameAndTheOverallFigures() => App.Run(() =>
		{
			Game game = ToMainMenu(2);
			string[] words = GameStatsTracker.Instance.GetWordsSolvedList().Select(timing => timing.word).ToArray();

			Open(game, "Statistics");
			string last_game = game.Run("call Menu/Statistics OnButtonPress_FilterLastGame", "show Menu/Statistics");
			string overall = game.Run("call Menu/Statistics OnButtonPress_FilterOverall", "show Menu/Statistics");

			Assert.Contains(Stat("Score", GameController.Instance.GetScore()), last_game);
			Assert.Contains(Stat("Words made", 3), last_game);
			Assert.Contains("ValueLine0/Value0: PLAY\n", last_game);
			Assert.Contains("ValueLine0/Value2: " + words[2] + "\n", last_game);
			Assert.Contains(Stat("Games played", 1), overall);
			Assert.Contains(Stat("Total words made", 3), overall);
		});

		[Fact]
		public void TheBestGameIsKeptByScoreAndBothRecordsSurviveARestart()
		{
			string folder = App.NewDataFolder();
			App.Run(data => PlayAGame(ToMainMenu(2, data), 1), folder);
			App.Run(data =>
			{
				Game game = new Game(data);
				game.Run("wait 3");
				Open(game, "Statistics");
				string last_game = game.Run("call Menu/Statistics OnButtonPress_FilterLastGame", "show Menu/Statistics");
				string best_game = game.Run("call Menu/Statistics OnButtonPress_FilterBestGame", "show Menu/Statistics");

				Assert.Contains(Stat("Score", 2), last_game);
				Assert.Contains(Stat("Score", 5), best_game);
				Assert.Contains(Stat("Words made", 3), best_game);
			}, folder);
		}

		[Fact]
		public void TheWatchFilterAppearsOnceADebugWatchGameIsProcessedAndStays()
		{
			string folder = App.NewDataFolder();
			App.Run(data =>
			{
				Game game = ToMainMenu(0, data);
				Open(game, "Statistics");
				Assert.False(Game.Ui("Menu/Statistics/Header/ButtonHolder/WatchButton").activeSelf);

				game.Run("call Menu/Statistics SetMainFlowTrigger common_back", "wait 1");
				Open(game, "Debug");
				game.Run("call Menu/Debug OnButtonClick_AddWatchGame", "call Menu/Debug OnButtonClick_ProcessWatchGames", "call Menu/Debug SetMainFlowTrigger common_back", "wait 1");
				Open(game, "Statistics");
				Assert.True(Game.Ui("Menu/Statistics/Header/ButtonHolder/WatchButton").activeSelf);
				Assert.Contains(Stat("Games played", 1), game.Run("call Menu/Statistics OnButtonPress_FilterWatch", "show Menu/Statistics"));
				Assert.Contains(Stat("Games played", 1), game.Run("call Menu/Statistics OnButtonPress_FilterOverall", "show Menu/Statistics"));
			}, folder);
			App.Run(data =>
			{
				Game game = new Game(data);
				game.Run("wait 3");
				Open(game, "Statistics");
				Assert.True(Game.Ui("Menu/Statistics/Header/ButtonHolder/WatchButton").activeSelf);
			}, folder);
		}

		[Fact]
		public void SettingsSfxToggleIsSavedAndSilencesTheSoundEffectsAndOfflineDimsTheNetworkButtons()
		{
			string folder = App.NewDataFolder();
			App.Run(data =>
			{
				Game game = ToMainMenu(0, data);
				Assert.True(MenuClickPlays(game));
				Open(game, "Settings");
				game.Run("call Menu/Settings OnButtonClick_ToggleSFXEnabled");
				Assert.False(MenuClickPlays(game));
				Assert.Equal(new[] { 1f, 1f, 1f }, NetworkButtonsAlpha(game, "online"));
				Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, NetworkButtonsAlpha(game, "offline"));
			}, folder);
			App.Run(data =>
			{
				Game game = new Game(data);
				game.Run("wait 3");
				Assert.False(MenuClickPlays(game));
			}, folder);
		}

		// The network changes while the settings are open: the alpha of the buttons that need it.
		static float[] NetworkButtonsAlpha(Game game, string network)
		{
			game.Run("network " + network, "wait 0.1");
			return new[] { "MoreGamesButton", "RestorePurchasesButton", "DisableAdvertsButton" }
				.Select(button => Game.Ui("Menu/Settings/ScrollRect/Content/" + button + "/Text").GetComponent<UnityEngine.UI.Text>().color.a).ToArray();
		}

		static bool MenuClickPlays(Game game)
		{
			game.Run("call Menu/MainMenu PlayAudio_MenuClick");
			AudioController audio = AudioController.Instance;
			return audio.gameObject.GetComponents<AudioSource>().Any(source => source.clip == audio.menu_button_click_clip && source.isPlaying);
		}

		[Fact]
		public void CreditsShowTheFileRowsAndTheVersion() => App.Run(() =>
		{
			Game game = ToMainMenu();
			string[] expected = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "credits.txt")).Skip(1)
				.Select(line => line.Split('\t'))
				.Where(row => row[1] == "Header" || row[1] == "Entry" || row[1] == "Copyright")
				.Select(row => (row[1] == "Header" ? "CreditsTitle" : "Credits" + row[1]) + "(Clone)/Text: " + row[0])
				.Append("CreditsEntry(Clone)/Text: v" + Application.version).ToArray();

			string[] shown = Open(game, "Credits").Split('\n');

			Assert.Equal(expected, shown.Where(line => line.StartsWith("ScrollRect/Content/")).Select(line => line.Substring(19)));
			Assert.Contains("Footer/Text: User ID: " + ProfileManager.Instance.GetUserID(), shown);
		});

		[Fact]
		public void DebugCollectAllMarksEveryWordCollectedAndRechecksTheAchievements() => App.Run(() =>
		{
			Game game = ToMainMenu();
			Open(game, "Debug");
			game.Run("call Menu/Debug OnButtonClick_CollectAllWords");

			int collected, uncollected;
			DictionaryManager.Instance.GetOverallStats(out collected, out uncollected);
			Assert.Equal(0, uncollected);
			Assert.True(AchievementsManager.Instance.GetAchievementState("dictionary_2").IsComplete());
			Assert.True(AchievementsManager.Instance.GetAchievementState("word_stop").IsComplete());
			Assert.True(AchievementsManager.Instance.GetAchievementState("initial_letters").IsComplete());
		});

		[Fact]
		public void SocialShareWritesAPngAndHandsTheAndroidShareTheMessageAndTheFile() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();
			game.EndGame();
			game.Run("call Menu/GameOver SetMainFlowTrigger to_socialShare", "wait 1", "call Menu/SocialShare OnButtonPress_Share", "wait 0.2");

			AndroidJavaObject intent = AndroidJavaObject.StartedActivities.Single();
			Assert.Equal("android.intent.action.SEND", intent.Action);
			Assert.Equal("image/png", intent.Type);
			Assert.Equal("Can you find the word? #FourLetters http://share.example/four", intent.Extras["android.intent.extra.TEXT"]);
			Assert.Single(Directory.GetFiles(Application.temporaryCachePath, "*.png"));
			Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, sent => sent.Key == "Social Share");
		});

		[Fact]
		public void AfterEnoughPlayTimeTheRateGameUpsellFollowsAGameAndItsLaterHoldsItBack() => App.Run(folder =>
		{
			Game.ServeConfig(folder, "PlayTimeBeforeRateGameUpsell", "1");
			Game game = new Game(folder);
			game.PlayTutorial();
			game.Run("network offline");
			EndAfter(game, 0);
			Assert.False(Game.Ui("Menu/RateGameUpsell").activeSelf);

			game.Run("network online", "wait 6");
			PlayAGame(game, 0);
			Assert.True(Game.Ui("Menu/RateGameUpsell").activeSelf);
			game.Run("call Menu/RateGameUpsell SetMainFlowTrigger common_back", "wait 1");
			PlayAGame(game, 0);
			Assert.False(Game.Ui("Menu/RateGameUpsell").activeSelf);
		}, App.NewDataFolder());

		// Rating is kept at quit (storage is written then, with no flush of its own): the next start shows no upsell.
		[Fact]
		public void RatingTheGameOpensTheStoreAndEndsTheUpsellsForTheNextStartToo()
		{
			string folder = App.NewDataFolder();
			App.Run(data =>
			{
				Game.ServeConfig(data, "PlayTimeBeforeRateGameUpsell", "1", "PlayTimeBetweenRateGameUpsells", "1");
				Game game = new Game(data);
				game.PlayTutorial();
				EndAfter(game, 0);
				game.Run("call Menu/RateGameUpsell OnButtonPress_RateGame");
				Assert.Equal(new[] { GameDefines.RateGameLink }, Application.OpenedURLs);
				game.Run("call Menu/RateGameUpsell SetMainFlowTrigger common_back", "wait 1", "quit");
			}, folder);
			App.Run(data =>
			{
				Game.ServeConfig(data, "PlayTimeBeforeRateGameUpsell", "1", "PlayTimeBetweenRateGameUpsells", "1");
				Game game = new Game(data);
				game.Run("wait 3");
				PlayAGame(game, 0);
				Assert.False(Game.Ui("Menu/RateGameUpsell").activeSelf);
			}, folder);
		}
	}
}
