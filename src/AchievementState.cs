using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_5_5_OR_NEWER
using UnityEngine.Profiling;
#endif
using UnityEngine.SceneManagement;
using System.Linq;
using MelriLor.Core;

/// <summary>
/// Holds the current state of the given achievement based off the achievement data.
/// </summary>
public class AchievementState
{
	// The key to stick our data under in the profile
	private const string ProfileKey_AchievementUnlockState = "a:{0}_u";

	// The states that the achievement can be in.
	private enum UnlockState
	{
		Locked,
		NewlyUnlocked,
		Unlocked,
		NewlyComplete,
		NewlyCompleteNotified,
		Complete
	}

	public AchievementsManager.AchievementData achievement_data; // The associated achievement data (which holds all the constants of this achievement, such as the data)
	private UnlockState unlock_state = UnlockState.Locked; // This defines weather its just been unlocked, weather it's unlocked, or weather its currently showing as complete (so that we can play an animation as its 'clicked to collect')
	private float completion_fraction; // How complete is it, as a fraction, used for progress bars
	private int completion_int; // How complete is it, as an int, used for what we display at the side of progress bars (may be different to fraction)
	private string completion_string; // How complete is it, as a string, used for unstructured data
	public DictionaryManager.DictionaryEntry dictionary_entry; // If the achievement type needs to know about a dictrionary entry it will be found here (for completing all words in a category for example)
	public List<DictionaryManager.SingleWord> dictionary_words; // If the achievement type needs to know about a group of words it will be found here (for completing all colours for example)

	/// <summary>
	/// Returns how complete the achievement is, as an int
	/// </summary>
	public int CompletionCount
	{
		get { return completion_int; }
	}

	/// <summary>
	/// Returns how complete the achievement is, as a fraction of 1
	/// </summary>
	public float CompletionFraction
	{
		get { return completion_fraction; }
	}

	/// <summary>
	/// Returns how complete the achievement is, as a string
	/// </summary>
	public string CompletionString
	{
		get { return completion_string; }
	}

	/// <summary>
	/// Obtain the profile key for the state of the achievements unlocking
	/// E.g. a:spell_good_words_u
	/// So that we can save each achievement as its own entry, and have multiple achievements
	/// </summary>
	private string GetProfileKey_UnlockState()
	{
		return string.Format(ProfileKey_AchievementUnlockState, achievement_data.id);
	}

	/// <summary>
	/// Called when we reset the profile - returns us to locked status.
	/// </summary>
	public void Reset()
	{
		unlock_state = UnlockState.Locked;
	}

    /// <summary>
    /// Look up the dictionary data this achievement type needs.
    /// </summary>
    public void Init()
    {
        dictionary_entry = null;

		if(achievement_data.type == AchievementsManager.AchievementType.WordCompletion)
		{
			dictionary_entry = DictionaryManager.Instance.GetSpecificDictionaryEntry(achievement_data.string_data);
		}
		else if (achievement_data.type == AchievementsManager.AchievementType.SecretCollection)
		{
			dictionary_words = DictionaryManager.Instance.GetAllWordsInCategory(achievement_data.string_data);
		}
    }

    /// <summary>
    /// Load the achievement states from the profile.
    /// </summary>
    public void Load()
	{
		unlock_state = (UnlockState)(int)MelriLor.Core.Storage.KeyValueStorage.GetValue(GetProfileKey_UnlockState(), (int)UnlockState.Locked);
	}

	/// <summary>
	/// Save our achievement states to the profile.
	/// </summary>
	public void Save()
	{
		MelriLor.Core.Storage.KeyValueStorage.SetValue(GetProfileKey_UnlockState(), (int)unlock_state);	
	}

	/// <summary>
	/// Pushes ths state of this achievement to GPG.
	/// </summary>
	public void PushToSocial()
	{
		if (UnityEngine.Social.localUser.authenticated)
		{
			string gpg_id = achievement_data.gpg_id;
			if (IsComplete())
			{
				Social.ReportProgress(gpg_id, 100.0f, null);
			}
			else
			{
				Social.ReportProgress(gpg_id, (CompletionFraction * 100.0), null);
			}
		}
	}

	/// <summary>
	/// Returns true if this achievement is complete.
	/// </summary>
	public bool IsComplete()
	{
		return unlock_state == UnlockState.NewlyComplete || unlock_state == UnlockState.NewlyCompleteNotified || unlock_state == UnlockState.Complete;
	}

	/// <summary>
	/// Returns true if this achievement is unlocked.
	/// </summary>
	public bool IsUnlocked()
	{
		return unlock_state == UnlockState.NewlyUnlocked || unlock_state == UnlockState.Unlocked;
	}

	/// <summary>
	/// Use this when the user is close to progressing a tier, for the first time in a while, to mark the task as 'has been updated'
	/// </summary>
	public void Unlock()
	{
		unlock_state = UnlockState.NewlyUnlocked;
	}

	/// <summary>
	/// Returns true if this achievement hasn't yet been shown to the user as being unlocked.
	/// </summary>
	public bool IsNewlyUnlocked()
	{
		return unlock_state == UnlockState.NewlyUnlocked;
	}

	/// <summary>
	/// Returns true if this achievement is has yet to be viewed in the complete state
	/// </summary>
	public bool IsNewlyComplete()
	{
		return unlock_state == UnlockState.NewlyComplete || unlock_state == UnlockState.NewlyCompleteNotified;;
	}

	/// <summary>
	/// Returns true if this achievement should show a notification to flag its completion
	/// </summary>
	public bool ShouldShowNewlyCompleteNotification()
	{
		return unlock_state == UnlockState.NewlyComplete; // Note that ClearNewlyComplete resets it to just Complete when it gets seen
	}

	/// <summary>
	/// Use this when the user has rated this item, to remove the New tag from it.
	/// </summary>
	public void ClearNewlyUnlocked()
	{
		unlock_state = UnlockState.Unlocked;
	}

	/// <summary>
	/// Use this after we've given the user their reward for being complete and are ready to stop pointing at it and flashing it at them
	/// </summary>
	public void SetNewlyComplete()
	{
		Log.Debug(string.Format("Achievement {0} is now newly complete", achievement_data.id));
		unlock_state = UnlockState.NewlyComplete;
		OverallStatsTracker overall_stats_tracker = OverallStatsTracker.Instance;
		RemoteConfigSettings remote_config_settings = RemoteConfigSettings.Instance;
		var analyticEvent = MelriLor.Analytics.Analytics.Event("Achievement")
			.AddString("ac:id", achievement_data.id)
			.AddString("ov:game_count", overall_stats_tracker.StatGameCount.ToString())
			.AddString("ov:play_time", overall_stats_tracker.StatPlayTime.ToString())
			.AddString("ov:remote_config_version", remote_config_settings.CurrentRemoteConfigResourceVersion)
		;
		MelriLor.Analytics.Analytics.Send(analyticEvent);
	}

	public void SetNewlyCompleteNotified()
	{
		unlock_state = UnlockState.NewlyCompleteNotified;
	}

	/// <summary>
	/// Use this after we have displayed the 'achievement complete' to the player to stop flashing it at them and show it as 'collected'
	/// </summary>
	public void ClearNewlyComplete()
	{
		unlock_state = UnlockState.Complete;
	}

	/// <summary>
	/// Unlocks a locked achievement once its prerequisite (if any) is complete.
	/// Returns true if we unlocked this achievement as a result.
	/// </summary>
	public bool UpdateUnlockState()
	{
		if (unlock_state != UnlockState.Locked) return false;

		if (achievement_data.prerequisite != string.Empty)
		{
			AchievementState prerequesite_achievement = AchievementsManager.Instance.GetAchievementState(achievement_data.prerequisite);
			if (!prerequesite_achievement.IsComplete())
			{
				return false;
			}
		}

		Log.Debug(string.Format("Achievement {0} is now unlocked", achievement_data.id));
		unlock_state = UnlockState.NewlyUnlocked;
		return true;
	}

    /// <summary>
    /// Simply update the completion as an int. Whatever the per-achievement code in the game has set for us.
    /// </summary>
    public bool UpdateCompletionSimple(int new_value)
    {
        //1. Update how complete we are
        completion_int = new_value;
        completion_fraction = completion_int / (float)achievement_data.integer_data;

        //2. If we are now complete, then set the state as such
        if (completion_int >= achievement_data.integer_data)
        {
            SetNewlyComplete();
            return true;
        }
		return false;
    }

	/// <summary>
	/// Update the completion as a set of letter which have been used, but do not persist this data unlesws its after a match
	/// </summary>
	public bool UpdateCompletionInitialLetter(bool after_match)
	{
		if (after_match && completion_string != null)
		{
			// Our override of the fraction, as it uses letters, over 26
			List<string> completion_strings = null;
			if(completion_string == string.Empty)
			{
				completion_strings = new List<string>();
			}
			else
			{
				completion_strings = new List<string>(completion_string.Split(','));
			}

			List<char> completion_chars = new List<char>();
			foreach(string letter in completion_strings)
			{
				completion_chars.Add(letter[0]);
			}

			List<string> words_solved = GameStatsTracker.Instance.GetNewWordsSolved();
			foreach(string word_solved in words_solved)
			{
				char first_letter = word_solved[0];
				if(!completion_chars.Contains(first_letter))
				{
					completion_chars.Add(first_letter);
					completion_strings.Add(first_letter.ToString());
				}
			}

			completion_string = string.Join(",", completion_strings.ToArray());
			completion_int = completion_chars.Count;
			completion_fraction = completion_int / 26.0f;

			//2. If we are now complete, then set the state as such
			if (completion_int >= 26)
			{
				SetNewlyComplete();
				return true;
			}
		}
		else
		{
			//first Scan Dictionary for all first letters of completed words
			List<char> current_letters = new List<char>();
			List<DictionaryManager.DictionaryEntry> dictionaryEntries = DictionaryManager.Instance.Dictionary;
			foreach (DictionaryManager.DictionaryEntry dictionaryEntry in dictionaryEntries)
			{
				foreach (DictionaryManager.SingleWord singleWord in dictionaryEntry.words)
				{
					if (singleWord.spell_count > 0)
					{
						char first_letter = singleWord.letters[0];
						if (!current_letters.Contains(first_letter))
						{
							current_letters.Add(first_letter);
						}
					}
				}
			}

			List<string> completion_strings = new List<string>();
			foreach (char letter in current_letters)
			{
				completion_strings.Add(letter.ToString());
			}

			completion_string = string.Join(",", completion_strings.ToArray());
			completion_int = current_letters.Count;
			completion_fraction = completion_int / 26.0f;

			if (completion_int >= 26)
			{
				SetNewlyComplete();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Update the completion as a set of letter which have been used
	/// </summary>
	public bool UpdateCompletionWordCompletion()
	{
		int num_words_spelt = 0;
		int num_words_unspelt = 0;
		List<string> words_list = new List<string>();
		foreach (DictionaryManager.SingleWord singleWord in dictionary_entry.words)
		{
			if(singleWord.classification == DictionaryManager.WordClassification.Normal)
			{
				if (singleWord.spell_count > 0)
				{
					num_words_spelt++;
					words_list.Add(singleWord.letters);
				}
				else
				{
					num_words_unspelt++;
				}
			}
		}
		completion_int = num_words_spelt;
		completion_string = string.Join(",", words_list.ToArray());
		completion_fraction = (float)num_words_spelt / ((float)num_words_spelt + num_words_unspelt);

		if (num_words_unspelt == 0)
		{
			SetNewlyComplete();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Update the completion as a set of words which have been collected
	/// </summary>
	public bool UpdateCompletionSecretCollection(bool after_match)
	{
		bool is_edgy = achievement_data.id == AchievementsManager.EdgyAchievementID;

		int num_words_spelt = 0;
		int num_words_unspelt = 0;
		List<string> words_list = new List<string>();
		foreach (DictionaryManager.SingleWord singleWord in dictionary_words)
		{
			if( (singleWord.classification == DictionaryManager.WordClassification.Normal) || (singleWord.classification == DictionaryManager.WordClassification.Hidden && is_edgy) )
			{
				if (singleWord.spell_count > 0)
				{
					num_words_spelt++;
					words_list.Add(singleWord.letters);
				}
				else
				{
					num_words_unspelt++;
				}
			}
		}
		completion_int = num_words_spelt;
		completion_string = string.Join(",", words_list.ToArray());
		completion_fraction = (float)num_words_spelt / ((float)num_words_spelt + num_words_unspelt);

		if (num_words_unspelt == 0)
		{
			SetNewlyComplete();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Update dynamically how complete our achievement is - called for achievements which track our unlocked level as we go (rather than marking unlock step complete)
	/// Returns true if we unlocked this achievement as a result.
	/// </summary>
	public bool UpdateCompletion(bool after_match)
	{
		if (IsComplete()) return false; // No undoing completion, as we've already rewardeed for it

		switch (achievement_data.type)
		{
			case AchievementsManager.AchievementType.MakeWordsInGame:
				return UpdateCompletionSimple(GameStatsTracker.Instance.GetWordsSolvedCount());
			case AchievementsManager.AchievementType.LastSeconds:
				return UpdateCompletionSimple((int)Mathf.Floor(GameStatsTracker.Instance.GetGameTime()));
			case AchievementsManager.AchievementType.DictionaryCompletion:
				completion_fraction = DictionaryManager.Instance.GetCompletion(); // Our override of the fraction, as the integer data is a percentage
				if (completion_fraction >= (achievement_data.integer_data / 100.0f))
				{
					SetNewlyComplete();
					return true;
				}
				return false;
			case AchievementsManager.AchievementType.MaxSpeedBonus:
				return UpdateCompletionSimple(OverallStatsTracker.Instance.StatBestSpeedBonusCombo);
			case AchievementsManager.AchievementType.SpellSpeed:
				return UpdateCompletionSimple(OverallStatsTracker.Instance.StatTotalWordsSpelledUnderOneSecCount);
			case AchievementsManager.AchievementType.TotalWords:
				return UpdateCompletionSimple(OverallStatsTracker.Instance.StatTotalWordsMadeCount);
			case AchievementsManager.AchievementType.AverageScore:
				return UpdateCompletionSimple((int)Mathf.Floor(OverallStatsTracker.Instance.GetRollingAverageScore()));
			case AchievementsManager.AchievementType.ConsecutiveDays:
                return UpdateCompletionSimple(OverallStatsTracker.Instance.StatDaysInARowCurrent);
			case AchievementsManager.AchievementType.InitialLetter:
				return UpdateCompletionInitialLetter(after_match);
			case AchievementsManager.AchievementType.WordCompletion:
				return UpdateCompletionWordCompletion();
			case AchievementsManager.AchievementType.SecretCollection:
				return UpdateCompletionSecretCollection(after_match);
		}
		return false;
	}
}
