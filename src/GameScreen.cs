/*
 * Glue between the game screen's animations and buttons and the game logic. Animation events and
 * UI presses are forwarded to the GameController singleton cached in Start, with flow triggers
 * sent through the inherited ui_controller and sounds played through the inherited
 * audio_controller.
 */
using UnityEngine;
using UnityEngine.UI;
using MelriLor.Core;

public class GameScreen : UISceneBase
{
    GameController game_controller;

    public override void Start()
    {
        base.Start();
        // game_controller is assigned only here, so every handler below relies on Start having run
        // before any animation event or button press arrives.
        game_controller = Singleton<GameController>.Instance;
    }

    public override void Update()
    {
        base.Update();
    }

    public void OnAnimEvent_TriggerCrossLetterIntro(int letter_index)
    {
        Log.Debug("OnAnimEvent_TriggerCrossLetterIntro");
        // The letter index comes from the animation event, and the bubble sound plays once for
        // each letter introduced.
        game_controller.TriggerCrossLetterIntro(letter_index);
        audio_controller.PlayLetterBubble();
    }

    public void OnAnimEvent_GameStart()
    {
        Log.Debug("OnAnimEvent_GameStart");
        // Moves the main UI flow past game setup before the controller starts play.
        ui_controller.SetMainFlowTrigger("game_setup_complete");
        game_controller.StartGame();
    }

    public void OnAnimEvent_FinaliseGame()
    {
        Log.Debug("OnAnimEvent_FinaliseGame");
        game_controller.FinaliseGame();
    }

    public void OnAnimEvent_StartGameOverIntroAnim()
    {
        ui_controller.SetMainFlowTrigger("game_to_gameOver");
    }

    public void OnAnimEvent_GameOutroFinished()
    {
        // Deactivating the screen is handed to the UI controller once the outro animation reports
        // it has finished.
        ui_controller.OnAnimEvent_DeactivateGameScreen();
    }

    public void OnButtonPress_CrossLetter(int letter_index)
    {
        game_controller.HandleCrossLetterPress(letter_index);
    }

    /// <summary>
    /// A press and a drag on the same cross letter go to separate controller handlers, with the
    /// same index.
    /// </summary>
    public void OnButtonDrag_CrossLetter(int letter_index)
    {
        game_controller.HandleCrossLetterDrag(letter_index);
    }
    public void OnButtonPress_Clear()
    {
        game_controller.HandleTapClear();
    }

    public void OnButtonDrag_Swipe()
    {
        game_controller.HandleSwipeStart();
    }

    public void OnButtonPress_WordLetter(int letter_index)
    {
        game_controller.HandleWordLetterPress(letter_index);
    }

    // technical control buttons
    public void OnButtonPress_Pause()
    {
        game_controller.HandlePause();
    }

    public void OnButtonPress_Quit()
    {
        game_controller.HandleQuit();
    }

    public void OnButtonPress_DebugAdvance()
    {
        game_controller.HandleDebugAdvance();
    }

    public void OnButtonPress_DebugAdvanceBig()
    {
        game_controller.HandleDebugAdvanceBig();
    }

    // dialog buttons
    public void OnButtonPress_QuitConfirm()
    {
        game_controller.HandleQuitConfirm();
    }

}
