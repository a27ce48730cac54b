/*
 * Drives the main menu screen. On each entry it reloads remote config and picks which top panel
 * the animator shows: title, connect upsell or leaderboard. It also refreshes the banner advert
 * state and the "new" badges, then resumes cross promotion. Start subscribes to leaderboard,
 * login, store and profile image events, and their handlers redo the same panel choice as results
 * arrive. The leaderboard panel rebuilds its scroll list from the Normal leaderboard result around
 * the player's row and stores a scroll target, which Update applies once the panel is active. Rows
 * are indexed by user id so profile images that arrive late can be patched in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Data;
using MelriLor.Core;
using MelriLor.Core.Storage;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;
using MelriLor.Social;

using MelriLor.CrossPromo;

using static GameDefines;

public class MainMenuScreen : UISceneBase
{
	// TOP PANEL
	Animator top_panel_animator;
	/// <summary>
	/// These values are written to the top panel animator's panel_id integer by the Show*Panel
	/// methods to choose which panel it moves to.
	/// </summary>
	const int top_panel_id_title = 0;
	const int top_panel_id_leaderboard = 1;
	const int top_panel_id_connect = 2;
	GameObject leaderboard_panel;
	GameObject leaderboard_container;
	public GameObject leaderboard_entry_prefab;
	public GameObject leaderboard_upsell_prefab;
	/// <summary>
	/// Stays true until OnFirstScreenEntry caches the animators; later entries snap the top panel
	/// back to its decider state instead.
	/// </summary>
	bool is_first_screen_entry = true;
	LeaderboardUIEntry leaderboard_first_entry;
	/// <summary>
	/// Normalized vertical scroll position, where 1 is the top and 0 is the bottom, computed by
	/// ShowLeaderboardPanel and applied later by Update.
	/// </summary>
	float leaderboard_panel_target_pos;

	// MENU STRIP
	Animator menustrip_animator;
	/// <summary>
	/// Set from outside through SetMenuUp and read only in OnScreenEntry, so a change takes effect
	/// on the next entry.
	/// </summary>
	bool menu_up;

	/// <summary>
	/// Lets the scroll target be applied exactly once per leaderboard rebuild, and only after the
	/// panel object is active.
	/// </summary>
	bool update_leaderboard_panel_on_active;

	public static event Action OnMainMenuEnter;

	/// <summary>
	/// Maps user id to the row showing that user, including the header leader row; it is replaced
	/// on every strip, so only current rows can be reached.
	/// </summary>
	Dictionary<double, LeaderboardUIEntry> leaderboard_objects;

	/// <summary>
	/// The dictionary is created here so OnProfileImageDownloaded has something to look up even
	/// before any leaderboard has been built.
	/// </summary>
	public override void Start()
	{
		base.Start();

		leaderboard_objects = new Dictionary<double, LeaderboardUIEntry>();

		LeaderboardManager.Instance.EventLeaderboardResultsReturned += OnLeaderboardStateChanged;
		ProfileManager.Instance.EventLoginStateChanged += OnLoginStateChanged;
		ProfileManager.Instance.EventLoginFailed += OnLoginFailed;
		Store.Instance.DisableAdsPurchasedEvent += OnDisableAdsPurchased;
		ProfileImageManager.Instance.EventImageDownloaded += OnProfileImageDownloaded;
	}

	public override void Update()
	{
		base.Update();

		// leaderboard_panel is assigned only in ShowLeaderboardPanel, in the same call that sets
		// the flag, so the flag check short-circuits before a null panel is touched.
		if(update_leaderboard_panel_on_active && leaderboard_panel.activeSelf)
		{
			GameObject scroll_rect_object = transform.Find("TopPanel/Online/Leaderboard/ScrollRect").gameObject;
			scroll_rect_object.GetComponent<ScrollRect>().verticalNormalizedPosition = leaderboard_panel_target_pos;
			update_leaderboard_panel_on_active = false;
		}
	}


	protected override void HandleBackButton()
	{
		
		// Ignore back button when window ready to display opaque to mask loading. Begin pressed has been pressed and focus lost.
		if (ui_controller.IsInputShieldActive())
			return;

		// show quit popup
		ui_controller.SetMainFlowTrigger("mainMenu_to_quitPopup");
	}



	/// <summary>
	/// Caches both animators; OnScreenEntry runs this before any Show*Panel call, because those
	/// calls read top_panel_animator.
	/// </summary>
	void OnFirstScreenEntry()
	{
		Log.Debug("OnFirstScreenEntry - main menu");

		menustrip_animator = transform.Find("MenuStrip").GetComponent<Animator>();

		top_panel_animator = transform.Find("TopPanel").GetComponent<Animator>();

		is_first_screen_entry = false;
		menu_up = false;
	}

	void UpdateHighScoreDisplay()
	{
		var highscore_text = transform.Find("TopPanel/HighScore/Value").gameObject.GetComponent<Text>();
		highscore_text.text = OverallStatsTracker.Instance.StatHighScore.ToString();
	}

	/// <summary>
	/// True while the games played are below the remote threshold; for example, with a threshold of
	/// 3 and 2 games played, the title panel wins whatever the login state.
	/// </summary>
	bool ShouldShowTitleOverride()
	{
		return OverallStatsTracker.Instance.StatGameCount < RemoteConfigSettings.Instance.PlayCountBeforeFacebookConnect;
	}

	public void OnScreenEntry()
	{
		// Reloaded before the panel decision below, which reads PlayCountBeforeFacebookConnect
		// from these settings.
		RemoteConfigSettings.Instance.Reload();

		Input.multiTouchEnabled = false;
		Log.Debug("OnScreenEntry - main menu");
		

		if (is_first_screen_entry)
		{
			OnFirstScreenEntry();
		}
		else
		{
			// A zero-length crossfade to the decider state, so the panel_id set below chooses the
			// panel from a fresh state.
			top_panel_animator.CrossFade("ui_mainMenu_topPanel_decider", 0.0f);
		}



		UpdateHighScoreDisplay();

		// determine what to show on the top panel
		if (ShouldShowTitleOverride())
		{
			ShowTitlePanel();
		}
		else if (CoreObjectManager.ServerConnection.IsReady)
		{
			// The upsell wins when there is no Facebook auth or auth has failed; the leaderboard
			// needs MinimumNumberOfLeaderboardUsers cached Normal entries, otherwise the title
			// panel shows.
			if (!ProfileManager.Instance.IsFacebookAuthenticated() || ProfileManager.Instance.AuthFailed)
			{
				ShowConnectUpsellPanel();
			}
			else if (LeaderboardManager.Instance.GetLeaderboardEntryCount(ELeaderboard.Normal) >= MinimumNumberOfLeaderboardUsers)
			{
				ShowLeaderboardPanel();
			}
			else
			{
				ShowTitlePanel();
			}

		}
		else
		{
			ShowTitlePanel();
		}

		// Request leaderboards if already logged in
		if (ProfileManager.Instance.IsLoggedIn())
		{
			// Results come back through OnLeaderboardStateChanged, which may switch the panel
			// again after entry.
			LeaderboardManager.Instance.RequestLeaderboard(ELeaderboard.Normal);
		}

		RefreshBannerAdvertState();

		RefreshCallouts();

		// Restores the menu strip's open state from menu_up, snapping straight to the active state
		// when it is up.
		menustrip_animator.SetBool("active", menu_up);
		if (menu_up)
		{
			menustrip_animator.CrossFade("ui_mainMenu_menuStrip_active", 0.0f);
		}

		CrossPromo.Instance.enabled = true;
		CrossPromo.Instance.Resume();
		AudioController.Instance.StopResultsMusic();

		if (OnMainMenuEnter != null)
		{
			OnMainMenuEnter();
		}
	}

	void OnDisableAdsPurchased()
	{
		RefreshBannerAdvertState();
	}

	/// <summary>
	/// The remove-adverts button is visible exactly when banners are shown, and sizing is refreshed
	/// after the banner is shown or hidden.
	/// </summary>
	void RefreshBannerAdvertState()
	{
		GameObject btn_remove_adverts = transform.Find("MenuStrip/Holder/RemoveAdvertsButton").gameObject;
		btn_remove_adverts.SetActive(ProfileManager.Instance.ShouldShowBannerAdverts());


		if (ProfileManager.Instance.ShouldShowBannerAdverts())
		{
			AdManager.Instance.ShowBanner();
		}
		else
		{
			AdManager.Instance.HideBanner();
		}

		
		UIController.Instance.RefreshBannerAdSizing();
	}


	/// <summary>
	/// The More badge lights up if either the achievements badge or the dictionary badge is lit.
	/// </summary>
	void RefreshCallouts()
	{
		GameObject objMenuNew = transform.Find("MenuStrip/Holder/MoreButton/NewBadge").gameObject;
		GameObject objMenuAchievements = transform.Find("MenuStrip/Holder/LayoutGroup/AchievementsButton/NewBadge").gameObject;
		GameObject objMenuDictionary = transform.Find("MenuStrip/Holder/LayoutGroup/DictionaryButton/NewBadge").gameObject;

		bool achievementsHasNewContent = AchievementsManager.Instance.ShouldShowCallouts();
		bool dictionaryHasNewContent = DictionaryManager.Instance.GetAnyNewWords();

		objMenuNew.SetActive(achievementsHasNewContent || dictionaryHasNewContent);
		objMenuAchievements.SetActive(achievementsHasNewContent);
		objMenuDictionary.SetActive(dictionaryHasNewContent);
	}

	public void OnButtonPress_GameStart()
	{
		// The dictionary is reloaded before the game starts whenever its config version differs
		// from the remote config resource version.
		if(DictionaryManager.Instance.CurrentRemoteConfigVersion != RemoteConfigSettings.Instance.CurrentRemoteConfigResourceVersion)
		{
			DictionaryManager.Instance.ReloadDictionaryWithConfig();
		}

		ui_controller.OnButtonPress_GameStart();

		CrossPromo.Instance.Pause();
	}

	public void OnButtonPress_PurchaseDisableAds()
	{
		Store.Instance.PurchaseDisableAds();
	}

	public void OnButtonPress_InviteFriends()
	{
		UserService user_service = CoreObjectManager.ServiceManager.GetService<UserService>();
		User user = user_service.CurrentUser;
		// Only users whose primary auth type is "facebook" get the invite; if Facebook is not
		// logged in, DoInviteFriends runs as the login callback.
		if(user.PrimaryAuthService.Type == "facebook")
		{
			if(!FacebookManager.Instance.IsLoggedIn)
			{
				FacebookManager.Instance.Login(DoInviteFriends);
			}
			else
			{
				DoInviteFriends(null);
			}
		}
	}

	public void DoInviteFriends(FacebookRequest loginRequest)
	{
		// A null request means the call was made directly while already logged in; otherwise the
		// invite is sent only if the login completed without error.
		if(loginRequest == null || (loginRequest.IsComplete && loginRequest.IsErrored == false))
		{
			var stringTableData = Database.Instance.GetData<StringTableData>();
			var config = new FacebookAppRequestConfig(stringTableData.Translate(FacebookInviteMessageText),
				null, null, null, null, string.Empty, stringTableData.Translate(FacebookInviteMessageTitle));
			FacebookManager.Instance.AppRequest(config);
		}
	}

	public void OnButtonPress_ConnectToFacebook()
	{
		ProfileManager.Instance.SignInWithFacebook();
	}

	public void OnButtonPress_ToggleMenu()
	{
		if (menustrip_animator.GetBool("active"))
		{
			menustrip_animator.SetBool("active", false);
		}
		else
		{
			menustrip_animator.SetBool("active", true);
		}
	}


	public void ShowTitlePanel()
	{
		// Returns early when the title state is already playing, so the parameter is not
		// rewritten.
		if (top_panel_animator.GetCurrentAnimatorStateInfo(0).IsName("ui_mainMenu_topPanel_title"))
			return;

		top_panel_animator.SetInteger("panel_id", top_panel_id_title);
	}

	public void ShowConnectUpsellPanel()
	{
		if (top_panel_animator.GetCurrentAnimatorStateInfo(0).IsName("ui_mainMenu_topPanel_connectUpsell"))
			return;

		top_panel_animator.SetInteger("panel_id", top_panel_id_connect);
	}

	/// <summary>
	/// Clears every child of the scroll content, including empty rows and the upsell entry, so each
	/// rebuild starts from an empty list.
	/// </summary>
	void StripLeaderboard()
	{
		if (leaderboard_container == null)
			leaderboard_container = transform.Find("TopPanel/Online/Leaderboard/ScrollRect/Content").gameObject;

		// remove previous LeaderboardUIEntry objects from the scroll rect
		List<GameObject> to_destroy = new List<GameObject>();
		for (int i = 0; i < leaderboard_container.transform.childCount; ++i)
		{
			to_destroy.Add(leaderboard_container.transform.GetChild(i).gameObject);
		}
		foreach(var g in to_destroy)
		{
			GameObject.Destroy(g);
		}

		// Dropping the old map stops late image downloads from targeting destroyed rows; the
		// header row is added back by ShowLeaderboardPanel.
		leaderboard_objects = new Dictionary<double, LeaderboardUIEntry>();
	}

	public void ShowLeaderboardPanel()
	{
		
		if (!top_panel_animator.GetCurrentAnimatorStateInfo(0).IsName("ui_mainMenu_topPanel_leaderboard"))
			top_panel_animator.SetInteger("panel_id", top_panel_id_leaderboard);
		

		// show leaderboard entries in scrollrect

		// Init
		if (leaderboard_container == null)
			leaderboard_container = transform.Find("TopPanel/Online/Leaderboard/ScrollRect/Content").gameObject;

		if (leaderboard_first_entry == null)
			leaderboard_first_entry = transform.Find("TopPanel/Online/Leaderboard/Header/LeaderboardEntry_Leader").gameObject.GetComponent<LeaderboardUIEntry>();


		StripLeaderboard();

		LeaderboardReadResult leaderboard_result = LeaderboardManager.Instance.GetLeaderboardResult(ELeaderboard.Normal);
		// Stays -1 when the local user is not in the scores.
		int player_index = -1;
		foreach(var s in leaderboard_result.Scores)
		{
			if(s.UserID == ProfileManager.Instance.GetUserID())
			{
				player_index = leaderboard_result.Scores.IndexOf(s);
				
			}
		}

		// Leader is always first result
		// If leader is empty (should never be), show empty (with no name)
		// Note: the leader can be the user
		if(leaderboard_result.Scores.Count != 0)
		{
			leaderboard_first_entry.SetScore(leaderboard_result.Scores[0], (player_index == 0));
			leaderboard_objects[leaderboard_result.Scores[0].UserID] = leaderboard_first_entry;
		}
		else
		{
			leaderboard_first_entry.SetScore (null);
		}

		// List of scores in scrollrect. We want to show a total of about 20.
		// If the player is 1, show the first 20 results. If the player is at the end show the last results
		// For all other cases end the list one result below the player.

		int first_entry = 1; //First entry defaults to 1 as 0 is the leader at the top of the list - if player 0 skip this
		int last_entry = 20;

		// Worked examples with 50 scores: player 1 shows rows 1..20; player 49 shows 29..49;
		// player 10 shows 1..20; player 30 shows 12..31. A player of -1 with no scores matches
		// Count - 1, so the loop below adds nothing.
		if(player_index == 1)
		{
			first_entry = 1;
			last_entry = System.Math.Min(first_entry + 19, leaderboard_result.Scores.Count - 1);
		}
		else if(player_index == leaderboard_result.Scores.Count - 1)
		{
			first_entry = System.Math.Max(1, player_index - 20);
			last_entry = player_index;
		}
		else
		{
			last_entry = System.Math.Min(leaderboard_result.Scores.Count - 1, player_index + 1);
			first_entry = System.Math.Max(1, last_entry - 19);
			last_entry = System.Math.Min(first_entry + 19, leaderboard_result.Scores.Count - 1);
		}

		for(int i = first_entry; i <= last_entry; ++i)
		{
			GameObject leaderboard_entry = GameObject.Instantiate(leaderboard_entry_prefab);
			leaderboard_entry.transform.SetParent(leaderboard_container.transform);
			leaderboard_entry.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			LeaderboardUIEntry leaderboard_item = leaderboard_entry.GetComponent<LeaderboardUIEntry>();
			leaderboard_item.SetScore(leaderboard_result.Scores[i], (player_index == i));

			// Keep track so we can update image later if it downloads after leaderboard is shown
			leaderboard_objects[leaderboard_result.Scores[i].UserID] = leaderboard_item;
		}

		// Need a minimum of 5 entries in the leaderboard
		if(leaderboard_result.Scores.Count < 5)
		{
			// Pads up to 5 by score count; for example, 3 scores add 2 empty rows. The upsell
			// entry below is always the final child.
			int num_empty_entries = 5 - leaderboard_result.Scores.Count;
			for(int i = 0; i < num_empty_entries; ++i)
			{
				GameObject leaderboard_entry = GameObject.Instantiate(leaderboard_entry_prefab);
				leaderboard_entry.transform.SetParent(leaderboard_container.transform);
				leaderboard_entry.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				LeaderboardUIEntry leaderboard_item = leaderboard_entry.GetComponent<LeaderboardUIEntry>();
				leaderboard_item.SetEmpty();
			}
		}

		// Add leaderboard upsell element to last entry
			GameObject upsell_entry = GameObject.Instantiate(leaderboard_upsell_prefab);
			upsell_entry.transform.SetParent(leaderboard_container.transform);
			upsell_entry.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// Work out where we want the target scrollrect to stop - trying to center the player
		// Player 0 will always be leader so it's easy
		// Player 1 will always be second at the top
		// Player last will always be at the bottom
		if (player_index <= 2)
		{
			leaderboard_panel_target_pos = 1.0f;
		}
		else if (player_index == leaderboard_result.Scores.Count - 1)
		{
			leaderboard_panel_target_pos = 0.0f;
		}
		else
		{
			int num_displayed_items = (last_entry - first_entry) + 1;
			if (num_displayed_items <= 3)
			{
				leaderboard_panel_target_pos = 1.0f;
			}
			else
			{
				// Example: player 10 in rows 1..20 gives 1 - 8/17, about 0.53; player 30 in rows
				// 12..31 gives 1 - 17/17 = 0, the bottom.
				leaderboard_panel_target_pos = 1.0f - ((float)(player_index - first_entry - 1) / (num_displayed_items - 3));
			}
		}

		// Setting the flag here hands the scroll target to Update for one application.
		leaderboard_panel = transform.Find("TopPanel/Online/Leaderboard").gameObject;
		update_leaderboard_panel_on_active = true;

	}


	/// <summary>
	/// When logged in and past the title override, the leaderboard is requested and the upsell is
	/// shown only without Facebook auth. Otherwise the upsell appears only if Facebook auth failed,
	/// and the title panel shows in all other cases.
	/// </summary>
	void OnLoginStateChanged(bool logged_in)
	{
		if (logged_in && !ShouldShowTitleOverride())
		{
			LeaderboardManager.Instance.RequestLeaderboard(ELeaderboard.Normal);

			if (!ProfileManager.Instance.IsFacebookAuthenticated())
			{
				ShowConnectUpsellPanel();
			}
		}
		else
		{
			if(ProfileManager.Instance.IsFacebookAuthenticated() && ProfileManager.Instance.AuthFailed)
			{
				ShowConnectUpsellPanel();
			}
			else
			{
				ShowTitlePanel();
			}
		}
			
	}

	void OnLoginFailed ()
	{
		// If facebook linking fails, show upsell panel
		if (ProfileManager.Instance.IsFacebookAuthenticated() && ProfileManager.Instance.AuthFailed)
		{
			ShowConnectUpsellPanel();
		}
		else
		{
			ShowTitlePanel();
		}
	}

	void OnLeaderboardStateChanged(ELeaderboard leaderboard)
	{
		Log.Debug("OnLeaderboardStateChanged");

		if(leaderboard == ELeaderboard.Normal)
		{
			UpdateHighScoreDisplay();

			// Profile images are requested before the rows are built; as each one arrives,
			// OnProfileImageDownloaded patches the matching row.
			if (LeaderboardManager.Instance.GetLeaderboardEntryCount(ELeaderboard.Normal) >= MinimumNumberOfLeaderboardUsers)
			{
				//There are entries to display - download valid profile images
				ProfileImageManager.Instance.RequestLeaderboardImages(leaderboard);
				ShowLeaderboardPanel();
			}
			else
			{
				ShowTitlePanel();
			}
		}
	}

	/// <summary>
	/// Only stores the flag; the menu strip animator is not touched until the next OnScreenEntry.
	/// </summary>
	public void SetMenuUp(bool is_menu_up)
	{
		menu_up = is_menu_up;
	}

	// If the leaderboard shows up before the image is downloaded, replace it once it is downloaded
	void OnProfileImageDownloaded(ProfileImageManager.ProfileImage profile_image)
	{
		Log.Debug("Profile image downloaded - " + profile_image.image_url);

		// Users with no row on screen are ignored, and the second argument marks whether the row
		// belongs to the local player.
		if(leaderboard_objects.ContainsKey(profile_image.user_id))
		{
			leaderboard_objects[profile_image.user_id].RefreshImage(profile_image.user_id, profile_image.user_id == ProfileManager.Instance.GetUserID());
		}
	}
}
