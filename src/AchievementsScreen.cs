/*
 * Builds the scrolling list of achievements on this screen and keeps it in step with the chosen
 * Normal or Secret filter. Entering the screen resets the filter to Normal and populates the list,
 * and each filter button does the same for its own filter. Every populate first destroys the old
 * entries, then builds one entry per achievement from the prefab that matches its type. Leaving
 * the screen empties the list, clears the manager's newly-unlocked and newly-complete flags, saves
 * the manager and flushes key-value storage, in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using MelriLor.Core;

public class AchievementsScreen : UISceneBase
{
	#region Type Specifiers

	public enum AchievementsFilter
	{
		Normal,
		Secret,
	}

	#endregion

	#region Editor Public Fields

	public GameObject prefab_simpleAchievement;
	public GameObject prefab_wordCompletionAchievement;
	public GameObject prefab_initialLetterAchievement;
	public GameObject prefab_completeAchievement;

	#endregion

	#region Instance Fields

	private GameObject container_object;
	private GameObject filter_normal;
	private GameObject filter_secret;

	private AchievementsFilter current_filter;

	#endregion

	#region General Logic

	public void Awake()
	{
		// These hierarchy paths must exist under this object, since .gameObject is read straight
		// off each Find result.
		container_object = transform.Find("ScrollRect/Content").gameObject;
		filter_normal = transform.Find("Header/NormalButton").gameObject;
		filter_secret = transform.Find("Header/SecretButton").gameObject;
	}

	private void StripList()
	{
		// Looks the container up again when StripList runs before Awake has cached it.
		if (container_object == null)
		{
			container_object = transform.Find("ScrollRect/Content").gameObject;
		}

		// Every child is collected before any Destroy call, so the indexed walk over the transform
		// finishes first; Destroy removes the objects at the end of the frame, not at once.
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < container_object.transform.childCount; ++i)
		{
			children.Add(container_object.transform.GetChild(i).gameObject);
		}
		foreach (GameObject o in children)
		{
			GameObject.Destroy(o);
		}

		// A vertical normalized position of 1 is the top, so each rebuilt list starts scrolled to
		// its first entry.
		transform.Find("ScrollRect").gameObject.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1.0f;

		Canvas.ForceUpdateCanvases();
	}

	public void OnScreenEntry()
	{
		Log.Debug("Achievements OnScreenEntry");

		// The filter is reset on every entry, so the filter chosen on an earlier visit is not
		// kept.
		SetFilter(AchievementsFilter.Normal);

		PopulateScreen();
	}

	public void OnScreenExit()
	{
		Log.Debug("Achievements OnScreenExit");

		StripList();

		// The flags are cleared before Save, so the saved state already has them cleared, and Save
		// runs before Flush so that state reaches storage.
		Singleton<AchievementsManager>.Instance.ClearNewlyUnlockedFlags();
		Singleton<AchievementsManager>.Instance.ClearNewlyCompleteFlags();

		Singleton<AchievementsManager>.Instance.Save();
		MelriLor.Core.Storage.KeyValueStorage.Flush();
	}

	public void OnButtonPress_FilterNormal()
	{
		Log.Debug("Achievements OnButtonPress_FilterNormal");

		SetFilter(AchievementsFilter.Normal);

		PopulateScreen();
	}

	public void OnButtonPress_FilterSecret()
	{
		Log.Debug("Stats OnButtonPress_FilterSecret");

		SetFilter(AchievementsFilter.Secret);

		PopulateScreen();
	}

	/// <summary>
	/// Only records the filter and switches each header button's "on" animator bool; it does not
	/// rebuild the list, so callers run PopulateScreen afterwards. The null checks let it run
	/// before the buttons are cached.
	/// </summary>
	public void SetFilter(AchievementsFilter new_filter)
	{
		current_filter = new_filter;

		if (filter_normal)
		{
			filter_normal.GetComponent<Animator>().SetBool("on", current_filter == AchievementsFilter.Normal);
		}

		if (filter_secret)
		{
			filter_secret.GetComponent<Animator>().SetBool("on", current_filter == AchievementsFilter.Secret);
		}
	}



	private void PopulateScreen()
	{
		StripList();

		// The argument is true only for the Secret filter, which picks the set of achievements the
		// manager returns.
		List<AchievementState> achievementStates = Singleton<AchievementsManager>.Instance.GetUnlockedAndCompleteAchievements(current_filter == AchievementsFilter.Secret);

		foreach (AchievementState achievement_state in achievementStates)
		{
			Log.Debug("Adding achievement " + achievement_state.achievement_data.id);

			// The achievement with this ID is left out of the list until it is complete.
			if (achievement_state.achievement_data.id == AchievementsManager.EdgyAchievementID && !achievement_state.IsComplete())
			{
				continue;
			}

			// WordCompletion and SecretCollection share the word-completion prefab, InitialLetter
			// has its own prefab, DictionaryCompletion reuses the simple prefab with a flag set,
			// and every other type gets a plain simple entry.
			if (achievement_state.achievement_data.type == AchievementsManager.AchievementType.WordCompletion || achievement_state.achievement_data.type == AchievementsManager.AchievementType.SecretCollection)
			{
				AddWordCompletionEntry(achievement_state);
			}
			else if (achievement_state.achievement_data.type == AchievementsManager.AchievementType.InitialLetter)
			{
				AddInitialLetterEntry(achievement_state);
			}
			else if (achievement_state.achievement_data.type == AchievementsManager.AchievementType.DictionaryCompletion)
			{
				AddDictionaryCompletionEntry(achievement_state);
			}
			else
			{
				AddSimpleEntry(achievement_state);
			}

			Log.Debug("Added achievement " + achievement_state.achievement_data.id);
		}
	}

	#endregion

	// ###############################################################
	// AddEntry Methods
	// ###############################################################
	#region AddEntry Methods

	private void AddSimpleEntry(AchievementState achievement_state)
	{
		Log.Debug("Adding simple achievement " + achievement_state.achievement_data.id);

		// Each Add method follows the same steps: instantiate the prefab, hand over the state,
		// call Populate and then Refresh, and only then parent the entry into the list.
		GameObject new_entry = GameObject.Instantiate(prefab_simpleAchievement);

		AchievementsScreenItem_Simple achievement = new_entry.GetComponent<AchievementsScreenItem_Simple>();
		achievement.achievement_state = achievement_state;
		achievement.Populate();
		achievement.Refresh();

		new_entry.transform.SetParent(container_object.transform);
		// SetParent keeps world scale by default, which can change local scale under a scaled
		// canvas, so local scale is reset to 1.
		new_entry.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	private void AddWordCompletionEntry(AchievementState achievement_state)
	{
		Log.Debug("Adding word completion achievement " + achievement_state.achievement_data.id);

		GameObject new_entry = GameObject.Instantiate(prefab_wordCompletionAchievement);

		AchievementsScreenItem_WordCompletion achievement = new_entry.GetComponent<AchievementsScreenItem_WordCompletion>();
		achievement.achievement_state = achievement_state;
		achievement.Populate();
		achievement.Refresh();

		new_entry.transform.SetParent(container_object.transform);
		new_entry.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	private void AddInitialLetterEntry(AchievementState achievement_state)
	{
		Log.Debug("Adding word completion achievement " + achievement_state.achievement_data.id);

		GameObject new_entry = GameObject.Instantiate(prefab_initialLetterAchievement);

		AchievementsScreenItem_InitialLetter achievement = new_entry.GetComponent<AchievementsScreenItem_InitialLetter>();
		achievement.achievement_state = achievement_state;
		achievement.Populate();
		achievement.Refresh();

		new_entry.transform.SetParent(container_object.transform);
		new_entry.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	private void AddDictionaryCompletionEntry(AchievementState achievement_state)
	{
		Log.Debug("Adding dictionary achievement " + achievement_state.achievement_data.id);

		GameObject new_entry = GameObject.Instantiate(prefab_simpleAchievement);

		AchievementsScreenItem_Simple achievement = new_entry.GetComponent<AchievementsScreenItem_Simple>();
		achievement.achievement_state = achievement_state;
		// Must be set before Refresh, because Refresh reads it to choose the percentage display.
		achievement.is_dictionary_completion = true;
		achievement.Populate();
		achievement.Refresh();

		new_entry.transform.SetParent(container_object.transform);
		new_entry.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	#endregion
}
