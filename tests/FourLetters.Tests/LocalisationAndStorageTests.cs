using System.IO;
using System.Linq;
using Xunit;

namespace FourLetters.Tests
{
	public class LocalisationAndStorageTests
	{
		// A fresh start: the tutorial, one word of the timed game, then the game's end (which saves the profile).
		static void PlayOneGame(string data_folder)
		{
			Game game = new Game(data_folder);
			game.PlayTutorial();
			game.Spell(game.Answer);
			game.EndGame();
		}

		[Fact]
		public void TheNextStartReadsBackEveryValueTheFirstSaved()
		{
			string folder = App.NewDataFolder();
			string profile = Path.Combine(folder, "profile.json");
			App.Run(PlayOneGame, folder);
			string saved = File.ReadAllText(profile);

			// Every class writes back what it read at boot: a value lost or altered on the way changes the file.
			App.Run(data_folder =>
			{
				new Game(data_folder).Run("wait 2");
				Assert.Equal(1, OverallStatsTracker.Instance.StatGameCount);
				ProfileManager.Instance.SaveProfile();
			}, folder);

			Assert.Equal(saved, File.ReadAllText(profile));
		}

		[Fact]
		public void TheHintFormatsItsWordCountAndKeepsItAcrossALanguageChange() => App.Run(() =>
		{
			UnityEngine.Random.InitState(3);
			Game game = new Game();
			game.PlayTutorial();
			for (int i = 0; i < 30 && GameController.Instance.GetLastEntry().words.Count == 1; ++i)
			{
				game.Spell(game.Answer);
				game.Run("wait 1");
			}
			int count = GameController.Instance.GetLastEntry().words.Count;

			Assert.Contains("Hint/Text: " + count + " possible words", game.Show("Menu/Game"));
			game.Run("call UI OnButtonPress_NextLanguage", "wait 0.1");
			Assert.Contains("Hint/Text: " + count + " mots possibles", game.Show("Menu/Game"));
		});

		[Fact]
		public void LOCDebugNextAndPreviousLanguageSwitchTheTexts() => App.Run(() =>
		{
			Game game = new Game();
			game.Run("wait 2", "call Menu/Debug OnButtonClick_ToggleLOCDebug", "call UI OnButtonPress_NextLanguage", "wait 0.1");

			Assert.Contains("CurrentLanguage: french", game.Show("Menu/LOCDebug"));
			Assert.Contains("Hint/Text: 1 mot possible", game.Show("Menu/Game"));

			game.Run("call UI OnButtonPress_PreviousLanguage", "wait 0.1");
			Assert.Contains("CurrentLanguage: english", game.Show("Menu/LOCDebug"));
			Assert.Contains("Hint/Text: 1 possible word", game.Show("Menu/Game"));
		});

		[Fact]
		public void GameEndReachesUnityAnalyticsWithTheGamesFigures() => App.Run(() =>
		{
			PlayOneGame(null);

			var attributes = UnityEngine.Analytics.Analytics.SentEvents.Single(sent => sent.Key == "Game End").Value;
			Assert.Equal("1", attributes["gm:word_count"]);
			Assert.Equal(GameController.Instance.GetScore().ToString(), attributes["gm:score"]);
			Assert.Equal(GameController.Instance.GetLastEntry().letters, attributes["gm:final_entry"]);
			Assert.Equal("1", attributes["ov:game_count"]);
		});
	}
}
