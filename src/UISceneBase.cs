/*
 * Base for screen scripts: Start caches the UI, audio and profile singletons, the public
 * forwarders pass animation and button calls on to them, and Update turns an Escape press into a
 * click on this screen's Common Back buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelriLor.Core;

public class UISceneBase : MonoBehaviour
{
	protected UIController ui_controller;
	protected AudioController audio_controller;
	protected ProfileManager profile_manager;

	public void DisableMainFlowAnimatorOnAnim()
	{
		ui_controller.DisableUIAnimator();
	}
	
	public void SetMainFlowTrigger( string trigger )
	{
		ui_controller.SetMainFlowTrigger( trigger );
	}
	
	public void SetStatisticsFilter_LastGame()
	{
		ui_controller.SetStatisticsFilter_LastGame();
	}
	
	public void SetStatisticsFilter_Overall()
	{
		ui_controller.SetStatisticsFilter_Overall();
	}
	
	public void PlayAudio_MenuClick()
	{
		audio_controller.PlayMenuButtonClick();
	}
	
	public void PlayAudio_BackClick()
	{
		audio_controller.PlayBackButtonClick();
	}
	
	public void PlayAudio_LetterClick()
	{
		audio_controller.PlayLetterClick();
	}

	/// <summary>
	/// Subclasses overriding Start must call base.Start, or the cached singletons stay null.
	/// </summary>
	public virtual void Start()
	{
		Log.Debug( "Start " + ToString() );
		ui_controller = Singleton<UIController>.Instance;
		audio_controller = Singleton<AudioController>.Instance;
		profile_manager = Singleton<ProfileManager>.Instance;
	}

	public virtual void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			HandleBackButton();
		}
	}
	
	protected virtual void HandleBackButton()
	{
		if( ui_controller.IsInputShieldActive() )
		{
			return;
		}
		
		// FindGameObjectsWithTag returns only active objects, and only those under this screen get
		// a synthesized click, so one Escape press clicks every such button in the screen.
		GameObject[] back_objects = GameObject.FindGameObjectsWithTag( "Common Back" );
		foreach( GameObject back in back_objects )
		{
			if( !back.transform.IsChildOf( transform ) )
			{
				continue;
			}

			Button back_button = back.GetComponent<Button>();
			PointerEventData eventData = new PointerEventData( EventSystem.current );
			ExecuteEvents.Execute( back_button.gameObject, eventData, ExecuteEvents.pointerClickHandler );
		}
	}
}
