using UnityEngine;
using System.Collections.Generic;

namespace MelriLor.BrandCampaign
{
	public class BrandCampaignData : ScriptableObject
	{
		public string analytics_brand_name;    // Must not be null or empty.
		public string analytics_campaign_id;  // Must not be null or empty.

		public bool disabled_by_no_ads = false;  // If the game has been paid with no ads, should this brand campaign be disabled?
		public bool requires_lootsie = false;   // If the game isn't integrated with Lootsie, should this brand campaign be disabled?

		// Essential.
		public bool only_show_campaign_upsell_once = false;  // If true, no other campaign upsells will trigger after this game loop.
		public bool override_lootsie_achievement_banner = false;  // If true, the results banner will show the Campaign's MelriLor Points bonus, even when the player has broken an achievement or a high score, or if the player has completed a level set or quest.
		public GameObject  brand_campaign_string_tables;           // Used to add all this campaign's strings.
		public AudioClip   campaign_word_spelled_audio_clip;       // Played when a campaign word has been spelled.
		public AudioClip   campaign_results_music_clip;            // Played during brand results (i.e. not regular results).
		public Sprite      results_banner_image;                   // Shown in the results banner area of the Play Again screen for any brand results.
		public int         num_lootsie_points_per_word = 1;        // Amount to add to Results screen bar score as each campaign word is spelled, if not override_lootsie_achievement_banner.
		public string      bonus_lootsie_points_string_key = null; // Shown on the Results screen when the Lootsie bar is filling with points.
		                                                           // One argument, num_lootsie_points_per_word.

		// Results screen banner.
		public string results_banner_branded_title_string_key = null;        // Branded title shown instead of "New High Score" in the Results screen banner.
		public string results_banner_branded_subtext_string_key = null;      // Shown next to the title in the Results screen banner.  One argument, num_campaign_words_spelled.
		public string results_banner_url_display_string = null;              // Shown in the Results screen banner.
		public string results_banner_url = null;                             // Actual link when pressing on the Results screen banner.
		public string results_banner_branded_link_info_string_key = null;    // Shown in the Results screen banner when link info is available.  One argument, the link itself (e.g. example.com).
		public Color results_banner_background_colour = ResultsBannerManager.DEFAULT_RESULTS_BANNER_BACKGROUND_COLOUR;  // Background colour of the banner.

		// Interval to show the Campaign Upsell popup.
		public Sprite campaign_upsell_popup_image;      // Shown in the upsell popup.
		public int num_games_between_campaign_upsell = -1;         // How many new games must be played before showing the upsell popup again.  0 to show after each game loop.  -1 to not show.  Forced to -1 if only_show_campaign_upsell_once is true.
		public float num_games_between_campaign_upsell_multiplier = 1.0f;  // Increases the number of games between successive appearances of the upsell popup.
		public int num_games_between_campaign_upsell_max = 10;     // Max number of games between successive appearances of the upsell popup.

		// Campaign Upsell popup.  Used when winning a game loop.
		public string upsell_popup_title_string_key = null;            // Shown above the main image.  If not set, the existing Lootsie text will be used instead.
		public string upsell_popup_title_non_lootsie_string_key = null; // Shown above the main image.  Used when the game is not Lootsie-integrated.  If not set, no title is shown.
		public string upsell_popup_bubble_string_key = null;            // Shown above the main image.  One campaign word (chosen at random) is passed as an argument.  If not set, the existing Lootsie text will be used instead.
		public string upsell_popup_bubble_non_lootsie_string_key = null; // Shown above the main image.  One campaign word (chosen at random) is passed as an argument.  Used when the game is not Lootsie-integrated.  If not set, no bubble is shown.
		public string upsell_popup_word_subtext_string_key = null;      // Shown below the main image.  If defined, two arguments are passed: the chosen campaign word and the number of remaining campaign words.  If not defined, nothing is shown.
		public string upsell_popup_word_subtext_non_lootsie_string_key = null;  // Shown below the main image.  Two arguments: the chosen campaign word and the number of remaining campaign words.  Used when the game is not Lootsie-integrated.  If not set, no sub-text is shown.
		public string upsell_popup_url = null;  // If defined, the main image becomes a button with this URL as the target.

		// Words that will be considered to be part of the campaign.  Should be in UPPER CASE.
		public List< string > campaign_words;
	}
}
