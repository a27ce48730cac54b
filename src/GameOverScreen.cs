/*
 * Runs the game-over screen. OnScreenEntry reads the last dictionary entry and score from
 * GameController, fills the four example-word letters and a localised "other words" label, hands
 * achievements and the entry to the social share screen, and picks the score or high-score
 * animation. The Animator then calls the OnAnimEvent_ methods: starting the count-up sets a timer
 * that Update uses to ramp the shown score, ending it snaps to the target, and the intro end
 * starts the ticker. OnScreenEntry must run before these events, because it sets score_value_text,
 * target_score and newly_complete_achievements. Continue saves progress, then tries an upsell,
 * pop-up or interstitial by remote priority, else returns to the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : UISceneBase
{
    public static event Action<GameObject> OnGameOverScreenEntryEvent;
    public static event Action OnUpsellAvailableEvent;
    
    Text score_value_text;

    /// <summary>
    /// Length of the score count-up in seconds. Update scales the displayed score by the fraction
    /// of this period that has elapsed.
    /// </summary>
    const float m_ScoreCountdownPeriod = 0.3f;
    /// <summary>
    /// Positive only while the count-up runs. OnAnimEvent_StartScoreCountUp sets it and Update
    /// drains it.
    /// </summary>
    float score_countdown_timer = 0f;
    int target_score = 0;

    List<AchievementState> newly_complete_achievements;

	DictionaryManager.DictionaryEntry last_entry;
    DictionaryManager.SingleWord example_word;

    public void OnScreenEntry()
    {
        // Handle multi-touch issues in Unity
        Input.multiTouchEnabled = false;

        GameController game_controller = Singleton<GameController>.Instance;
        last_entry = game_controller.GetLastEntry();

        UILocalise other_words_label = transform.Find("ExampleWord/LabelBottomMask/LabelBottom").gameObject.GetComponent<UILocalise>();
        example_word = last_entry.GetLeastObscureWordNonEdgy();

        // Reads letters[0] to letters[3], so the example word needs at least four letters and
        // Letter0 to Letter3 must exist under ExampleWord.
        for(int i = 0; i < 4; i++)
        {
            Text letter_text = transform.Find("ExampleWord/Letter" + i + "/Text").gameObject.GetComponent<Text>();
            letter_text.text = example_word.letters[i].ToString();
        }

        // The label counts the alternatives besides the example word. For example, an entry with 5
        // words passes 4 as the argument.
        if(last_entry.words.Count == 1)
        {
            other_words_label.gameObject.SetActive(false);
            other_words_label.SetKey(string.Empty);
        }
        else if(last_entry.words.Count == 2)
        {
            other_words_label.gameObject.SetActive(true);
            other_words_label.SetKey("ID_GAMEOVER_OR_ONE_OTHER_WORD");
        }
        else
        {
            other_words_label.gameObject.SetActive(true);
            other_words_label.SetKeyWithArgs("ID_GAMEOVER_OR_OTHER_WORDS", last_entry.words.Count - 1);
        }

        other_words_label.OnLocalize();

        AchievementsManager achievements_manager = Singleton<AchievementsManager>.Instance;
        newly_complete_achievements = achievements_manager.GetNewlyCompleteAchievements();
        SocialShareScreen social_share_screen = Singleton<UIController>.Instance.transform.Find("Menu/SocialShare").gameObject.GetComponent<SocialShareScreen>();
        social_share_screen.SetAchievements(newly_complete_achievements);
        social_share_screen.SetEntry(last_entry, example_word);

        target_score = game_controller.GetScore();
        bool new_best = game_controller.IsNewHighScore();

        score_value_text = transform.Find("Score/ScoreMask/Value").gameObject.GetComponent<Text>();
        score_value_text.text = "0";

        // A moment is saved only when the profile allows it and at least one achievement was newly
        // completed, using the last one's localised text. Debug builds with the debug flag save a
        // placeholder instead. Otherwise any pending pop-up is discarded, so
        // TryShowUpsellKiipOrAdvert cannot find a stale one.
        if(Singleton<ProfileManager>.Instance.ShouldShowKiip() && newly_complete_achievements.Count>0)
        {
			AchievementState newly_complete_achievements_last = newly_complete_achievements[newly_complete_achievements.Count - 1];
			string text_identifier = Singleton<AchievementsManager>.Instance.LocalisedAchievementString(newly_complete_achievements_last.achievement_data, true);
			Singleton<UpsellManager>.Instance.SaveKiipMoment(text_identifier, 0);
        }
        else if(Singleton<ProfileManager>.Instance.ShouldShowKiip() && Debug.isDebugBuild && Singleton<UpsellManager>.Instance.DebugAlwaysShowKiipPoptart)
        {
            Singleton<UpsellManager>.Instance.SaveKiipMoment("Example Moment", 0);
        }
        else
        {
        	Singleton<UpsellManager>.Instance.DiscardAnyPoptart();
        }

        if(new_best)
        {
            GetComponent<Animator>().SetTrigger("to_high_score");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("to_score");
        }

        GameObject brand_campaign_controller = GameObject.Find("BrandCampaignManager");
		BrandCampaignManager brand_campaign_manager = brand_campaign_controller != null ? brand_campaign_controller.GetComponent<BrandCampaignManager>() : null;
		if(brand_campaign_manager != null && brand_campaign_manager.NumCampaignWordsSpelled > 0)
		{
			// Background music for Campaign
			Singleton<AudioController>.Instance.PlayResultsMusic();
		}

        // Subscribers receive this screen's GameObject.
        if(OnGameOverScreenEntryEvent != null)
        {
            OnGameOverScreenEntryEvent(this.gameObject);
        }
    }

    public void OnAnimEvent_Suspend()
    {
        GetComponent<Animator>().SetTrigger("to_suspended");
    }

    public void OnAnimEvent_Resume()
    {
        GetComponent<Animator>().SetTrigger("to_unsuspended");
    }

    public override void Update()
    {
        if(score_countdown_timer > 0)
        {
            score_countdown_timer -= Time.deltaTime;

            // Once the timer crosses zero the exact target is written, so truncation from the
            // ratio never leaves the score short.
            if(score_countdown_timer <= 0)
            {
                score_value_text.text = target_score.ToString();
            }
            else
            {
                // Example: target 1000 with 0.15 of 0.3 seconds left gives ratio 0.5 and shows
                // 500. The int cast truncates.
                float ratio = 1.0f - (score_countdown_timer / m_ScoreCountdownPeriod);

                int current_display_score = (int)(target_score * ratio);
                score_value_text.text = current_display_score.ToString();
            }
        }

        base.Update();
    }

    public void OnAnimEvent_StartScoreCountUp()
    {
        score_countdown_timer = m_ScoreCountdownPeriod;
        audio_controller.StartCountdownLoop();
    }

    public void OnAnimEvent_EndScoreCountUp()
    {
        // Forces the final value wherever the Update ramp had reached.
        score_value_text.text = target_score.ToString();
        audio_controller.EndCountdownLoop();
        if(Singleton<GameController>.Instance.IsNewHighScore())
        {
            audio_controller.PlayGameOverHighScoreClip();
        }
        else
        {
            audio_controller.PlayGameOverScoreClip();
        }
    }

    public void OnAnimEvent_LetterBubble()
    {
        audio_controller.PlayLetterBubble();
    }

    public void OnAnimEvent_IntroFinished()
    {
        ui_controller.OnAnimEvent_GameOverIntroFinished();
        
        // The definition button sits on the last letter and is activated only after the intro
        // ends.
        GameObject definition_button = transform.Find("ExampleWord/Letter3/DefinitionButton").gameObject;
        definition_button.GetComponent<Animator>().SetTrigger("activate");
        audio_controller.PlayLetterBubble();

        GameObject ticker_container = transform.Find("Ticker").gameObject;
        // Uses the achievements list gathered in OnScreenEntry.
        ticker_container.GetComponent<GameOverTicker>().SetAchievements(newly_complete_achievements);
        ticker_container.GetComponent<GameOverTicker>().StartTicker();
    }

    public void OnAnimEvent_OutroFinished()
    {
        ui_controller.OnAnimEvent_DeactivateGameOverScreen();
    }

    public void OnButtonPress_Definition()
    {
        // Suspends this screen's animator before the main flow opens the definition popup for the
        // same entry and example word.
        OnAnimEvent_Suspend();
        DefinitionPopup definition_popup = ui_controller.transform.Find("Menu/DefinitionPopup").gameObject.GetComponent<DefinitionPopup>();
        definition_popup.SetEntry(last_entry, example_word);
        ui_controller.SetMainFlowTrigger("to_definitionPopup");
    }

    public void OnButtonPress_Continue()
    {
        // Achievements are marked notified and the profile saved before leaving, so they are not
        // reported as newly complete again.
        Singleton<AchievementsManager>.Instance.SetNewlyCompleteFlagsToNotified();
        Singleton<ProfileManager>.Instance.SaveProfile();

        GetComponent<Animator>().SetTrigger("to_outro");
        // The main-menu transition and OnUpsellAvailableEvent happen only when nothing was shown.
        // Each shown path sets its own flow triggers instead.
        if(!TryShowUpsellKiipOrAdvert())
        {
            Singleton<UIController>.Instance.SetMainFlowTrigger("gameOver_to_mainMenu");
            if(OnUpsellAvailableEvent != null)
            {
                OnUpsellAvailableEvent();
            }
        }
    }

    /// <summary>
    /// Returns true once it has triggered one option. It returns false when there is no remote
    /// config or no option qualifies.
    /// </summary>
    bool TryShowUpsellKiipOrAdvert()
    {
        RemoteConfigSettings remote_config = Singleton<RemoteConfigSettings>.Instance;
        if(remote_config == null)
        {
            return false;
        }

        // Scans priorities from the highest down to 1, so an option with priority 0 or less is
        // never reached. Example: Upsell 1, Kiip 3, Interstitial 2 checks the pop-up at i = 3,
        // then the interstitial, then the upsell. At equal priority the branches are tried in the
        // order upsell, pop-up, interstitial, and the first that qualifies wins.
        int max_priority = Mathf.Max(remote_config.AdvertPriority_Upsell, Mathf.Max(remote_config.AdvertPriority_Kiip, remote_config.AdvertPriority_Interstitial));
        for(int i = max_priority; i > 0; --i)
        {
            if(i == remote_config.AdvertPriority_Upsell && Singleton<UpsellManager>.Instance.ShouldShowUpsell())
            {
                Singleton<UpsellManager>.Instance.ShowUpsell();
                return true;
            }
            else if(i == remote_config.AdvertPriority_Kiip
                && Singleton<ProfileManager>.Instance.ShouldShowKiip()
                && Singleton<UpsellManager>.Instance.KiipPoptartAvailable())
            {
                // Two triggers are set: the first leaves game over into the upsell flow, and the
                // second selects the pop-up state within it.
                Singleton<UIController>.Instance.SetMainFlowTrigger("gameOver_to_upsell");
                Singleton<UIController>.Instance.SetMainFlowTrigger("to_kiipPoptart");
                return true;
            }
            else if(i == remote_config.AdvertPriority_Interstitial && Singleton<ProfileManager>.Instance.ShouldShowInterstitialAdvert())
            {
                Singleton<UIController>.Instance.SetMainFlowTrigger("gameOver_to_upsell");
                Singleton<UIController>.Instance.SetMainFlowTrigger("to_interstitialAdvert");
                return true;
            }
        }
        return false;
    }
}
