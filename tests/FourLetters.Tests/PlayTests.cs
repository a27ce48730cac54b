using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FourLetters.Tests
{
	// The game and its screens, played through the scene as the player builds it.
	public class PlayTests
	{
		// A fresh start shows the tutorial's letters; spelling PLAY completes it, play goes on, and the next start
		// opens the main menu.
		[Fact]
		public void TutorialIsPlayedAndSavedSoTheNextStartOpensTheMainMenu()
		{
			string folder = App.NewDataFolder();
			App.Run(data =>
			{
				Game game = new Game(data);
				string screen = game.Run("wait 2", "show Menu/Game");
				Assert.Contains("CrossLetters/Letter0/Idle/Text: P\n", screen);
				Assert.Contains("CrossLetters/Letter1/Idle/Text: L\n", screen);
				Assert.Contains("CrossLetters/Letter2/Idle/Text: Y\n", screen);
				Assert.Contains("CrossLetters/Letter3/Idle/Text: A\n", screen);
				Assert.Contains("Hint/Text: 1 possible word\n", screen);
				game.Spell("PLAY");
				game.Run("wait 3");
				Assert.True(Game.Ui("Menu/Game/CrossLetters/Timer/Timer").GetComponent<Image>().fillAmount < 1f);
			}, folder);
			App.Run(data =>
			{
				string menu = new Game(data).Run("wait 3", "show Menu");
				Assert.Contains("MainMenu/TopPanel/HighScore/Value: 0", menu);
				Assert.DoesNotContain("Game/", menu);
			}, folder);
		}

		// A slow word scores 1 and refills the timer; quick words add the combo; a wrong word breaks it.
		[Fact]
		public void CorrectWordScoresAndRefillsTheTimerWrongWordBreaksTheComboSpeedBonusMultiplies() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();
			game.Run("wait 10");
			Image timer = Game.Ui("Menu/Game/CrossLetters/Timer/Timer").GetComponent<Image>();
			float drained = timer.fillAmount;
			game.Spell(game.Answer);
			game.Run("wait 1");
			Assert.True(timer.fillAmount > drained + 0.05f);
			Assert.Equal(1, GameController.Instance.GetScore());

			game.Spell(game.Answer);
			game.Spell(game.Answer);
			string screen = game.Show("Menu/Game");
			Assert.Contains("Score/Value: 6", screen);
			Assert.Contains("Word/Bonus/Multiplier: +2", screen);
			Assert.Contains("Word/Bonus/Text: Speed bonus x2!", screen);

			game.Spell(Misspelling(game.Answer));
			Assert.Equal(6, GameController.Instance.GetScore());
			game.Spell(game.Answer);
			Assert.Contains("Word/Bonus/Text: Speed bonus!", game.Show("Menu/Game"));
			Assert.Equal(8, GameController.Instance.GetScore());
		});

		// A held touch dragged from a cross letter across others selects each letter it crosses.
		[Fact]
		public void ADragWithAHeldTouchSelectsTheLettersItCrosses() => App.Run(() =>
		{
			Game game = new Game();
			game.Run("wait 2", "touch 360 800", "call Menu/Game OnButtonDrag_CrossLetter 0", "wait 0.1", "touch 200 640", "wait 0.1", "touch 360 480", "wait 0.1", "release", "wait 0.1");

			Assert.Equal("Letter0/Filled/Text: P\nLetter1/Filled/Text: L\nLetter2/Filled/Text: A\n", game.Show("Menu/Game/Word"));
		});

		// Quitting asks to confirm, then returns to the main menu without counting the game.
		[Fact]
		public void QuitAsksToConfirmAndReturnsToTheMainMenu() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();

			game.Run("call Menu/Game OnButtonPress_Quit");
			Assert.True(Game.Ui("Menu/Game/Score/QuitButton").GetComponent<Animator>().IsTriggerSet("show_confirm"));

			Assert.Contains("MainMenu/TopPanel/HighScore/Value: 0", game.Run("call Menu/Game OnButtonPress_QuitConfirm", "wait 3", "show Menu"));
			Assert.Equal(0, OverallStatsTracker.Instance.StatGameCount);
		});

		// The timer runs out (the debug Return key doesn't end a release build's game); the game is finalised and the
		// game over screen shows the score and the last letters' word.
		[Fact]
		public void TimerRunningOutEndsTheGameAndGameOverShowsTheScoreAndExampleWord() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();
			game.Spell(game.Answer);
			string example = GameController.Instance.GetLastEntry().GetLeastObscureWordNonEdgy().letters;
			game.Run("key Return", "wait 1");
			Assert.DoesNotContain(UnityEngine.Analytics.Analytics.SentEvents, e => e.Key == "Game End");

			string screen = game.Run("wait 40", "show Menu/GameOver");

			Assert.Contains("Score/ScoreMask/Value: 2", screen);
			for (int i = 0; i < 4; ++i)
			{
				Assert.Contains("ExampleWord/Letter" + i + "/Text: " + example[i], screen);
			}
			Assert.Equal(2, OverallStatsTracker.Instance.StatHighScore);
			Assert.Contains(UnityEngine.Analytics.Analytics.SentEvents, e => e.Key == "Game End");
		});

		// The word spelled is listed under all, collected and its letter; the pages turn.
		[Fact]
		public void DictionaryListsAWordSpelledInTheGameWithItsFiltersAndPages() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();
			string word = game.Answer;
			game.Spell(word);
			game.EndGame();
			string all = ContinueTo(game, "dictionary");

			SortedSet<string> spelled = new SortedSet<string> { "PLAY", word };
			Assert.Contains("Header/completed_amount: " + spelled.Count + "/", all);
			Assert.Contains("Footer/PageInfo: 1/", all);
			Assert.Contains("PageInfo: 2/", game.Run("call Menu/Dictionary OnButton_NextPage", "show Menu/Dictionary/Footer"));
			Assert.Equal(spelled, Listed(game.Run("call Menu/Dictionary OnButton_ApplyCollectedFilter", "show Menu/Dictionary")));
			string second = game.Run("call Menu/Dictionary/ScrollRect/Content/DictionaryWordItem(Clone)[2] OnClick", "wait 1", "show Menu/DefinitionPopup");
			Assert.Contains("Panel/Word: " + spelled.Max, second);
			game.Run("key Escape", "wait 1");
			List<string> letter = Listed(game.Run("call Menu/Dictionary OnButton_ApplyLetterFilter " + word[0], "show Menu/Dictionary"));
			Assert.Contains(word, letter);
			Assert.All(letter, listed => Assert.Equal(word[0], listed[0]));
		});

		// Viewing a collected word's definition highlights it in the example and clears its new badge, for good.
		[Fact]
		public void DefinitionPopupHighlightsTheWordAndClearsItsNewBadgeForGood()
		{
			string folder = App.NewDataFolder();
			App.Run(data =>
			{
				Game game = new Game(data);
				game.PlayTutorial();
				game.EndGame();
				ContinueTo(game, "dictionary");
				game.Run("call Menu/Dictionary OnButton_ApplyNewFilter");
				GameObject badge = Game.Ui("Menu/Dictionary/ScrollRect/Content/DictionaryWordItem(Clone)/WordOn/NewBadge");
				Assert.True(badge.activeSelf);

				string popup = game.Run("call Menu/Dictionary/ScrollRect/Content/DictionaryWordItem(Clone) OnClick", "wait 1", "show Menu/DefinitionPopup");

				Assert.Contains("Panel/Word: PLAY", popup);
				Assert.Matches("Panel/Example: .*<color=black>play</color>", popup);
				Assert.False(badge.activeSelf);
			}, folder);
			App.Run(data =>
			{
				Game game = new Game(data);
				game.Run("wait 3", "call Menu/MainMenu SetMainFlowTrigger to_dictionary", "wait 3", "call Menu/Dictionary OnButton_ApplyNewFilter");
				Assert.Empty(Listed(game.Show("Menu/Dictionary")));
				Assert.Single(Listed(game.Run("call Menu/Dictionary OnButton_ApplyCollectedFilter", "show Menu/Dictionary")));
			}, folder);
		}

		// A speed bonus of x5 completes Speed Demon; it shows complete under the normal filter, not the secret
		// one, and leaving the screen clears its new flag.
		[Fact]
		public void AchievementCompletesAfterAGameAndShowsUnderItsFilter() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();
			for (int i = 0; i < 5; ++i)
			{
				game.Spell(game.Answer);
				game.Run("wait 0.5");
			}
			game.EndGame();
			string normal = ContinueTo(game, "achievements");

			Assert.Matches("Title: Speed Demon\r?\n.*Body: You reached a speed bonus of x5!", normal);
			Assert.DoesNotContain("Speed Demon", game.Run("call Menu/Achievements OnButtonPress_FilterSecret", "show Menu/Achievements"));
			AchievementState state = AchievementsManager.Instance.GetAchievementState("speed_bonus");
			Assert.True(state.IsNewlyComplete());
			Assert.Contains(new KeyValuePair<string, double>(state.achievement_data.gpg_id, 100.0), Social.ReportedProgress);
			game.Run("key Escape", "wait 1");
			Assert.False(state.IsNewlyComplete());
			Assert.True(state.IsComplete());
		});

		// The music's third channel comes in after 20 words, and the music fades to its base channel at game over;
		// the background turns blue for the disable-adverts upsell and red again on the main menu.
		[Fact]
		public void MusicIntensityRisesWithTheWordCountAndFadesAtGameOverAndTheBackgroundFollowsTheScreens() => App.Run(folder =>
		{
			Game.ServeConfig(folder, "PlayTimeBeforeDisableAdsUpsell", "1");
			Game game = new Game(folder);
			game.PlayTutorial();
			AudioSource[] music = GameObject.Find("AudioController").GetComponents<AudioSource>().Take(4).ToArray();
			for (int i = 0; i < 20; ++i)
			{
				game.Spell(game.Answer);
			}
			game.Run("wait 5");
			Assert.Equal(new[] { 1f, 1f, 0f, 0f }, music.Select(source => source.volume));

			game.Spell(game.Answer);
			game.Run("wait 5");
			Assert.Equal(new[] { 1f, 1f, 1f, 0f }, music.Select(source => source.volume));

			game.EndGame();
			Assert.Equal(new[] { 1f, 0f, 0f, 0f }, music.Select(source => source.volume));

			Image background = Game.Ui("Background").GetComponent<Image>();
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 3");
			Assert.True(Game.Ui("Menu/DisableAdvertsUpsell").activeSelf);
			Assert.Equal(BackgroundScript.bg_colour_blue, background.color);
			game.Run("key Escape", "wait 3");
			Assert.Equal(BackgroundScript.bg_colour_red, background.color);
		}, App.NewDataFolder());

		// From the game over screen: Continue to the main menu, open a menu screen ("dictionary", "achievements") and show it.
		static string ContinueTo(Game game, string screen)
		{
			string path = "Menu/" + char.ToUpper(screen[0]) + screen.Substring(1);
			return game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 6", "call Menu/MainMenu SetMainFlowTrigger to_" + screen, "wait 3", "show " + path);
		}

		// The words the dictionary screen lists readable (the collected ones).
		static List<string> Listed(string screen)
		{
			return Regex.Matches(screen, @"WordOn/Text: (\w+)").Select(match => match.Groups[1].Value).ToList();
		}

		// An arrangement of the letters that is none of the entry's words.
		static string Misspelling(string answer)
		{
			List<string> words = GameController.Instance.GetLastEntry().words.Select(word => word.letters).ToList();
			for (int i = 0; i < 4; ++i)
			{
				char[] letters = answer.ToCharArray();
				(letters[i % 4], letters[(i + 1) % 4]) = (letters[(i + 1) % 4], letters[i % 4]);
				if (!words.Contains(new string(letters)))
				{
					return new string(letters);
				}
			}
			throw new System.InvalidOperationException("every swap spells a word: " + answer);
		}
	}
}
