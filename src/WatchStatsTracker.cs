using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;
using MelriLor.Core.Storage;

// The watch's games, kept like OverallStatsTracker's stats under keys of their own.
public class WatchStatsTracker : Singleton<WatchStatsTracker>
{
	const int NumRollingAverageGames = 5;

	const string ProfileKey_HighScore = "wst:high_score";
	const string ProfileKey_GameCount = "wst:game_count";
	const string ProfileKey_PlayTime = "wst:play_time";
	const string ProfileKey_TotalPoints = "wst:total_points";
	const string ProfileKey_BestSpeedBonusCombo = "wst:best_speed_bonus_combo";
	const string ProfileKey_TotalWordsMadeCount = "wst:total_words_made_count";
	const string ProfileKey_RollingAverageScore = "wst:rolling_average_score_";

	List<WatchGameRecord> debug_records = new List<WatchGameRecord>();

	public int StatHighScore
	{
		get { return (int)KeyValueStorage.GetValue(ProfileKey_HighScore, 0); }
	}

	public int StatGameCount
	{
		get { return (int)KeyValueStorage.GetValue(ProfileKey_GameCount, 0); }
	}

	public float StatPlayTime
	{
		get { return (float)KeyValueStorage.GetValue(ProfileKey_PlayTime, 0.0f); }
	}

	public int StatTotalWordsMadeCount
	{
		get { return (int)KeyValueStorage.GetValue(ProfileKey_TotalWordsMadeCount, 0); }
	}

	public int StatBestSpeedBonusCombo
	{
		get { return (int)KeyValueStorage.GetValue(ProfileKey_BestSpeedBonusCombo, 0); }
	}

	public float StatAverageScore
	{
		get
		{
			int game_count = StatGameCount;
			return game_count > 0 ? (float)TotalPoints / (float)game_count : 0.0f;
		}
	}

	int TotalPoints
	{
		get { return (int)KeyValueStorage.GetValue(ProfileKey_TotalPoints, 0); }
	}

	int GetRollingAverageGameScore(int index)
	{
		return (int)KeyValueStorage.GetValue(ProfileKey_RollingAverageScore + index.ToString(), -1);
	}

	public float GetRollingAverageScore()
	{
		int score_sum = 0;
		int num_games = 0;

		for (int i = 0; i < NumRollingAverageGames; ++i)
		{
			int score = GetRollingAverageGameScore(i);
			if (score != -1)
			{
				num_games++;
				score_sum += score;
			}
		}
		return num_games > 0 ? (float)score_sum / (float)num_games : 0.0f;
	}

	// No watch games any more (ProfileManager.ResetProfile).
	public void Reset()
	{
		foreach (string key in new string[] { ProfileKey_HighScore, ProfileKey_GameCount, ProfileKey_TotalPoints, ProfileKey_BestSpeedBonusCombo, ProfileKey_TotalWordsMadeCount })
		{
			KeyValueStorage.SetValue(key, 0);
		}
		KeyValueStorage.SetValue(ProfileKey_PlayTime, 0.0f);
		for (int i = 0; i < NumRollingAverageGames; ++i)
		{
			KeyValueStorage.SetValue(ProfileKey_RollingAverageScore + i.ToString(), -1);
		}
	}

	public bool ShouldShowWatchStats()
	{
		return StatGameCount > 0;
	}

	// A made-up watch game: random dictionary words and spell times, scored as GameController scores.
	public void DebugCreateDebugWatchGameRecord()
	{
		List<DictionaryManager.DictionaryEntry> dictionary = Singleton<DictionaryManager>.Instance.Dictionary;
		RemoteConfigSettings settings = Singleton<RemoteConfigSettings>.Instance;

		WatchGameRecord record = new WatchGameRecord();
		int bonus_combo = 0;
		int word_count = Random.Range(5, 21);
		for (int i = 0; i < word_count; ++i)
		{
			float spell_time = Random.Range(0.5f, 4.0f);
			record.entries.Add(new WatchGameRecordEntry(dictionary[Random.Range(0, dictionary.Count)].letters, spell_time));
			record.play_time += spell_time;

			if (spell_time < settings.SpeedBonusTime)
			{
				++bonus_combo;
				record.best_speed_combo = Mathf.Max(bonus_combo, record.best_speed_combo);
				record.bonus_points += Mathf.Min(bonus_combo, settings.MaxBonus);
			}
			else
			{
				bonus_combo = 0;
			}
		}
		record.score = word_count + record.bonus_points;

		debug_records.Add(record);
	}

	public void ProcessWatchGameRecords()
	{
		WatchInterop watch_interop = Singleton<WatchInterop>.Instance;
		for (int i = 0; i < watch_interop.GetNumWatchGames(); ++i)
		{
			AddGame(JSON.Deserialise<WatchGameRecord>(watch_interop.GetWatchGameString(i)));
		}
		watch_interop.ClearWatchGames();

		foreach (WatchGameRecord record in debug_records)
		{
			AddGame(record);
		}
		debug_records.Clear();

		// the watch no longer holds these games
		KeyValueStorage.Flush();
	}

	void AddGame(WatchGameRecord record)
	{
		Log.Debug("WatchStatsTracker AddGame " + record.score);

		KeyValueStorage.SetValue(ProfileKey_GameCount, StatGameCount + 1);
		KeyValueStorage.SetValue(ProfileKey_HighScore, Mathf.Max(StatHighScore, record.score));
		KeyValueStorage.SetValue(ProfileKey_PlayTime, StatPlayTime + record.play_time);
		KeyValueStorage.SetValue(ProfileKey_TotalPoints, TotalPoints + record.score);
		KeyValueStorage.SetValue(ProfileKey_TotalWordsMadeCount, StatTotalWordsMadeCount + record.entries.Count);
		KeyValueStorage.SetValue(ProfileKey_BestSpeedBonusCombo, Mathf.Max(StatBestSpeedBonusCombo, record.best_speed_combo));

		// Rolling average: drop the oldest score, add this one
		for (int i = 0; i < NumRollingAverageGames - 1; ++i)
		{
			KeyValueStorage.SetValue(ProfileKey_RollingAverageScore + i.ToString(), GetRollingAverageGameScore(i + 1));
		}
		KeyValueStorage.SetValue(ProfileKey_RollingAverageScore + (NumRollingAverageGames - 1).ToString(), record.score);
	}
}
