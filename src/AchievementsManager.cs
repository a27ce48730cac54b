/*
 * Loads achievement definitions from an XML resource, builds one AchievementState per definition,
 * and keeps those states up to date. BootCheck and OnGameEnd repeat completion and unlock passes
 * until nothing changes, and OnGameEnd then pushes each state to the social platform. Initialise
 * must run first: it loads, evaluates, and only then authenticates, so the later social push sends
 * states that have already been checked. A dictionary reload rebuilds and rechecks everything. The
 * remaining methods are list queries, flag updates for notifications, and building localised
 * strings with per-type arguments.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using Data;
using MelriLor.Core;

/// <summary>
/// Singleton base; the state lists below are shared by every caller through the single instance.
/// </summary>
public class AchievementsManager : Singleton<AchievementsManager>
{
	#region Type Specifiers
	// ###############################################################
	// Nested Types
	// ###############################################################

	public enum AchievementType
	{
		MakeWordsInGame,
		LastSeconds,
		DictionaryCompletion,
		MaxSpeedBonus,
		SpellSpeed,
		TotalWords,
		AverageScore,
		ConsecutiveDays,
		InitialLetter,
		WordCompletion,
		SecretCollection,
	}

	[System.Serializable]
	public class AchievementData
	{
		public string id;
		public AchievementType type;
		public string prerequisite;
		public bool secret;
		public int integer_data;
		public string string_data;
		public int points_reward;
		public int tier;
		public int max_tier;
		public string name_string_id;
		public string incomplete_string_id;
		public string complete_string_id;
		public string gpg_id;
	}

	/// <summary>
	/// Kept as a constant so callers can look up this one secret achievement by id with
	/// GetAchievement or GetAchievementState.
	/// </summary>
	public const string EdgyAchievementID = "secret_edgy";

	#endregion

	#region Instance Fields

	/// <summary>
	/// Parallel views of the same definitions: Load fills both, and each state holds a reference to
	/// its definition object from the first list.
	/// </summary>
	private List<AchievementData> achievements_data = new List<AchievementData>();
	private List<AchievementState> achievement_states = new List<AchievementState>();

	#endregion

	#region MonoBehaviour Methods

	void Start()
	{
		// Subscribes for the object's lifetime, so every dictionary reload triggers a full reload
		// and recheck through OnDictionaryReloaded.
		DictionaryManager.Instance.EventDictionaryReloadedEvent += OnDictionaryReloaded;
	}

	#endregion

	#region Public Methods

	public void Initialise()
	{
		// Load must come before BootCheck, because BootCheck only walks the states that Load
		// creates.
		Load();
		BootCheck();

		SocialAuthenticate();
	}

	public void SocialAuthenticate()
	{
		// Social sign-in is only attempted on Android and iPhone players; on other platforms the
		// states are still loaded and checked but never pushed.
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Social.localUser.Authenticate(SocialAuthenticateCallback);
		}
	}
	public void SocialAuthenticateCallback(bool success)
	{
		if (success)
		{
			Log.Debug("Authenticated, checking achievements");

			// Request loaded achievements, and register a callback for processing them
			Social.LoadAchievements(SocialLoadAchievementsCallback);
		}
		else
		{
			Log.Debug("Failed to authenticate");
		}
	}
	/// <summary>
	/// The achievements array from the platform is not read; once authenticated, every local state
	/// pushes itself regardless of what the platform reports.
	/// </summary>
	public void SocialLoadAchievementsCallback(IAchievement[] achievements)
	{
		if (Social.localUser.authenticated)
		{
			foreach (var achievement_state in achievement_states)
			{
				achievement_state.PushToSocial();
			}
		}
	}

	/// <summary>
	/// Discards the previous states and rebuilds them from the resource, so AchievementState
	/// objects returned earlier by GetAchievementState are no longer the ones this manager updates.
	/// </summary>
	public void Load()
	{
		TextAsset asset = Resources.Load("achievements") as TextAsset;
		XmlReader xmlReader = XmlReader.Create(new StringReader(asset.text));
		XmlSerializer serializer = new XmlSerializer(typeof(List<AchievementData>));

		achievements_data = (List<AchievementData>)serializer.Deserialize(xmlReader);
		xmlReader.Close();

		achievement_states = new List<AchievementState>();
		foreach (var achievement_data in achievements_data)
		{
			AchievementState achievement_state = new AchievementState();
			achievement_state.achievement_data = achievement_data;

			// Init runs before Load on each state, and a state is only added to the list once both
			// have run.
			achievement_state.Init();
			achievement_state.Load();

			achievement_states.Add(achievement_state);
		}
	}

	public void Save()
	{
		foreach (var achievement_state in achievement_states)
		{
			achievement_state.Save();
		}
	}

	public void Reset()
	{
		foreach (var achievement_state in achievement_states)
		{
			achievement_state.Reset();
		}
	}

	/// <summary>
	/// Repeats until a full pass changes nothing. Completion runs before unlocking, so a state
	/// unlocked in one pass gets its completion checked in the next. For example, if completing A
	/// unlocks B and B is already satisfied, pass 1 completes A, pass 2 unlocks B, pass 3 completes
	/// B, and pass 4 changes nothing.
	/// </summary>
	private void BootCheck()
	{
		bool check = true;
		while (check)
		{
			check = false;

			// update unlocking achievements for completion check, and add it to the
			// necessary list
			foreach (var achievement_state in achievement_states)
			{
				if (achievement_state.IsUnlocked())
				{
					if (!achievement_state.IsComplete())
					{
						// accumulate whether we may have updated any of the completion
						// amounts, and therefore need to recheck everything.
						// note that, if it's run, IsComplete() will be correct after it
						// for the next loop
						check |= achievement_state.UpdateCompletion(false);
					}
				}
			}

			// update remaining achievements for unlocking
			foreach (var achievement_state in achievement_states)
			{
				if (!achievement_state.IsUnlocked())
				{
					// accumulate whether any were unlocked causing us to recheck
					check |= achievement_state.UpdateUnlockState();
				}
			}
		}
	}

	void OnDictionaryReloaded()
	{
		// grab the new achievements
		Load();

		// bootcheck needed for cross referencing to the stat count-based achievements that may have been unlocked
		BootCheck();
	}

	public void Recheck()
	{
		BootCheck();
	}

	public void DebugForceCheck()
	{
		BootCheck();
	}

	/// <summary>
	/// Uses the same fixed-point loop as BootCheck, but passes true to UpdateCompletion instead of
	/// false, then pushes all states if the user is signed in.
	/// </summary>
	public void OnGameEnd()
	{
		bool check = true;
		while (check)
		{
			check = false;

			// update unlocking achievements for completion check, and add it to the
			// necessary list
			foreach (var achievement_state in achievement_states)
			{
				if (achievement_state.IsUnlocked())
				{
					if (!achievement_state.IsComplete())
					{
						// accumulate whether we may have updated any of the completion
						// amounts, and therefore need to recheck everything.
						// note that, if it's run, IsComplete() will be correct after it
						// for the next loop
						check |= achievement_state.UpdateCompletion(true);
					}
				}
			}

			// update remaining achievements for unlocking
			foreach (var achievement_state in achievement_states)
			{
				if (!achievement_state.IsUnlocked())
				{
					// accumulate whether any were unlocked causing us to recheck
					check |= achievement_state.UpdateUnlockState();
				}
			}
		}

		if (Social.localUser.authenticated)
		{
			foreach (var achievement_state in achievement_states)
			{
				achievement_state.PushToSocial();
			}
		}
	}

	public AchievementData GetAchievement(string id)
	{
		foreach (var achievement_data in achievements_data)
		{
			if (achievement_data.id == id)
			{
				return achievement_data;
			}
		}

		return null;
	}

	/// <summary>
	/// Linear search by id; returns null when the id is unknown. With duplicate ids, the first
	/// match in file order is returned.
	/// </summary>
	public AchievementState GetAchievementState(string id)
	{
		foreach (var achievement_state in achievement_states)
		{
			if (achievement_state.achievement_data.id == id)
			{
				return achievement_state;
			}
		}

		return null;
	}

	/// <summary>
	/// Filters on the secret flag and keeps states that are unlocked or complete. When a higher
	/// tier of the same type is added, one earlier completed entry of a lower tier is removed. For
	/// example, a completed tier-1 entry followed in file order by a tier-2 entry of the same type
	/// leaves only tier 2. The break means at most one entry is removed per addition, and a lower
	/// tier that comes after a higher one is not culled.
	/// </summary>
	public List<AchievementState> GetUnlockedAndCompleteAchievements(bool secret)
	{
		List<AchievementState> achievementStates = new List<AchievementState>();

		foreach (AchievementState achievement_state in achievement_states)
		{
			if (achievement_state.achievement_data.secret == secret)
			{
				if (achievement_state.IsUnlocked() || achievement_state.IsComplete())
				{
					// cull completed ones of the same type of lower tier
					foreach (AchievementState addedAchievementState in achievementStates)
					{
						if (addedAchievementState.IsComplete() && addedAchievementState.achievement_data.type == achievement_state.achievement_data.type && addedAchievementState.achievement_data.tier < achievement_state.achievement_data.tier)
						{
							achievementStates.Remove(addedAchievementState);
							break;
						}
					}

					achievementStates.Add(achievement_state);
				}
			}
		}

		return achievementStates;
	}

	public List<AchievementState> GetNewlyCompleteAchievements()
	{
		List<AchievementState> achievementStates = new List<AchievementState>();

		foreach (AchievementState achievement_state in achievement_states)
		{
			if (achievement_state.ShouldShowNewlyCompleteNotification())
			{
				achievementStates.Add(achievement_state);
			}
		}

		return achievementStates;
	}

	/// <summary>
	/// True as soon as any state is newly unlocked or newly complete.
	/// </summary>
	public bool ShouldShowCallouts()
	{
		foreach (AchievementState achievement_state in achievement_states)
		{
			if (achievement_state.IsNewlyComplete() || achievement_state.IsNewlyUnlocked())
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only changes states whose newly-complete flag is set; the flag itself is cleared separately
	/// by ClearNewlyCompleteFlags.
	/// </summary>
	public void SetNewlyCompleteFlagsToNotified()
	{
		foreach (AchievementState achievement_state in achievement_states)
		{
			if (achievement_state.IsNewlyComplete())
			{
				achievement_state.SetNewlyCompleteNotified();
			}
		}
	}

	public void ClearNewlyUnlockedFlags()
	{
		foreach (AchievementState achievement_state in achievement_states)
		{
			if (achievement_state.IsNewlyUnlocked())
			{
				achievement_state.ClearNewlyUnlocked();
			}
		}
	}

	public void ClearNewlyCompleteFlags()
	{
		foreach (AchievementState achievement_state in achievement_states)
		{
			if (achievement_state.IsNewlyComplete())
			{
				achievement_state.ClearNewlyComplete();
			}
		}
	}

	public string LocalisedAchievementString(AchievementData achievementData, bool complete)
	{
		StringTableData stringTableData = Database.Instance.GetData<StringTableData>();

		var string_id = complete ? achievementData.complete_string_id : achievementData.incomplete_string_id;

		// Chooses the arguments by type. DictionaryCompletion divides the stored integer by 100,
		// so 2550 becomes 25.5. AverageScore passes the integer plus a fixed 5. WordCompletion
		// adds string_data, and every other type passes the integer alone.
		if (achievementData.type == AchievementType.DictionaryCompletion)
		{
			return stringTableData.TranslateWithParameter(string_id, achievementData.integer_data / 100.0f);
		}
		else if (achievementData.type == AchievementType.AverageScore)
		{
			return stringTableData.TranslateWithParameter(string_id, achievementData.integer_data, 5);
		}
		else if (achievementData.type == AchievementType.WordCompletion)
		{
			return stringTableData.TranslateWithParameter(string_id, achievementData.integer_data, achievementData.string_data);
		}
		else
		{
			return stringTableData.TranslateWithParameter(string_id, achievementData.integer_data);
		}
	}

	/// <summary>
	/// Same argument rules as the overload above, but translates into a named language through the
	/// static table call instead of the database's current string table.
	/// </summary>
	public string LocalisedAchievementString(string languageName, AchievementData achievementData, bool complete)
	{
		var string_id = complete ? achievementData.complete_string_id : achievementData.incomplete_string_id;

		if (achievementData.type == AchievementType.DictionaryCompletion)
		{
			return StringTableData.TranslateInLanguageWithParameter(languageName, string_id, achievementData.integer_data / 100.0f);
		}
		else if (achievementData.type == AchievementType.AverageScore)
		{
			return StringTableData.TranslateInLanguageWithParameter(languageName, string_id, achievementData.integer_data, 5);
		}
		else if (achievementData.type == AchievementType.WordCompletion)
		{
			return StringTableData.TranslateInLanguageWithParameter(languageName, string_id, achievementData.integer_data, achievementData.string_data);
		}
		else
		{
			return StringTableData.TranslateInLanguageWithParameter(languageName, string_id, achievementData.integer_data);
		}
	}

	#endregion
}
