/*
 * Base class for one row on the achievements screen, holding the AchievementState it shows and
 * shared helpers that subclasses call from Refresh. The helpers fill the title and body text, the
 * tier stars, the progress bar and the new badge, all by looking up fixed child paths under this
 * transform. Populate and Refresh do nothing here and are meant to be overridden.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsScreenItem : MonoBehaviour
{
    #region Editor Public Fields

    /// <summary>
    /// Must be set before any helper runs, since every helper reads it.
    /// </summary>
    public AchievementState achievement_state;

    #endregion

    #region Constants

    /// <summary>
    /// Matches the star1 to star4 child objects that SetTierCommon looks up.
    /// </summary>
    const int max_display_stars = 4;

    #endregion

    #region Instance Fields

    protected Color colour_collected = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// The collected and uncollected colours differ only in alpha (1.0 against 0.4), and complete
    /// entries are dimmer still at 0.2.
    /// </summary>
    protected Color colour_uncollected = new Color(1.0f, 1.0f, 1.0f, 0.4f);
    protected Color colour_complete = new Color(1.0f, 1.0f, 1.0f, 0.2f);
    /// <summary>
    /// Green given as 0–255 channel values divided by 255.
    /// </summary>
    protected Color colour_bg_complete = new Color(157.0f / 255.0f, 214.0f / 255.0f, 61.0f / 255.0f, 1.0f);

    #endregion

    #region Methods

    public virtual void Populate()
    {
        
    }

    public virtual void Refresh()
    {

    }

    protected void SetAchievementTextCommon(string value_0, string value_1)
    {
        {
            UILocalise text = transform.Find("Title").gameObject.GetComponent<UILocalise>();

            // Tiers 0 and 1 get an empty argument, so only tier 2 and higher show a number in the
            // title.
            if (achievement_state.achievement_data.tier <= 1)
            {
                text.SetKeyWithArgs(achievement_state.achievement_data.name_string_id, string.Empty);
            }
            else
            {
                text.SetKeyWithArgs(achievement_state.achievement_data.name_string_id, achievement_state.achievement_data.tier.ToString());
            }
        }

        {
            UILocalise text = transform.Find("Body").gameObject.GetComponent<UILocalise>();

            var body_string_id = achievement_state.IsComplete() ? achievement_state.achievement_data.complete_string_id : achievement_state.achievement_data.incomplete_string_id;
            // An empty string means no argument. If value_0 is empty, value_1 is ignored even when
            // it is set, and the plain key is used.
            if (value_0 != string.Empty && value_1 != string.Empty)
            {
                text.SetKeyWithArgs(body_string_id, value_0, value_1);
            }
            else if (value_0 != string.Empty)
            {
                text.SetKeyWithArgs(body_string_id, value_0);
            }
            else
            {
                text.SetKey(body_string_id);
            }
        }
    }

    protected void SetTierCommon()
    {
        List<GameObject> stars = new List<GameObject>();

        for (int i = 0; i < max_display_stars; ++i)
        {
            stars.Add(transform.Find(string.Format("stars/star{0}", i + 1)).gameObject);
        }

        // For tiered entries, stars beyond max_tier are hidden. A star is lit if its index is
        // below the current tier, or equals the tier and the state is complete. For example, tier
        // 2 of max 3, incomplete: star1 on, star2 off, star3 off, star4 hidden. A max_tier above 4
        // still shows only four stars.
        if (achievement_state.achievement_data.tier != 0)
        {
            for (int i = 1; i < max_display_stars + 1; ++i)
            {
                GameObject star = stars[i - 1];

                if (i > achievement_state.achievement_data.max_tier)
                {
                    star.SetActive(false);
                }
                else
                {
                    star.SetActive(true);
                    if (achievement_state.achievement_data.tier > i || (achievement_state.achievement_data.tier == i && achievement_state.IsComplete()))
                    {
                        star.transform.Find("off").gameObject.SetActive(false);
                        star.transform.Find("on").gameObject.SetActive(true);
                    }
                    else
                    {
                        star.transform.Find("off").gameObject.SetActive(true);
                        star.transform.Find("on").gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // Starts at 1, so every star except the first is hidden; an untiered entry shows one
            // star, lit only when complete.
            for (int i = 1; i < max_display_stars; ++i)
            {
                stars[i].SetActive(false);
            }

            stars[0].SetActive(true);
            stars[0].transform.Find("off").gameObject.SetActive(!achievement_state.IsComplete());
            stars[0].transform.Find("on").gameObject.SetActive(achievement_state.IsComplete());
        }
    }

    protected void SetBarCommon(float fill_amount)
    {
        UnityEngine.UI.Image bar = transform.Find("Bar/fill").gameObject.GetComponent<UnityEngine.UI.Image>();

        // Clamped so a progress value outside 0 to 1 cannot overfill or invert the bar.
        fill_amount = Mathf.Clamp(fill_amount, 0.0f, 1.0f);

        bar.fillAmount = fill_amount;

        GameObject check = transform.Find("CompleteHolder").gameObject;
        check.SetActive(achievement_state.IsComplete());
        // The background only changes when the state is complete and is never set back here, so a
        // reused row keeps the green colour.
        if (achievement_state.IsComplete())
        {
            UnityEngine.UI.Image background = transform.Find("Bar/bkg").gameObject.GetComponent<UnityEngine.UI.Image>();
            background.color = colour_bg_complete;
        }
    }

    protected void SetNewBadgeCommon()
    {
        GameObject newBadge = transform.Find("NewBadge").gameObject;
        newBadge.SetActive(achievement_state.IsNewlyUnlocked() || achievement_state.IsNewlyComplete());
    }

    #endregion
}
