using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelriLor.Analytics;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;


/// <summary>
/// Loads a brand campaign from a remote config asset bundle, then counts campaign words spelled,
/// shows the upsell popup on a per-game countdown and sends campaign analytics. Event handlers are
/// attached only while a valid campaign is set up.
/// </summary>
public class BrandCampaignManager : MonoBehaviour
{
	public string                campaign_remote_config_name = "BrandCampaign";  // Must not be null or empty.
	public MelriLorPointsPopup     campaign_upsell;
	public bool                  debug_all_words_are_sponsored = false;


	private MelriLor.BrandCampaign.BrandCampaignData campaign_data = null;
	private const string campaign_object_name = "BrandCampaignData";

	private bool  upsell_shown_this_loop = false;
	private bool  only_show_upsell_once;
	private int   num_games_between_campaign_upsell;  // Number of games between appearances of the campaign upsell.  -1 to never show.
	private float num_games_between_campaign_upsell_multiplier = 1.0f;  // num_games_between_campaign_upsell will be multiplied by this each time the upsell appears.  2.0f, for example, would result in the upsell appearing less and less frequently.
	private int num_games_between_campaign_upsell_max = 10;  // Cap the value of num_games_between_campaign_upsell at this limit.
	private int show_upsell_game_countdown = -1;  // When this reaches <= 0, campaign upsell is shown (if popup is also not showing) and this variable is set back to num_games_between_campaign_upsell.

	private AudioSource  campaign_word_spelled_audio = null;
	private AudioClip    campaign_word_spelled_clip = null;

	private List< string > campaign_words = null;
	private int            num_campaign_words_spelled = 0;
	private int            num_lootsie_points_per_word = 1;
	private Color          results_banner_background_colour = ResultsBannerManager.DEFAULT_RESULTS_BANNER_BACKGROUND_COLOUR;

	private float  results_music_start_time = -1.0f;  // -1 if not playing.


	public int                              NumCampaignWordsSpelled       { get { return num_campaign_words_spelled; } }
	public int                              NumLootsiePointsPerWord       { get { return num_lootsie_points_per_word; } }
	public MelriLor.BrandCampaign.BrandCampaignData CampaignData            { get { return campaign_data; } }
	public Color                            ResultsBannerBackgroundColour { get { return results_banner_background_colour; } }


	// Use this for initialization
	void Start()
	{
		// Clears existing campaign data.
		SetBrandCampaign( null );

		// Register for remote config data.
		RemoteConfigSettings.OnRemoteConfigReceived += OnRemoteConfigReceived;

		// Setup event for when entering the main menu.
		MainMenuScreen.OnMainMenuEnter += OnMainMenuEnter;

		// Event for monitoring the Disable Ads IAP.
		Singleton< Store >.Instance.DisableAdsPurchasedEvent += OnDisableAdsPurchased;

		upsell_shown_this_loop = false;
		// The first game over decrements this to 0, so the upsell can appear after the very first
		// game.
		show_upsell_game_countdown = 1;  // Once only, when initialised.

		StartCoroutine( RetrieveRemoteConfigCampaignData() );

		num_campaign_words_spelled = 0;
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void SetBrandCampaign( MelriLor.BrandCampaign.BrandCampaignData data )
	{
		// Handlers are removed before anything else so they are never attached twice;
		// InitBrandCampaignData adds them back only for a valid campaign. Removing a handler that
		// isn't attached does nothing.
		Singleton< GameController >.Instance.OnGameStartEvent -= OnGameStart;
		Singleton< GameController >.Instance.OnWordSpelledEvent -= OnWordSpelled;
		GameOverScreen.OnGameOverScreenEntryEvent -= OnGameOverScreenEntry;
		GameOverScreen.OnUpsellAvailableEvent -= OnUpsellAvailable;
		Singleton< AudioController >.Instance.OnBrandCampaignResultsMusicStarted -= OnResultsMusicStarted;
		Singleton< AudioController >.Instance.OnBrandCampaignResultsMusicStopped -= OnResultsMusicStopped;

		campaign_data = data;
		// This is an empty list rather than null, so the "already set up" check in
		// InitBrandCampaignData (Count > 0) lets a new campaign initialise.
		campaign_words = new List< string >();

		campaign_word_spelled_clip = null;
		// -1 keeps the upsell off until a campaign supplies its own interval.
		num_games_between_campaign_upsell = -1;
		num_games_between_campaign_upsell_multiplier = 1f;
		num_games_between_campaign_upsell_max = 10;
		Singleton< AudioController >.Instance.brand_campaign_results_music = null;
		only_show_upsell_once = false;
		num_campaign_words_spelled = 0;
		num_lootsie_points_per_word = 1;
		results_banner_background_colour = ResultsBannerManager.DEFAULT_RESULTS_BANNER_BACKGROUND_COLOUR;
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void SetCampaignDataFromRemoteConfig( RemoteConfigService remote_config_service )
	{
		// A missing resource or payload clears any current campaign.
		var stream_resource = remote_config_service.GetResource( campaign_remote_config_name );
		if( stream_resource == null ||
		    stream_resource.Payload == null )
		{
			SetBrandCampaign( null );
			return;
		}

		// The as-cast gives null when the asset is missing or of another type, which clears the
		// campaign.
		var data = stream_resource.Payload.assetBundle.LoadAsset( campaign_object_name, typeof( MelriLor.BrandCampaign.BrandCampaignData ) ) as MelriLor.BrandCampaign.BrandCampaignData;
		SetBrandCampaign( data );
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void InitBrandCampaignData()
	{
		// If there's no campaign data, or no campaign words registered, nothing to do.
		if( campaign_data == null ||
		    campaign_data.campaign_words == null ||
		    campaign_data.campaign_words.Count <= 0 )
		{
			return;
		}

		// If the campaign is configured to be disabled by having Adverts disabled, and it's disabled, no need to continue.
		if( campaign_data.disabled_by_no_ads &&
		    Singleton< ProfileManager >.Instance.GetAdvertsDisabled() == true )
		{
			return;
		}

		// If the campaign is already set up, no need to continue.
		if( campaign_words != null &&
		    campaign_words.Count > 0 )
		{
			// Re-entering the main menu must not add the event handlers a second time.
			return;
		}

		// This points at the data object's own list, so the removal below also edits
		// campaign_data.campaign_words.
		campaign_words = campaign_data.campaign_words;
		// Remove any invalid words.
		for( int it = 0; it < campaign_words.Count; /* NO INCREMENTER */ )
		{
			// Only four-letter words are kept. The index is advanced only when a word is kept,
			// because RemoveAt shifts the later words down into the current slot.
			if( campaign_words[ it ].Length != 4 )
				campaign_words.RemoveAt( it );
			else
				it++;
		}

		// All words removed?
		if( campaign_words.Count <= 0 )
		{
			// Handlers are not attached on this path, so OnWordSpelled never reads the null list.
			campaign_words = null;
			return;
		}

		// Repurpose the upsell countdown here to ensure the first game is always triggered upon entering the main menu.
		show_upsell_game_countdown = 1;



		// Cache scriptable data (don't want to hold onto a ScriptableObject for the entire game unless the campaign is actually running).
		campaign_word_spelled_clip = campaign_data.campaign_word_spelled_audio_clip;

		Singleton< AudioController >.Instance.brand_campaign_results_music = campaign_data.campaign_results_music_clip;

		num_games_between_campaign_upsell            = campaign_data.num_games_between_campaign_upsell;
		num_games_between_campaign_upsell_multiplier = campaign_data.num_games_between_campaign_upsell_multiplier;
		num_games_between_campaign_upsell_max        = campaign_data.num_games_between_campaign_upsell_max;

		only_show_upsell_once = campaign_data.only_show_campaign_upsell_once;

		num_lootsie_points_per_word = campaign_data.num_lootsie_points_per_word;

		results_banner_background_colour = campaign_data.results_banner_background_colour;


		if( campaign_word_spelled_clip != null )
		{
			if( campaign_word_spelled_audio == null )
			{
				// One AudioSource is created and then reused by every later campaign.
				campaign_word_spelled_audio = gameObject.AddComponent< AudioSource >();
			}

			campaign_word_spelled_audio.clip = campaign_word_spelled_clip;
			campaign_word_spelled_audio.volume = 1.0f;
		}


		LoadBrandCampaignStringTable();


		// Listen to events that require the campaign to operate.
		Singleton< GameController >.Instance.OnGameStartEvent += OnGameStart;
		Singleton< GameController >.Instance.OnWordSpelledEvent += OnWordSpelled;
		GameOverScreen.OnGameOverScreenEntryEvent += OnGameOverScreenEntry;
		GameOverScreen.OnUpsellAvailableEvent += OnUpsellAvailable;
		Singleton< AudioController >.Instance.OnBrandCampaignResultsMusicStarted += OnResultsMusicStarted;
		Singleton< AudioController >.Instance.OnBrandCampaignResultsMusicStopped += OnResultsMusicStopped;
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	public void LoadBrandCampaignStringTable()
	{
		if( campaign_data == null ||
		    campaign_data.brand_campaign_string_tables == null )
		{
			return;
		}

		var string_table_data = Data.Database.Instance.GetData< Data.StringTableData >();

		// Get the current language string.  The game adds "Data/strings_" to the startup value for some reason, which needs to be removed.
		var current_language = string_table_data.GetCurrentLanguage();
		// Strips the prefix, so "Data/strings_xx" becomes "xx" and can match table.language.
		if( current_language.StartsWith( "Data/strings_" ) )
			current_language = current_language.Remove( 0, "Data/strings_".Length );

		var tables_object = campaign_data.brand_campaign_string_tables.GetComponent< BrandCampaignStringTables >();
		foreach( var table in tables_object.string_tables )
		{
			// Only the first table whose language matches is merged into the current strings.
			if( table.language.CompareTo( current_language ) == 0 )
			{
				string_table_data.AddToCurrentStringTable( table.string_table );
				break;
			}
		}
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Event Callbacks
	//
	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void OnRemoteConfigReceived()
	{
		// Get the stream data.
		SetCampaignDataFromRemoteConfig( CoreObjectManager.ServiceManager.GetService< RemoteConfigService >() );
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private IEnumerator RetrieveRemoteConfigCampaignData()
	{
		// Get the service.
		RemoteConfigService remote_config_service = null;
		// Polls once per frame until the service is registered. The yielded value only acts as a
		// one-frame wait.
		while( remote_config_service == null )
		{
			remote_config_service = CoreObjectManager.ServiceManager.GetService< RemoteConfigService >();
			if( remote_config_service == null )
				yield return false;
		}

		// Download data until we get some.
		var op = remote_config_service.DownloadConfigPayloads( null );
		yield return StartCoroutine( op.Wait() );

		// Skips this if OnRemoteConfigReceived already set the data while the download was
		// pending.
		if( op.IsSuccessful &&
		    campaign_data == null )
		{
			// Get the stream data.
			SetCampaignDataFromRemoteConfig( remote_config_service );
		}
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void OnDisableAdsPurchased()
	{
		// If this campaign is supposed be disabled by Disabling Ads, disable/remove it.
		if( campaign_data != null &&
		    campaign_data.disabled_by_no_ads == true )
		{
			// Clearing also detaches every campaign handler, so the campaign stops at once.
			SetBrandCampaign( null );
		}
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void OnGameStart()
	{
		num_campaign_words_spelled = 0;
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	void OnWordSpelled( string word )
	{
		// Check for campaign word.
		if( campaign_words.Contains( word ) || debug_all_words_are_sponsored )
		{
			// Send analytics event.
			num_campaign_words_spelled++;
			var keys = new List< string >();
			var values = new List< string >();
			keys.Add( "Spelled Word" );
			values.Add( word );

			SendAnalyticsEvent( "Game", "Brand Word Spelled", "Middle", true, -1, -1, keys, values );

			if( campaign_word_spelled_clip != null &&
			    Singleton< AudioController >.Instance.IsSFXEnabled() )
			{
				// This is non-null whenever the clip is set, because InitBrandCampaignData creates
				// it together with assigning the clip.
				campaign_word_spelled_audio.Play();

				SendAnalyticsEvent( "Game", "Brand Word Spelled SFX", "Audio", false );
			}
		}
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void OnResultsMusicStarted()
	{
		results_music_start_time = Time.time;
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void OnResultsMusicStopped()
	{
		// -1 means the music is not playing, so a stop with no start sends nothing. For a start at
		// 12.0 s and a stop at 15.5 s, "3.50" is sent.
		if( results_music_start_time != -1f )
		{
			SendAnalyticsEvent( "Results", "Brand Results Music", "Audio", false, -1, Time.time - results_music_start_time );
			results_music_start_time = -1f;
		}
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void OnGameOverScreenEntry( GameObject game_over_screen_ )
	{
		// This can go below zero; OnUpsellAvailable shows the upsell at any value <= 0.
		show_upsell_game_countdown--;
		upsell_shown_this_loop = false;
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	private void LaunchCampaignUpsell()
	{
		// Don't show if there's no MelriLorPointsPopup object.
		if( campaign_upsell == null ||
		    campaign_data  == null )
		{
			return;
		}

		// These settings were copied from RespawnController.
		if( campaign_data.upsell_popup_title_non_lootsie_string_key != null )
		{
			campaign_upsell.SetTitle( campaign_data.upsell_popup_title_non_lootsie_string_key );
		}

		campaign_upsell.SetLargeImage( campaign_data.campaign_upsell_popup_image );

		if( campaign_data.upsell_popup_bubble_non_lootsie_string_key != null )
		{
			campaign_upsell.SetBubbleText( campaign_data.upsell_popup_bubble_non_lootsie_string_key, null, false );
		}

		// Select a campaign word at random.
		if( campaign_words.Count > 0 )
		{
			// The int overload of Random.Range excludes the max, so the index stays in [0, Count).
			string word = campaign_words[ UnityEngine.Random.Range( 0, campaign_words.Count ) ];
			campaign_upsell.SetExampleWord( word );

			if( campaign_data.upsell_popup_word_subtext_non_lootsie_string_key != null )
			{
				// Passes the number of other campaign words, besides the example word.
				campaign_upsell.SetWordSubText( campaign_data.upsell_popup_word_subtext_non_lootsie_string_key, (campaign_words.Count - 1).ToString() );
			}
		}

		campaign_upsell.SetMelriLorPointsSmallLogoVisible( false );
		campaign_upsell.LaunchPopup();

		// Send analytics event.
		SendAnalyticsEvent( "CampaignUpsellPopup", "Large Logo", "Top Middle", true );
		if( campaign_data.upsell_popup_url != null )
			SendAnalyticsEvent( "CampaignUpsellPopup", "Image URL", "Top Middle", true, 0 );
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	public void OnMainMenuEnter()
	{
		// Reload the brand campaign data (in case things have changed).
		InitBrandCampaignData();
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	public void OnUpsellAvailable()
	{
		// This should only act once per game loop; also no campaign to show?
		if( campaign_data == null ||
		    upsell_shown_this_loop == true )
		{
			return;
		}

		// Show the upsell?
		if( num_games_between_campaign_upsell != -1 &&
		    show_upsell_game_countdown <= 0 )
		{
			// Show campaign upsell popup.
			LaunchCampaignUpsell();
			upsell_shown_this_loop = true;

			// Reset countdown.
			num_games_between_campaign_upsell = Mathf.CeilToInt( num_games_between_campaign_upsell * num_games_between_campaign_upsell_multiplier );
			num_games_between_campaign_upsell = Mathf.Min( num_games_between_campaign_upsell, num_games_between_campaign_upsell_max );
			show_upsell_game_countdown = num_games_between_campaign_upsell;

			if( only_show_upsell_once == true )
			{
				// Setting both to -1 stops the upsell for good, because the check above requires
				// num_games_between_campaign_upsell != -1.
				num_games_between_campaign_upsell = -1;
				show_upsell_game_countdown = -1;
			}
		}
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Link When Pressing Results Banner
	//
	//////////////////////////////////////////////////////////////////////////////////////////////////
	public void OnBrandURLPressed()
	{
		if( campaign_data == null ||
		    campaign_data.results_banner_url == null )
		{
			return;
		}

		Application.OpenURL( campaign_data.results_banner_url );
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Link When Clicking Upsell Popup's Image
	//
	//////////////////////////////////////////////////////////////////////////////////////////////////
	public void OnUpsellImagePressed()
	{
		if( campaign_data == null ||
		    campaign_data.upsell_popup_url == null )
		{
			return;
		}

		SendAnalyticsEvent( "CampaignUpsellPopup", "Image URL", "Top Middle", true, 1 );
		Application.OpenURL( campaign_data.upsell_popup_url );
	}


	//////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Utility Methods
	//
	//////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// 'converted' will be sent as "null" only if set to -1
	// 'impression_seconds' will be sent as "null" only if set to -1
	// 'additional_param_key' must match 'additional_param_value'
	//
	// All parameter values must be strings.
	//
	//////////////////////////////////////////////////////////////////////////////////////////////////
	public void SendAnalyticsEvent( string screen_name, string impression_type, string placement, bool is_ui_element, int converted = -1, float impression_seconds = -1, List< string > additional_param_keys = null, List< string > additional_param_values = null )
	{
		// Nothing is sent when no campaign is set.
		if( campaign_data == null )
			return;
		
		var analytic_event = Analytics.Event( "Ad Campaign Event" )
			.AddString( "Brand",              campaign_data.analytics_brand_name       )
			.AddString( "Campaign ID",        campaign_data.analytics_campaign_id      )
			.AddString( "Converted",          converted         == -1   ? "null" : converted.ToString() )
			.AddString( "Impression Type",    impression_type                            )
			.AddString( "Impression Seconds", impression_seconds == -1f ? "null" : impression_seconds.ToString("0.00") )
			.AddString( "Impression Count",   is_ui_element           ? "1" : "null" )
			.AddString( "Placement",          placement                                )
			.AddString( "App Version",        Application.version      )
			.AddString( "Screen",             screen_name              );

		// If the key and value lists differ in length, all extra parameters are dropped.
		if( additional_param_keys != null &&
		    additional_param_values != null &&
		    additional_param_keys.Count == additional_param_values.Count )
		{
			for( int it = 0; it < additional_param_keys.Count; it++ )
			{
				analytic_event.AddString( additional_param_keys[ it ], additional_param_values[ it ] );
			}
		}

		Analytics.Send( analytic_event );
	}
}
