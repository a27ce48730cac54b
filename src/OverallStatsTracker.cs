/*
 * Keeps lifetime play statistics for one player in memory and persists them to key-value storage.
 * Awake loads the saved values. FinaliseGame folds each finished game into the totals, the best
 * values, a five-game rolling window and a daily play streak. Save writes everything back, and
 * FinaliseGame writes nothing itself, so a caller must call Save afterwards to keep the results.
 * Load resets first, so any key missing from storage takes its default instead of a stale
 * in-memory value.
 */
using UnityEngine;

using System;
using MelriLor.Core;
using MelriLor.Core.Storage;

public class OverallStatsTracker : Singleton<OverallStatsTracker>
{
	/// <summary>
	/// Size of the rolling window and also the number of rolling-score keys saved and loaded. If it
	/// grows, the new slots load as the empty marker -1.
	/// </summary>
	const int NumRollingAverageGames = 5;

	int     stat_high_score = 0;
	int     stat_game_count = 0;
	float   stat_play_time = 0.0f;
	int     stat_total_points = 0;
	int     stat_best_speed_bonus_combo = 0;
	int     stat_total_words_made_count = 0;
	int     stat_total_words_spelled_under_one_sec_count = 0;
	/// <summary>
	/// Mean over all games, recomputed in FinaliseGame from stat_total_points and stat_game_count
	/// instead of being updated step by step.
	/// </summary>
	float   stat_average_score = 0.0f;

	//Rolling Average - last five games
	int[]   stat_rolling_average_scores = new int[NumRollingAverageGames];

	int     stat_days_in_a_row_best = 0;
	int     stat_days_in_a_row_current = 0;

	/// <summary>
	/// Calendar year and day-of-year of the last finished game. Year 0 means no game has been
	/// recorded yet, which FinaliseGame treats as the start of a streak.
	/// </summary>
	int     stat_last_measured_year = 0;
	int     stat_last_measured_day = 0;

	public int StatHighScore
	{
		get { return stat_high_score; }
		set { stat_high_score = value; }
	}

	public int StatGameCount
	{
		get { return stat_game_count; }
		set { stat_game_count = value; }
	}

	public float StatPlayTime
	{
		get { return stat_play_time; }
		set { stat_play_time = value; }
	}

	public int StatTotalWordsMadeCount
	{
		get { return stat_total_words_made_count; }
		set { stat_total_words_made_count = value; }
	}

	public int StatTotalWordsSpelledUnderOneSecCount
	{
		get { return stat_total_words_spelled_under_one_sec_count; }
		set { stat_total_words_spelled_under_one_sec_count = value; }
	}

	public int StatBestSpeedBonusCombo
	{
		get { return stat_best_speed_bonus_combo; }
		set { stat_best_speed_bonus_combo = value; }
	}
	public float StatAverageScore
	{
		get { return stat_average_score; }
		set { stat_average_score = value; }
	}

	public int StatDaysInARowBest
	{
		get { return stat_days_in_a_row_best; }
		set { stat_days_in_a_row_best = value; }
	}

	public int StatDaysInARowCurrent
	{
		get { return stat_days_in_a_row_current; }
		set { stat_days_in_a_row_current = value; }
	}


	//-------------------------------------------------------------------
	// General
	//-------------------------------------------------------------------
	void Awake()
	{
		Load();
	}

	void Update()
	{
	}

	/// <summary>
	/// Sets every rolling slot to -1, the empty marker, and every other stat to zero. A 0 in a slot
	/// would count as a real score of zero and pull GetRollingAverageScore down.
	/// </summary>
	public void Reset()
	{
		stat_high_score = 0;
		stat_game_count = 0;
		stat_play_time = 0.0f;
		stat_total_points = 0;
		stat_best_speed_bonus_combo = 0;
		stat_total_words_made_count = 0;
		stat_total_words_spelled_under_one_sec_count = 0;
		stat_average_score = 0.0f;
		for (int i = 0; i < NumRollingAverageGames; ++i) 
		{
			stat_rolling_average_scores[i] = -1;
		}
		stat_days_in_a_row_best = 0;
		stat_days_in_a_row_current = 0;

		stat_last_measured_year = 0;
		stat_last_measured_day = 0;
	}

	// Stat keys

	const string ProfileKey_HighScore = "st:high_score";
	const string ProfileKey_GameCount = "st:game_count";
	const string ProfileKey_PlayTime = "st:play_time";
	const string ProfileKey_TotalPoints = "st:total_points";
	const string ProfileKey_BestSpeedBonusCombo = "st:best_speed_bonus_combo";
	const string ProfileKey_TotalWordsMadeCount = "st:total_words_made_count";
	const string ProfileKey_TotalWordsSpelledUnderOneSecCount = "st:total_words_quick_spell";
	const string ProfileKey_AverageScore = "st:average_score";

	/// <summary>
	/// Only a prefix: Save and Load append the slot index 0 to 4, giving one key per rolling slot.
	/// Renaming any of these keys makes previously saved values unreadable, so they load as their
	/// defaults.
	/// </summary>
	const string ProfileKey_RollingAverageScore = "st:rolling_average_score_";

	const string ProfileKey_DaysInARowCurrent = "st:days_in_a_row_current";
	const string ProfileKey_DaysInARowBest = "st:days_in_a_row_best";

	const string ProfileKey_LastMeasuredYear = "st:last_measured_year";
	const string ProfileKey_LastMeasuredDay = "st:last_measured_day";

	/// <summary>
	/// Writes the last-measured date along with the stats, so the daily streak can carry on in a
	/// later session.
	/// </summary>
	public void Save()
	{
		KeyValueStorage.SetValue(ProfileKey_HighScore, stat_high_score);
		KeyValueStorage.SetValue(ProfileKey_GameCount, stat_game_count);
		KeyValueStorage.SetValue(ProfileKey_PlayTime, stat_play_time);
		KeyValueStorage.SetValue(ProfileKey_TotalPoints, stat_total_points);
		KeyValueStorage.SetValue(ProfileKey_BestSpeedBonusCombo, stat_best_speed_bonus_combo);
		KeyValueStorage.SetValue(ProfileKey_TotalWordsMadeCount, stat_total_words_made_count);
		KeyValueStorage.SetValue(ProfileKey_TotalWordsSpelledUnderOneSecCount, stat_total_words_spelled_under_one_sec_count);
		KeyValueStorage.SetValue(ProfileKey_AverageScore, stat_average_score);

		for (int i = 0; i < NumRollingAverageGames; ++i)
		{
			KeyValueStorage.SetValue(ProfileKey_RollingAverageScore + i.ToString(), stat_rolling_average_scores[i]);
		}

		KeyValueStorage.SetValue(ProfileKey_DaysInARowBest, stat_days_in_a_row_best);
		KeyValueStorage.SetValue(ProfileKey_DaysInARowCurrent, stat_days_in_a_row_current);

		KeyValueStorage.SetValue(ProfileKey_LastMeasuredYear, stat_last_measured_year);
		KeyValueStorage.SetValue(ProfileKey_LastMeasuredDay, stat_last_measured_day);
	}

	/// <summary>
	/// Reset runs first so unread fields hold their defaults. Each read then falls back to 0, or to
	/// -1 for rolling slots, when the key is absent, for example on first launch.
	/// </summary>
	public void Load()
	{
		Log.Debug("OverallStatsTracker Load");
		Reset();

		// general stats
		stat_high_score = (int)KeyValueStorage.GetValue(ProfileKey_HighScore, 0);
		stat_game_count = (int)KeyValueStorage.GetValue(ProfileKey_GameCount, 0);
		stat_play_time = (float)KeyValueStorage.GetValue(ProfileKey_PlayTime, 0.0f);
		stat_total_points = (int)KeyValueStorage.GetValue(ProfileKey_TotalPoints, 0);
		stat_best_speed_bonus_combo = (int)KeyValueStorage.GetValue(ProfileKey_BestSpeedBonusCombo, 0);
		stat_total_words_made_count = (int)KeyValueStorage.GetValue(ProfileKey_TotalWordsMadeCount, 0);
		stat_total_words_spelled_under_one_sec_count = (int)KeyValueStorage.GetValue(ProfileKey_TotalWordsSpelledUnderOneSecCount, 0);
		stat_average_score = (float)KeyValueStorage.GetValue(ProfileKey_AverageScore, 0.0f);

		for (int i = 0; i < NumRollingAverageGames; ++i)
		{
			stat_rolling_average_scores[i] = (int)KeyValueStorage.GetValue(ProfileKey_RollingAverageScore + i.ToString(), -1);
		}

		stat_days_in_a_row_best = (int)KeyValueStorage.GetValue(ProfileKey_DaysInARowBest, 0);
		stat_days_in_a_row_current = (int)KeyValueStorage.GetValue(ProfileKey_DaysInARowCurrent, 0);

		stat_last_measured_year = (int)KeyValueStorage.GetValue(ProfileKey_LastMeasuredYear, 0);
		stat_last_measured_day = (int)KeyValueStorage.GetValue(ProfileKey_LastMeasuredDay, 0);
	}

	/// <summary>
	/// Call once per finished game. Incrementing stat_game_count first keeps the divisor of the
	/// average above zero.
	/// </summary>
	public void FinaliseGame(int score, float game_time, int word_count, int quick_spell_word_count, int best_speed_combo, bool foul_play_suspected)
	{
		stat_game_count++;

		if (score > stat_high_score)
		{
			StatHighScore = score;
		}

		// don't report if foul play was suspected
		if(!foul_play_suspected && Social.localUser.authenticated)
		{
			// Only the Unity Social leaderboard report depends on foul play and a signed-in user.
			// The local high score, totals, rolling window and streak are updated in every case.
			Social.ReportScore(score, "YOUR_LEADERBOARD_ID", null);
		}

		stat_total_points += score;
		stat_play_time += game_time;
		stat_total_words_made_count += word_count;
		stat_total_words_spelled_under_one_sec_count += quick_spell_word_count;

		if (best_speed_combo > stat_best_speed_bonus_combo)
		{
			stat_best_speed_bonus_combo = best_speed_combo;
		}
		// True after the increment unless the counter has wrapped. For example, 300 total points
		// over 3 games gives an average of 100.
		if (stat_game_count > 0)
		{
			stat_average_score = (float)stat_total_points / (float)(stat_game_count);
		}

		// Rolling Average
		for (int i = 0; i < NumRollingAverageGames; ++i)
		{
			// While the window is filling, the score goes into the first empty slot and the loop
			// stops. Filled slots before it are passed over because the last slot is still -1.
			if (stat_rolling_average_scores[i] == -1)
			{
				stat_rolling_average_scores[i] = score;
				break;
			}
			else if (stat_rolling_average_scores[NumRollingAverageGames - 1] != -1)
			{
				// Reached only once the last slot is filled. Each slot takes its right neighbour
				// and the new score goes into the last one, so [10,20,30,40,50] plus 60 becomes
				// [20,30,40,50,60].
				if (i < (NumRollingAverageGames - 1))
				{
					stat_rolling_average_scores[i] = stat_rolling_average_scores[i + 1];
				}
				else
				{
					stat_rolling_average_scores[i] = score;
				}
			}
		}

		// Days in a row
		var now = DateTime.Now;
		var year = now.Year;
		var day = now.DayOfYear;
		// Year 0 means there was no earlier game, so the streak starts at 1.
		if (stat_last_measured_year == 0)
		{
			stat_days_in_a_row_current = 1;
		}
		else if (stat_last_measured_year == year)
		{
			// Within the same year, a second game on the same day or on an earlier day leaves the
			// streak unchanged. The next day extends it, and a gap of two or more days restarts it
			// at 1.
			if (day > stat_last_measured_day)
			{
				if (day == stat_last_measured_day + 1)
				{
					stat_days_in_a_row_current++;
				}
				else
				{
					stat_days_in_a_row_current = 1;
				}
			}
		}
		else
		{
			// Across a year change, the streak continues only from the last day of the previous
			// year (365, or 366 in a leap year) to day 1. Any other year change, including a clock
			// set backwards, restarts it.
			if (stat_last_measured_year == year - 1 && day == 1 && stat_last_measured_day == (DateTime.IsLeapYear(stat_last_measured_year) ? 366 : 365))
			{
				stat_days_in_a_row_current++;
			}
			else
			{
				stat_days_in_a_row_current = 1;
			}
		}
		// Stored even when the streak did not change, so the next game is compared against this
		// game's day.
		stat_last_measured_year = year;
		stat_last_measured_day = day;

		if (stat_days_in_a_row_current > stat_days_in_a_row_best)
		{
			stat_days_in_a_row_best = stat_days_in_a_row_current;
		}
	}


	/// <summary>
	/// Averages only the filled slots, so after two games scoring 40 and 60 the result is 50, not
	/// 100 divided by five. Returns 0 when no games are recorded.
	/// </summary>
	public float GetRollingAverageScore()
	{
		int score_sum = 0;
		int num_games = 0;

		for (int i = 0; i < NumRollingAverageGames; ++i)
		{
			if (stat_rolling_average_scores[i] != -1)
			{
				num_games++;
				score_sum += stat_rolling_average_scores[i];
			}
		}
		if (num_games > 0)
		{
			return (float)score_sum / (float)(num_games);
		}
		else
		{
			return 0.0f;
		}
	}

	/// <summary>
	/// Fills every slot, so the window counts as full. Later games then shift in one at a time, and
	/// the average equals the given value until the first one does.
	/// </summary>
	public void DebugOverrideRollingAverageScore(int new_rolling_average)
	{
		for (int i = 0; i < NumRollingAverageGames; ++i)
		{
			stat_rolling_average_scores[i] = new_rolling_average;
		}
	}

	/// <summary>
	/// Stamps today as the last measured day, so a game played tomorrow extends the overridden
	/// streak and a game played today leaves it as it is.
	/// </summary>
	public void DebugOverrideDaysInARow(int new_days_in_a_row)
	{
		stat_days_in_a_row_best = new_days_in_a_row;
		stat_days_in_a_row_current = new_days_in_a_row;

		var now = DateTime.Now;
		stat_last_measured_year = now.Year;
		stat_last_measured_day = now.DayOfYear;
	}
}
