// The start: plays the animation events that Unity's animator controllers would fire after each trigger.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FourLetters.Player
{
	internal static class AnimationEvents
	{
		// Frames from a trigger to its first event, as a short transition would take.
		const int Delay = 5;

		class Scheduled
		{
			public int frame;
			public Action action;
		}

		// Main-flow screens: the entry event, the exit event (null when none) sent to the UI root, and the background colour
		// of the entry (UIController.TransitionBackgroundTo...; null keeps the colour of the screen under a popup).
		static readonly Dictionary<string, string[]> flow_screens = new Dictionary<string, string[]>
		{
			{ "MainMenu", new[] { "OnWindowEnter_MainMenu", null, "Red" } },
			{ "Settings", new[] { "OnWindowEnter_Settings", null, "Beige" } },
			{ "Dictionary", new[] { "OnWindowEnter_DictionaryScreen", "OnWindowExit_DictionaryScreen", "Yellow" } },
			{ "DefinitionPopup", new[] { "OnWindowEnter_DefinitionPopup", "OnWindowExit_DefinitionPopup", null } },
			{ "Achievements", new[] { "OnWindowEnter_AchievementsScreen", "OnWindowExit_Achievements", "Green" } },
			{ "Statistics", new[] { "OnWindowEnter_Statistics", "OnWindowExit_Statistics", "Purple" } },
			{ "SocialShare", new[] { "OnWindowEnter_SocialShare", null, "Blue" } },
			{ "Credits", new[] { "OnWindowEnter_Credits", null, "Purple" } },
			{ "Debug", new[] { "OnWindowEnter_Debug", null, "Beige" } },
			{ "DisableAdvertsUpsell", new[] { "OnWindowEnter_DisableAdvertsUpsell", null, "Blue" } },
			{ "DisableAdvertsPopup", new[] { "OnWindowEnter_DisableAdvertsPopup", null, null } },
			{ "RateGameUpsell", new[] { "OnWindowEnter_RateGameUpsell", null, "Yellow" } },
			{ "FacebookConnectUpsell", new[] { "OnWindowEnter_FacebookConnectUpsell", null, "Blue" } },
			{ "PushNotificationUpsell", new[] { "OnWindowEnter_PushNotificationUpsell", null, "Green" } },
			{ "InterstitialAdvert", new[] { "OnWindowTransitionInEnd_InterstitialAdvert", null, null } },
			{ "QuitPopup", new string[] { null, null, null } },
		};

		// Main-flow triggers that open a screen over the current one.
		static readonly Dictionary<string, string> screen_triggers = new Dictionary<string, string>
		{
			{ "to_settings", "Settings" },
			{ "to_dictionary", "Dictionary" },
			{ "to_definitionPopup", "DefinitionPopup" },
			{ "to_achievements", "Achievements" },
			{ "to_statistics", "Statistics" },
			{ "to_socialShare", "SocialShare" },
			{ "to_credits", "Credits" },
			{ "to_debug", "Debug" },
			{ "to_disableAdsUpsell", "DisableAdvertsUpsell" },
			{ "to_disableAdvertsPopup", "DisableAdvertsPopup" },
			{ "to_rateGameUpsell", "RateGameUpsell" },
			{ "to_facebookConnectUpsell", "FacebookConnectUpsell" },
			{ "to_pushNotificationUpsell", "PushNotificationUpsell" },
			{ "to_interstitialAdvert", "InterstitialAdvert" },
			{ "mainMenu_to_quitPopup", "QuitPopup" },
		};

		// Popups: going back from one does not enter the screen under it again.
		static readonly HashSet<string> popups = new HashSet<string> { "DefinitionPopup", "DisableAdvertsPopup", "QuitPopup" };

		// States without a screen object of their own.
		static readonly HashSet<string> passing = new HashSet<string> { "QuitPopup", "InterstitialAdvert" };

		// The main menu's top panel: its animator's state for each panel_id.
		static readonly string[] top_panel_states = { "ui_mainMenu_topPanel_title", "ui_mainMenu_topPanel_leaderboard", "ui_mainMenu_topPanel_connectUpsell" };

		static GameObject ui;
		static GameObject menu;
		static int frame;
		static int bonus_shows;
		static readonly List<Scheduled> pending = new List<Scheduled>();
		// The main flow's screens, the current one last ("Game" and "GameOver" are the instantiated screens).
		static readonly List<string> stack = new List<string>();

		internal static void Attach(GameObject ui_root)
		{
			ui = ui_root;
			menu = ui.transform.Find("Menu").gameObject;
			Animator.TriggerSet += OnTriggerSet;
			// The boot animation's event.
			Send(ui, "OnAnimEvent_BootStart", 1);
		}

		// Advances the player's frame count and returns the events due on this frame, then the top panel's sync.
		internal static List<Action> NextFrameEvents()
		{
			++frame;
			List<Action> due = new List<Action>();
			pending.RemoveAll(scheduled =>
			{
				if (scheduled.frame > frame)
				{
					return false;
				}
				due.Add(scheduled.action);
				return true;
			});
			due.Add(SyncTopPanel);
			return due;
		}

		static void Send(GameObject target, string method, int delay, object arg = null)
		{
			Later(delay, () =>
			{
				if (target != null)
				{
					target.SendMessage(method, arg);
				}
			});
		}

		static void Later(int delay, Action action)
		{
			pending.Add(new Scheduled { frame = frame + delay, action = action });
		}

		static void OnTriggerSet(Animator animator, string trigger)
		{
			GameObject target = animator.gameObject;
			Transform parent = target.transform.parent;
			if (target == ui)
			{
				MainFlow(trigger);
			}
			else if (target.name == "Game" && parent == menu.transform)
			{
				GameScreenTrigger(target, trigger);
			}
			else if (target.name == "GameOver" && parent == menu.transform)
			{
				GameOverTrigger(target, trigger);
			}
			else if (parent != null && (parent.name == "CrossLetters" || parent.name == "Word") && target.name.StartsWith("Letter"))
			{
				LetterTrigger(target, parent.name == "Word", trigger);
			}
			else if (target.name == "Dictionary" && parent == menu.transform && (trigger == "to_filter" || trigger == "to_idle"))
			{
				// The letter filter popup shows only in its state.
				Child(target, "FilterPopup").SetActive(trigger == "to_filter");
			}
			else if (target.name == "Ticker" && parent != null && parent.name == "GameOver" && trigger == "achievement")
			{
				// The achievement callout shows for two seconds.
				Send(target, "OnAnimEvent_AchievementDisplayed", 60);
			}
		}

		static void MainFlow(string trigger)
		{
			string screen;
			switch (trigger)
			{
				case "boot_to_mainMenu":
				case "game_to_mainMenu":
				case "gameOver_to_mainMenu":
					Reset("MainMenu");
					Enter("MainMenu");
					break;
				case "boot_to_game":
				case "mainMenu_to_game":
					Reset("Game");
					Send(ui, "TransitionBackgroundToRed", Delay);
					Send(ui, "OnAnimEvent_CreateGameScreen", Delay);
					Send(ui, "OnAnimEvent_StartGameScreenIntro", Delay + 3);
					break;
				case "game_to_gameOver":
					Reset("GameOver");
					Send(ui, "TransitionBackgroundToRed", Delay);
					Send(ui, "OnAnimEvent_CreateGameOverScreen", Delay);
					break;
				case "gameOver_to_upsell":
					// The game-over screen leaves; going back from the upsell or advert leads to the main menu.
					Reset("MainMenu");
					break;
				case "common_back":
					Back();
					break;
				default:
					// game_setup_complete and gameOver_setup_complete only end a transition.
					if (screen_triggers.TryGetValue(trigger, out screen))
					{
						Open(screen);
					}
					break;
			}
		}

		// Leaves every screen of the flow; the game and game-over screens leave by their own outro events.
		static void Reset(string screen)
		{
			foreach (string open in stack)
			{
				SetScreenActive(open, false);
			}
			stack.Clear();
			stack.Add(screen);
		}

		static void Enter(string screen)
		{
			SetScreenActive(screen, true);
			if (flow_screens[screen][0] != null)
			{
				Send(ui, flow_screens[screen][0], Delay);
			}
			if (flow_screens[screen][2] != null)
			{
				Send(ui, "TransitionBackgroundTo" + flow_screens[screen][2], Delay);
			}
		}

		static void Open(string screen)
		{
			string current = stack.Count > 0 ? stack[stack.Count - 1] : null;
			if (current == screen)
			{
				return;
			}
			while (passing.Contains(current))
			{
				// A popup or advert without a screen of its own closes when the flow moves on.
				stack.RemoveAt(stack.Count - 1);
				current = stack[stack.Count - 1];
			}
			if (current == "GameOver")
			{
				// The game-over screen waits under the new screen.
				Send(ui, "OnAnimEvent_SuspendGameOver", Delay);
			}
			if (screen != "QuitPopup")
			{
				foreach (string open in stack)
				{
					SetScreenActive(open, false);
				}
			}
			stack.Add(screen);
			Enter(screen);
		}

		static void Back()
		{
			if (stack.Count < 2)
			{
				return;
			}
			string leaving = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			SetScreenActive(leaving, false);
			if (flow_screens[leaving][1] != null)
			{
				Send(ui, flow_screens[leaving][1], Delay);
			}
			string current = stack[stack.Count - 1];
			if (current == "GameOver")
			{
				Send(ui, "OnAnimEvent_ResumeGameOver", Delay);
			}
			else if (popups.Contains(leaving))
			{
				SetScreenActive(current, true);
			}
			else
			{
				Enter(current);
			}
		}

		// Shows or hides a screen of the menu, as its transition would (the game screens are left to their scripts).
		static void SetScreenActive(string screen, bool active)
		{
			if (screen == "Game" || screen == "GameOver")
			{
				return;
			}
			GameObject node = Child(menu, screen);
			if (node != null)
			{
				node.SetActive(active);
			}
		}

		// A child by its name, or "name[N]" for the Nth (from 1) of the children of that name; null when none (Transform.Find
		// would create a missing one).
		internal static GameObject Child(GameObject parent, string part)
		{
			Match indexed = Regex.Match(part, @"^(.*)\[(\d+)\]$");
			string name = indexed.Success ? indexed.Groups[1].Value : part;
			int count = indexed.Success ? int.Parse(indexed.Groups[2].Value) : 1;
			for (int i = 0; i < parent.transform.childCount; ++i)
			{
				Transform child = parent.transform.GetChild(i);
				if (child.name == name && --count == 0)
				{
					return child.gameObject;
				}
			}
			return null;
		}

		static void GameScreenTrigger(GameObject screen, string trigger)
		{
			switch (trigger)
			{
				case "setup_to_game":
				case "setup_to_nuf":
					for (int i = 0; i < 4; ++i)
					{
						Send(screen, "OnAnimEvent_TriggerCrossLetterIntro", Delay + 2 * i, i);
					}
					Send(screen, "OnAnimEvent_GameStart", Delay + 10);
					break;
				case "game_over":
					Send(screen, "OnAnimEvent_FinaliseGame", Delay);
					Send(screen, "OnAnimEvent_StartGameOverIntroAnim", Delay + 3);
					Send(screen, "OnAnimEvent_GameOutroFinished", Delay + 10);
					break;
				case "quit":
					Send(screen, "OnAnimEvent_GameOutroFinished", Delay);
					break;
				case "bonus":
					// The speed bonus callout shows for a second.
					GameObject bonus = Child(Child(screen, "Word"), "Bonus");
					bonus.SetActive(true);
					int shown = ++bonus_shows;
					Later(30, () => { if (shown == bonus_shows) bonus.SetActive(false); });
					break;
			}
		}

		// A letter's animation ends on its filled (word) or selected (cross) face; the previous letter shows only during a change, so it ends hidden.
		static void LetterTrigger(GameObject letter, bool word_letter, string trigger)
		{
			GameObject face = Child(letter, word_letter ? "Filled" : "Idle");
			Child(face, "TextPrevious").SetActive(false);
			if (word_letter)
			{
				face.SetActive(trigger == "empty_to_filled");
			}
			else
			{
				face.SetActive(trigger != "idle_to_selected");
				Child(letter, "Selected").SetActive(trigger == "idle_to_selected");
			}
		}

		static void GameOverTrigger(GameObject screen, string trigger)
		{
			switch (trigger)
			{
				case "to_score":
				case "to_high_score":
					// The example word's letters bubble in, then the score counts up.
					for (int i = 0; i < 4; ++i)
					{
						Send(screen, "OnAnimEvent_LetterBubble", Delay + 2 * i);
					}
					Send(screen, "OnAnimEvent_StartScoreCountUp", Delay + 8);
					Send(screen, "OnAnimEvent_EndScoreCountUp", Delay + 20);
					Send(screen, "OnAnimEvent_IntroFinished", Delay + 24);
					break;
				case "to_outro":
					Send(screen, "OnAnimEvent_OutroFinished", Delay);
					break;
			}
		}

		// The top panel's controller moves to the state of its panel_id, which MainMenuScreen reads back.
		static void SyncTopPanel()
		{
			GameObject main_menu = Child(menu, "MainMenu");
			GameObject top_panel = main_menu != null && main_menu.activeInHierarchy ? Child(main_menu, "TopPanel") : null;
			if (top_panel == null)
			{
				return;
			}
			Animator animator = top_panel.GetComponent<Animator>();
			int panel_id = animator.GetInteger("panel_id");
			if (!animator.GetCurrentAnimatorStateInfo(0).IsName(top_panel_states[panel_id]))
			{
				animator.Play(top_panel_states[panel_id]);
			}
			// The leaderboard panel shows only in its state (MainMenuScreen waits for it to be active).
			GameObject online = Child(top_panel, "Online");
			GameObject leaderboard = online != null ? Child(online, "Leaderboard") : null;
			if (leaderboard != null)
			{
				leaderboard.SetActive(panel_id == 1);
			}
		}
	}
}
