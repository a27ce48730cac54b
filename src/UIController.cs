/*
 * Runs the menu UI through one Animator: SetMainFlowTrigger lets screens and managers push
 * triggers into it, and public hooks named OnAnimEvent_, OnWindowEnter_ or OnWindowExit_ find a
 * child under Menu by path and forward entry, exit or setup calls to it. Start caches child nodes
 * and the menu's original layout, subscribes to ad-removal, interstitial and poptart events, then
 * sizes the menu for the banner. DoBootSequence, started from OnAnimEvent_BootStart, waits for
 * remote config within a time budget, initialises the managers and picks the first screen. Game
 * and game-over screens are rebuilt from Resources prefabs each time they are created.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MelriLor;
using MelriLor.Core;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;
using Storage = MelriLor.Core.Storage;

public class UIController : Singleton<UIController>
{
	/// <summary>
	/// Shared by all instances and read only by RefreshBannerAdSizing; after changing it, call
	/// RefreshBannerAdSizing so the menu layout follows.
	/// </summary>
	public static bool m_bannerAdvertOnTop = true;

	private Animator m_animator;
	private BackgroundScript m_background;
	private GameController m_game_controller;
	private GameObject m_menuNode;
	private GameObject m_bannerNode;
	private GameObject m_inputShieldNode;
	/// <summary>
	/// Layout baseline captured once in Start; RefreshBannerAdSizing always starts from these
	/// values, so repeated calls do not pile up offsets.
	/// </summary>
	private Vector3 m_menuAnchoredPositionOriginal;
	private Vector3 m_menuSizeDeltaOriginal;

	[SerializeField]
	private float m_maxWaitForPCubedRemoteConfig = 3f;

	bool m_DebugEnableLOCDebug = false;
	bool m_DebugEnableAchievementDebug = false;

	/// <summary>
	/// Tips are numbered 0 to NumTips - 1, and GetNextTipIndex skips FacebookTipIndex while the
	/// profile is Facebook-authenticated.
	/// </summary>
	const int NumTips = 10;
	const int FacebookTipIndex = 7;
	/// <summary>
	/// -1 means no tip has been picked yet, so the next GetNextTipIndex call starts at a random
	/// index.
	/// </summary>
	int current_tip_index = -1;

	// Use this for initialization
	void Start ()
	{
		// Children are found by name; Find returns null for a missing one, so the .gameObject
		// access throws and Start stops before the subscriptions below.
		m_animator = GetComponent<Animator>();
		m_background = transform.Find( "Background" ).gameObject.GetComponent<BackgroundScript>();
		m_menuNode = transform.Find( "Menu" ).gameObject;
		m_inputShieldNode = transform.Find( "InputShield" ).gameObject;

		m_menuAnchoredPositionOriginal = m_menuNode.GetComponent<RectTransform>().anchoredPosition;
		m_menuSizeDeltaOriginal = m_menuNode.GetComponent<RectTransform>().sizeDelta;

		m_game_controller = Singleton<GameController>.Instance;

		m_bannerNode = transform.Find( "Banner" ).gameObject;

		// Ad removal re-runs the menu sizing, and an interstitial or poptart finishing moves the
		// flow back with common_back.
		Singleton<Store>.Instance.DisableAdsPurchasedEvent += OnDisableAdsPurchased;
		AdManager.Instance.EventInterstitialAdvertFinished += OnInterstitialAdvertFinished;
		Singleton<UpsellManager>.Instance.EventKiipPoptartFinished += OnKiipPoptartFinished;

		// Called last because it needs m_menuNode, both originals and m_bannerNode assigned above.
		RefreshBannerAdSizing();
	}

	void OnDisableAdsPurchased()
	{
		RefreshBannerAdSizing();
	}

	/// <summary>
	/// Three cases from the original layout: banner hidden sets y position and height delta to 0;
	/// banner at the bottom sets y position to 80 and height delta to -80; banner on top keeps the
	/// original y position with height delta -80. A sizeDelta.y of -80 makes the menu 80 units
	/// shorter than the span of its anchors, and x values always stay at their originals.
	/// </summary>
	public void RefreshBannerAdSizing()
	{
		Vector2 anchoredPosition = m_menuAnchoredPositionOriginal;
		Vector2 sizeDelta = m_menuSizeDeltaOriginal;
		if( !(Singleton<ProfileManager>.Instance.ShouldShowBannerAdverts()) )
		{
			anchoredPosition.y = 0;
			sizeDelta.y = 0;
		}
		else if( !m_bannerAdvertOnTop )
		{
			anchoredPosition.y = 80;
			sizeDelta.y = -80;
		} 
		else
		{
			sizeDelta.y = -80;
		}
		m_menuNode.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		m_menuNode.GetComponent<RectTransform>().sizeDelta = sizeDelta;
		m_bannerNode.SetActive( Singleton<ProfileManager>.Instance.ShouldShowBannerAdverts() );
	}

	public void DisableUIAnimator()
	{
	}

	/// <summary>
	/// Enables the Animator first if needed, since a disabled Animator does not update and the
	/// trigger could not drive a transition.
	/// </summary>
	public void SetMainFlowTrigger( string trigger )
	{
		Log.Debug( "UIController.SetMainFlowTrigger: " + trigger );
		if( !m_animator.enabled )
		{
			m_animator.enabled = true;
		}
		m_animator.SetTrigger( trigger );
	}

	public void TransitionBackgroundToRed()
	{
		m_background.TransitionToRed();
	}

	public void TransitionBackgroundToBeige()
	{
		m_background.TransitionToBeige();
	}

	public void TransitionBackgroundToYellow()
	{
		m_background.TransitionToYellow();
	}
	
	public void TransitionBackgroundToBlue()
	{
		m_background.TransitionToBlue();
	}
	
	public void TransitionBackgroundToGreen()
	{
		m_background.TransitionToGreen();
	}
	
	public void TransitionBackgroundToPurple()
	{
		m_background.TransitionToPurple();
	}

	public void OnWindowEnter_MainMenu()
	{ 
		Log.Debug( "UIController.OnWindowEnter_MainMenu" );
		// Each OnWindowEnter_ and OnWindowExit_ hook resolves its screen by path under Menu on
		// every call, so the path must exist when the hook runs.
		MainMenuScreen screen = transform.Find ( "Menu/MainMenu" ).gameObject.GetComponent<MainMenuScreen>();
		screen.OnScreenEntry();

		// A trigger stays set until a transition consumes it, so clearing game_setup_complete here
		// keeps a leftover one from firing a later transition.
		m_animator.ResetTrigger( "game_setup_complete" );
	}

	public void OnWindowEnter_Settings()
	{ 
		Log.Debug( "UIController.OnWindowEnter_Settings" );
		SettingsScreen screen = transform.Find ( "Menu/Settings" ).gameObject.GetComponent<SettingsScreen>();
		screen.OnScreenEntry();
	}

	public void OnWindowEnter_DisableAdvertsUpsell()
	{ 
		Log.Debug( "UIController.OnWindowEnter_DisableAdvertsUpsell" );
		DisableAdvertsUpsell screen = transform.Find ( "Menu/DisableAdvertsUpsell" ).gameObject.GetComponent<DisableAdvertsUpsell>(); 
		screen.OnScreenEntry();
	}
	
	public void OnWindowEnter_DisableAdvertsPopup()
	{ 
		Log.Debug( "UIController.OnWindowEnter_DisableAdvertsPopup" );
		DisableAdvertsPopup screen = transform.Find ( "Menu/DisableAdvertsPopup" ).gameObject.GetComponent<DisableAdvertsPopup>(); 
		screen.OnScreenEntry();
	}

	public void OnWindowEnter_RateGameUpsell()
	{ 
		Log.Debug( "UIController.OnWindowEnter_RateGameUpsell" );
		RateGameUpsellScreen screen = transform.Find ( "Menu/RateGameUpsell" ).gameObject.GetComponent<RateGameUpsellScreen>(); 
		screen.OnScreenEntry();
	}
	
	public void OnWindowEnter_FacebookConnectUpsell()
	{ 
		Log.Debug( "UIController.OnWindowEnter_FacebookConnectUpsell" );
		FacebookConnectUpsellScreen screen = transform.Find ( "Menu/FacebookConnectUpsell" ).gameObject.GetComponent<FacebookConnectUpsellScreen>(); 
		screen.OnScreenEntry();
	}

	public void OnWindowEnter_PushNotificationUpsell()
	{ 
		Log.Debug( "UIController.OnWindowEnter_PushNotificationUpsell" );
		PushNotificationUpsellScreen screen = transform.Find ( "Menu/PushNotificationUpsell" ).gameObject.GetComponent<PushNotificationUpsellScreen>(); 
		screen.OnScreenEntry();
	}

	public void OnWindowEnter_AchievementsScreen()
	{ 
		Log.Debug( "UIController.OnWindowEnter_AchievementsScreen" );
		AchievementsScreen screen = transform.Find ( "Menu/Achievements" ).gameObject.GetComponent<AchievementsScreen>(); 
		screen.OnScreenEntry();
	}

	public void OnWindowEnter_DictionaryScreen()
	{ 
		Log.Debug( "UIController.OnWindowEnter_DictionaryScreen" );
		DictionaryScreen screen = transform.Find ( "Menu/Dictionary" ).gameObject.GetComponent<DictionaryScreen>(); 
		screen.OnScreenEntry();
	}
	
	public void OnWindowExit_DictionaryScreen()
	{ 
		Log.Debug( "UIController.OnWindowExit_DictionaryScreen" );
		DictionaryScreen screen = transform.Find ( "Menu/Dictionary" ).gameObject.GetComponent<DictionaryScreen>(); 
		screen.OnScreenExit();
	}
	
	public void OnWindowEnter_DefinitionPopup()
	{ 
		Log.Debug( "UIController.OnWindowEnter_DefinitionPopup" );
		DefinitionPopup popup = transform.Find ( "Menu/DefinitionPopup" ).gameObject.GetComponent<DefinitionPopup>(); 
		popup.OnScreenEntry();
	}

	public void OnWindowExit_DefinitionPopup()
	{ 
		Log.Debug( "UIController.OnWindowExit_DefinitionPopup" );
		DefinitionPopup popup = transform.Find ( "Menu/DefinitionPopup" ).gameObject.GetComponent<DefinitionPopup>(); 
		popup.OnScreenExit();
	}

	/// <summary>
	/// Subscribed to AdManager's finish event in Start; backs the flow out of the interstitial
	/// window.
	/// </summary>
	public void OnInterstitialAdvertFinished()
	{
		Log.Debug( "UIController.OnInterstitialAdvertFinished" );
		m_animator.SetTrigger( "common_back" );
	}
	
	public void OnWindowTransitionInEnd_InterstitialAdvert()
	{
		Log.Debug( "UIController.OnWindowTransitionInEnd_InterstitialAdvert" );
		// If ShowInterstitial returns false, common_back fires here at once; on true,
		// OnInterstitialAdvertFinished fires it later.
		if( !(AdManager.Instance.ShowInterstitial()) )
		{
			m_animator.SetTrigger( "common_back" );
		}
	}

	public void OnWindowTransitionInEnd_KiipPoptart()
	{
		Log.Debug( "UIController.OnWindowTransitionInEnd_KiipPoptart" );
		Singleton<UpsellManager>.Instance.ShowKiipPoptart();
	}
	
	public void OnKiipPoptartFinished()
	{
		Log.Debug( "UIController.OnKiipPoptartFinished" );
		GameObject interstitial = GameObject.Find( "InterstitialAdvert" );
		GameObject kiip_poptart = GameObject.Find( "KiipPoptart" );
		// Fires common_back only while an active object named InterstitialAdvert or KiipPoptart is
		// found, so a finish event arriving on another screen leaves the flow where it is.
		if( (interstitial != null && interstitial.activeSelf) || (kiip_poptart != null && kiip_poptart.activeSelf) )
		{
			m_animator.SetTrigger( "common_back" );
		}
	}

	public void OnWindowEnter_Statistics()
	{ 
		Log.Debug( "UIController.OnWindowEnter_Statistics" );
		StatisticsScreen screen = transform.Find ( "Menu/Statistics" ).gameObject.GetComponent<StatisticsScreen>(); 
		screen.OnScreenEntry();
	}
	
	public void OnWindowExit_Statistics()
	{ 
		Log.Debug( "UIController.OnWindowExit_Statistics" );
		StatisticsScreen screen = transform.Find ( "Menu/Statistics" ).gameObject.GetComponent<StatisticsScreen>(); 
		screen.OnScreenExit();
	}

	public void OnWindowExit_Achievements()
	{ 
		Log.Debug( "UIController.OnWindowExit_Achievements" );
		AchievementsScreen screen = transform.Find ( "Menu/Achievements" ).gameObject.GetComponent<AchievementsScreen>(); 
		screen.OnScreenExit();
	}

	public void OnWindowEnter_SocialShare()
	{ 
		Log.Debug( "UIController.OnWindowEnter_SocialShare" );
		SocialShareScreen screen = transform.Find ( "Menu/SocialShare" ).gameObject.GetComponent<SocialShareScreen>();
		screen.OnScreenEntry();
	}

	public void OnWindowEnter_Credits()
	{ 
		Log.Debug( "UIController.OnWindowEnter_Credits" );
		CreditsScreen screen = transform.Find ( "Menu/Credits" ).gameObject.GetComponent<CreditsScreen>();
		screen.OnScreenEntry();
	}

	public void OnWindowEnter_Debug()
	{ 
		Log.Debug( "UIController.OnWindowEnter_Debug" );
		DebugScreen screen = transform.Find ( "Menu/Debug" ).gameObject.GetComponent<DebugScreen>();
		screen.OnScreenEntry();
	}

	public void OnButtonPress_GameStart()
	{
		Log.Debug( "UIController.OnButtonPress_GameStart" );
		m_game_controller.SetupGame( GameDefines.EGameMode.Normal );
	}

	/// <summary>
	/// Replaces any existing Game screen with a fresh instance of the Resources prefab Prefabs/Game
	/// placed under Menu.
	/// </summary>
	public void OnAnimEvent_CreateGameScreen()
	{
		if ( transform.Find ( "Menu/Game" ) != null )
		{
			GameObject oldGameScreen = transform.Find ( "Menu/Game" ).gameObject;
			Destroy( oldGameScreen );
		}

		GameObject screenNode = Instantiate( Resources.Load ( "Prefabs/Game" ) ) as GameObject;
		screenNode.name = "Game";
		RectTransform screenLayout = screenNode.GetComponent<RectTransform>();
		screenLayout.SetParent( transform.Find( "Menu" ) );
		// Sibling index 1 fixes its draw order among Menu's children, as later siblings draw over
		// earlier ones in a UI hierarchy.
		screenLayout.SetSiblingIndex( 1 );
		
		GameObject mainMenuNode = transform.Find( "Menu/MainMenu" ).gameObject;
		RectTransform mainMenuLayout = mainMenuNode.GetComponent<RectTransform>();
		// Copies MainMenu's offsets so the new screen fills the same rect, and resets localScale
		// because SetParent keeps world scale and can leave a different local one.
		screenLayout.offsetMin = mainMenuLayout.offsetMin;
		screenLayout.offsetMax = mainMenuLayout.offsetMax;
		screenLayout.localScale = Vector3.one;
		
		screenNode.SetActive( true );
		// Steps the new Animator by 0.001 s so its starting state is evaluated before
		// OnGameScreenCreated receives the node.
		screenNode.GetComponent<Animator>().Update( 0.001f );
		m_game_controller.OnGameScreenCreated( screenNode );
	}
	
	public void OnAnimEvent_DeactivateGameScreen()
	{
		transform.Find ( "Menu/Game" ).gameObject.SetActive( false );
	}

	public void OnAnimEvent_StartGameScreenIntro()
	{
		m_game_controller.StartIntro();
	}

	public void OnAnimEvent_BootStart()
	{
		Log.Debug( "UIController.OnAnimEvent_BootStart" );
		StartCoroutine( DoBootSequence() );
	}
	
	/// <summary>
	/// Same rebuild as OnAnimEvent_CreateGameScreen with Prefabs/GameOver at sibling index 2,
	/// ending with the screen's own OnScreenEntry instead of a game controller call.
	/// </summary>
	public void OnAnimEvent_CreateGameOverScreen()
	{
		if ( transform.Find ( "Menu/GameOver" ) != null )
		{
			GameObject oldGameOverScreen = transform.Find ( "Menu/GameOver" ).gameObject;
			Destroy( oldGameOverScreen );
		}
		
		GameObject screenNode = Instantiate( Resources.Load ( "Prefabs/GameOver" ) ) as GameObject;
		screenNode.name = "GameOver";
		RectTransform screenLayout = screenNode.GetComponent<RectTransform>();
		screenLayout.SetParent( transform.Find( "Menu" ) );
		screenLayout.SetSiblingIndex( 2 );
		
		GameObject mainMenuNode = transform.Find( "Menu/MainMenu" ).gameObject;
		RectTransform mainMenuLayout = mainMenuNode.GetComponent<RectTransform>();
		screenLayout.offsetMin = mainMenuLayout.offsetMin;
		screenLayout.offsetMax = mainMenuLayout.offsetMax;
		screenLayout.localScale = Vector3.one;
		
		screenNode.SetActive( true );
		screenNode.GetComponent<Animator>().Update( 0.001f );
		screenNode.GetComponent<GameOverScreen>().OnScreenEntry();
	}

	public void OnAnimEvent_GameOverIntroFinished()
	{
		m_animator.SetTrigger ( "gameOver_setup_complete" );
	}
	
	public void OnAnimEvent_SuspendGameOver()
	{
		transform.Find( "Menu/GameOver" ).gameObject.GetComponent<GameOverScreen>().OnAnimEvent_Suspend();
	}

	public void OnAnimEvent_ResumeGameOver()
	{
		transform.Find( "Menu/GameOver" ).gameObject.GetComponent<GameOverScreen>().OnAnimEvent_Resume();
	}

	public void OnAnimEvent_DeactivateGameOverScreen()
	{
		transform.Find ( "Menu/GameOver" ).gameObject.SetActive( false );
	}
	
	public void SetStatisticsFilter_LastGame()
	{ 
		StatisticsScreen screen = transform.Find ( "Menu/Statistics" ).gameObject.GetComponent<StatisticsScreen>();
		screen.OnButtonPress_FilterLastGame();
	}
	
	public void SetStatisticsFilter_Overall()
	{ 
		StatisticsScreen screen = transform.Find ( "Menu/Statistics" ).gameObject.GetComponent<StatisticsScreen>();
		screen.OnButtonPress_FilterOverall();
	}

	public IEnumerator DoBootSequence()
	{		
		// realtimeSinceStartup ignores Time.timeScale, so the budget counts real seconds; it is
		// read before Initialise, so Initialise's own duration comes out of the budget.
		float startTime = Time.realtimeSinceStartup;

		yield return StartCoroutine( RemoteConfigSettings.Instance.Initialise() );
		
		if (m_maxWaitForPCubedRemoteConfig > 0f)
		{
			while (!CoreObjectManager.ServerConnection.IsReady && Time.realtimeSinceStartup - startTime < m_maxWaitForPCubedRemoteConfig)
			{
				// yield return false resumes the coroutine next frame, so each loop polls once per
				// frame.
				yield return false;
			}
			
			// Runs whether or not the connection became ready within the budget.
			RemoteConfigSettings.Instance.Reload();
			
			RemoteConfigService remoteConfigService = CoreObjectManager.ServiceManager.GetService<RemoteConfigService>();
			// Shares the deadline with the first loop: with a 3 s budget, a 1 s Initialise and a
			// connection ready at 2.5 s, this loop waits at most 0.5 s.
			while (!remoteConfigService.ConfigLoadedFromServer && Time.realtimeSinceStartup - startTime < m_maxWaitForPCubedRemoteConfig)
			{
				yield return false;
			}
		}

		// The managers initialise only after the waits, and ProfileManager must be initialised
		// before GetNUFComplete is read below.
		DictionaryManager.Instance.Initialise();
		ProfileManager.Instance.Initialise();
		AchievementsManager.Instance.Initialise();

		if( ProfileManager.Instance.GetNUFComplete() )
		{
			m_animator.SetTrigger( "boot_to_mainMenu" );
		}
		else
		{
			// The game is set up before boot_to_game fires, so the flow arrives at a prepared
			// game.
			m_game_controller.SetupGame( GameDefines.EGameMode.Normal );
			m_animator.SetTrigger( "boot_to_game" );
		}
	}

	public bool IsInputShieldActive()
	{
		return m_inputShieldNode.activeSelf;
	}

	public bool IsLOCDebugModeEnabled()
	{
		return m_DebugEnableLOCDebug;
	}

	/// <summary>
	/// Flips the flag and shows or hides Menu/LOCDebug to match; the language label is refreshed
	/// only when turning on.
	/// </summary>
	public void ToggleLOCDebugMode()
	{
		m_DebugEnableLOCDebug = !(m_DebugEnableLOCDebug);

		transform.Find ( "Menu/LOCDebug" ).gameObject.SetActive( m_DebugEnableLOCDebug );
		if (m_DebugEnableLOCDebug)
		{
			UpdateLOCDebugMode();
		}
	}

	public void UpdateLOCDebugMode()
	{
		GameObject currentLanguageObject = transform.Find ( "Menu/LOCDebug/CurrentLanguage" ).gameObject;
		currentLanguageObject.GetComponent<Text>().text = Data.Database.Instance.GetData<Data.StringTableData>().GetCurrentLanguage();
	}

	public void OnButtonPress_PreviousLanguage()
	{
		// After the override language changes, the BrandCampaignManager's string table is reloaded
		// so its strings match, then the label updates; GameObject.Find needs an active object
		// with that name.
		Data.StringTableData.SetOverrideLanguage_Previous();
		GameObject.Find("BrandCampaignManager").GetComponent<BrandCampaignManager>().LoadBrandCampaignStringTable();
		UpdateLOCDebugMode();
	}
	
	public void OnButtonPress_NextLanguage()
	{
		Data.StringTableData.SetOverrideLanguage_Next();
		GameObject.Find("BrandCampaignManager").GetComponent<BrandCampaignManager>().LoadBrandCampaignStringTable();
		UpdateLOCDebugMode();
	}

	public bool IsAchievementDebugModeEnabled()
	{
		return m_DebugEnableAchievementDebug;
	}
	
	public void ToggleAchievementDebugMode()
	{
		m_DebugEnableAchievementDebug = !(m_DebugEnableAchievementDebug);
	}

	/// <summary>
	/// The first call picks a random index in 0 to NumTips - 1, since Random.Range's int maximum is
	/// exclusive; later calls step by one and wrap to 0 at NumTips. Traced with an authenticated
	/// profile: 6 becomes 7, skipped to 8; 9 becomes 10, wrapped to 0.
	/// </summary>
	public int GetNextTipIndex()
	{
		if( current_tip_index == -1 )
		{
			current_tip_index = UnityEngine.Random.Range( 0, NumTips );
			// A random 7 becomes 8, still below NumTips, so no wrap check is needed on this path.
			if( current_tip_index == FacebookTipIndex && Singleton<ProfileManager>.Instance.IsFacebookAuthenticated() )
			{
				++current_tip_index;
			}
		}
		else
		{
			++current_tip_index;

			// If we are already authed, then jump past the facebook tip.
			if( current_tip_index == FacebookTipIndex && Singleton<ProfileManager>.Instance.IsFacebookAuthenticated() )
			{
				++current_tip_index;
			}
			
			if( current_tip_index >= NumTips )
			{
				current_tip_index = 0;
			}
		}
		return current_tip_index;
	}
}
