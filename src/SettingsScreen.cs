/*
 * Drives the settings menu: sound effect and music toggles stored through profile_manager, a
 * purchase-restore button, a remove-ads button, a support link and an in-app web view for more
 * games. Store and network events are subscribed in Start and removed in OnDestroy. The toggle
 * handlers and the store events end in RefreshButtonStates, which rereads the profile flags and
 * rewrites the button visuals. RefreshButtonStates finishes by applying the network state, so the
 * online check decides last which buttons are usable.
 */
using UnityEngine;
using UnityEngine.UI;

using MelriLor.Core;

public class SettingsScreen : UISceneBase
{
	// Experience
	private WebView m_moreGames;

    #region Events
    
    /// <summary>
    /// base.Start runs first so the inherited setup is in place. The debug and Google Play Games
    /// buttons are removed from the scroll content here, so those entries are not shown.
    /// </summary>
    public override void Start()
    {
		base.Start();

		Store.Instance.DisableAdsPurchasedEvent += OnDisableAdsPurchased;
		Store.Instance.RestorePurchasesFinishedEvent += OnRestorePurchasesFinished;

		Destroy(transform.Find("ScrollRect/Content/DebugScreenButton").gameObject);
		Destroy(transform.Find("ScrollRect/Content/GooglePlayGamesButton").gameObject);

		NetworkState.NetworkStateChanged += OnNetworkStateChanged;
	}

	/// <summary>
	/// Unsubscribes all three handlers so the store instance and the static network event stop
	/// calling this destroyed screen.
	/// </summary>
	void OnDestroy()
	{
		Store.Instance.DisableAdsPurchasedEvent -= OnDisableAdsPurchased;
		Store.Instance.RestorePurchasesFinishedEvent -= OnRestorePurchasesFinished;
		NetworkState.NetworkStateChanged -= OnNetworkStateChanged;
	}

	public void OnDisableAdsPurchased()
	{
		Log.Debug("Purchased!");
		RefreshButtonStates(true);
	}

	/// <summary>
	/// Refreshes with transition true, then sets the animator's purchases_restored trigger.
	/// </summary>
	public void OnRestorePurchasesFinished()
	{
		RefreshButtonStates(true);
		GetComponent<Animator>().SetTrigger("purchases_restored");
	}

    /// <summary>
    /// Each toggle inverts the stored disabled flag and refreshes with transition true, so the
    /// toggle animator runs its normal transition rather than jumping.
    /// </summary>
    public void OnButtonClick_ToggleSFXEnabled()
	{
		bool disabled = !profile_manager.GetSFXDisabled();
		profile_manager.SetSFXDisabled(disabled);
		
		RefreshButtonStates(true);
	}

    public void OnButtonClick_ToggleMusicEnabled()
	{
		bool disabled = !profile_manager.GetMusicDisabled();
		profile_manager.SetMusicDisabled(disabled);
		
        RefreshButtonStates(true);
	}

    public void OnButtonClick_ToggleKiipEnabled()
	{
		bool disabled = !profile_manager.GetKiipDisabled();
		profile_manager.SetKiipDisabled(disabled);

        RefreshButtonStates(true);
	}

    public void OnButtonClick_RestorePurchases()
	{
		Store.Instance.RestorePurchases();
	}

    public void OnButtonClick_ContactUs()
    {
		string url = "http://support.studio.example";
		string urlParams = string.Empty;
		urlParams += "?os=" + WWW.EscapeURL(Parameters.OS);
		urlParams += "&osversion=" + WWW.EscapeURL(Parameters.OsVersion);
		urlParams += "&device=" + WWW.EscapeURL(Parameters.DeviceName);
		urlParams += "&locale=" + WWW.EscapeURL(Parameters.Locale);
		urlParams += "&appname=" + WWW.EscapeURL(Parameters.AppShortName);
		urlParams += "&bundleversion=" + WWW.EscapeURL(Parameters.AppVersion);
		urlParams += "&datetime=" + WWW.EscapeURL(System.DateTime.Now.ToString("dd-MM-yyyy HH:mm"));

		// Send the facebook connection state, and the user id if available
		if (ProfileManager.Instance.IsFacebookAuthenticated())
		{
			urlParams += "&facebook_connected=true";
		}
		else
		{
			urlParams += "&facebook_connected=false";
		}
		if (ProfileManager.Instance.GetUserID() != 0L)
		{
			urlParams += "&currentid=" + ProfileManager.Instance.GetUserID().ToString();
		}

		Application.OpenURL(url + urlParams);
	}

	/// <summary>
	/// Does nothing while a web view is already open; a second tap cannot create another until
	/// OnMoreGamesClosed has cleared the field.
	/// </summary>
	public void OnButtonClick_MoreGames()
    {
		if (m_moreGames == null)
		{
			m_moreGames = new WebView("CrossClose");
			m_moreGames.WebViewClosed += OnMoreGamesClosed;
			m_moreGames.Load(new System.Uri("http://games.studio.example/moregames/play?games=FL"));
			m_moreGames.Show();
		}
	}

	/// <summary>
	/// Disposes the web view and clears the field so the next tap creates a fresh one.
	/// </summary>
	public void OnMoreGamesClosed()
	{
		if (m_moreGames != null)
		{
			m_moreGames.Dispose();
			m_moreGames = null;
		}
	}

	public void OnButtonClick_GooglePlayGames()
	{
	}

	/// <summary>
	/// Online makes the more-games and restore buttons usable with text alpha 1.0; any other status
	/// disables them and sets alpha to 0.5. The remove-ads button also needs ads not yet disabled,
	/// so offline it is off even before purchase, and after purchase it stays off even online.
	/// </summary>
	public void OnNetworkStateChanged(NetworkState.Status status)
	{
		bool buttonsActive = (status == NetworkState.Status.Online);

		Text moreGamesButtonText = transform.Find("ScrollRect/Content/MoreGamesButton/Text").gameObject.GetComponent<Text>();
		Button moreGamesButton = transform.Find("ScrollRect/Content/MoreGamesButton").gameObject.GetComponent<Button>();
		Color moreGamesTextColour = moreGamesButtonText.color;
		moreGamesTextColour.a = buttonsActive ? 1.0f : 0.5f;
		moreGamesButtonText.color = moreGamesTextColour;
		moreGamesButton.enabled = buttonsActive;

		Text restorePurchasesText = transform.Find("ScrollRect/Content/RestorePurchasesButton/Text").gameObject.GetComponent<Text>();
		Button restorePurchasesButton = transform.Find("ScrollRect/Content/RestorePurchasesButton").gameObject.GetComponent<Button>();
		Color restorePurchasesTextColour = restorePurchasesText.color;
		restorePurchasesTextColour.a = buttonsActive ? 1.0f : 0.5f;
		restorePurchasesText.color = restorePurchasesTextColour;
		restorePurchasesButton.enabled = buttonsActive;

		Text disableAdvertsText = transform.Find("ScrollRect/Content/DisableAdvertsButton/Text").gameObject.GetComponent<Text>();
		Button disableAdvertsButton = transform.Find("ScrollRect/Content/DisableAdvertsButton").gameObject.GetComponent<Button>();
		Color disableAdvertsTextColour = disableAdvertsText.color;
		disableAdvertsTextColour.a = (buttonsActive && !profile_manager.GetAdvertsDisabled()) ? 1.0f : 0.5f;
		disableAdvertsText.color = disableAdvertsTextColour;
		disableAdvertsButton.enabled = (buttonsActive && !profile_manager.GetAdvertsDisabled());
	}

	// Called when the screen is entered when fully on screen
    public void OnScreenEntry()
    {
		RefreshButtonStates(false);
	}

    #endregion

    #region helpers
	
	/// <summary>
	/// With transition true only the animator bool is set, so the toggle animates; with false, used
	/// on screen entry, it also cross-fades with zero duration, so the toggle shows its final state
	/// at once. Text alpha is 0.5 for a disabled setting and 1.0 otherwise.
	/// </summary>
	private void RefreshButtonStates(bool transition)
	{
		// SFX button
		Animator sfxButtonAnimator = transform.Find("ScrollRect/Content/SFXToggleButton").gameObject.GetComponent<Animator>();
		sfxButtonAnimator.SetBool("on", !profile_manager.GetSFXDisabled());
		
		// If we're not transitioning straight to the correct state
		if (!transition)
		{
			sfxButtonAnimator.CrossFade(profile_manager.GetSFXDisabled() ? "ui_buttonToggle_off" : "ui_buttonToggle_on", 0.0f);
		}

		// Music button
		Animator musicButtonAnimator = transform.Find("ScrollRect/Content/MusicToggleButton").gameObject.GetComponent<Animator>();
		musicButtonAnimator.SetBool("on", !profile_manager.GetMusicDisabled());
		
		// If we're not transitioning straight to the correct state
		if (!transition)
		{
			musicButtonAnimator.CrossFade(profile_manager.GetMusicDisabled()? "ui_buttonToggle_off" : "ui_buttonToggle_on", 0.0f);
		}

		// Update colour of the ON/OFF text
		Text sfxText = transform.Find("ScrollRect/Content/SFXToggleButton/Text").gameObject.GetComponent<Text>();
		Text musicText = transform.Find("ScrollRect/Content/MusicToggleButton/Text").gameObject.GetComponent<Text>();

		Color sfx_new_colour = sfxText.color;
		sfx_new_colour.a = profile_manager.GetSFXDisabled() ? 0.5f : 1.0f;
		sfxText.color = sfx_new_colour;

		Color music_new_colour = musicText.color;
		music_new_colour.a = profile_manager.GetMusicDisabled() ? 0.5f : 1.0f;
		musicText.color = music_new_colour;

		// Remove Ads
		Button disableAdsButton = transform.Find("ScrollRect/Content/DisableAdvertsButton").gameObject.GetComponent<Button>();
		UILocalise disableAdsText = transform.Find("ScrollRect/Content/DisableAdvertsButton/Text").gameObject.GetComponent<UILocalise>();
		
		// Button state and label key follow the ads flag; OnLocalize is called after each SetKey.
		if (profile_manager.GetAdvertsDisabled())
		{
			// Grey out button, change text to "Ads Removed"
			disableAdsButton.enabled = false;
			disableAdsText.SetKey("ID_COMMON_ADS_REMOVED");
			disableAdsText.OnLocalize();
		}
		else
		{
			// Make button available, change text to "Remove Ads"
			disableAdsButton.enabled = true;
			disableAdsText.SetKey("ID_COMMON_REMOVE_ADS");
			disableAdsText.OnLocalize();
		}

		// Kiip Button
		GameObject kiipButtonObject = transform.Find("ScrollRect/Content/KiipToggleButton").gameObject;
		// This toggle button is hidden on every refresh, whatever its stored flag.
		kiipButtonObject.SetActive(false);

        // Runs last so the network rule can turn the remove-ads button back off after it was
        // enabled above.
        OnNetworkStateChanged(NetworkState.CurrentState);
    }

    #endregion
}
