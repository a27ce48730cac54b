/*
 * Debug menu whose buttons flip development flags held by GameController, UIController and a scene
 * object named BrandCampaignManager, or trigger dictionary, achievement and watch-stat debug
 * actions. Every toggle handler changes its flag first and then calls RefreshButtonStates, which
 * reads each flag back and drives the matching toggle Animator. The visuals therefore follow the
 * stored state rather than a copy kept by this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugScreen : UISceneBase
{
	/// <summary>
	/// Syncs the toggle visuals on open, since the flags may have changed while the screen was
	/// hidden.
	/// </summary>
	public void OnScreenEntry()
	{
		RefreshButtonStates();
	}

    public void OnButtonClick_ToggleSlowGameTimer()
	{
		Singleton<GameController>.Instance.m_DebugSlowTimer = !Singleton<GameController>.Instance.m_DebugSlowTimer;

		RefreshButtonStates();
	}

    public void OnButtonClick_ToggleEasyBonuses()
	{
		Singleton<GameController>.Instance.m_DebugEasyBonuses = !Singleton<GameController>.Instance.m_DebugEasyBonuses;

		RefreshButtonStates();
	}

    public void OnButtonClick_ToggleLOCDebug()
	{
		Singleton<UIController>.Instance.ToggleLOCDebugMode();

		RefreshButtonStates();
	}

    public void OnButtonClick_ToggleAchievementsDebug()
    {
        Singleton<UIController>.Instance.ToggleAchievementDebugMode();

        RefreshButtonStates();
    }

	public void OnButtonClick_ResetProfile()
	{
		profile_manager.ResetProfile();

		// Re-runs the entry logic after the reset so the toggles show the reset state, then
		// recomputes banner ad sizing.
		OnScreenEntry();
		Singleton<UIController>.Instance.RefreshBannerAdSizing();
	}

    public void OnButtonClick_ResetAchievements()
    {
    }

    public void OnButtonClick_CollectAllWords()
	{
		Singleton<DictionaryManager>.Instance.DebugCollectAllWords();

		// Forces an achievement check after the bulk collection, so word-count achievements see
		// the new words without waiting for normal play.
		Singleton<AchievementsManager>.Instance.DebugForceCheck();
    }

    public void OnButtonClick_CollectRandomWords(int amount)
	{
		Singleton<DictionaryManager>.Instance.DebugCollectRandomWords(amount);

		Singleton<AchievementsManager>.Instance.DebugForceCheck();
	}

	public void OnButtonClick_AddWatchGame()
	{
		Singleton<WatchStatsTracker>.Instance.DebugCreateDebugWatchGameRecord();
	}


	public void OnButtonClick_ProcessWatchGames()
	{
		Singleton<WatchStatsTracker>.Instance.ProcessWatchGameRecords();
	}


    public void OnButtonClick_ToggleAllWordsBrandCampaign()
	{
		// The manager is located by object name on every click; if no object has that name, or it
		// lacks the component, the click changes nothing and the refresh shows the toggle off.
		GameObject coBrandManager = GameObject.Find("BrandCampaignManager");
		if (coBrandManager != null)
		{
			BrandCampaignManager manager = coBrandManager.GetComponent<BrandCampaignManager>();
			if (manager != null)
			{
				manager.debug_all_words_are_sponsored = !manager.debug_all_words_are_sponsored;
			}
		}

		RefreshButtonStates();
	}

    public void OnButtonClick_ToggleAllWordsLootsie()
	{
		RefreshButtonStates();
	}

    private void RefreshButtonStates()
	{
		// Each item is found by a fixed hierarchy path under this screen, and its Animator's "on"
		// bool is set from the current flag; if a path segment is renamed in the scene, Find
		// returns null and the .gameObject access throws.
		Animator slow_timer_toggle = base.transform.Find("ScrollRect/Content/SlowGameTimerItem/ToggleButton").gameObject.GetComponent<Animator>();
		slow_timer_toggle.SetBool("on", Singleton<GameController>.Instance.m_DebugSlowTimer);

		Animator easy_bonuses_toggle = base.transform.Find("ScrollRect/Content/EasyBonusesItem/ToggleButton").gameObject.GetComponent<Animator>();
		easy_bonuses_toggle.SetBool("on", Singleton<GameController>.Instance.m_DebugEasyBonuses);

		Animator loc_debug_toggle = base.transform.Find("ScrollRect/Content/LOCDebugItem/ToggleButton").gameObject.GetComponent<Animator>();
		loc_debug_toggle.SetBool("on", Singleton<UIController>.Instance.IsLOCDebugModeEnabled());

        Animator achievements_debug_toggle = base.transform.Find("ScrollRect/Content/AchievementsDebugItem/ToggleButton").gameObject.GetComponent<Animator>();
        achievements_debug_toggle.SetBool("on", Singleton<UIController>.Instance.IsAchievementDebugModeEnabled());

        // Both default to off and stay off unless the brand manager is found below.
        bool all_words_are_sponsored = false;
		bool all_words_are_lootsie = false;

		GameObject coBrandManager = GameObject.Find("BrandCampaignManager");
		if (coBrandManager != null)
		{
			BrandCampaignManager manager = coBrandManager.GetComponent<BrandCampaignManager>();
			if (manager != null)
			{
				all_words_are_sponsored = manager.debug_all_words_are_sponsored;
			}
		}

		Animator brand_debug_toggle = base.transform.Find("ScrollRect/Content/BrandDebugItem/ToggleButton").gameObject.GetComponent<Animator>();
		brand_debug_toggle.SetBool("on", all_words_are_sponsored);

		Animator lootsie_debug_toggle = base.transform.Find("ScrollRect/Content/LootsieDebugItem/ToggleButton").gameObject.GetComponent<Animator>();
		lootsie_debug_toggle.SetBool("on", all_words_are_lootsie);
	}
}
