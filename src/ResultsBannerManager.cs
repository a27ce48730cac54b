/*
 * Shows a timed banner on the game-over screen when the brand campaign manager reports at least
 * one campaign word spelled. A static game-over entry event hands over the screen object; the
 * handler hides the banner and, if the campaign condition holds, looks up the banner's child UI
 * elements, switches them all off, then turns on either the brand-only texts or the URL variant,
 * depending on whether the campaign data carries a URL. A coroutine then reveals the banner after
 * a fixed delay and later fires an animator trigger to play it out. Before each of those steps it
 * checks that the screen is still active. The handler and the coroutine share the screen and
 * banner references, so a new entry event replaces what a running coroutine will check.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsBannerManager : MonoBehaviour 
{
    #region variables

    /// <summary>
    /// Static default shared by every instance; the inspector field below starts from it.
    /// </summary>
    public static Color DEFAULT_RESULTS_BANNER_BACKGROUND_COLOUR = new Color(0.784f, 0.259f, 0.208f);

    /// <summary>
    /// Seconds the banner stays shown before the out trigger fires, counted after the fixed 1.5
    /// second delay in ShowResultsBanner; with 5.0 the out animation starts 6.5 seconds after the
    /// screen entry event.
    /// </summary>
    public float results_banner_display_length = 5.0f;

    /// <summary>
    /// Written to the backing image at the start of PopulateResultsBanner, before the campaign
    /// colour is written over it.
    /// </summary>
    public Color background_colour = DEFAULT_RESULTS_BANNER_BACKGROUND_COLOUR;

    /// <summary>
    /// Last screen object passed by the entry event; ShowResultsBanner reads it after each wait and
    /// stops if the screen has gone or been deactivated.
    /// </summary>
    GameObject game_over_screen;
    /// <summary>
    /// Banner child of that screen; hidden on every entry and shown only by the coroutine.
    /// </summary>
    GameObject results_banner;

    Image background;

    // Points ui
    GameObject lootsie_marketplace_button;
    /// <summary>
    /// Points-related elements, looked up by child path in InitResultsBannerVariables and only
    /// switched off in this class.
    /// </summary>
    UILocalise lootsie_points_earned_text;
    UILocalise campaign_points_earned_text;
    UILocalise lootsie_error_text;
    GameObject daily_pikpokpoints_limit_reached_text;
    GameObject global_daily_pikpokpoints_limit_reached_text;

    // Branded campaign ui
    UILocalise brand_only_title_text;
    /// <summary>
    /// Brand-only variant: a title plus a subtext formatted with the count of campaign words
    /// spelled.
    /// </summary>
    UILocalise brand_only_subtext;
    /// <summary>
    /// URL variant: title, subtext, a link info line and the link text itself, all under one parent
    /// object.
    /// </summary>
    UILocalise brand_and_url_title_text;
    UILocalise brand_and_url_subtext;
    UILocalise brand_and_url_link_info_text;
    UILocalise brand_and_url_link_text;

    /// <summary>
    /// Parent of the campaign logo image; both are shown together only when the campaign data has a
    /// results banner image.
    /// </summary>
    GameObject melrilor_points_logo;
    Image brand_campaign_logo;

    // Brand campaign manager
    public BrandCampaignManager brand_campaign_manager;

    #endregion

    #region unity event functions
    
    void Start()
    {
        // Subscribed for the component's lifetime and removed in OnDestroy, so the static event
        // stops calling this component once it is destroyed.
        GameOverScreen.OnGameOverScreenEntryEvent += OnGameOverScreenEntry;
    }

    void OnDestroy()
    {
        GameOverScreen.OnGameOverScreenEntryEvent -= OnGameOverScreenEntry;
    }

    #endregion

    #region helpers

    /// <summary>
    /// Runs on each game-over screen entry. The banner is hidden before any campaign check, so a
    /// banner left visible from an earlier game is cleared even when no campaign words were
    /// spelled; with no manager or a count of zero or less it stops there. Lookup must come before
    /// population, since population reads the fields that lookup fills.
    /// </summary>
    void OnGameOverScreenEntry(GameObject game_over_screen_)
    {
        game_over_screen = game_over_screen_;
        if (game_over_screen == null)
        {
            return;
        }

        results_banner = game_over_screen.transform.Find("MelriLorPointsBanner").gameObject;
        if (results_banner == null)
        {
            return;
        }
        results_banner.SetActive(false);

        if (brand_campaign_manager == null || brand_campaign_manager.NumCampaignWordsSpelled <= 0)
        {
            return;
        }

        InitResultsBannerVariables();
        PopulateResultsBanner();

        // The banner stays inactive here; only the coroutine reveals it.
        StartCoroutine(ShowResultsBanner());   
    }

    /// <summary>
    /// Resolves each banner element by its path under the banner transform, then deactivates every
    /// one, so the populate step only has to switch on the variant it fills. Paths must match child
    /// names in the banner hierarchy exactly; a renamed child makes its Find call return null.
    /// </summary>
    void InitResultsBannerVariables()
    {
        background                  = results_banner.transform.Find("Backing").gameObject.GetComponent<Image>();

        // Points variables
        lootsie_points_earned_text          = results_banner.transform.Find("LayoutBox/PPPText").gameObject.GetComponent<UILocalise>();
        campaign_points_earned_text         = results_banner.transform.Find("LayoutBox/PPPBonusText").gameObject.GetComponent<UILocalise>();
        lootsie_error_text                  = results_banner.transform.Find("ErrorText").gameObject.GetComponent<UILocalise>();
        daily_pikpokpoints_limit_reached_text   = results_banner.transform.Find("LayoutBox/DailyLimitText").gameObject;
        global_daily_pikpokpoints_limit_reached_text = results_banner.transform.Find("LayoutBox/GLobalLimitText").gameObject;
        
        // Brand campaign title text variables
        brand_only_title_text           = results_banner.transform.Find("CongratulationsText").gameObject.GetComponent<UILocalise>();
        brand_only_subtext              = results_banner.transform.Find("CongratulationsText/SubText").gameObject.GetComponent<UILocalise>();

        brand_and_url_title_text        = results_banner.transform.Find("CongratulationsPlusLink").gameObject.GetComponent<UILocalise>();
        brand_and_url_subtext           = results_banner.transform.Find("CongratulationsPlusLink/SubText").gameObject.GetComponent<UILocalise>();
        brand_and_url_link_info_text    = results_banner.transform.Find("CongratulationsPlusLink/InfoText").gameObject.GetComponent<UILocalise>();
        brand_and_url_link_text         = results_banner.transform.Find("CongratulationsPlusLink/ProductLink/LinkText").gameObject.GetComponent<UILocalise>();
    
        melrilor_points_logo             = results_banner.transform.Find("ProductLogo").gameObject; 
        brand_campaign_logo             = results_banner.transform.Find("ProductLogo/Image").gameObject.GetComponent<Image>();

        // Set everything to off by default
        if (lootsie_marketplace_button != null)
        {
            lootsie_marketplace_button.gameObject.SetActive(false);
        }
        if (lootsie_points_earned_text != null)
        {
            lootsie_points_earned_text.gameObject.SetActive(false);
        }
        if (campaign_points_earned_text != null)
        {
            campaign_points_earned_text.gameObject.SetActive(false);
        }
        if (lootsie_error_text != null)
        {
            lootsie_error_text.gameObject.SetActive(false);
        }
        if (daily_pikpokpoints_limit_reached_text != null)
        {
            daily_pikpokpoints_limit_reached_text.gameObject.SetActive(false);
        }
        if (global_daily_pikpokpoints_limit_reached_text != null)
        {
            global_daily_pikpokpoints_limit_reached_text.gameObject.SetActive(false);
        }
        if (brand_only_title_text != null)
        {
            brand_only_title_text.gameObject.SetActive(false);
        }
        if (brand_only_subtext != null)
        {
            brand_only_subtext.gameObject.SetActive(false);
        }
        if (brand_and_url_title_text != null)
        {
            brand_and_url_title_text.gameObject.SetActive(false);
        }
        if (brand_and_url_subtext != null)
        {
            brand_and_url_subtext.gameObject.SetActive(false);
        }
        if (brand_and_url_link_info_text != null)
        {
            brand_and_url_link_info_text.gameObject.SetActive(false);
        }
        if (brand_and_url_link_text != null)
        {
            brand_and_url_link_text.gameObject.SetActive(false);
        }
        if (melrilor_points_logo != null)
        {
            melrilor_points_logo.gameObject.SetActive(false);
        }
        if (brand_campaign_logo != null)
        {
            brand_campaign_logo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the banner content from the campaign data: a non-empty results_banner_url selects the
    /// URL variant, otherwise the brand-only variant. That choice also sets the value sent with the
    /// logo analytics event: 0 for the URL variant, -1 for brand-only.
    /// </summary>
    void PopulateResultsBanner()
    {
        if (background != null) 
        {
            background.color = background_colour;
        }

        // First check if we should be based purely on points or if we should use brand campaign   
        bool use_pikpokpoints = true;
        MelriLor.BrandCampaign.BrandCampaignData campaign_data = brand_campaign_manager == null ? null : brand_campaign_manager.CampaignData;
        if (campaign_data != null && brand_campaign_manager.NumCampaignWordsSpelled > 0)
        {
            // If there is a campaign with brands in it use brand campaign version
            use_pikpokpoints = false;
        }

        // Right now we assume this is a campaign with brands - currently have no "plain" campaign version
        bool campaign_text_content = true;

        if (background != null) 
        {   
            // The campaign's own colour replaces background_colour written just above.
            background.color = brand_campaign_manager.ResultsBannerBackgroundColour;
        }

        // Set up displayed info
        if (campaign_data.results_banner_url != null && campaign_data.results_banner_url.Length > 0)
        {
            // Url version 
            PopulateBrandCampaignWithURLVersion();
        }   
        else
        {
            // Brand only version
            PopulateBrandCampaignVersion();  

            // Marks the brand-only path; the logo analytics call below turns this into -1.
            campaign_text_content = false; 
        }

        // Set logo if exists
        if (brand_campaign_logo != null && campaign_data != null && campaign_data.results_banner_image != null)
        {
            // The logo and its parent are shown together, and the analytics event is sent only
            // when a sprite was assigned.
            brand_campaign_logo.sprite = campaign_data.results_banner_image;
            brand_campaign_logo.gameObject.SetActive(true);
            melrilor_points_logo.gameObject.SetActive(true);

            if (brand_campaign_manager != null)
            {
                brand_campaign_manager.SendAnalyticsEvent("Results", "Results Banner Logo", "Bottom Left", true, (campaign_text_content ? 0 : -1));
            }
        }
    }

    /// <summary>
    /// Fills and shows the two brand-only texts; the subtext key is formatted with the spelled word
    /// count as its single argument, e.g. 3 for three words.
    /// </summary>
    void PopulateBrandCampaignVersion()
    {
        MelriLor.BrandCampaign.BrandCampaignData campaign_data = brand_campaign_manager == null ? null : brand_campaign_manager.CampaignData;
        if (campaign_data == null)
        {
            return;
        }

        if (brand_only_title_text != null)
        {
            brand_only_title_text.SetKey(campaign_data.results_banner_branded_title_string_key);
            brand_only_title_text.gameObject.SetActive(true);
        }

        if (brand_only_subtext != null)
        {
            brand_only_subtext.SetKeyWithArgs(campaign_data.results_banner_branded_subtext_string_key, brand_campaign_manager.NumCampaignWordsSpelled);
            brand_only_subtext.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the four URL-variant texts and sends an analytics event for the URL placement each
    /// time it runs with campaign data present.
    /// </summary>
    void PopulateBrandCampaignWithURLVersion()
    {   
        MelriLor.BrandCampaign.BrandCampaignData campaign_data = brand_campaign_manager == null ? null : brand_campaign_manager.CampaignData;
        if (campaign_data == null)
        {
            return;
        }

        if (brand_and_url_title_text != null)
        {
            brand_and_url_title_text.SetKey(campaign_data.results_banner_branded_title_string_key);
            brand_and_url_title_text.gameObject.SetActive(true);
        }

        if (brand_and_url_subtext != null)
        {
            brand_and_url_subtext.SetKeyWithArgs(campaign_data.results_banner_branded_subtext_string_key, brand_campaign_manager.NumCampaignWordsSpelled);
            brand_and_url_subtext.gameObject.SetActive(true);
        }

        if (brand_and_url_link_info_text != null)
        {
            brand_and_url_link_info_text.SetKey(campaign_data.results_banner_branded_link_info_string_key);
            brand_and_url_link_info_text.gameObject.SetActive(true);
        }

        // put this in specially, not a localised string since it is a url
        if (brand_and_url_link_text)
        {
            // A null or empty display string falls back to the raw URL, so the link text never
            // shows blank while a URL exists.
            string url_display_string = campaign_data.results_banner_url_display_string;
            if (url_display_string == null || url_display_string.Length <= 0)
            {
                url_display_string = campaign_data.results_banner_url;
            }
            brand_and_url_link_text.SetKey(url_display_string);
            brand_and_url_link_text.gameObject.SetActive(true);
        }

        if (brand_campaign_manager != null)
        {
            brand_campaign_manager.SendAnalyticsEvent("Results", "Results Banner URL", "Bottom Middle", true, 0);
        }
    }

    #endregion

    #region show animation

    /// <summary>
    /// Waits 1.5 seconds for the screen's entry animation, shows the banner, waits
    /// results_banner_display_length, then sets the out trigger. Each wait is followed by a check
    /// that the screen still exists and is active, so leaving the screen during a wait ends the
    /// coroutine without touching the banner.
    /// </summary>
    System.Collections.IEnumerator ShowResultsBanner()
    {
        // Wait for the end of the screen animation
        yield return new WaitForSeconds(1.5f);

        if (game_over_screen == null || !game_over_screen.activeSelf || results_banner == null)
        {
            yield break;
        }

        results_banner.SetActive(true);
        yield return new WaitForSeconds(results_banner_display_length);

        if (game_over_screen == null || !game_over_screen.activeSelf || results_banner == null)
        {
            yield break;
        }

        // Do out animation if we've been alive for the required time
        results_banner.GetComponent<Animator>().SetTrigger ("ui_lootsie_banner_idle_to_out");
    }

    #endregion
}
