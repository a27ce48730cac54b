using System;
using System.Collections.Generic;
using System.Linq;
using MelriLor.Core.Storage;
using Xunit;

namespace FourLetters.Tests
{
	// The rules that play rests on: pool selection, tier unlocking, the rolling average and days in a row.
	public class PlayRuleTests
	{
		// GameController.SelectNewEntry's pools [min, max] per stage (words below DifficultyWordBounds1, 2, 3, 4, beyond),
		// plain, on a forced easy word (every 6th from 0) and on a forced hard word (every 6th from 4).
		static readonly int[][] plain_pools = { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 0, 2 }, new[] { 0, 3 }, new[] { 0, 4 } };
		static readonly int[][] easy_pools = { new[] { 0, 0 }, new[] { 0, 0 }, new[] { 0, 1 }, new[] { 0, 2 }, new[] { 0, 2 } };
		static readonly int[][] hard_pools = { new[] { 0, 0 }, new[] { 1, 1 }, new[] { 1, 2 }, new[] { 2, 3 }, new[] { 2, 4 } };

		[Fact]
		public void EachEntryComesOnceFromThePoolsItsWordCountAllowsWithinTheRemoteConfigBounds() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();
			RemoteConfigSettings config = RemoteConfigSettings.Instance;
			int[] bounds = { config.DifficultyWordBounds1, config.DifficultyWordBounds2, config.DifficultyWordBounds3, config.DifficultyWordBounds4 };
			HashSet<string> picked = new HashSet<string>();
			for (int words = 0; words < bounds[3] + 6; ++words)
			{
				DictionaryManager.DictionaryEntry entry = GameController.Instance.GetLastEntry();
				int stage = bounds.Count(bound => words >= bound);
				int[] pools = (words % 6 == 0 ? easy_pools : words % 6 == 4 ? hard_pools : plain_pools)[stage];
				Assert.InRange(entry.difficulty, pools[0], pools[1]);
				Assert.True(picked.Add(entry.letters), entry.letters + " picked twice in one game");
				game.Spell(game.Answer);
			}
		});

		[Fact]
		public void TiersUnlockOnlyOnceTheirPrerequisiteIsCompleteAndOneGameCanClimbThemAll() => App.Run(() =>
		{
			Game game = new Game();
			game.PlayTutorial();
			AchievementsManager achievements = AchievementsManager.Instance;
			Assert.True(achievements.GetAchievementState("make_words_1").IsUnlocked());
			Assert.False(achievements.GetAchievementState("make_words_2").IsUnlocked());

			for (int i = 0; i < 29; ++i)
			{
				game.Spell(game.Answer);
			}
			game.EndGame();

			Assert.All(new[] { "make_words_1", "make_words_2", "make_words_3" }, id => Assert.True(achievements.GetAchievementState(id).IsComplete()));
			Assert.False(achievements.GetAchievementState("total_words_1").IsComplete());
			Assert.False(achievements.GetAchievementState("total_words_2").IsUnlocked() || achievements.GetAchievementState("total_words_2").IsComplete());
			List<AchievementState> listed = achievements.GetUnlockedAndCompleteAchievements(false);
			Assert.Equal("make_words_3", Assert.Single(listed, state => state.achievement_data.type == AchievementsManager.AchievementType.MakeWordsInGame).achievement_data.id);
		});

		// Each game fills the first empty slot of the five; once all are filled, the oldest gives way.
		[Fact]
		public void RollingAverageCountsTheGamesPlayedThenKeepsTheLastFive() => App.Run(() =>
		{
			new Game();
			OverallStatsTracker stats = OverallStatsTracker.Instance;

			stats.FinaliseGame(10, 30f, 10, 0, 0, false);
			Assert.Equal(10f, stats.GetRollingAverageScore());
			stats.FinaliseGame(20, 30f, 20, 0, 0, false);
			Assert.Equal(15f, stats.GetRollingAverageScore());
			for (int i = 0; i < 4; ++i)
			{
				stats.FinaliseGame(30, 30f, 30, 0, 0, false);
			}
			Assert.Equal(28f, stats.GetRollingAverageScore());
			Assert.Equal(25f, stats.StatAverageScore);
		});

		[Fact]
		public void DaysInARowGrowOnConsecutiveDaysOnlyAndKeepTheBest() => App.Run(() =>
		{
			new Game();
			OverallStatsTracker stats = OverallStatsTracker.Instance;

			stats.FinaliseGame(1, 30f, 1, 0, 0, false);
			stats.FinaliseGame(1, 30f, 1, 0, 0, false);
			Assert.Equal(1, stats.StatDaysInARowCurrent);

			LastPlayed(1);
			stats.FinaliseGame(1, 30f, 1, 0, 0, false);
			Assert.Equal(2, stats.StatDaysInARowCurrent);

			LastPlayed(2);
			stats.FinaliseGame(1, 30f, 1, 0, 0, false);
			Assert.Equal(1, stats.StatDaysInARowCurrent);
			Assert.Equal(2, stats.StatDaysInARowBest);
		});

		// As if the profile had last been played that many days ago.
		static void LastPlayed(int days_ago)
		{
			DateTime day = DateTime.Now.AddDays(-days_ago);
			OverallStatsTracker.Instance.Save();
			KeyValueStorage.SetValue("st:last_measured_year", day.Year);
			KeyValueStorage.SetValue("st:last_measured_day", day.DayOfYear);
			OverallStatsTracker.Instance.Load();
		}
	}
}
