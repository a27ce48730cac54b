/*
 * Builds a scrollable statistics list for one of four filters: the last game, the best game,
 * overall totals, or the watch stats. Entering the screen or pressing a filter button strips the
 * list's children and rebuilds it. Each entry is cloned from a prefab and filled in from the
 * matching tracker singleton. The chosen filter is kept in current_filter and survives screen
 * exits, and each filter button's Animator "on" flag mirrors it. Times and counts go through
 * FormatTime and FormatQuantity, and the labels are string-table keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using MelriLor.Core;

public class StatisticsScreen : UISceneBase
{
	public GameObject prefab_simpleStat;
	public GameObject prefab_listStat;
	public GameObject prefab_dictionaryStat;
	
	public enum StatsFilter
	{
		LastGame,
		Overall,
		BestGame,
		Watch,
	}
	
	/// <summary>
	/// Parent of every generated entry, found at "ScrollRect/Content"; the Add*Entry methods append
	/// to it and StripList empties it.
	/// </summary>
	private GameObject container_object;
	
	private GameObject filter_lastGame;
	private GameObject filter_overall;
	private GameObject filter_bestGame;
	private GameObject filter_watch;

	/// <summary>
	/// Persists across screen exits, so re-entering the screen shows the last chosen filter.
	/// </summary>
	private StatsFilter current_filter = StatsFilter.Overall;

	public void Awake()
	{
		container_object = transform.Find("ScrollRect/Content").gameObject;
		filter_lastGame = transform.Find("Header/ButtonHolder/LastGameButton").gameObject;
		filter_overall = transform.Find("Header/ButtonHolder/OverallButton").gameObject;
		filter_bestGame = transform.Find("Header/ButtonHolder/BestGameButton").gameObject;
		filter_watch = transform.Find("Header/ButtonHolder/WatchButton").gameObject;
	}
	
	/// <summary>
	/// Clears the list: the children are gathered first and then destroyed, rather than destroyed
	/// while indexing the live child list. The scroll view is then reset to the top, where a
	/// vertical normalized position of 1 is the top.
	/// </summary>
	private void StripList()
	{
		// Catch early calls that would otherwise cause npe crashes.
		if (container_object == null)
		{
			container_object = transform.Find("ScrollRect/Content").gameObject;
		}

		List<GameObject> children = new List<GameObject>();
		for(int i = 0; i < container_object.transform.childCount; ++i)
		{
			children.Add(container_object.transform.GetChild(i).gameObject);
		}
		
		foreach(GameObject child in children)
		{
			GameObject.Destroy(child);
		}
		
		// Unity's Destroy is deferred until the end of the frame. Forcing a canvas update here
		// lets the layout take the reset scroll position before new entries are added.
		transform.Find("ScrollRect").gameObject.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;

		Canvas.ForceUpdateCanvases();		
	}
	
	/// <summary>
	/// Rebuilds the list before syncing the buttons. Unlike ApplyFilter, this does not null-check
	/// the button handles, so Awake must have found them.
	/// </summary>
	public void OnScreenEntry()
	{
		Log.Debug("Stats OnScreenEntry");

		// Refresh list
		PopulateScreen();
		
		// Reset buttons
		filter_lastGame.GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.LastGame);
		filter_overall .GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.Overall);
		filter_bestGame.GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.BestGame);
		filter_watch   .GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.Watch);

		// Only the visibility of the watch button is toggled here; current_filter is left
		// unchanged even when the button is hidden.
		if (Singleton<WatchStatsTracker>.Instance.ShouldShowWatchStats())
		{
			filter_watch.SetActive(true);
		}
		else
		{
			filter_watch.SetActive(false);
		}
	}

	public void OnScreenExit()
	{
		Log.Debug("Stats OnScreenExit");

		StripList();
	}

	/// <summary>
	/// Each handle is tested through Unity's implicit bool, so a missing or destroyed button is
	/// skipped rather than dereferenced.
	/// </summary>
	void ApplyFilter()
	{
		if(filter_lastGame)
		{
			filter_lastGame.GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.LastGame);
		}
		if(filter_overall)
		{
			filter_overall .GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.Overall);
		}
		if(filter_bestGame)
		{
			filter_bestGame.GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.BestGame);
		}
		if(filter_watch)
		{
			filter_watch.GetComponent<Animator>().SetBool("on", current_filter == StatsFilter.Watch);
		}
	}

	/// <summary>
	/// Only updates the button states; callers must also call PopulateScreen to rebuild the list,
	/// as the button handlers do.
	/// </summary>
	public void SetFilter(StatsFilter new_filter)
	{
		current_filter=new_filter;
		ApplyFilter();
	}
	
	/// <summary>
	/// Every call starts from an empty list through StripList, so repeated calls never duplicate
	/// entries.
	/// </summary>
	void PopulateScreen()
	{
		StripList();

		Data.StringTableData stringTable = Data.Database.Instance.GetData<Data.StringTableData>();

		switch(current_filter)
		{
		case StatsFilter.LastGame:
		case StatsFilter.BestGame:
		{
			GameStatsRecorder.GameStatRecord gameStats = (current_filter == StatsFilter.LastGame) ? Singleton<GameStatsRecorder>.Instance.GetLastGameStats() : Singleton<GameStatsRecorder>.Instance.GetBestGameStats();

			// A record with no play time yields an empty list, so an unplayed last or best game
			// shows nothing.
			if(gameStats.stat_play_time>0.0f)
			{
				AddSimpleEntry("ID_STATS_TOTAL_SCORE", FormatQuantity(gameStats.stat_total_score));
				AddSimpleEntry("ID_STATS_WORDS_MADE_COUNT", FormatQuantity(gameStats.stat_words_made_count));
				// The two speed-bonus rows appear only when some bonus points were earned.
				if(gameStats.stat_bonus_points>0)
				{
					AddSimpleEntry("ID_STATS_SPEED_BONUS_POINTS", FormatQuantity(gameStats.stat_bonus_points));
					AddSimpleEntry("ID_STATS_HIGHEST_SPEED_BONUS", FormatQuantity(gameStats.stat_highest_bonus));
				}
				AddSimpleEntry("ID_STATS_PLAY_TIME", FormatTime(gameStats.stat_play_time));
				// A solve time of -1 means the time is not available, and its row is left out.
				if (gameStats.stat_average_solve_time != -1)
				{
					AddSimpleEntry("ID_STATS_AVERAGE_SOLVE_TIME", FormatTime(gameStats.stat_average_solve_time));
	            }
	            if (gameStats.stat_fastest_solve_time != -1)
	            {
					AddSimpleEntry("ID_STATS_FASTEST_SOLVE_TIME", string.Format("{0} ({1})", FormatTime(gameStats.stat_fastest_solve_time), gameStats.stat_fastest_solve_word));
				}
				if (gameStats.stat_slowest_solve_time != -1)
				{
					AddSimpleEntry("ID_STATS_SLOWEST_SOLVE_TIME", string.Format("{0} ({1})", FormatTime(gameStats.stat_slowest_solve_time), gameStats.stat_slowest_solve_word));
				}
				if(gameStats.stat_words_made_list.Count>0)
				{
					AddListEntry("ID_STATS_WORDS_MADE_LIST", gameStats.stat_words_made_list);
				}
				if(gameStats.stat_new_words_made_list.Count>0)
				{
					AddListEntry("ID_STATS_NEW_WORDS_MADE", gameStats.stat_new_words_made_list);
				}
			}
		}
		break;
		
		case StatsFilter.Overall:
		{
			OverallStatsTracker overallStats = Singleton<OverallStatsTracker>.Instance;
			
			AddSimpleEntry("ID_STATS_GAMES_PLAYED", FormatQuantity(overallStats.StatGameCount));
			AddSimpleEntry("ID_STATS_TOTAL_PLAY_TIME", FormatTime(overallStats.StatPlayTime));
			AddSimpleEntry("ID_STATS_TOTAL_WORDS_MADE", FormatQuantity(overallStats.StatTotalWordsMadeCount));
			AddSimpleEntry("ID_STATS_HIGHEST_SPEED_BONUS", FormatQuantity(overallStats.StatBestSpeedBonusCombo));
			AddSimpleEntry("ID_STATS_AVERAGE_SCORE", overallStats.StatAverageScore.ToString("0.##"));
			AddSimpleEntry("ID_STATS_AVERAGE_SCORE_5_GAMES", overallStats.GetRollingAverageScore().ToString("0.##"));
			
			DictionaryManager dm = Singleton<DictionaryManager>.Instance;
			int unlockedWords;
			int lockedWords;
			dm.GetOverallStats(out unlockedWords, out lockedWords);
			int totalNumberOfWords = unlockedWords + lockedWords;
			// A ratio from 0 to 1 for the "P2" format. For example, 250 of 1000 words gives 0.25,
			// shown as "25.00%".
			float percentage = (float) unlockedWords / totalNumberOfWords;

			AddSimpleEntry("ID_STATS_UNIQUE_WORDS_MADE", FormatQuantity(unlockedWords));
			
			System.Globalization.NumberFormatInfo PercentInfo = new System.Globalization.NumberFormatInfo();
			// Pattern 1 puts the percent sign directly after the number, with no space.
			PercentInfo.PercentPositivePattern = 1;
			// The translated format string receives the percentage as {0}, the unlocked count as
			// {1} and the total word count as {2}.
			AddSimpleEntry("ID_STATS_DICTIONARY_COMPLETION", string.Format(stringTable.Translate("ID_STATS_DICTIONARY_COMPLETION_FORMAT"), percentage.ToString("P2", PercentInfo), FormatQuantity(unlockedWords), FormatQuantity(totalNumberOfWords)));
		}
		break;
		
		case StatsFilter.Watch:
		{
			WatchStatsTracker watchStats = Singleton<WatchStatsTracker>.Instance;
					
			AddSimpleEntry("ID_LEADERBOARD_NAME", FormatQuantity(watchStats.StatHighScore));
			AddSimpleEntry("ID_STATS_GAMES_PLAYED", FormatQuantity(watchStats.StatGameCount));
			AddSimpleEntry("ID_STATS_TOTAL_PLAY_TIME", FormatTime(watchStats.StatPlayTime));
			AddSimpleEntry("ID_STATS_TOTAL_WORDS_MADE", FormatQuantity(watchStats.StatTotalWordsMadeCount));
			AddSimpleEntry("ID_STATS_HIGHEST_SPEED_BONUS", FormatQuantity(watchStats.StatBestSpeedBonusCombo));
			AddSimpleEntry("ID_STATS_AVERAGE_SCORE", watchStats.StatAverageScore.ToString("0.##"));
			AddSimpleEntry("ID_STATS_AVERAGE_SCORE_5_GAMES", watchStats.GetRollingAverageScore().ToString("0.##"));
		}
		break;
						
		}
	}
	
	public void OnButtonPress_FilterLastGame()
	{
		Log.Debug("Stats OnButtonPress_FilterLastGame");
		SetFilter(StatsFilter.LastGame);
		PopulateScreen();
	}
	public void OnButtonPress_FilterOverall()
	{
		Log.Debug("Stats OnButtonPress_FilterOverall");
		SetFilter(StatsFilter.Overall);
		PopulateScreen();
	}
	public void OnButtonPress_FilterBestGame()
	{
		Log.Debug("Stats OnButtonPress_FilterBestGame");
		SetFilter(StatsFilter.BestGame);
		PopulateScreen();
	}
	
	public void OnButtonPress_FilterWatch()
	{
		Log.Debug("Stats OnButtonPress_FilterWatch");
		SetFilter(StatsFilter.Watch);
		PopulateScreen();
	}
	
	/// <summary>
	/// The label receives a localisation key, while the value is set as literal text.
	/// </summary>
	void AddSimpleEntry(string label, string value)
	{
		GameObject simpleStat = Instantiate(prefab_simpleStat);

		UILocalise Label = simpleStat.transform.Find("Label").gameObject.GetComponent<UILocalise>();
		Label.SetKey(label);
			
		Text Value = simpleStat.transform.Find("Value").gameObject.GetComponent<Text>();
		Value.text = value;
		
		simpleStat.transform.SetParent(container_object.transform);
		// SetParent keeps world transforms by default, which can change the clone's scale under
		// the canvas, so the scale is reset to 1.
		simpleStat.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	void AddListEntry(string label, List<string> values)
	{
		GameObject listStat = Instantiate(prefab_listStat);
		
		UILocalise Label = listStat.transform.Find("LabelHolder/Label").gameObject.GetComponent<UILocalise>();
		Label.SetKey(label);
		
		GameObject valueLine0 = listStat.transform.Find("ValueLine0").gameObject;

		// Unpack stats into lines of four values
		int numLines = (int) Mathf.Ceil(values.Count / 4.0f);
		List<GameObject> valueLines = new List<GameObject>();
		for(int line = 0; line < numLines; ++line)
		{
			GameObject valueLine;
			if (line==0)
			{
				valueLine = valueLine0;
			}
			else
			{
				valueLine = Instantiate(valueLine0);
			}
			valueLines.Add(valueLine);
			
			valueLine.transform.SetParent(listStat.transform);

			int baseIndex = line * 4;
			for (int subLine = 0; subLine < 4; ++subLine)
			{
				GameObject Value = valueLine.transform.Find("Value" + subLine).gameObject;
				int valueIndex = baseIndex + subLine;
				if (valueIndex < values.Count)
				{
					Value.SetActive(true);
				
					Text ValueText = Value.GetComponent<Text>();
					ValueText.text = values[valueIndex];
				}
				else
				{
					Value.SetActive(false);
				}
			}
		}
		
		// The height is 110 for the first line plus 50 for each extra line, so 3 lines give 210.
		float listStatHeight = 110 + (numLines-1)*50;
		listStat.GetComponent<LayoutElement>().minHeight = listStatHeight;
		listStat.GetComponent<LayoutElement>().preferredHeight = listStatHeight;
		
		listStat.transform.SetParent(container_object.transform);
		listStat.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	void AddDictionaryEntry(DictionaryManager.DictionaryEntry dictionary_entry)
	{
		GameObject dictionaryStat = Instantiate(prefab_dictionaryStat);
		GameObject valueLine0 = dictionaryStat.transform.Find("ValueLine0").gameObject;

		// Unpack stats into lines of six values, the first value being the container letters.
		int numLines = (int)Mathf.Ceil((dictionary_entry.words.Count / 6.0f));
		List<GameObject> valueLines = new List<GameObject>();
		for (int line = 0; line < numLines; ++line)
		{
			GameObject valueLine;
			if (line==0)
			{
				valueLine = valueLine0;

				// First value is the container letters
				Text label = valueLine.transform.Find("Label").gameObject.GetComponent<Text>();
				label.text = dictionary_entry.ContainsUnlocked() ? dictionary_entry.letters : "????";
			}
			else
			{
				valueLine = Instantiate(valueLine0);
			}
			valueLines.Add(valueLine);

			valueLine.transform.SetParent(dictionaryStat.transform);

			int baseIndex = line * 6;
			for (int subLine = 0; subLine < 6; ++subLine)
			{
				GameObject Value = valueLine.transform.Find("Value" + subLine).gameObject;
				int valueIndex = baseIndex + subLine;
				if (valueIndex < dictionary_entry.words.Count)
				{
					Value.SetActive(true);

					Text valueText = Value.GetComponent<Text>();
					if (dictionary_entry.words[valueIndex].spell_count > 0)
					{
						valueText.text = dictionary_entry.words[valueIndex].letters;
					}
					else
					{
						valueText.text = "????";
					}
				}
				else
				{
					Value.SetActive(false);
				}
			}
		}

		float dictionaryStatHeight = 45 + (numLines - 1) * 33;
		dictionaryStat.GetComponent<LayoutElement>().minHeight = dictionaryStatHeight;
		dictionaryStat.GetComponent<LayoutElement>().preferredHeight = dictionaryStatHeight;

		dictionaryStat.transform.SetParent(container_object.transform);
		dictionaryStat.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	
	/// <summary>
	/// Peels off whole days, then hours, then minutes by repeated subtraction, and picks the format
	/// of the largest non-zero unit. For example, 3725.5 s gives 1 hour, then 125.5 s gives 2
	/// minutes, leaving 5.5 s, so the hours format gets 1, 2 and 5. Whole seconds are truncated,
	/// except in the seconds-only format, which keeps up to two decimals, so 5.5 s shows as "5.5".
	/// </summary>
	string FormatTime(float time_seconds)
	{
		int days = 0;
		int hours = 0;
		int minutes = 0;
		
		while(time_seconds > (24.0f * 60.0f * 60.0f))
		{
			++days;
			time_seconds -= (24.0f * 60.0f * 60.0f);
		}
		while(time_seconds > (60.0f * 60.0f))
		{
			++hours;
			time_seconds -= (60.0f * 60.0f);
		}
		while(time_seconds > 60.0f)
		{
			++minutes;
			time_seconds -= 60.0f;
		}

		int seconds = (int)time_seconds;
		float fraction_seconds = time_seconds;

		Data.StringTableData stringTable = Data.Database.Instance.GetData<Data.StringTableData>();
		
		if (days != 0)
		{
			return string.Format(stringTable.Translate("ID_STATS_TIME_FORMAT_DAYS"), days.ToString("0"), hours.ToString("0"), minutes.ToString("0"), seconds.ToString("0"));
		}
		else if (hours != 0)
		{
			return string.Format(stringTable.Translate("ID_STATS_TIME_FORMAT_HOURS"), hours.ToString("0"), minutes.ToString("0"), seconds.ToString("0"));
		}
		else if (minutes != 0)
		{
			return string.Format(stringTable.Translate("ID_STATS_TIME_FORMAT_MINUTES"), minutes.ToString("0"), seconds.ToString("0"));
		}
		else
		{
			return string.Format(stringTable.Translate("ID_STATS_TIME_FORMAT_SECONDS"), fraction_seconds.ToString("0.##"));
		}
	}
	
	string FormatQuantity(int quantity)
	{
		// "N0" adds the culture's group separators and no decimals; for example, 12345 becomes
		// "12,345" in an English culture.
		return quantity.ToString("N0");
	}
}
