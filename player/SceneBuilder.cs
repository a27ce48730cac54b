// The start: builds the scene that Unity would load (objects, components, inspector fields, prefabs).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace FourLetters.Player
{
	public static class SceneBuilder
	{
		static GameObject prefabs;
		static Dictionary<string, UISceneBase> screens = new Dictionary<string, UISceneBase>();

		// Builds every object of the scene; the boot animation's event comes on the first frame.
		public static void Build()
		{
			// Prefabs are assets, not scene objects: they wait under an inactive holder.
			prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);

			List<GameObject> roots = new List<GameObject>();

			GameObject ui = Root("UI", roots);
			ui.AddComponent<UIController>();
			ui.AddComponent<Animator>();
			Child(ui, "Background").AddComponent<BackgroundScript>();
			GameObject menu = Child(ui, "Menu");
			AddScreen<MainMenuScreen>(menu, "MainMenu");
			AddScreen<SettingsScreen>(menu, "Settings");
			AddScreen<DictionaryScreen>(menu, "Dictionary");
			AddScreen<DefinitionPopup>(menu, "DefinitionPopup");
			AddScreen<AchievementsScreen>(menu, "Achievements");
			AddScreen<StatisticsScreen>(menu, "Statistics");
			AddScreen<SocialShareScreen>(menu, "SocialShare");
			AddScreen<CreditsScreen>(menu, "Credits");
			AddScreen<DebugScreen>(menu, "Debug");
			AddScreen<DisableAdvertsUpsell>(menu, "DisableAdvertsUpsell");
			AddScreen<DisableAdvertsPopup>(menu, "DisableAdvertsPopup");
			AddScreen<RateGameUpsellScreen>(menu, "RateGameUpsell");
			AddScreen<FacebookConnectUpsellScreen>(menu, "FacebookConnectUpsell");
			AddScreen<PushNotificationUpsellScreen>(menu, "PushNotificationUpsell");
			Child(menu, "LOCDebug").SetActive(false);
			Child(ui, "Banner");
			Child(ui, "InputShield").SetActive(false);

			// Every screen but the main menu (whose back key opens the quit popup) has a back button.
			foreach (UISceneBase screen in screens.Values)
			{
				if (!(screen is MainMenuScreen))
				{
					AddBackButton(screen);
				}
			}

			SetScreenFields();

			GameObject game_controller = Root("GameController", roots);
			game_controller.AddComponent<GameController>();
			game_controller.AddComponent<LetterColours>();
			SetAudioClips(Root("AudioController", roots).AddComponent<AudioController>());
			Root("ProfileManager", roots).AddComponent<ProfileManager>();
			Root("DictionaryManager", roots).AddComponent<DictionaryManager>();
			Root("OverallStatsTracker", roots).AddComponent<OverallStatsTracker>();
			Root("GameStatsTracker", roots).AddComponent<GameStatsTracker>();
			Root("GameStatsRecorder", roots).AddComponent<GameStatsRecorder>();
			Root("AchievementsManager", roots).AddComponent<AchievementsManager>();
			Root("RemoteConfigSettings", roots).AddComponent<RemoteConfigSettings>();
			Root("LeaderboardManager", roots).AddComponent<LeaderboardManager>();
			Root("ProfileImageManager", roots).AddComponent<ProfileImageManager>();
			Root("WatchStatsTracker", roots).AddComponent<WatchStatsTracker>();
			Root("WatchInterop", roots).AddComponent<WatchInterop>();
			Root("UpsellManager", roots).AddComponent<UpsellManager>();
			Root("AdManager", roots).AddComponent<AdManager>();
			Root("Store", roots).AddComponent<Store>();
			SetPerformanceMappings(Root("PerformanceTuning", roots).AddComponent<PerformanceTuning>());
			Root("Analytics", roots).AddComponent<MelriLor.Analytics.Analytics>();
			GameObject pcubed = Root("PCubedManager", roots);
			pcubed.AddComponent<MelriLor.PCubed.PCubedManager>();
			PCubedServerSelector selector = pcubed.AddComponent<PCubedServerSelector>();
			SetField(selector, "m_productionServer", ScriptableObject.CreateInstance<MelriLor.PCubed.ConnectionConfig>());
			Root("CrossPromo", roots).AddComponent<MelriLor.CrossPromo.CrossPromo>();

			GameObject brand = Child(ui, "BrandCampaignManager");
			BrandCampaignManager brand_campaign_manager = brand.AddComponent<BrandCampaignManager>();
			brand_campaign_manager.campaign_upsell = BuildPointsPopup(ui);
			brand.AddComponent<ResultsBannerManager>().brand_campaign_manager = brand_campaign_manager;

			RegisterScreenPrefabs();
			AnimationEvents.Attach(ui);

			// As Unity does at load: every object exists before the first Awake.
			foreach (GameObject root in roots)
			{
				root.SetActive(true);
			}
		}

		static GameObject Root(string name, List<GameObject> roots)
		{
			GameObject root = new GameObject(name);
			root.SetActive(false);
			roots.Add(root);
			return root;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform);
			return child;
		}

		static void AddScreen<T>(GameObject menu, string name) where T : UISceneBase
		{
			GameObject screen = Child(menu, name);
			screen.SetActive(false);
			screens[name] = screen.AddComponent<T>();
		}

		// A prefab template: a GameObject (with the item's component, if any) that is instantiated by the scripts.
		static GameObject Template(string name, Type component = null)
		{
			GameObject template = Child(prefabs, name);
			if (component != null)
			{
				template.AddComponent(component);
			}
			return template;
		}

		// The Android back key presses this button (UISceneBase.HandleBackButton).
		static void AddBackButton(UISceneBase scene)
		{
			GameObject back = Child(scene.gameObject, "BackButton");
			back.tag = "Common Back";
			back.AddComponent<Button>().onClick.AddListener(() =>
			{
				scene.PlayAudio_BackClick();
				scene.SetMainFlowTrigger("common_back");
			});
		}

		static void SetScreenFields()
		{
			MainMenuScreen main_menu = (MainMenuScreen)screens["MainMenu"];
			main_menu.leaderboard_entry_prefab = Template("LeaderboardEntry", typeof(LeaderboardUIEntry));
			main_menu.leaderboard_upsell_prefab = Template("LeaderboardUpsell");

			DictionaryScreen dictionary = (DictionaryScreen)screens["Dictionary"];
			dictionary.prefab_dictionaryEntry = Template("DictionaryWordItem", typeof(DictionaryWordItem));
			dictionary.prefab_filterEntry = Template("DictionaryFilterItem", typeof(DictionaryFilterItem));
			dictionary.transform.Find("FilterPopup").gameObject.SetActive(false);

			((DefinitionPopup)screens["DefinitionPopup"]).prefab_definitionWordItem = Template("DefinitionWordItem", typeof(DefinitionWordItem));

			AchievementsScreen achievements = (AchievementsScreen)screens["Achievements"];
			achievements.prefab_simpleAchievement = Template("SimpleAchievement", typeof(AchievementsScreenItem_Simple));
			achievements.prefab_wordCompletionAchievement = Template("WordCompletionAchievement", typeof(AchievementsScreenItem_WordCompletion));
			achievements.prefab_initialLetterAchievement = Template("InitialLetterAchievement", typeof(AchievementsScreenItem_InitialLetter));

			StatisticsScreen statistics = (StatisticsScreen)screens["Statistics"];
			statistics.prefab_simpleStat = Template("SimpleStat");
			statistics.prefab_listStat = Template("ListStat");
			statistics.prefab_dictionaryStat = Template("DictionaryStat");

			SocialShareScreen social_share = (SocialShareScreen)screens["SocialShare"];
			social_share.prefab_hadleyDot = Template("HadleyDot");
			RectTransform zone = social_share.transform.Find("ScreenshotZone").GetComponent<RectTransform>();
			zone.anchoredPosition = new Vector2(360, 640);
			zone.sizeDelta = new Vector2(600, 400);
			SetField(social_share, "m_screenShotZone", zone);

			// The settings buttons' labels that the scripts dim.
			screens["Settings"].transform.Find("ScrollRect/Content/MoreGamesButton/Text").GetComponent<UILocalise>().Key = "ID_SETTINGS_MORE_GAMES";
			screens["Settings"].transform.Find("ScrollRect/Content/RestorePurchasesButton/Text").GetComponent<UILocalise>().Key = "ID_SETTINGS_RESTORE_PURCHASES";

			CreditsScreen credits_screen = (CreditsScreen)screens["Credits"];
			SetField(credits_screen, "m_titleElement", Template("CreditsTitle"));
			SetField(credits_screen, "m_entryElement", Template("CreditsEntry"));
			SetField(credits_screen, "m_spaceElement", Template("CreditsSpace"));
			SetField(credits_screen, "m_startElement", Template("CreditsStart"));
			SetField(credits_screen, "m_endElement", Template("CreditsEnd"));
			SetField(credits_screen, "m_copyrightElement", Template("CreditsCopyright"));
			SetField(credits_screen, "m_creditsAsset", Resources.Load("credits") as TextAsset);
			RectTransform content = credits_screen.transform.Find("ScrollRect/Content").GetComponent<RectTransform>();
			content.sizeDelta = new Vector2(720, 2000);
			SetField(credits_screen, "m_creditsEntryParent", content);
			GameObject footer = credits_screen.transform.Find("Footer").gameObject;
			footer.transform.Find("Text").GetComponent<UILocalise>().Key = "ID_CREDITS_USER_ID";
			SetField(credits_screen, "m_pCubedFooter", footer);
		}

		static void SetAudioClips(AudioController audio)
		{
			audio.menu_button_click_clip = new AudioClip();
			audio.back_button_click_clip = new AudioClip();
			audio.correct_clip = new AudioClip();
			audio.bonus_clip = new AudioClip();
			audio.wrong_clip = new AudioClip();
			audio.game_over_clip = new AudioClip();
			audio.game_over_score_clip = new AudioClip();
			audio.game_over_high_score_clip = new AudioClip();
			audio.letter_bubble_clip = new AudioClip();
			audio.countdown_loop_clip = new AudioClip();
			for (int i = 0; i < 4; ++i)
			{
				audio.letter_clicks.Add(new AudioClip());
				audio.music_clips.Add(new AudioClip());
			}
		}

		// The device is a standard one (PerformanceTuning.GetCurrentDeviceSpec), run at the player's 30 frames a second.
		static void SetPerformanceMappings(PerformanceTuning tuning)
		{
			PerformanceTuning.SpecPerformanceMapping standard = new PerformanceTuning.SpecPerformanceMapping();
			standard.DeviceSpec = PerformanceTuning.DeviceSpec.Standard;
			standard.Settings.FrameRate = 30;
			SetField(tuning, "m_performanceMappings", new[] { standard });
		}

		// The brand campaign's upsell popup on the UI, hidden until the campaign launches it; its close button hides it.
		static MelriLorPointsPopup BuildPointsPopup(GameObject ui)
		{
			GameObject popup_object = Child(ui, "CampaignUpsell");
			popup_object.SetActive(false);
			MelriLorPointsPopup popup = popup_object.AddComponent<MelriLorPointsPopup>();
			Transform t = popup_object.transform;
			popup.title = t.Find("Title").GetComponent<UILocalise>();
			popup.large_image = t.Find("LargeImage").GetComponent<Image>();
			popup.pikpokpoints_image = t.Find("PointsImage").gameObject;
			popup.small_bubble = t.Find("SmallBubble").gameObject;
			popup.large_bubble = t.Find("LargeBubble").gameObject;
			popup.bubble_text = new List<UILocalise> { t.Find("SmallBubble/Text").GetComponent<UILocalise>(), t.Find("LargeBubble/Text").GetComponent<UILocalise>() };
			popup.word_subtext = new List<UILocalise> { t.Find("ClueHolder/SubText").GetComponent<UILocalise>(), t.Find("ClueHolderLarge/SubText").GetComponent<UILocalise>() };
			popup.pikpokpoints_logo = t.Find("PointsLogo").gameObject;
			return popup;
		}

		// The two screens that UIController instantiates with Resources.Load.
		static void RegisterScreenPrefabs()
		{
			GameObject game = Template("Game", typeof(GameScreen));
			game.SetActive(false);
			game.AddComponent<Animator>();
			// The cross of letters, in screen points: top, left, right, bottom.
			Vector2[] letter_positions = { new Vector2(360, 800), new Vector2(200, 640), new Vector2(520, 640), new Vector2(360, 480) };
			for (int i = 0; i < letter_positions.Length; ++i)
			{
				RectTransform zone = game.transform.Find("CrossLetters/Letter" + i + "/DragZone").GetComponent<RectTransform>();
				zone.anchoredPosition = letter_positions[i];
				zone.sizeDelta = new Vector2(140, 140);
			}
			Resources.Register("Prefabs/Game", game);

			GameObject game_over = Template("GameOver", typeof(GameOverScreen));
			game_over.SetActive(false);
			game_over.AddComponent<Animator>();
			Child(game_over, "Ticker").AddComponent<GameOverTicker>();
			Resources.Register("Prefabs/GameOver", game_over);
		}

		static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}
	}
}
