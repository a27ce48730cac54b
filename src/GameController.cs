/*
 * Runs a timed puzzle in which four letters laid out in a cross are tapped or dragged into a
 * four-slot word row. A full row is checked against the current dictionary entry: a correct word
 * scores, refills the timer and draws a new entry, and the timer reaching zero ends the game. The
 * lifecycle runs OnGameScreenCreated to bind the UI, SetupGame to cache services and the mode,
 * StartIntro (which calls RestartGame) to reset state, and StartGame to let Update run the clock.
 * Cross and word letters hold linked used flags that AddLetter, RemoveLetter, CondenseWord and
 * ResetEntry keep in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MelriLor.Core;
using MelriLor.Notifications;
using MelriLor.Analytics;

public class GameController : Singleton<GameController>
{
    /// <summary>
    /// Inspector switches read at runtime: they change timer length, bonus threshold, input
    /// handling, the debug info panel, analytics posting and whether the first-game flow is forced.
    /// </summary>
    public bool m_DebugDisableAnalytics;
    public bool m_DebugEasyBonuses;
    public bool m_DebugSlowTimer;
    public bool m_DebugFastTimer;
    public bool m_DebugShowInfo;
    public bool m_DebugForceNUF;
    public bool m_DebugDisableDrag;
    public bool m_DebugEnableSwipeClear;
    public bool m_DebugDisableTapClear;

    /// <summary>
    /// Raised at the end of RestartGame, in GameOver, and in CheckWord for each correct word
    /// outside the m_DebugForceNUF/first-game flow, which passes the spelled word.
    /// </summary>
    public event System.Action OnGameStartEvent;
    public event System.Action OnGameEndEvent;
    public event System.Action<string> OnWordSpelledEvent;

    /// <summary>
    /// Length of every entry and size of both letter rows. CheckWord builds its string from exactly
    /// four slots, and the first-game swap in ResetEntry uses indices 2 and 3, so those assume this
    /// value is 4.
    /// </summary>
    private const int NumLetters = 4;
    private const float InitialTimeRemainingSlow = 200.0f;
    /// <summary>
    /// Used as the full timer only when m_DebugFastTimer is set and m_DebugSlowTimer is not,
    /// because RestartGame checks the slow flag first.
    /// </summary>
    private const float InitialTimeRemainingFast = 5.0f;
    /// <summary>
    /// Compared against the attempt count with a strict greater-than, so the long wrong animation
    /// starts on the fifth attempt at one entry.
    /// </summary>
    private const int MaxWrongAnswersBeforeLongAnim = 4;
    private const float SpeedBonusTimeEasy = 4.0f;
    private const int PointsForNormalWord = 1;
    /// <summary>
    /// Word-count thresholds for music intensity, compared with a strict greater-than in
    /// SelectNewEntry: 21 to 40 words gives level 2, and more than 40 gives level 3.
    /// </summary>
    private const int MusicIntensityWordThreshold_High = 40;
    private const int MusicIntensityWordThreshold_Medium = 20;

    private ProfileManager profile_manager;
    private AudioController audio_controller;
    private DictionaryManager dictionary_manager;
    private OverallStatsTracker overall_stats;
    private GameStatsTracker game_stats;
    private LetterColours letter_colours;
    private Animator screen_animator;
    private RemoteConfigSettings remote_config_settings;
    /// <summary>
    /// Filled by OnGameScreenCreated. Index i is bound to the object named Letter{i} under
    /// CrossLetters or Word, and drag handling and input handlers index these arrays directly.
    /// </summary>
    private CrossLetter[] cross_letters = new CrossLetter[NumLetters];
    private WordLetter[] word_letters = new WordLetter[NumLetters];

    private GameObject game_screen;
    private GameObject debug_node;
    private Text score_text;
    private UILocalise hint_text;
    private TimerController timer_controller;
    private bool game_active;
    private bool game_paused;
    private GameDefines.EGameMode game_mode;
    private bool nuf_active;
    private bool drag_active;
    /// <summary>
    /// Direction of the current drag. It is true when the drag began on an unselected letter, so
    /// passing over letters only selects them; otherwise it only deselects them.
    /// </summary>
    private bool drag_is_selecting = true;
    /// <summary>
    /// Index of the letter that began the drag. Update skips it because HandleCrossLetterDrag has
    /// already toggled it.
    /// </summary>
    private int drag_start_letter;
    /// <summary>
    /// Set by ResetEntry whenever the rows are rebuilt, which stops an ongoing drag from toggling
    /// letters on the new entry. Only a fresh HandleCrossLetterDrag clears it.
    /// </summary>
    private bool drag_invalidated;
    /// <summary>
    /// Set when the time scale is not 1 during play or when the end-of-game checks in FinaliseGame
    /// fail. StartGame clears it, and it is passed to overall stats.
    /// </summary>
    private bool foul_play_suspected = false;

    private int score;
    private int words_spelled;
    private int bonus_combo;
    private int max_bonus_combo;
    private bool new_high_score;

    /// <summary>
    /// Seconds spent on the current entry. SelectNewEntry resets it, and it only advances while the
    /// first-game flow is off; CheckWord compares it with the speed bonus limit.
    /// </summary>
    private float word_time;
    private float time_remaining;
    private float max_time_remaining;
    /// <summary>
    /// Multiplier on how fast time_remaining drains. RestartGame sets it to 1, and UpdateTimerScale
    /// recomputes it from words_spelled after each correct word.
    /// </summary>
    private float time_decay_scale = 1.0f;

    /// <summary>
    /// Letters of the current entry in the order they were laid out on the cross, replaced by a new
    /// array on every shuffle and exposed through GetLastEntryLetterOrder.
    /// </summary>
    private char[] current_entry_letter_order = new char[NumLetters];
    private DictionaryManager.DictionaryEntry current_entry;
    /// <summary>
    /// Every four-letter string spelled for the current entry, the correct one included. It is
    /// rebuilt per entry by SelectNewEntry and passed to game_stats.
    /// </summary>
    private List<string> current_entry_attempts;

    public bool m_DebugPrevisMode;
    /// <summary>
    /// Position in the fixed word sequence used when m_DebugPrevisMode is on. It cycles from 0 to 6
    /// and wraps.
    /// </summary>
    private int previs_index;

    /// <summary>
    /// View of one cross letter. used means it is currently placed in the word row, and word_letter
    /// links to the slot holding it.
    /// </summary>
    private class CrossLetter
    {
        public GameObject game_object;
        public GameObject drag_zone_object;
        public Animator animator;
        public Image image_base;
        public Image image_detail;
        public Image image_shadow;
        public Text idle_text;
        public Text idle_text_previous;
        public Text selected_text;
        public char letter;
        public bool used;
        public WordLetter word_letter;

        /// <summary>
        /// Jumps straight to the setup state with a zero-length cross-fade, leaving no blend from
        /// whatever state the animator was in.
        /// </summary>
        public void Rebind()
        {
            animator.CrossFade("cross_letter_setup", 0.0f);
        }

        /// <summary>
        /// Unity triggers stay set until a transition consumes them. Clearing these before each
        /// forced CrossFade stops a stale trigger from firing straight after the jump.
        /// </summary>
        public void ClearTriggers()
        {
            animator.ResetTrigger("idle_to_selected");
            animator.ResetTrigger("selected_to_idle");
            animator.ResetTrigger("change");
        }
    };

    /// <summary>
    /// View of one slot in the word row. used means it holds a letter, and cross_letter links back
    /// to the cross letter it came from.
    /// </summary>
    private class WordLetter
    {
        public GameObject game_object;
        public Animator animator;
        public Image image_base;
        public Image image_detail;
        public Image image_shadow;
        public Text text;
        public Text text_previous;
        public char letter;
        public bool used;
        public CrossLetter cross_letter;

        public void Rebind()
        {
            animator.CrossFade("word_letter_setup", 0.0f);
        }

        /// <summary>
        /// Clears the slot's pending triggers for the same reason as on the cross letter, before
        /// every forced state change.
        /// </summary>
        public void ClearTriggers()
        {
            animator.ResetTrigger("empty_to_filled");
            animator.ResetTrigger("filled_to_empty");
            animator.ResetTrigger("correct");
            animator.ResetTrigger("wrong");
            animator.ResetTrigger("bonus");
        }
    };

    // Use this for initialization
    void Start()
    {
        // Subscribes the leaderboard callback so a posted score is followed by a leaderboard
        // request.
        Singleton<LeaderboardManager>.Instance.EventLeaderboardScorePosted += OnLeaderboardScorePosted;
        PushNotifications.Instance.RegisterDevice();
    }

    // Update is called once per frame
    void Update()
    {
        if (game_active && !game_paused)
        {
            // In debug builds, holding Return ends the game at once.
            if (Debug.isDebugBuild && Input.GetKey(KeyCode.Return))
            {
                // debug quick game over
                GameOver();
            } 
            else
            {
                // While the first-game flow is active, the clock is frozen, word_time does not
                // grow and game over cannot come from the timer.
                if (!nuf_active)
                {
                    // Timer
                    word_time += Time.deltaTime;

                    // Drain scales with difficulty. For example, at a decay scale of 1.5, one
                    // second of play removes 1.5 seconds from the timer.
                    time_remaining -= Time.deltaTime * time_decay_scale;
                    // Clamping to zero lets the exact equality test below detect expiry without
                    // undershoot.
                    time_remaining = Mathf.Max(0.0f, time_remaining);

                    float time_fraction = time_remaining / max_time_remaining;
                    timer_controller.SetTimer(time_fraction, false);
                    screen_animator.SetFloat("time_fraction", time_fraction);

                    if (!foul_play_suspected)
                    {
                        // A time scale other than 1 would stretch or shrink how fast the timer
                        // drains, so it marks the game as suspect once. The flag stays set until
                        // the next StartGame.
                        if (Time.timeScale != 1.0f)
                        {
                            Log.Debug("Foul play suspected - time scale not 100%");
                            foul_play_suspected = true;
                        }
                        
                    }

                    if (time_remaining == 0)
                    {
                        // Game over
                        GameOver();
                    }
                }

                // Drag select
                if (game_active && drag_active)
                {
                    bool touch_available = false;
                    Vector2 touch_position = new Vector2(0.0f, 0.0f);

                    // Desktop players and editors track the left mouse button, and other platforms
                    // use the first touch. Releasing the button or lifting every finger ends the
                    // drag.
                    if ((Application.platform == RuntimePlatform.OSXPlayer) || 
                        (Application.platform == RuntimePlatform.WindowsEditor) || 
                        (Application.platform == RuntimePlatform.WindowsPlayer) || 
                        (Application.platform == RuntimePlatform.OSXEditor))
                    {
                        touch_available = Input.GetMouseButton(0);
                        touch_position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    }
                    else
                    {
                        if (Input.touchCount == 0)
                        {
                            touch_available = false;
                        }
                        else
                        {
                            touch_available = true;
                            touch_position = Input.touches[0].position;
                        }
                    }

                    if (!touch_available)
                    {
                        // no touch, end the drag
                        drag_active = false;
                    }
                    else
                    {
                        if (!drag_invalidated)
                        {
                            // Each frame, any other letter under the pointer whose used state
                            // differs from the drag direction is toggled once. After the toggle
                            // its state matches, so hovering over it in later frames does nothing.
                            for (int i = 0; i < NumLetters; ++i)
                            {
                                if (i != drag_start_letter)
                                {
                                    CrossLetter cross_letter = cross_letters[i];
                                    RectTransform recttransform = cross_letter.drag_zone_object.GetComponent<RectTransform>();
                                    if (RectTransformUtility.RectangleContainsScreenPoint(recttransform, touch_position, Camera.main))
                                    {
                                        if (cross_letter.used != drag_is_selecting)
                                        {
                                            ToggleCrossLetter(cross_letter);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds UI references from the instantiated game screen. It must run before StartIntro or
    /// RestartGame, which use the timer, animator and letter arrays set up here.
    /// </summary>
    public void OnGameScreenCreated (GameObject new_game_screen)
    {
        Log.Debug("GameController.OnGameScreenCreated");

        game_screen = new_game_screen;
        // Each path must exist under the screen: Transform.Find returns null for a missing child,
        // and reading gameObject from it throws.
        timer_controller = game_screen.transform.Find("CrossLetters/Timer").gameObject.GetComponent<TimerController>();
        score_text = game_screen.transform.Find("Score/Value").gameObject.GetComponent<Text>();
        hint_text = game_screen.transform.Find("Hint/Text").gameObject.GetComponent<UILocalise>();
        screen_animator = game_screen.GetComponent<Animator>();

        debug_node = game_screen.transform.Find("CrossLetters/Debug").gameObject;
        debug_node.SetActive(m_DebugShowInfo);

        Animator quit_animator = game_screen.transform.Find("Score/QuitButton").gameObject.GetComponent<Animator>();
        // Clears any pending confirm trigger so the quit confirmation does not appear on a new
        // screen.
        quit_animator.ResetTrigger("show_confirm");

        // Builds the cross letters from Letter0 to Letter3 and snaps each animator to its setup
        // state.
        for (int i = 0; i < NumLetters; ++i)
        {
            CrossLetter cross_letter = new CrossLetter();
            string letter_name = string.Format("CrossLetters/Letter{0}", i);
            cross_letter.game_object = game_screen.transform.Find(letter_name).gameObject;
            cross_letter.drag_zone_object = cross_letter.game_object.transform.Find("DragZone").gameObject;
            cross_letter.animator = cross_letter.game_object.GetComponent<Animator>();
            cross_letter.image_base = cross_letter.game_object.transform.Find("Idle/Base").gameObject.GetComponent<Image>();
            cross_letter.image_detail = cross_letter.game_object.transform.Find("Idle/Detail").gameObject.GetComponent<Image>();
            cross_letter.image_shadow = cross_letter.game_object.transform.Find("Idle/Shadow").gameObject.GetComponent<Image>();
            cross_letter.idle_text = cross_letter.game_object.transform.Find("Idle/Text").gameObject.GetComponent<Text>();
            cross_letter.idle_text_previous = cross_letter.game_object.transform.Find("Idle/TextPrevious").gameObject.GetComponent<Text>();
            cross_letter.selected_text = cross_letter.game_object.transform.Find("Selected/Text").gameObject.GetComponent<Text>();
            cross_letter.Rebind();

            cross_letters[i] = cross_letter;
        }

        for (int i = 0; i < NumLetters; ++i)
        {
            WordLetter word_letter = new WordLetter();
            string letter_name = string.Format("Word/Letter{0}", i);
            word_letter.game_object = game_screen.transform.Find(letter_name).gameObject;
            word_letter.animator = word_letter.game_object.GetComponent<Animator>();

            word_letter.image_base = word_letter.game_object.transform.Find("Filled/Base").gameObject.GetComponent<Image>();
            word_letter.image_detail = word_letter.game_object.transform.Find("Filled/Detail").gameObject.GetComponent<Image>();
            word_letter.image_shadow = word_letter.game_object.transform.Find("Filled/Shadow").gameObject.GetComponent<Image>();
            word_letter.text = word_letter.game_object.transform.Find("Filled/Text").gameObject.GetComponent<Text>();
            word_letter.text_previous = word_letter.game_object.transform.Find("Filled/TextPrevious").gameObject.GetComponent<Text>();
            word_letter.Rebind();

            word_letters[i] = word_letter;
        }
    }

    /// <summary>
    /// Caches the singleton services and the mode. It must run before RestartGame, which reads
    /// remote_config_settings, game_stats, letter_colours and dictionary_manager.
    /// </summary>
    public void SetupGame (GameDefines.EGameMode new_game_mode)
    {
        Log.Debug("GameController.SetupGame");

        profile_manager = Singleton<ProfileManager>.Instance;
        audio_controller = Singleton<AudioController>.Instance;
        dictionary_manager = Singleton<DictionaryManager>.Instance;
        game_stats = Singleton<GameStatsTracker>.Instance;
        overall_stats = Singleton<OverallStatsTracker>.Instance;
        letter_colours = GetComponent<LetterColours>();
        remote_config_settings = Singleton<RemoteConfigSettings>.Instance;

        game_mode = new_game_mode;
        // The first-game flow runs until the profile records it as complete, or whenever
        // m_DebugForceNUF is set.
        nuf_active = (profile_manager.GetNUFComplete() == false || m_DebugForceNUF);

		// cache the interstitial on start up if needed.
		if (!profile_manager.GetAdvertsDisabled ()
		    && profile_manager.ShouldCacheInterstitialAdvertWithinTime (60) ) {
			AdManager.Instance.CacheInterstitial ();
		}
			
    }

    /// <summary>
    /// Plays the screen transition (the first-game branch or the normal game branch), releases
    /// every letter animator from setup, and then resets the game state.
    /// </summary>
    public void StartIntro()
    {
        Log.Debug("GameController.StartIntro");

        if (nuf_active)
        {
            screen_animator.SetTrigger("setup_to_nuf");
        }
        else
        {
            screen_animator.SetTrigger("setup_to_game");
        }
            

        foreach (CrossLetter cross_letter in cross_letters)
        {
            cross_letter.animator.SetTrigger("setup_complete");
        }

        foreach (WordLetter word_letter in word_letters)
        {
            word_letter.animator.SetTrigger("setup_complete");
        }

        RestartGame();
    }

    /// <summary>
    /// Resets score, combo, timer and entry state and draws the first entry. game_active is left
    /// unchanged, so the clock only starts when StartGame sets it.
    /// </summary>
    public void RestartGame()
    {
        // support multiple touches
        Input.multiTouchEnabled = true;

        Log.Debug("GameController.RestartGame");
        // Timer length priority: slow debug, then fast debug, then the remotely configured value.
        // The maximum and current value start equal.
        if (m_DebugSlowTimer)
        {
            max_time_remaining = time_remaining = InitialTimeRemainingSlow;
        }
        else if (m_DebugFastTimer)
        {
            max_time_remaining = time_remaining = InitialTimeRemainingFast;
        }
        else
        {
            max_time_remaining = time_remaining = remote_config_settings.InitialTimeRemaining;
        }

        timer_controller.SetTimer (time_remaining / max_time_remaining, false);
        screen_animator.SetFloat("time_fraction", 1.0f);

        time_decay_scale = 1.0f;
        score = 0;
        words_spelled = 0;
        bonus_combo = 0;
        max_bonus_combo = 0;

        // The entry is cleared before SelectNewEntry draws a new one, using the freshly reset
        // words_spelled of 0.
        current_entry = null;
        current_entry_attempts = null;

        game_paused = false;
        drag_active = false;

        // previs
        if (m_DebugPrevisMode)
        {
            // reset the index
            previs_index = 0;
        }

        game_stats.Reset();
        letter_colours.RandomiseStartingColour();
        dictionary_manager.StartGameMode(game_mode);
        UpdateScore();
        SelectNewEntry();
        // Lays out the first entry with no transition, so the word row snaps to empty rather than
        // playing a correct or wrong animation.
        ResetEntry(false, false, false, true);

        if (OnGameStartEvent != null)
        {
            OnGameStartEvent();
        }
    }

    public void TriggerCrossLetterIntro (int letter_index)
    {
        cross_letters[letter_index].animator.SetTrigger("start_intro");
    }

    /// <summary>
    /// Starts the clock. If the mode was never set it falls back to SetupGame with Normal, but the
    /// screen must already be bound and RestartGame must already have drawn an entry.
    /// </summary>
    public void StartGame()
    {
        Log.Debug("GameController.StartGame");
        if (game_mode == GameDefines.EGameMode.NotSet)
        {
            Log.Debug("GameController.StartGame - Game not set up, defaulting to 'normal'");
            SetupGame(GameDefines.EGameMode.Normal);
        }

        game_stats.StartGame();
        game_active = true;
        foul_play_suspected = false;

        audio_controller.SetMusicIntensity(1, true);
    }

    private void UpdateScore()
    {
        score_text.text = "" + score;
    }

    /// <summary>
    /// Picks the next dictionary entry, starts a fresh attempt list and word timer, refreshes the
    /// debug panel, and sets music intensity from words_spelled.
    /// </summary>
    private void SelectNewEntry()
    {
        int pool_size = 0;

        if (m_DebugPrevisMode)
        {
            // Debug sequence: each call takes the next fixed word and wraps after index 6, so the
            // seven words repeat in order.
            switch (previs_index)
            {
                case 0: current_entry = dictionary_manager.GetSpecificActiveDictionaryEntry("YOUR"); break;
                case 1: current_entry = dictionary_manager.GetSpecificActiveDictionaryEntry("NEXT"); break;
                case 2: current_entry = dictionary_manager.GetSpecificActiveDictionaryEntry("MUST"); break;
                case 3: current_entry = dictionary_manager.GetSpecificActiveDictionaryEntry("PLAY"); break;
                case 4: current_entry = dictionary_manager.GetSpecificActiveDictionaryEntry("GAME"); break;
                case 5: current_entry = dictionary_manager.GetSpecificActiveDictionaryEntry("HERE"); break;
                case 6: current_entry = dictionary_manager.GetSpecificActiveDictionaryEntry("SOON"); break;
                default: break;
            }

            ++previs_index;
            if (previs_index > 6)
            {
                previs_index = 0;
            }
        }
        else if (nuf_active)
        {
            // The first game always uses the same fixed entry, which ResetEntry lays out nearly
            // solved.
            current_entry = dictionary_manager.GetSpecificDictionaryEntry("PLAY");
        }
        else
        {
            // round
            bool force_easy = false;
            bool force_hard = false;

            // Every sixth word is biased. For example, words_spelled 0, 6 and 12 force easy, while
            // 4, 10 and 16 force hard; other positions use the full range of the tier.
            int relative_index = words_spelled % 6;
            Log.Debug("Relative index " + relative_index);

            if (relative_index == 0)
            {
                force_easy = true;
            }
            else if (relative_index == 4)
            {
                force_hard = true;
            }

            int pool_min = 0;
            int pool_max = 0;

            // The tier comes from the highest remote bound reached, and it sets the largest pool
            // index allowed. The forced cases narrow the range. For example, in tier 3 an easy
            // word draws from pools 0 to 2 and a hard word from pools 2 to 3.
            if (words_spelled >= remote_config_settings.DifficultyWordBounds4)
            {
                // pool 4 only
                pool_max = 4;

                if (force_easy)
                {
                    pool_max = 2;       // effectively 60/40
                }
                else if (force_hard)
                {
                    pool_min = 2;       // effectively 40/60
                }
            }
            else if (words_spelled >= remote_config_settings.DifficultyWordBounds3)
            {
                // pool 3 only
                pool_max = 3;

                if (force_easy)
                {
                    pool_max = 2;       // effectively 60/40
                }
                else if (force_hard)
                {
                    pool_min = 2;       // effectively 40/60
                }
            }
            else if (words_spelled >= remote_config_settings.DifficultyWordBounds2)
            {
                // pool 2 only
                pool_max = 2;

                if (force_easy)
                {
                    pool_max = 1;       // effectively 60/40
                }
                else if (force_hard)
                {
                    pool_min = 1;       // effectively 40/60
                }
            }
            else if( words_spelled >= remote_config_settings.DifficultyWordBounds1 )
            {
                // pool 1 only
                pool_max = 1;

                if (force_easy)
                {
                    pool_max = 0;       // effectively 60/40
                }
                else if (force_hard)
                {
                    pool_min = 1;       // effectively 40/60
                }
            }

            Log.Debug(string.Format("Selecting word, min pool {0} max pool {1} easy {2} hard {3}", pool_min, pool_max, force_easy, force_hard));

            // pool_size is only filled in on this branch, so the debug panel shows 0 for the
            // fixed-word branches.
            current_entry = dictionary_manager.GetDictionaryEntry (pool_min, pool_max, out pool_size);
        }

        // A new list per entry, so attempts recorded in stats do not carry over between entries.
        current_entry_attempts = new List<string>();

        word_time = 0.0f;

        if (m_DebugShowInfo)
        {
            Text wordcount_text = debug_node.transform.Find("WordCount/Value").gameObject.GetComponent<Text>();
            wordcount_text.text = "" + words_spelled;

            Text wordpool_text = debug_node.transform.Find("WordPool/Value").gameObject.GetComponent<Text>();
            wordpool_text.text = "" + pool_size;

            Text difficulty_text = debug_node.transform.Find("Difficulty/Value").gameObject.GetComponent<Text>();
            difficulty_text.text = "" + current_entry.difficulty;

            Text time_text = debug_node.transform.Find("MaxTime/Value").gameObject.GetComponent<Text>();
            // Shows how long a full timer would last at the current drain rate. For example, a
            // maximum of 60 with a decay scale of 1.5 shows 40.
            time_text.text = "" + (max_time_remaining / time_decay_scale);
        }

        if (words_spelled > MusicIntensityWordThreshold_High)
        {
            audio_controller.SetMusicIntensity(3, true);
        }
        else if (words_spelled > MusicIntensityWordThreshold_Medium)
        {
            audio_controller.SetMusicIntensity(2, true);
        }
        else
        {
            audio_controller.SetMusicIntensity(1, true);
        }
    }

    /// <summary>
    /// Called when the fourth slot fills. It compares the spelled string with each valid word of
    /// the entry, then either scores and moves to a new entry or resets the row for another try.
    /// </summary>
    private void CheckWord()
    {
        // Concatenating with an empty string turns each char into text. Without it, adding chars
        // would sum their numeric codes.
        string word = word_letters[0].letter + "" + word_letters[1].letter + "" + word_letters[2].letter + "" + word_letters[3].letter;

        Log.Debug("CheckWord Spelled " + word);

        current_entry_attempts.Add(word);

        foreach (DictionaryManager.SingleWord single_word in current_entry.words)
        {
            if (single_word.letters == word)
            {
                bool bonus_word = false;

                // Solving the first-game entry gives no score, timer change or word count. It
                // records the entry with a time of -1, marks the flow complete, and the timer
                // starts running from the next frame.
                if (nuf_active)
                {
                    nuf_active = false;

                    // Log stats
                    game_stats.AddEntry(current_entry, -1.0f, current_entry_attempts, true);

                    profile_manager.SetNUFComplete();

                    screen_animator.SetTrigger("correct");
                }
                else
                {
                    ++words_spelled;

                    Log.Debug("Checking word time for bonus - " + word_time);

                    float max_time_for_bonus = m_DebugEasyBonuses ? SpeedBonusTimeEasy : remote_config_settings.SpeedBonusTime;

                    // A speed bonus needs the word solved strictly under the limit. Consecutive
                    // bonuses build a combo that raises the points, capped by MaxBonus.
                    bonus_word = (word_time < max_time_for_bonus);
                    if (bonus_word)
                    {
                        ++bonus_combo;
                        max_bonus_combo = Mathf.Max(bonus_combo, max_bonus_combo);

                        int multiplier = Mathf.Min(bonus_combo, remote_config_settings.MaxBonus);
                        // For example, a third bonus in a row with MaxBonus 5 scores 1 + 3 = 4.
                        // With MaxBonus 2 it scores 1 + 2 = 3.
                        score += PointsForNormalWord + multiplier;

                        Text multiplier_text = game_screen.transform.Find("Word/Bonus/Multiplier").gameObject.GetComponent<Text>();
                        multiplier_text.text = "+" + multiplier;

                        Data.StringTableData string_table_data = Data.Database.Instance.GetData<Data.StringTableData>();
                        Text bonus_text = game_screen.transform.Find("Word/Bonus/Text").gameObject.GetComponent<Text>();
                        // The first bonus of a run shows the plain label, and later ones show the
                        // combo count as a parameter.
                        if (bonus_combo < 2)
                        {
                            bonus_text.text = string_table_data.Translate("ID_GAME_SPEED_BONUS");
                        }
                        else
                        {
                            bonus_text.text = string_table_data.TranslateWithParameter("ID_GAME_SPEED_BONUS_COMBO", bonus_combo);
                        }

                        screen_animator.SetTrigger("bonus");
                    }
                    else
                    {
                        // score and combo
                        bonus_combo = 0;
                        ++score;

                        screen_animator.SetTrigger("correct");
                    }

                    // Log stats
                    game_stats.AddEntry(current_entry, word_time, current_entry_attempts, true);

                    UpdateScore();

                    // The time reward is capped at the starting maximum, so the timer can never
                    // exceed full.
                    time_remaining += remote_config_settings.TimeBonusForCorrectAnswer;
                    time_remaining = Mathf.Min(time_remaining, max_time_remaining);

                    float time_fraction = time_remaining / max_time_remaining;
                    timer_controller.SetBonusColour(Color.white);
                    timer_controller.SetTimer(time_fraction, true);
                    screen_animator.SetFloat("time_fraction", time_fraction);

                    // Decay is recomputed after words_spelled has grown, so each correct word can
                    // speed up the drain from now on.
                    UpdateTimerScale();

                    // callback
                    if (OnWordSpelledEvent != null)
                    {
                        OnWordSpelledEvent(word);
                    }
                }

                if (bonus_word)
                {
                    audio_controller.PlayBonus();
                }
                else
                {
                    audio_controller.PlayCorrect();
                }

                // The new entry is drawn before ResetEntry, because ResetEntry shuffles the
                // letters of whatever current_entry now holds.
                SelectNewEntry();
                ResetEntry(true, false, bonus_word, true);

                return;
            }
        }

        // A wrong word breaks the combo, keeps the same entry and letter colour, and clears the
        // row without reshuffling the cross.
        bonus_combo = 0;
        audio_controller.PlayWrong();

        if (current_entry_attempts.Count > MaxWrongAnswersBeforeLongAnim)
        {
            screen_animator.SetTrigger("wrong_long");
        }
        else
        {
           screen_animator.SetTrigger("wrong");
        }

        ResetEntry(true, true, false, true);
    }

    /// <summary>
    /// Piecewise-linear drain rate: an early rate applies up to TimerDecayBounds1 words, a mid rate
    /// up to TimerDecayBounds2 words, and a late rate for every word after that.
    /// </summary>
    private void UpdateTimerScale()
    {
        int relative_words_spelled = words_spelled;
        int bounds1_diff = Mathf.Min(remote_config_settings.TimerDecayBounds1, relative_words_spelled);
        time_decay_scale = remote_config_settings.TimeDecayScaleInitial + (remote_config_settings.TimeDecayIncreasePerWordEarly * bounds1_diff);
        relative_words_spelled -= bounds1_diff;

        if (relative_words_spelled > 0)
        {
            // For example, with bounds 10 and 30, an initial scale of 1.0 and rates of 0.05, 0.02
            // and 0.01, 35 words give 1.0 + 10×0.05 + 20×0.02 + 5×0.01 = 1.95.
            int bounds2_diff = Mathf.Min(remote_config_settings.TimerDecayBounds2 - remote_config_settings.TimerDecayBounds1, relative_words_spelled);
            time_decay_scale += (remote_config_settings.TimeDecayIncreasePerWordMid * bounds2_diff);
            relative_words_spelled -= bounds2_diff;
        }

        if (relative_words_spelled > 0)
        {
            time_decay_scale += (remote_config_settings.TimeDecayIncreasePerWordLate * relative_words_spelled);
        }

        Log.Debug("New time decay scale " + time_decay_scale);
    }

    /// <summary>
    /// Ends play on timer expiry or the debug key. It records the unsolved entry as failed, decides
    /// whether the score is a new high, and fires the end event; FinaliseGame does the saving
    /// afterwards.
    /// </summary>
    private void GameOver()
    {
        Log.Debug("GameController.GameOver");

        // fade all music
        audio_controller.SetMusicIntensity(0, true);
        audio_controller.PlayGameOver();
        dictionary_manager.OnGameEnd();

        // The entry on screen at the end is logged as not solved, with the time already spent on
        // it.
        game_stats.AddEntry(current_entry, word_time, current_entry_attempts, false);
        game_stats.EndGame();

        // Compared with the stored high score using a strict less-than, so matching the previous
        // best does not count as a new high score.
        if (Singleton<OverallStatsTracker>.Instance.StatHighScore < score)
        {
            Log.Debug("New High Score!");
            new_high_score = true;
            Singleton<LeaderboardManager>.Instance.PostHighScoreToLeaderboard(GameDefines.ELeaderboard.Normal, score);
        }
        else
        {
            Log.Debug("Not a new high score, requesting leaderboard");
            new_high_score = false;
            if (Singleton<ProfileManager>.Instance.IsLoggedIn())
            {
                Singleton<LeaderboardManager>.Instance.RequestLeaderboard(GameDefines.ELeaderboard.Normal);
            }
        }

        // Clearing the flag stops Update from draining the timer or tracking drags.
        game_active = false;

        screen_animator.SetTrigger("game_over");

        if (OnGameEndEvent != null)
        {
            OnGameEndEvent ();
        }
    }

    /// <summary>
    /// Rebuilds both rows for the current entry. play_transition picks between animating out the
    /// previous word and snapping to empty, after_wrong_word keeps the colour and plays wrong,
    /// after_bonus plays bonus, and shuffle lays out new letters.
    /// </summary>
    private void ResetEntry (bool play_transition, bool after_wrong_word, bool after_bonus, bool shuffle)
    {
        LetterColours.LetterColour letter_colour;
        // A new colour marks a new entry. A wrong answer keeps the same colour because the entry
        // has not changed.
        if (!after_wrong_word)
        {
            letter_colour = letter_colours.GetNextColour();
        }
        else
        {
            letter_colour = letter_colours.GetCurrentColour();
        }
        
        // Cross Letters
        for (int i = 0; i < NumLetters; ++i)
        {
            CrossLetter cross_letter = cross_letters[i];

            // The outgoing letter is kept in the previous-text field before new letters may
            // overwrite the main text below.
            cross_letter.idle_text_previous.text = cross_letter.idle_text.text;
            cross_letter.used = false;

            cross_letter.image_base.color = letter_colour.colour_main;
            cross_letter.image_detail.color = letter_colour.colour_detail;
            cross_letter.image_shadow.color = letter_colour.colour_shadow;
            cross_letter.ClearTriggers();

            if ( play_transition )
            {
                // Each cross letter is forced into its selected state and then given the change
                // trigger, whether or not it was selected.
                cross_letter.animator.CrossFade("cross_letter_selected", 0.0f);
                cross_letter.animator.SetTrigger("change");
            }
        }

        // Word Letters
        for (int i = 0; i < NumLetters; ++i)
        {
            WordLetter word_letter = word_letters[i];
            word_letter.used = false;

            word_letter.text_previous.text = word_letter.text.text;

            word_letter.ClearTriggers();

            if ( play_transition )
            {
                word_letter.animator.CrossFade("word_letter_filled", 0.0f);

                if ( after_wrong_word )
                {
                    word_letter.animator.SetTrigger("wrong");
                }
                else if (after_bonus)
                {
                    word_letter.animator.SetTrigger("bonus");
                }
                else
                {
                    word_letter.animator.SetTrigger("correct");
                }
            }
            else
            {
                // Without a transition, the slot snaps straight to its empty state.
                word_letter.animator.CrossFade("word_letter_empty", 0.0f);
            }            
        }

        if (shuffle)
        {
            string next_letters = current_entry.letters;

            // The first-game entry is laid out from its first valid word instead of the entry
            // letters, with only the last two letters swapped. For example, an answer of PLAY
            // would show as P, L, Y, A.
            if (nuf_active)
            {
                next_letters = current_entry.words[0].letters;
            }

            char[] next_letter_buffer = next_letters.ToCharArray();

            if (!nuf_active)
            {
                // Normal entries are shuffled by Utility.ShuffleArray, and the shuffled buffer
                // then becomes the recorded letter order.
                Utility.ShuffleArray(next_letter_buffer);
            }
            else
            {
                // simply swap the final two letters
                char temp_letter = next_letter_buffer[3];
                next_letter_buffer[3] = next_letter_buffer[2];
                next_letter_buffer[2] = temp_letter;
            }

            current_entry_letter_order = next_letter_buffer;
            for (int i = 0; i < NumLetters; ++i)
            {
                cross_letters[i].letter = next_letter_buffer[i];
                cross_letters[i].idle_text.text = "" + next_letter_buffer[i];
                cross_letters[i].selected_text.text = "" + next_letter_buffer[i];
            }
        }

        // The hint shows the singular message for one valid word, or a count otherwise. OnLocalize
        // is then called so the new key takes effect.
        if (current_entry.words.Count == 1)
        {
            hint_text.SetKey("ID_GAME_ONE_POSSIBLE_WORD");
        }
        else
        {
            hint_text.SetKeyWithArgs("ID_GAME_POSSIBLE_WORDS", current_entry.words.Count);
        }

        hint_text.OnLocalize();

        // Any drag in progress stops affecting letters, because the rows it was acting on have
        // just been rebuilt.
        drag_invalidated = true;
    }
        
    /// <summary>
    /// Puts a selected cross letter into the first empty slot and links the two both ways. Filling
    /// slot 3 means the row is complete, so the word is checked at once.
    /// </summary>
    private void AddLetter (CrossLetter cross_letter)
    {
        for (int i = 0; i < NumLetters; ++i)
        {
            WordLetter word_letter = word_letters[i];
            if (!word_letter.used)
            {
                word_letter.used = true;
                word_letter.cross_letter = cross_letter;

                word_letter.image_base.color = letter_colours.GetCurrentColour().colour_main;
                word_letter.image_detail.color = letter_colours.GetCurrentColour().colour_detail;
                word_letter.image_shadow.color = letter_colours.GetCurrentColour().colour_shadow;

                cross_letter.word_letter = word_letter;

                word_letter.letter = cross_letter.letter;
                word_letter.text.text = "" + word_letter.letter;

                word_letter.ClearTriggers();
                word_letter.animator.CrossFade("word_letter_empty", 0.0f);
                word_letter.animator.SetTrigger("empty_to_filled");
                
                // CondenseWord keeps filled slots packed from the left, so the first empty slot
                // found is just after the last filled one.
                if (i == 3)
                {
                    // last letter, check word
                    CheckWord();
                }
                
                return;
            }
        }
    }

    /// <summary>
    /// Finds the slot linked to this cross letter, empties it with the filled-to-empty animation,
    /// and closes the gap. The cross letter's own state is already changed by ToggleCrossLetter.
    /// </summary>
    private void RemoveLetter(CrossLetter cross_letter)
    {
        Log.Debug("RemoveLetter Cross " + cross_letter.letter);

        for (int i = 0; i < NumLetters; ++i)
        {
            WordLetter word_letter = word_letters[i];
            if (word_letter.used)
            {
                if (word_letter.cross_letter != cross_letter)
                {
                    continue;
                }

                word_letter.ClearTriggers();
                word_letter.animator.CrossFade("word_letter_filled", 0.0f);
                word_letter.animator.SetTrigger("filled_to_empty");

                word_letter.used = false;

                CondenseWord();

                return;
            }
        }
    }

    /// <summary>
    /// Finds the cross letter linked to this slot, returns it to idle, and closes the gap.
    /// HandleWordLetterPress has already emptied the slot.
    /// </summary>
    private void RemoveLetter(WordLetter word_letter)
    {
        Log.Debug("RemoveLetter Word " + word_letter.letter);

        for (int i = 0; i < NumLetters; ++i)
        {
            CrossLetter cross_letter = cross_letters[i];
            if (cross_letter.used)
            {
                if (cross_letter.word_letter != word_letter)
                {
                    continue;
                }

                cross_letter.ClearTriggers();
                cross_letter.animator.CrossFade("cross_letter_selected", 0.0f);
                cross_letter.animator.SetTrigger("selected_to_idle");

                cross_letter.used = false;

                CondenseWord();

                return;
            }
        }
    }

    /// <summary>
    /// Makes one left-to-right pass, moving each filled slot back by one when the slot before it is
    /// empty. For example, A _ C D becomes A C _ D and then A C D _.
    /// </summary>
    private void CondenseWord ()
    {
        for (int i = 1; i < NumLetters; ++i)
        {
            WordLetter word_letter = word_letters[i];

            if (word_letter.used)
            {
                WordLetter prev_word_letter = word_letters[i-1];
                if (!prev_word_letter.used)
                {
                    prev_word_letter.used = true;
                    // Both links are moved so the cross letter now points at its new slot.
                    // Otherwise a later removal would look up the old slot.
                    prev_word_letter.cross_letter = word_letter.cross_letter;
                    prev_word_letter.cross_letter.word_letter = prev_word_letter;
                    prev_word_letter.letter = prev_word_letter.cross_letter.letter;
                    prev_word_letter.text.text = "" + word_letter.letter;

                    prev_word_letter.ClearTriggers();
                    prev_word_letter.animator.CrossFade("word_letter_empty", 0.0f);
                    prev_word_letter.animator.SetTrigger("empty_to_filled");

                    word_letter.ClearTriggers();
                    word_letter.animator.CrossFade("word_letter_filled", 0.0f);
                    word_letter.animator.SetTrigger("filled_to_empty");

                    word_letter.used = false;
                }
            }
        }

    }

    /// <summary>
    /// Taps do nothing while a drag is in progress; during that time, letter changes come only from
    /// the drag tracking in Update.
    /// </summary>
    public void HandleCrossLetterPress(int letter_index)
    {
        if (!drag_active)
        {
            CrossLetter cross_letter = cross_letters[letter_index];
            ToggleCrossLetter(cross_letter);
        }
    }

    /// <summary>
    /// Tapping a filled word slot empties it and sends its cross letter back to idle. Tapping an
    /// empty slot does nothing.
    /// </summary>
    public void HandleWordLetterPress(int letter_index)
    {
        WordLetter word_letter = word_letters[letter_index];

        if (word_letter.used)
        {
            word_letter.used = false;
            word_letter.ClearTriggers();
            word_letter.animator.CrossFade("word_letter_filled", 0.0f);
            word_letter.animator.SetTrigger("filled_to_empty");

            RemoveLetter(word_letter);

            audio_controller.PlayLetterClick();
        }
    }

    /// <summary>
    /// Single entry point for selecting or deselecting a cross letter. Selecting adds it to the
    /// word row, which may trigger CheckWord, and deselecting removes it from the row.
    /// </summary>
    private void ToggleCrossLetter(CrossLetter cross_letter)
    {
        if (cross_letter.used)
        {
            cross_letter.used = false;
            cross_letter.ClearTriggers();
            cross_letter.animator.CrossFade("cross_letter_selected", 0.0f);
            cross_letter.animator.SetTrigger("selected_to_idle");

            RemoveLetter(cross_letter);
        }
        else
        {
            cross_letter.used = true;
            cross_letter.ClearTriggers();
            cross_letter.animator.CrossFade("cross_letter_idle", 0.0f);
            cross_letter.animator.SetTrigger("idle_to_selected");

            AddLetter(cross_letter);
        }

        audio_controller.PlayLetterClick();
    }

    /// <summary>
    /// Starts a drag from a cross letter. The start letter's state sets the direction for the whole
    /// drag, and the start letter itself is toggled here rather than in Update.
    /// </summary>
    public void HandleCrossLetterDrag(int letter_index)
    {
        if (m_DebugDisableDrag)
        {
            return;
        }

        // A second drag start is ignored while one is in progress, so the first drag keeps its
        // direction and start letter.
        if (drag_active)
        {
            return;
        }

        drag_active = true;
        drag_invalidated = false;

        CrossLetter cross_letter = cross_letters[letter_index];

        if (cross_letter.used)
        {
            drag_is_selecting = false;
        }
        else
        {
            drag_is_selecting = true;
        }

        drag_start_letter = letter_index;

        ToggleCrossLetter(cross_letter);
    }

    /// <summary>
    /// Deselects every selected cross letter, which in turn empties all word slots. It only acts
    /// when m_DebugEnableSwipeClear is set.
    /// </summary>
    public void HandleSwipeStart()
    {
        if (!m_DebugEnableSwipeClear)
        {
            return;
        }

        for (int i = 0; i < NumLetters; ++i)
        {
            CrossLetter cross_letter = cross_letters[i];
            if (cross_letter.used)
            {
                ToggleCrossLetter(cross_letter);
            }
        }
    }

    /// <summary>
    /// Same full clear as the swipe, on by default and skipped when m_DebugDisableTapClear is set.
    /// It plays a button click on top of a click for each letter toggled.
    /// </summary>
    public void HandleTapClear()
    {
        Log.Debug("Tap Clear");

        if (m_DebugDisableTapClear)
        {
            return;
        }

        audio_controller.PlayMenuButtonClick();

        for (int i = 0; i < NumLetters; ++i)
        {
            CrossLetter cross_letter = cross_letters[i];
            if (cross_letter.used)
            {
                ToggleCrossLetter(cross_letter);
            }
        }
    }

    /// <summary>
    /// Flips the pause flag, which stops Update from draining the timer or tracking drags while it
    /// is set.
    /// </summary>
    public void HandlePause()
    {
        game_paused = !game_paused;

    }

    /// <summary>
    /// Only reveals the quit confirmation, and play continues meanwhile. HandleQuitConfirm does the
    /// actual exit.
    /// </summary>
    public void HandleQuit()
    {
        Animator quit_animator = game_screen.transform.Find("Score/QuitButton").gameObject.GetComponent<Animator>();
        quit_animator.SetTrigger("show_confirm");
    }

    /// <summary>
    /// Debug jump: words_spelled rises by 5 with no change to score, and difficulty and decay are
    /// recomputed at once, after which a new entry is drawn.
    /// </summary>
    public void HandleDebugAdvance()
    {
        words_spelled += 5;
        UpdateTimerScale();
        SelectNewEntry();
        ResetEntry(true, false, false, true);
    }

    public void HandleDebugAdvanceBig()
    {
        words_spelled += 10;
        UpdateTimerScale();
        SelectNewEntry();
        ResetEntry(true, false, false, true);
    }

    /// <summary>
    /// Leaves without GameOver, so no game-over stats entry, high score check or end event happens
    /// here.
    /// </summary>
    public void HandleQuitConfirm()
    {
        game_active = false;

        UIController.Instance.SetMainFlowTrigger("game_to_mainMenu");
        audio_controller.SetMusicIntensity(0, true);
        screen_animator.SetTrigger("quit");
    }

    public int GetScore()
    {
        return score;
    }

    public bool IsNewHighScore()
    {
        return new_high_score;
    }

    /// <summary>
    /// Each normal word adds one base point to both score and words_spelled, so the difference is
    /// the sum of bonus multipliers. For example, 3 words with a score of 7 give 4 bonus points.
    /// </summary>
    public int GetBonusPoints()
    {
        return (score - words_spelled);
    }

    public int GetMaxBonusCombo()
    {
        return max_bonus_combo;
    }

    public DictionaryManager.DictionaryEntry GetLastEntry()
    {
        return current_entry;
    }

    public char[] GetLastEntryLetterOrder()
    {
        return current_entry_letter_order;
    }

    /// <summary>
    /// Runs after GameOver. It checks the finished game for impossible results, then finalises the
    /// per-game and overall stats, recorder and achievements, saves the profile, and posts
    /// analytics unless disabled.
    /// </summary>
    public void FinaliseGame()
    {
        if (!foul_play_suspected)
        {
            int words_solved_count = game_stats.GetWordsSolvedCount();
            // For example, 10 solved words with a score of 111 exceeds 110 and marks the game as
            // suspect.
            if (score > (words_solved_count * 11))
            {
                Log.Debug("Foul play suspected - more than 11 points per word");
                foul_play_suspected = true;
            }

            float avg_solve_time = game_stats.GetAverageSolveTime();
            if (avg_solve_time < 0.3f)
            {
                Log.Debug("Foul play suspected - less than 0.3 second average solve time");
                foul_play_suspected = true;
            }

            // A combo can grow by at most one per solved word, so a larger maximum combo than
            // words solved marks the game as suspect.
            if (max_bonus_combo > words_solved_count)
            {
                Log.Debug("Foul play suspected - bonus higher than number of words solved");
                foul_play_suspected = true;
            }
        }

        game_stats.FinaliseGame();

        // The suspect flag travels with the results, letting the overall stats decide how to treat
        // this game.
        overall_stats.FinaliseGame(GetScore(), 
            game_stats.GetGameTime(), 
            game_stats.GetWordsSolvedCount(), 
            game_stats.GetWordsSpelledQuicklyCount(), 
            GetMaxBonusCombo(),
            foul_play_suspected);

        Singleton<GameStatsRecorder>.Instance.FinaliseGame();
        Singleton<AchievementsManager>.Instance.OnGameEnd();

        Singleton<ProfileManager> .Instance.SaveProfile();

        if (!m_DebugDisableAnalytics)
        {
            PostGameOverAnalytics();
        }
    }

    /// <summary>
    /// Builds one Game End event: per-game keys use the gm: prefix and lifetime keys the ov:
    /// prefix. It returns early when no analytics instance exists.
    /// </summary>
    private void PostGameOverAnalytics()
    {
        if (Analytics.Instance == null)
        {
            return;
        }

        AnalyticEvent game_over_event = Analytics.Event("Game End");
        game_over_event.AddString("gm:length", game_stats.GetGameTime().ToString());
        game_over_event.AddString("gm:word_count", words_spelled.ToString());
        game_over_event.AddString("gm:score", GetScore().ToString());
        game_over_event.AddString("gm:bonus", GetBonusPoints().ToString());
        game_over_event.AddString("gm:max_bonus", GetMaxBonusCombo().ToString());
        game_over_event.AddString("gm:misspells", game_stats.GetMisspells().ToString());
        // Numbered keys are added for as many items as each list returns, so a shorter list simply
        // adds fewer keys.
        List<string> misspells = game_stats.GetMisspellsList(5);
        for (int i = 0; i < misspells.Count; ++i)
        {
            game_over_event.AddString("gm:misspell_" + i, misspells[i]);
        }
        game_over_event.AddString("gm:final_entry", current_entry.letters);

        List<GameStatsTracker.WordTiming> worst_words = game_stats.GetWorstWords(5);
        for (int i = 0; i < worst_words.Count; ++i)
        {
            game_over_event.AddString("gm:worst_word_" + i, worst_words[i].word)
                .AddString("gm:worst_word_time_" + i, worst_words[i].time.ToString());
        }

        List<GameStatsTracker.WordTiming> random_words = game_stats.GetRandomWords(5);
        for (int i = 0; i < random_words.Count; ++i)
        {
            game_over_event.AddString("gm:random_word_" + i, random_words[i].word)
                .AddString("gm:random_word_time_" + i, random_words[i].time.ToString());
        }

        game_over_event.AddString("ov:game_count", overall_stats.StatGameCount.ToString());
        game_over_event.AddString("ov:play_time", overall_stats.StatPlayTime.ToString());
        game_over_event.AddString("ov:high_score", overall_stats.StatHighScore.ToString());
        game_over_event.AddString("ov:average_score", overall_stats.StatAverageScore.ToString());
        game_over_event.AddString("ov:rolling_average_score", overall_stats.GetRollingAverageScore().ToString());
		                  
        DictionaryManager dictionary_manager = Singleton<DictionaryManager>.Instance;
        int collected_words;
        int uncollected_words;
        // Collected and uncollected word counts come back through out parameters and are sent as
        // lifetime stats.
        dictionary_manager.GetOverallStats(out collected_words, out uncollected_words);

        game_over_event.AddString("ov:collected_words", collected_words.ToString());
        game_over_event.AddString("ov:uncollected_words", uncollected_words.ToString());
        game_over_event.AddString("ov:remote_config_version", remote_config_settings.CurrentRemoteConfigResourceVersion);

        Analytics.Send(game_over_event);
    }

    /// <summary>
    /// Called after a score post completes, and requests the same leaderboard when the player is
    /// logged in, just as GameOver does when there is no new high score.
    /// </summary>
    private void OnLeaderboardScorePosted(GameDefines.ELeaderboard leaderboard)
    {
        Log.Debug("Leaderboard score post returned, requesting leaderboard");
        
        if (Singleton<ProfileManager>.Instance.IsLoggedIn())
        {
            Singleton<LeaderboardManager>.Instance.RequestLeaderboard(leaderboard);
        }
    }
}
