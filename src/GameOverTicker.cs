/*
 * Runs the game-over ticker panel, which shows newly completed achievements, a leaderboard notice
 * or a tip by setting Animator triggers and filling localised text under named child transforms.
 * SetAchievements fills a queue that StartTicker and the animator's
 * OnAnimEvent_AchievementDisplayed event drain one entry at a time, ending with the "end" trigger.
 * Once the queue is empty, StartTicker picks a leaderboard message only when Facebook is
 * authenticated and no leaderboard request is active; otherwise it shows a tip. The
 * new_achievement_callout flag controls the NewBadge on the achievement button and is cleared when
 * the player opens the achievements screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelriLor.PCubed.Services;

public class GameOverTicker : MonoBehaviour
{
    /// <summary>
    /// ShowNextAchievement removes entries from the front, so achievements display in the order
    /// SetAchievements received them.
    /// </summary>
    List<AchievementState> newly_complete_achievements = new List<AchievementState>();
    /// <summary>
    /// Shown or hidden on the AchievementButton/NewBadge object; only SetAchievements sets it and
    /// only the view-achievements button clears it.
    /// </summary>
    bool new_achievement_callout = false;

	void Start()
	{
	}
	
	void Update()
	{
	}

    /// <summary>
    /// Entries are copied into the queue rather than keeping the caller's list, so the caller's
    /// list is left untouched. Anything still queued is discarded, and the badge flag becomes true
    /// even for an empty list.
    /// </summary>
    public void SetAchievements(List<AchievementState> achievements)
    {
        newly_complete_achievements.Clear();
        foreach(AchievementState achievement in achievements)
        {
            newly_complete_achievements.Add(achievement);
        }

        new_achievement_callout = true;
    }

    public void OnButtonPress_ViewAchievements()
    {
        // With the queue emptied, the next OnAnimEvent_AchievementDisplayed sets "end" instead of
        // showing any remaining achievements.
        newly_complete_achievements.Clear();
        Singleton<UIController>.Instance.SetMainFlowTrigger("to_achievements");

        new_achievement_callout = false;
        GameObject new_badge_container = transform.Find("AchievementButton/NewBadge").gameObject;
        new_badge_container.SetActive(new_achievement_callout);
    }

    // Called by animator when the achievement callout has finished displaying.
    public void OnAnimEvent_AchievementDisplayed()
    {
        // Each achievement animation ends with this event, so the queue plays back as a chain
        // until it is empty.
        if(newly_complete_achievements.Count > 0)
        {
            ShowNextAchievement();
        }
        else
        {
            GetComponent<Animator>().SetTrigger("end");
        }
    }

    public void StartTicker()
    {
        // Pending achievements always win. Then come leaderboard movement and the points gap to
        // the player ahead after a new high score, which is skipped when the user is already
        // first. A tip is the fallback.
        if(newly_complete_achievements.Count > 0)
        {
            ShowNextAchievement();
        } 
        else if(Singleton<ProfileManager>.Instance.IsFacebookAuthenticated() && ! Singleton<LeaderboardManager>.Instance.IsRequestActive())
        {
            if(Singleton<LeaderboardManager>.Instance.LeaderboardPositionChanged())
            {
                ShowLeaderboardChange();
            }
            else if(Singleton<GameController>.Instance.IsNewHighScore() && ! Singleton<LeaderboardManager>.Instance.IsInFirstPlace())
            {
                ShowLeaderboardDiff();
            }
            else
            {
                ShowTip();
            }
        }
        else
        {
            ShowTip();
        }
    }

    void ShowNextAchievement()
    {
        // The entry at index 0 is the first occurrence of this object, so Remove drops exactly
        // that one.
        AchievementState state = newly_complete_achievements[0];
        newly_complete_achievements.Remove(state);
        UILocalise achievement_name_text = transform.Find("Achievement/AchievementName").gameObject.GetComponent<UILocalise>();
        achievement_name_text.SetKey(state.achievement_data.name_string_id);
        // Tier 1 or below passes an empty argument, so the name has no numeral. Tier 3 passes "3"
        // into the localised name.
        if(state.achievement_data.tier <= 1)
        {
            achievement_name_text.SetKeyWithArgs(state.achievement_data.name_string_id, string.Empty);
        }
        else
        {
            achievement_name_text.SetKeyWithArgs(state.achievement_data.name_string_id, state.achievement_data.tier.ToString());
        }
        achievement_name_text.OnLocalize();

        GameObject gold_star_1 = transform.Find("Achievement/stars/star1").gameObject;
		GameObject gold_star_2 = transform.Find("Achievement/stars/star2").gameObject;
		GameObject gold_star_3 = transform.Find("Achievement/stars/star3").gameObject;
		GameObject gold_star_4 = transform.Find("Achievement/stars/star4").gameObject;

        // Stars track the tier up to four: tier 3 lights stars 1 to 3, and tier 0 or 1 still
        // lights star 1.
        gold_star_1.SetActive(true);
        gold_star_2.SetActive(state.achievement_data.tier > 1);
		gold_star_3.SetActive(state.achievement_data.tier > 2);
		gold_star_4.SetActive(state.achievement_data.tier > 3);

        GetComponent<Animator>().SetTrigger("achievement");

        GameObject new_badge_container = transform.Find("AchievementButton/NewBadge").gameObject;
        new_badge_container.SetActive(new_achievement_callout);
    }

    /// <summary>
    /// Uses the Facebook profile sprite when ProfileImageManager returns one. Otherwise the picture
    /// is hidden and the plain backing image is shown.
    /// </summary>
    void SetUserOnLeaderboardNode(long user_id)
    {
        Image backing = transform.Find("Leaderboard/bubble/Mask/Backing").gameObject.GetComponent<Image>();
        Image picture = transform.Find("Leaderboard/bubble/Mask/ProfilePic").gameObject.GetComponent<Image>();

        Sprite profile_pic = Singleton<ProfileImageManager>.Instance.GetFacebookProfileImage(user_id);
        if(profile_pic)
        {
            picture.sprite = profile_pic;
            picture.enabled = true;
            backing.enabled = false;
        }
        else
        {
            picture.enabled = false;
            backing.enabled = true;
        }
    }

    void ShowLeaderboardChange()
    {
        LeaderboardManager leaderboard_manager = Singleton<LeaderboardManager>.Instance;

        UILocalise notice_text = transform.Find("Leaderboard/bubble/Text").gameObject.GetComponent<UILocalise>();
        // Positions are zero-based, and the text adds 1. The first-place message needs a move into
        // index 0 from a lower place.
        if(leaderboard_manager.CurrentPlayerPosition == 0 && leaderboard_manager.PreviousPlayerPosition > 0)
        {
            notice_text.SetKey("ID_LEADERBOARD_NOTICE_FIRST_PLACE");
            notice_text.OnLocalize();
            SetUserOnLeaderboardNode(Singleton<ProfileManager>.Instance.GetUserID());
        }
        else if(leaderboard_manager.NormalPlayersOvertakenByUser.Count > 0)
        {
            // One overtaken player, or no gain in position, names that player and shows their
            // picture. Otherwise the text reports places gained: previous 5 and current 2 give
            // move_count 3 and display position 3.
            if(leaderboard_manager.NormalPlayersOvertakenByUser.Count == 1 || leaderboard_manager.CurrentPlayerPosition >= leaderboard_manager.PreviousPlayerPosition)
            {
                notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_OVERTAKEN", leaderboard_manager.NormalPlayersOvertakenByUser[0].Alias);
                notice_text.OnLocalize();
                SetUserOnLeaderboardNode(leaderboard_manager.NormalPlayersOvertakenByUser[0].UserID);
            }
            else
            {
                int move_count = leaderboard_manager.PreviousPlayerPosition - leaderboard_manager.CurrentPlayerPosition;
                if(move_count == 1)
                {
                    notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_UP_PLACE", leaderboard_manager.CurrentPlayerPosition + 1);
                }
                else
                {
                    notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_UP_PLACES", move_count, leaderboard_manager.CurrentPlayerPosition + 1);
                }
                notice_text.OnLocalize();
                SetUserOnLeaderboardNode(Singleton<ProfileManager>.Instance.GetUserID());
            }
        }
        else if(leaderboard_manager.NormalPlayersWhoOvertookUser.Count > 0)
        {
            // Mirrors the overtaken case. Previous 2 and current 5 give move_count 3 and display
            // position 6, with the user's own picture.
            if(leaderboard_manager.NormalPlayersWhoOvertookUser.Count == 1 || leaderboard_manager.CurrentPlayerPosition <= leaderboard_manager.PreviousPlayerPosition)
            {
                notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_BEEN_OVERTAKEN", leaderboard_manager.NormalPlayersWhoOvertookUser[0].Alias);
                notice_text.OnLocalize();
                SetUserOnLeaderboardNode(leaderboard_manager.NormalPlayersWhoOvertookUser[0].UserID);
            }
            else
            {
                int move_count = leaderboard_manager.CurrentPlayerPosition - leaderboard_manager.PreviousPlayerPosition;
                if(move_count == 1)
                {
                    notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_DOWN_PLACE", leaderboard_manager.CurrentPlayerPosition + 1);
                }
                else
                {
                    notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_DOWN_PLACES", move_count, leaderboard_manager.CurrentPlayerPosition + 1);
                }
                notice_text.OnLocalize();
                SetUserOnLeaderboardNode(Singleton<ProfileManager>.Instance.GetUserID());
            }
        }

        GetComponent<Animator>().SetTrigger("leaderboard");
    }

    void ShowLeaderboardDiff()
    {
        UILocalise notice_text = transform.Find("Leaderboard/bubble/Text").gameObject.GetComponent<UILocalise>();

        LeaderboardScore normal_player_in_front = Singleton<LeaderboardManager>.Instance.NormalPlayerInFrontOfUser;
        // Score is cast to int before subtracting the stored high score. A score ahead of 120
        // against a high score of 100 gives 20 and the plural key; exactly 1 uses the singular
        // key.
        int difference = (int)normal_player_in_front.Score - Singleton<OverallStatsTracker>.Instance.StatHighScore;
        if(difference == 1)
        {
            notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_POINTS_DIFF_SINGULAR", normal_player_in_front.Alias);
            notice_text.OnLocalize();
        }
        else
        {
            notice_text.SetKeyWithArgs("ID_LEADERBOARD_NOTICE_POINTS_DIFF", difference, normal_player_in_front.Alias);
            notice_text.OnLocalize();
        }

        SetUserOnLeaderboardNode(normal_player_in_front.UserID);
        GetComponent<Animator>().SetTrigger("leaderboard");
    }

    void ShowTip()
    {
        int tip_index = Singleton<UIController>.Instance.GetNextTipIndex();

        UILocalise tip_text = transform.Find("Tip/Bubble/TipText").gameObject.GetComponent<UILocalise>();
        // Tip keys are one-based and zero-padded to three digits: index 0 gives ID_TIP_001 and
        // index 11 gives ID_TIP_012.
        tip_text.SetKey(string.Format("ID_TIP_{0}", (tip_index+1).ToString("000")));

        GetComponent<Animator>().SetTrigger("tip");
    }
}
