using System.Collections.Generic;
using MelriLor.Core;
using MelriLor.Core.Storage;

public class GameStatsRecorder : Singleton<GameStatsRecorder>
{
	public class GameStatRecord
	{
		public int stat_total_score = 0;
		public int stat_words_made_count = 0;
		public int stat_bonus_points = 0;
		public int stat_highest_bonus = 0;
		public float stat_play_time = 0.0f;
		public float stat_average_solve_time = -1.0f;
		public float stat_fastest_solve_time = -1.0f;
		public string stat_fastest_solve_word = string.Empty;
		public float stat_slowest_solve_time = -1.0f;
		public string stat_slowest_solve_word = string.Empty;
		public List<string> stat_words_made_list = new List<string>();
		public List<string> stat_new_words_made_list = new List<string>();
	}

	const string ProfileKey_LastGame = "gs:last_game";
	const string ProfileKey_BestGame = "gs:best_game";

	// Records the game that has just ended as the last game, and as the best game when it beats it.
	// The records go to KeyValueStorage; ProfileManager.SaveProfile writes them to disk.
	public void FinaliseGame()
	{
		GameStatsTracker game_stats = Singleton<GameStatsTracker>.Instance;
		GameController game_controller = Singleton<GameController>.Instance;

		GameStatRecord record = new GameStatRecord();
		record.stat_total_score = game_controller.GetScore();
		record.stat_words_made_count = game_stats.GetWordsSolvedCount();
		record.stat_bonus_points = game_controller.GetBonusPoints();
		record.stat_highest_bonus = game_controller.GetMaxBonusCombo();
		record.stat_play_time = game_stats.GetGameTime();
		record.stat_new_words_made_list.AddRange(game_stats.GetNewWordsSolved());

		foreach (GameStatsTracker.WordTiming timing in game_stats.GetWordsSolvedList())
		{
			record.stat_words_made_list.Add(timing.word);

			// the tutorial word is not timed
			if (timing.time < 0.0f)
			{
				continue;
			}
			if (record.stat_fastest_solve_time == -1.0f || timing.time < record.stat_fastest_solve_time)
			{
				record.stat_fastest_solve_time = timing.time;
				record.stat_fastest_solve_word = timing.word;
			}
			if (timing.time > record.stat_slowest_solve_time)
			{
				record.stat_slowest_solve_time = timing.time;
				record.stat_slowest_solve_word = timing.word;
			}
		}

		if (record.stat_fastest_solve_time != -1.0f)
		{
			record.stat_average_solve_time = game_stats.GetAverageSolveTime();
		}

		GameStatRecord best = GetBestGameStats();
		if (best.stat_play_time == 0.0f || record.stat_total_score > best.stat_total_score)
		{
			Save(ProfileKey_BestGame, record);
		}
		Save(ProfileKey_LastGame, record);
	}

	// No last or best game any more (ProfileManager.ResetProfile).
	public void Reset()
	{
		KeyValueStorage.SetValue(ProfileKey_LastGame, string.Empty);
		KeyValueStorage.SetValue(ProfileKey_BestGame, string.Empty);
	}

	public GameStatRecord GetLastGameStats()
	{
		return Load(ProfileKey_LastGame);
	}

	public GameStatRecord GetBestGameStats()
	{
		return Load(ProfileKey_BestGame);
	}

	void Save(string key, GameStatRecord record)
	{
		KeyValueStorage.SetValue(key, JSON.Serialise(record));
	}

	// A record that was never saved has no game: play time 0.
	GameStatRecord Load(string key)
	{
		string json = (string)KeyValueStorage.GetValue(key, string.Empty);
		if (json == string.Empty)
		{
			return new GameStatRecord();
		}
		return JSON.Deserialise<GameStatRecord>(json);
	}
}
