/*
 * Drives a share screen that cycles through several preview panels inside a screenshot zone and
 * shares the one on show. OnScreenEntry fills the four fixed panels, reading the word set by
 * SetEntry and the achievements set by SetAchievements. It then builds the item list, adding one
 * page-indicator dot per item. The prev and next buttons move an index through that list, and
 * SetDisplayedItem shows the matching panel and dot. Sharing either captures the zone to a PNG for
 * the native share dialog, or goes through Facebook sign-in and permission checks before uploading
 * the screenshot with a caption.
 */
using MelriLor.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Data;
using MelriLor.Social;
using MelriLor.Core;
using System.Globalization;

/// <summary>
/// Expects SetEntry, and optionally SetAchievements, to be called before OnScreenEntry, which must
/// run before any button handler reads the item list.
/// </summary>
public class SocialShareScreen : UISceneBase {

    GameObject option_find_the_word_object;
    GameObject option_high_score_object;
    GameObject option_achievement_object;
    GameObject option_secret_achievement;
    GameObject option_dictionary_completion;
    GameObject option_word_definition;

    GameObject hadley_dots_container;
    public GameObject prefab_hadleyDot;

    /// <summary>
    /// Assigned only by SetEntry; OnScreenEntry reads current_word's letters, definition and
    /// example without a null check.
    /// </summary>
    DictionaryManager.DictionaryEntry current_entry;
    DictionaryManager.SingleWord current_word;
    /// <summary>
    /// Kept across screen entries until the next SetAchievements call replaces its contents.
    /// </summary>
    List<AchievementState> newly_complete_achievements = new List<AchievementState>();

    /// <summary>
    /// The region whose on-screen pixels are captured by both share paths.
    /// </summary>
    [SerializeField] private RectTransform m_screenShotZone;

    /// <summary>
    /// Facebook permission that must appear in the granted list before DoShare will post.
    /// </summary>
    private const string c_publishActionsPermission = "publish_actions";

    /// <summary>
    /// Chooses which panel SetDisplayedItem shows and which caption text each share path uses.
    /// </summary>
    private enum SocialShareItemType {
        FindTheWord,
        HighScore,
        DictionaryCompletion,
        WordDefinition,
        Achievement,
        SecretAchievement
    }

    /// <summary>
    /// One page of the carousel; data is null for the four fixed types and holds the achievement
    /// for the two achievement types.
    /// </summary>
    private class SocialShareItem {
        public SocialShareItem(SocialShareItemType new_type, AchievementState new_data, GameObject new_container_object, GameObject new_hadley_dot) {
            type = new_type;
            data = new_data;
            container_object = new_container_object;
            hadley_dot = new_hadley_dot;
        }

        public SocialShareItemType type { get; set; }
        public AchievementState data { get; set; }
        public GameObject container_object { get; set; }
        public GameObject hadley_dot { get; set; }
    }
    /// <summary>
    /// Rebuilt on every OnScreenEntry; currently_displayed_item indexes into it.
    /// </summary>
    private List<SocialShareItem> social_share_items;
    private int currently_displayed_item;

    public void Awake() {
        option_find_the_word_object = transform.Find("ScreenshotZone/FindTheWord").gameObject;
        option_high_score_object = transform.Find("ScreenshotZone/HighScore").gameObject;
        option_dictionary_completion = transform.Find("ScreenshotZone/DictionaryCompletion").gameObject;
        option_word_definition = transform.Find("ScreenshotZone/WordDefinition").gameObject;
        option_achievement_object = transform.Find("ScreenshotZone/Achievement").gameObject;
        option_secret_achievement = transform.Find("ScreenshotZone/SecretAchievement").gameObject;
    }

    #region API
    /// <summary>
    /// Copies the elements into this screen's own list, so later changes to the caller's list do
    /// not alter what is shown.
    /// </summary>
    public void SetAchievements(List<AchievementState> achievements) {
        newly_complete_achievements.Clear();
        foreach (var a in achievements) {
            newly_complete_achievements.Add(a);
        }
    }

    public void SetEntry(DictionaryManager.DictionaryEntry entry, DictionaryManager.SingleWord word) {
        current_entry = entry;
        current_word = word;
    }
    #endregion API

    #region Local

    /// <summary>
    /// Finds the dot container on first use and clears the dots from any earlier entry; children
    /// are gathered into a list first, then destroyed.
    /// </summary>
    private void StripHadleyDots() {
        if(hadley_dots_container == null) {
            hadley_dots_container = transform.Find("HadleyDots").gameObject;
        }
        List<GameObject> objects_to_destroy = new List<GameObject>();
        for(int i = 0; i < hadley_dots_container.transform.childCount; i++) {
            objects_to_destroy.Add(hadley_dots_container.transform.GetChild(i).gameObject);
        }
        foreach(var item in objects_to_destroy) {
            GameObject.Destroy(item);
        }
    }

    /// <summary>
    /// Relies on hadley_dots_container being set, which StripHadleyDots does, so it must be called
    /// after that method.
    /// </summary>
    private GameObject AddHadleyDot() {
        var hadley_dot_object = GameObject.Instantiate(prefab_hadleyDot);
        // Every new dot starts unfilled; SetDisplayedItem later turns on only the current item's
        // fill.
        hadley_dot_object.transform.Find("Full").gameObject.SetActive(false);
        hadley_dot_object.transform.SetParent(hadley_dots_container.transform);
        // Resets scale to one after parenting, since SetParent keeps the world transform and could
        // otherwise leave a container-dependent scale.
        hadley_dot_object.transform.localScale = new Vector3(1,1,1);
        var hadley_dot_full = hadley_dot_object.transform.Find("Full").gameObject;

        // Returns the "Full" child rather than the dot itself, so toggling the stored object
        // switches the dot between empty and filled.
        return hadley_dot_full;
    }





    public void OnScreenEntry() {
        Log.Debug("Social OnScreenEntry");

        //Set the up the options
        var hs_data = option_high_score_object.transform.Find("RightBox/Value").gameObject.GetComponent<Text>();
        // The high score panel shows the tracked stat as a plain integer string.
        hs_data.text = Singleton<OverallStatsTracker>.Instance.StatHighScore.ToString();

        // Fills Letter0 to Letter3 from the last entry's letter order, so that order must hold at
        // least four letters.
        var fw_data = option_find_the_word_object.transform.Find("RightBox/ExampleWord").gameObject;
        var letters = Singleton<GameController>.Instance.GetLastEntryLetterOrder();
        Text fw_letter;
        for(int i = 0; i < 4; i++) {
            fw_letter = fw_data.transform.Find("Letter" + i + "/Text").gameObject.GetComponent<Text>();
            fw_letter.text = letters[i].ToString();
        }

        var word_data_word = option_word_definition.transform.Find("LeftBox/Value").gameObject.GetComponent<Text>();
        word_data_word.text = current_word.letters;
        var word_data_definition = option_word_definition.transform.Find("RightBox/TopText").gameObject.GetComponent<Text>();
        word_data_definition.text = current_word.definition;
        var word_data_example = option_word_definition.transform.Find("RightBox/BottomText").gameObject.GetComponent<Text>();

        string example_string = current_word.example;
        // Matches the word as a whole word, ignoring case, inside its example sentence so every
        // occurrence can be greyed out.
        var r = new Regex(string.Format(@"\b{0}\b", current_word.letters), RegexOptions.IgnoreCase);
        var m = r.Match(example_string);
        while (m.Success) {
            example_string = example_string.Insert(m.Index, "<color=gray>");
            example_string = example_string.Insert(m.Index + "<color=gray>".Length + 4, "</color>");
            // Resumes searching after both inserted tags (25 + 8 = 33 in the example), so the same
            // occurrence is not matched again.
            m = r.Match(example_string, m.Index + "<color=gray>".Length + 4 + "</color>".Length);
        }

        word_data_example.text = "\"" + example_string + "\"";

        var dict_completion_data = option_dictionary_completion.transform.Find("RightBox/Value").gameObject.GetComponent<Text>();
        // Pattern 1 puts the percent sign right after the number with no space, so with "P2" a
        // value of 0.1234 reads "12.34%".
        var dict_format_provider = new NumberFormatInfo();
        dict_format_provider.PercentPositivePattern = 1;
        dict_completion_data.text = (Singleton<DictionaryManager>.Instance.GetCompletion()).ToString("P2", dict_format_provider);

        StripHadleyDots();
        // Order matters: the four fixed panels come first, then one item per new achievement, and
        // each item gets its own dot in the same order.
        social_share_items = new List<SocialShareItem>();
        social_share_items.Add(new SocialShareItem(SocialShareItemType.FindTheWord, null, option_find_the_word_object, AddHadleyDot()));
        social_share_items.Add(new SocialShareItem(SocialShareItemType.HighScore, null, option_high_score_object, AddHadleyDot()));
        social_share_items.Add(new SocialShareItem(SocialShareItemType.DictionaryCompletion, null, option_dictionary_completion, AddHadleyDot()));
        social_share_items.Add(new SocialShareItem(SocialShareItemType.WordDefinition, null, option_word_definition, AddHadleyDot()));

        if (newly_complete_achievements.Count > 0) {
            foreach (var ach in newly_complete_achievements) {
                // Secret-collection achievements use the secret panel, which shows name and
                // description without tier or stars; all other types use the regular achievement
                // panel.
                if (ach.achievement_data.type == AchievementsManager.AchievementType.SecretCollection) {
                    social_share_items.Add(new SocialShareItem(SocialShareItemType.SecretAchievement, ach, option_secret_achievement, AddHadleyDot()));
                } else {
                    social_share_items.Add(new SocialShareItem(SocialShareItemType.Achievement, ach, option_achievement_object, AddHadleyDot()));
                }                
            }
        }

        // With new achievements, the screen opens on the last one added; otherwise it opens on the
        // find-the-word panel.
        if(newly_complete_achievements.Count > 0) {
            SetDisplayedItem(social_share_items.Count - 1);
        } else {
            SetDisplayedItem(0);
        }

    }


    public void OnButtonPress_Share() {
        StartCoroutine(DoSocialScreenshot());
    }

    #region Screenshot
    public System.Collections.IEnumerator DoSocialScreenshot() {
        // Waits for the end of the frame so ReadPixels copies the fully rendered frame.
        yield return new WaitForEndOfFrame();

        Vector3[] edgeCoords = new Vector3[4];
        // GetWorldCorners returns bottom-left at index 0 and top-right at index 2; the null camera
        // converts them as for a screen-space overlay canvas.
        m_screenShotZone.GetWorldCorners(edgeCoords);
        var topLeft = RectTransformUtility.WorldToScreenPoint(null, edgeCoords[0]);
        var bottomRight = RectTransformUtility.WorldToScreenPoint(null, edgeCoords[2]);

        // The difference is a positive width and height, and the rectangle starts at the
        // bottom-left corner, matching the bottom-left origin of ReadPixels.
        var size = bottomRight - topLeft;
        Rect screenRect = new Rect(topLeft.x, topLeft.y, size.x, size.y);

        // Fractional sizes are truncated to whole pixels; the texture has no mipmaps.
        var tex = new Texture2D((int)screenRect.width, (int)screenRect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(screenRect, 0, 0);
        tex.Apply();

        var screenshot = tex.EncodeToPNG();
        // A new GUID name per share keeps earlier files in the temporary cache from being
        // overwritten.
        var image_path = Application.temporaryCachePath + "/" + Guid.NewGuid().ToString() + ".png";
        System.IO.File.WriteAllBytes(image_path, screenshot);
        // The texture is no longer needed once encoded, so it is destroyed here rather than left
        // to linger.
        GameObject.Destroy(tex);
               
        var stringTable = Database.Instance.GetData<StringTableData>();
        string share_text_generic = String.Empty;
        string share_text_generic_twitter = String.Empty;
        var current_item = social_share_items[currently_displayed_item];
        // Only the find-the-word and high-score pages have translated captions; the other four
        // types share an empty generic text and a hashtag-only Twitter text.
        switch(current_item.type) {
            case SocialShareItemType.FindTheWord:
                share_text_generic = stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE_2");
                share_text_generic_twitter = stringTable.Translate("ID_TWITTER_SHARE_IMAGE_MESSAGE_2");
                break;
            case SocialShareItemType.HighScore:
                share_text_generic = stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE");
                share_text_generic_twitter = stringTable.Translate("ID_TWITTER_SHARE_IMAGE_MESSAGE");
                break;
            case SocialShareItemType.DictionaryCompletion:
            case SocialShareItemType.WordDefinition:
            case SocialShareItemType.Achievement:
            case SocialShareItemType.SecretAchievement:
                share_text_generic = String.Empty;
                share_text_generic_twitter = "#FourLetters";
                break;
        }

        Log.Debug(string.Format("Sharing text - {0}, {1}", share_text_generic, share_text_generic_twitter));

        // Passes the generic text, Twitter text, link and saved image path to the native share
        // dialog.
        SocialShare.OpenShareDialog(share_text_generic, share_text_generic_twitter, "http://share.example/four", image_path);

    }
    #endregion Screenshot
    #region Facebook
    public void OnButtonPress_FacebookShare() {
        // Signed-in users go straight to the permission check; others sign in first, and
        // OnSignInFinished resumes the flow.
        if (FacebookManager.Instance.IsLoggedIn) {
            DoCheckForPermissions(null);
        } else {
            ProfileManager.Instance.SignInWithFacebook(OnSignInFinished);
        }
    }

    /// <summary>
    /// The request argument is ignored; if the user is not logged in, nothing happens.
    /// </summary>
    public void DoCheckForPermissions(FacebookRequest request) {
        if (FacebookManager.Instance.IsLoggedIn) {
            // If the permission is missing, it is requested with DoShare as the callback, so
            // DoShare runs whether or not the user grants it.
            if (FacebookManager.Instance.UserGrantedPermissions.Contains(c_publishActionsPermission)) {
                //We have FB perms, continue
                DoShare(null);
            } else {
                //We don't have FB perms, ask for them
                FacebookManager.Instance.RequestPermissions(new List<string> { c_publishActionsPermission }, DoShare);
            }
        }
    }

    /// <summary>
    /// Also used as the permission-request callback, which is why it checks login and permission
    /// again before posting.
    /// </summary>
    public void DoShare(FacebookRequest request) {
        var stringTable = Database.Instance.GetData<StringTableData>();
        Vector3[] edgeCoords = new Vector3[4];
        m_screenShotZone.GetWorldCorners(edgeCoords);
        var topLeft = RectTransformUtility.WorldToScreenPoint(null, edgeCoords[0]);
        var bottomRight = RectTransformUtility.WorldToScreenPoint(null, edgeCoords[2]);

        var size = bottomRight - topLeft;
        Rect screenRect = new Rect(topLeft.x, topLeft.y, size.x, size.y);

        // When any check fails, nothing is posted and the screen stays open.
        if (FacebookManager.Instance.IsLoggedIn && FacebookManager.Instance.UserGrantedPermissions.Contains(c_publishActionsPermission) && m_screenShotZone != null) {
            string share_text_generic = string.Empty;
            var current_item = social_share_items[currently_displayed_item];
            switch (current_item.type) {
                case SocialShareItemType.FindTheWord:
                    // Every caption is a translated message, a dash, then the share link; the
                    // find-the-word page uses its own message and all others use the high-score
                    // one.
                    share_text_generic = string.Format("{0} - {1}", stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE_2"), "http://share.example/four"); ;
                    break;
                case SocialShareItemType.HighScore:
                    share_text_generic = string.Format("{0} - {1}", stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE"), "http://share.example/four"); ;
                    break;
                case SocialShareItemType.DictionaryCompletion:
                    share_text_generic = string.Format("{0} - {1}", stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE"), "http://share.example/four"); ;
                    break;
                case SocialShareItemType.WordDefinition:
                    share_text_generic = string.Format("{0} - {1}", stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE"), "http://share.example/four"); ;
                    break;
                case SocialShareItemType.Achievement:
                    share_text_generic = string.Format("{0} - {1}", stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE"), "http://share.example/four"); ;
                    break;
                case SocialShareItemType.SecretAchievement:
                    share_text_generic = string.Format("{0} - {1}", stringTable.Translate("ID_FACEBOOK_SHARE_IMAGE_MESSAGE"), "http://share.example/four"); ;
                    break;
            }

            // Hands the capture rectangle and caption to the Facebook manager; OnScreenShotTaken
            // runs when it reports back.
            FacebookManager.Instance.TakeScreenShotAndSendToFacebook(
                "FourLetters.png", 
                share_text_generic, 
                screenRect, 
                OnScreenShotTaken, 
                null
            );                
        }
    }

    /// <summary>
    /// The success flag is not read; the login state decides whether the permission step follows.
    /// </summary>
    private void OnSignInFinished(bool success) {
        if (FacebookManager.Instance.IsLoggedIn) {
            DoCheckForPermissions(null);
        }
    }
    #endregion Facebook
    #region Postscreenshot

    /// <summary>
    /// Leaves the share screen through the main flow's back trigger after the Facebook upload step.
    /// </summary>
    private void OnScreenShotTaken() {
        SetMainFlowTrigger("common_back");
    }
    #endregion Postscreenshot

    /// <summary>
    /// Wraps from the first item to the last.
    /// </summary>
    public void OnButtonPress_Prev() {
        if (currently_displayed_item == 0) {
            SetDisplayedItem(social_share_items.Count - 1);
        } else {
            SetDisplayedItem(currently_displayed_item - 1);
        }
    }

    /// <summary>
    /// Wraps from the last item to the first.
    /// </summary>
    public void OnButtonPress_Next() {
        if (currently_displayed_item == social_share_items.Count - 1) {
            SetDisplayedItem(0);
        } else {
            SetDisplayedItem(currently_displayed_item + 1);
        }
    }

    /// <summary>
    /// Hides every panel and dot, then shows one; several achievement items share one panel, so its
    /// content is rewritten each time it is shown.
    /// </summary>
    private void SetDisplayedItem(int index) {
        currently_displayed_item = index;
        foreach(var entry in social_share_items) {
            entry.container_object.SetActive(false);
            entry.hadley_dot.SetActive(false);
        }
        // Lights only the fill of the chosen item's dot; the others were hidden just above.
        var new_item_to_set = social_share_items[currently_displayed_item];
        new_item_to_set.hadley_dot.SetActive(true);
        switch (new_item_to_set.type) {
            case SocialShareItemType.FindTheWord:
                option_find_the_word_object.SetActive(true);
                break;
            case SocialShareItemType.HighScore:
                option_high_score_object.SetActive(true);
                break;
            case SocialShareItemType.DictionaryCompletion:
                option_dictionary_completion.SetActive(true);
                break;
            case SocialShareItemType.WordDefinition:
                option_word_definition.SetActive(true);
                break;
            case SocialShareItemType.Achievement:
                option_achievement_object.SetActive(true);

                //Update content
                var achievement_name_title = option_achievement_object.transform.Find("RightBox/AchievementName").gameObject.GetComponent<UILocalise>();
                // Tier 0 or 1 passes an empty tier argument; tier 3 passes "3" to the name string.
                if (new_item_to_set.data.achievement_data.tier <= 1) {
                    //No tier?  Just show text without tier
                    achievement_name_title.SetKeyWithArgs(new_item_to_set.data.achievement_data.name_string_id, "");
                } else {
                    achievement_name_title.SetKeyWithArgs(new_item_to_set.data.achievement_data.name_string_id, new_item_to_set.data.achievement_data.tier.ToString());
                }
                achievement_name_title.OnLocalize();

                var achievement_description = option_achievement_object.transform.Find("RightBox/AchievementDescription").gameObject.GetComponent<UILocalise>();
                // Dictionary-completion data is divided by 100, so 2500 becomes 25.
                if (new_item_to_set.data.achievement_data.type == AchievementsManager.AchievementType.DictionaryCompletion) {
                    achievement_description.SetKeyWithArgs(new_item_to_set.data.achievement_data.complete_string_id, (new_item_to_set.data.achievement_data.integer_data / 100.0f));
                } else if (new_item_to_set.data.achievement_data.type == AchievementsManager.AchievementType.AverageScore) {
                    // Average-score descriptions get the stored value plus a fixed second argument
                    // of 5.
                    achievement_description.SetKeyWithArgs(new_item_to_set.data.achievement_data.complete_string_id, new_item_to_set.data.achievement_data.integer_data, 5);
                } else if (new_item_to_set.data.achievement_data.type == AchievementsManager.AchievementType.WordCompletion) {
                    // Word-completion descriptions also get the achievement's string data as a
                    // second argument.
                    achievement_description.SetKeyWithArgs(new_item_to_set.data.achievement_data.complete_string_id, new_item_to_set.data.achievement_data.integer_data, new_item_to_set.data.achievement_data.string_data);
                } else {
                    achievement_description.SetKeyWithArgs(new_item_to_set.data.achievement_data.complete_string_id, new_item_to_set.data.achievement_data.integer_data);
                }
                achievement_description.OnLocalize();

                //Update Stars
                var star1 = option_achievement_object.transform.Find("RightBox/stars/star1").gameObject;
                var star2 = option_achievement_object.transform.Find("RightBox/stars/star2").gameObject;
                var star3 = option_achievement_object.transform.Find("RightBox/stars/star3").gameObject;
                var star4 = option_achievement_object.transform.Find("RightBox/stars/star4").gameObject;
                // Tier 0 shows a single star; any other tier shows three stars, plus a fourth when
                // max_tier exceeds 3.
                if (new_item_to_set.data.achievement_data.tier == 0) {
                    //No tiers? Only show the one star
                    star1.SetActive(true);
                    star2.SetActive(false);
                    star3.SetActive(false);
                    star4.SetActive(false);
                } else {
                    //Tiers, do something cool
                    star1.SetActive(true);
                    star2.SetActive(true);
                    star3.SetActive(true);
                    star4.SetActive(new_item_to_set.data.achievement_data.max_tier > 3);

                    // Each of stars two to four lights its "on" child when the tier passes its
                    // position; tier 2 with max_tier 3 lights star two, leaves star three dark and
                    // hides star four. Star one's "on" child is not changed here.
                    star2.transform.Find("on").gameObject.SetActive(new_item_to_set.data.achievement_data.tier > 1);
                    star3.transform.Find("on").gameObject.SetActive(new_item_to_set.data.achievement_data.tier > 2);
                    star4.transform.Find("on").gameObject.SetActive(new_item_to_set.data.achievement_data.tier > 3);
                }
                
                var ach_en = option_achievement_object.transform.Find("LeftBox/English").gameObject;
                var ach_ii = option_achievement_object.transform.Find("LeftBox/International").gameObject;
                
                // The device language decides unless a language override is active, in which case
                // the chosen language must be "english" to get the English artwork.
                bool is_english = (Application.systemLanguage == SystemLanguage.English);
                if (Database.Instance.GetData<StringTableData>().GetLanguageOverrideActive()) {
                    is_english = Database.Instance.GetData<StringTableData>().GetCurrentLanguage() == "english";
                }
                if (is_english) {
                    ach_en.SetActive(true);
                    ach_ii.SetActive(false);
                } else {
                    ach_en.SetActive(false);
                    ach_ii.SetActive(true);
                }
                break;
            case SocialShareItemType.SecretAchievement:
                option_secret_achievement.SetActive(true);

                //Update content
                var secret_name_title = option_secret_achievement.transform.Find("RightBox/AchievementName").gameObject.GetComponent<UILocalise>();
                // The secret panel's name is set straight from the key with no tier argument.
                secret_name_title.Key = new_item_to_set.data.achievement_data.name_string_id;
                secret_name_title.OnLocalize();

                var secret_description = option_secret_achievement.transform.Find("RightBox/AchievementDescription").gameObject.GetComponent<UILocalise>();
                // The secret description uses the completion key with no arguments.
                secret_description.SetKey(new_item_to_set.data.achievement_data.complete_string_id);
                    secret_description.OnLocalize();

                var secret_en = option_secret_achievement.transform.Find("LeftBox/English").gameObject;
                var secret_ii = option_secret_achievement.transform.Find("LeftBox/International").gameObject;

                // Picks the English or international artwork for the secret panel by the same rule
                // as the regular achievement panel.
                bool secret_is_english = (Application.systemLanguage == SystemLanguage.English);
                if (Database.Instance.GetData<StringTableData>().GetLanguageOverrideActive()) {
                    secret_is_english = Database.Instance.GetData<StringTableData>().GetCurrentLanguage() == "english";
                }
                if (secret_is_english) {
                    secret_en.SetActive(true);
                    secret_ii.SetActive(false);
                } else {
                    secret_en.SetActive(false);
                    secret_ii.SetActive(true);
                }
                break;
        }
    }
    #endregion Local
}
