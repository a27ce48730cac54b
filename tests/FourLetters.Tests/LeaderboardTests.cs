using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MelriLor.PCubed;
using MelriLor.Social;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FourLetters.Tests
{
	// The server's data file has other players: Ana 60, Bilal 42, Chloe 30, Dmitri 18, Emeka 11, Fiona 5; the user is 1007.
	public class LeaderboardTests
	{
		const string Leader = "TopPanel/Online/Leaderboard/Header/LeaderboardEntry_Leader/";

		// Spells the given number of words, quickly, then ends the game.
		static void Play(Game game, int words)
		{
			for (int i = 0; i < words; ++i)
			{
				game.Spell(game.Answer);
				game.Run("wait 0.5");
			}
			game.EndGame();
		}

		static string TopPanel()
		{
			return Game.Ui("Menu/MainMenu/TopPanel").GetComponent<Animator>().CurrentState;
		}

		// The tutorial game with words after PLAY, continued to the main menu (the title shows during the first game only).
		static Game ToMainMenu(string folder, int words)
		{
			Game.ServeConfig(folder, "PlayCountBeforeFacebookConnect", "1");
			Game game = new Game(folder);
			game.PlayTutorial();
			Play(game, words);
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 8");
			return game;
		}

		static Game Connected(string folder, int words)
		{
			Game game = ToMainMenu(folder, words);
			game.Run("call Menu/MainMenu OnButtonPress_ConnectToFacebook", "wait 1");
			return game;
		}

		static string User()
		{
			return "Player " + ProfileManager.Instance.GetUserID();
		}

		static Transform Row(string name)
		{
			Transform board = Game.Ui("Menu/MainMenu/TopPanel/Online/Leaderboard").transform;
			Transform content = board.Find("ScrollRect/Content");
			return Enumerable.Range(0, content.childCount).Select(content.GetChild).Append(board.Find("Header/LeaderboardEntry_Leader"))
				.Single(row => row.Find("Name").GetComponent<Text>().text == name);
		}

		[Fact]
		public void AfterTheTitleGamesTheMainMenuOffersTheFacebookConnection() => App.Run(folder =>
		{
			Game.ServeConfig(folder, "PlayCountBeforeFacebookConnect", "2"); // the title shows during the first two games
			Game game = new Game(folder);
			game.PlayTutorial();
			game.EndGame();
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 8");
			Assert.Equal("ui_mainMenu_topPanel_title", TopPanel());

			game.StartGame();
			game.EndGame();
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 8");
			Assert.Equal("ui_mainMenu_topPanel_connectUpsell", TopPanel());
		}, App.NewDataFolder());

		// 21 rivals ahead of the user's 2 points and one behind: the list ends one row below the user, about 20 rows long.
		[Fact]
		public void ConnectingShowsTheLeaderboardWithTheLeaderAndTheRowsAroundThePlayer() => App.Run(folder =>
		{
			string rivals = string.Join(", ", Enumerable.Range(1, 22).Select(i => "{ \"UserID\": " + (2000 + i) + ", \"Alias\": \"Rival " + i + "\", \"Score\": " + (i < 22 ? 100 - i : 1) + " }"));
			File.WriteAllText(Path.Combine(folder, "server.json"), Regex.Replace(File.ReadAllText(PCubedManager.DataFile), @"""Normal"": \[[^\]]*\]", "\"Normal\": [" + rivals + "]"));
			PCubedManager.DataFile = Path.Combine(folder, "server.json");
			Game game = ToMainMenu(folder, 1);
			Assert.Equal("ui_mainMenu_topPanel_connectUpsell", TopPanel());

			string[] menu = game.Run("call Menu/MainMenu OnButtonPress_ConnectToFacebook", "wait 1", "show Menu/MainMenu").Split('\n');

			Assert.Equal("ui_mainMenu_topPanel_leaderboard", TopPanel());
			Assert.Equal(new[] { Leader + "Rank: 1", Leader + "Name: Rival 1", Leader + "Score: 99" }, menu.Where(line => line.StartsWith(Leader)));
			IEnumerable<string> board = Enumerable.Range(1, 21).Select(rank => rank + " Rival " + rank + " " + (100 - rank)).Append("22 " + User() + " 2").Append("23 Rival 22 1");
			Assert.Equal(board.Skip(3),
				menu.Where(line => line.Contains("Content/LeaderboardEntry(Clone)/")).Select(line => line.Split(": ")[1])
					.Chunk(3).Select(row => string.Join(" ", row)));
			Assert.Equal(GameDefines.LeaderboardBGColourPlayer, Row(User()).GetComponent<Image>().color);
			Assert.Equal(GameDefines.LeaderboardBGColourNormal, Row("Rival 22").GetComponent<Image>().color);
			Assert.Equal(GameDefines.LeaderboardTextColourFirst, Row("Rival 1").Find("Name").GetComponent<Text>().color);
			Assert.True(Row("Rival 22").Find("Image").GetComponent<Image>().enabled);
		}, App.NewDataFolder());

		// A game of quick words (1: 2 points, 3: 9, 4: 14; five would complete an achievement, which the ticker tells
		// first) and its ticker's leaderboard news; then back to the main menu.
		static string TickerAfterGame(Game game, int words)
		{
			game.StartGame();
			Play(game, words);
			string ticker = game.Show("Menu/GameOver/Ticker/Leaderboard");
			game.Run("call Menu/GameOver OnButtonPress_Continue", "wait 8");
			return ticker.Replace("bubble/Text: ", "").Trim();
		}

		[Fact]
		public void BeatingAnotherPlayerPutsTheUserAheadAndTheTickerTellsWhoWasOvertaken() => App.Run(folder =>
		{
			Game game = Connected(folder, 1);

			Assert.Equal("You overtook Fiona!", TickerAfterGame(game, 3));
			Assert.Equal(5, LeaderboardManager.Instance.CurrentPlayerPosition);
		}, App.NewDataFolder());

		[Fact]
		public void TheTickerTellsThePointsToTheNextPlayerThenThePlacesGained() => App.Run(folder =>
		{
			Game game = Connected(folder, 0);

			Assert.Equal("3 points to beat Fiona", TickerAfterGame(game, 1));
			Assert.Equal("Up 2 places to place 5!", TickerAfterGame(game, 4));
		}, App.NewDataFolder());

		[Fact]
		public void InviteFriendsSendsAnAppRequestOnceConnected() => App.Run(folder =>
		{
			Game game = ToMainMenu(folder, 0);
			game.Run("call Menu/MainMenu OnButtonPress_InviteFriends");
			Assert.Empty(FacebookManager.Instance.AppRequests);

			game.Run("call Menu/MainMenu OnButtonPress_ConnectToFacebook", "wait 1", "call Menu/MainMenu OnButtonPress_InviteFriends");
			Assert.Equal("Come and play Four Letters with me!", FacebookManager.Instance.AppRequests.Single().Message);
		}, App.NewDataFolder());

		[Fact]
		public void TheFacebookShareSignsInAsksForThePublishPermissionAndPostsTheScreenshot() => App.Run(folder =>
		{
			Game game = ToMainMenu(folder, 0);
			game.StartGame();
			game.EndGame();
			game.Run("call Menu/GameOver SetMainFlowTrigger to_socialShare", "wait 1", "call Menu/SocialShare OnButtonPress_FacebookShare", "wait 1");

			Assert.True(FacebookManager.Instance.IsLoggedIn);
			Assert.Contains("publish_actions", FacebookManager.Instance.UserGrantedPermissions);
			Assert.Equal(new[] { "Can you find the word in Four Letters? - http://share.example/four" }, FacebookManager.Instance.Posts);
			Assert.False(Game.Ui("Menu/SocialShare").activeSelf);
		}, App.NewDataFolder());
	}
}
