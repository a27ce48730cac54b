/*
 * Chooses the one upsell screen to follow game over, in fixed priority: rate game, disable
 * adverts, Facebook connect, push notifications. ShouldShowUpsell and ShowUpsell test the same
 * checks in the same order, so the answer matches the screen ShowUpsell triggers. Each check
 * passes in debug builds when its DebugAlways flag is set; otherwise it needs an online network
 * state and compares cumulative play time with remote-config thresholds, where a negative first
 * threshold turns the upsell off. The Set...Later methods store the current play time in key-value
 * storage, restarting the interval before that upsell returns.
 */
using UnityEngine;

using Storage=MelriLor.Core.Storage;

public class UpsellManager : Singleton<UpsellManager>
{
	/// <summary>
	/// These flags take effect only when Debug.isDebugBuild is true.
	/// </summary>
	public bool DebugAlwaysShowKiipPoptart = false;
	public bool DebugAlwaysShowInterstitial = false;
	public bool DebugAlwaysShowRateGameUpsell = false;
	public bool DebugAlwaysShowDisableAdsUpsell = false;
	public bool DebugAlwaysShowPushNotificationUpsell = false;
	public bool DebugAlwaysShowFacebookConnectUpsell = false;

	/// <summary>
	/// UIController.Start subscribes OnKiipPoptartFinished to this event.
	/// </summary>
	public event System.Action EventKiipPoptartFinished;

	// Use this for initialization
	void Start()
	{
	}
	
	public void ShowKiipPoptart()
	{
	}

	public void SaveKiipMoment( string moment, double value )
	{
	}

	public bool KiipPoptartAvailable()
	{
		return false;
	}

	public void DiscardAnyPoptart()
	{
	}

	public bool ShouldShowUpsell()
	{
		if( ShouldShowRateGameUpsell() )
		{
			return true;
		}
		
		if( ShouldShowDisableAdvertsUpsell() )
		{
			return true;
		}
	
		if( ShouldShowFacebookConnectUpsell() )
		{
			return true;
		}
		
		if( ShouldShowPushNotificationUpsell() )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Fires gameOver_to_upsell and then the chosen screen's trigger on the same Animator; with no
	/// upsell due it fires gameOver_to_mainMenu instead. The disable-ads path turns the background
	/// blue first.
	/// </summary>
	public void ShowUpsell()
	{
		if( ShouldShowRateGameUpsell() )
		{
			UIController.Instance.SetMainFlowTrigger( "gameOver_to_upsell" );
			UIController.Instance.SetMainFlowTrigger( "to_rateGameUpsell" );
		}
		else if( ShouldShowDisableAdvertsUpsell() )
		{
			UIController.Instance.TransitionBackgroundToBlue();
			UIController.Instance.SetMainFlowTrigger( "gameOver_to_upsell" );
			UIController.Instance.SetMainFlowTrigger( "to_disableAdsUpsell" );
		}
		else if( ShouldShowFacebookConnectUpsell() )
		{
			UIController.Instance.SetMainFlowTrigger( "gameOver_to_upsell" );
			UIController.Instance.SetMainFlowTrigger( "to_facebookConnectUpsell" );
		}
		else if( ShouldShowPushNotificationUpsell() )
		{
			UIController.Instance.SetMainFlowTrigger( "gameOver_to_upsell" );
			UIController.Instance.SetMainFlowTrigger( "to_pushNotificationUpsell" );
		}
		else
		{
			UIController.Instance.SetMainFlowTrigger( "gameOver_to_mainMenu" );
		}
	}

	bool ShouldShowRateGameUpsell()
	{
		if( Debug.isDebugBuild && DebugAlwaysShowRateGameUpsell )
		{
			return true;
		}

		if( MelriLor.Core.NetworkState.CurrentState != MelriLor.Core.NetworkState.Status.Online )
		{
			return false;
		}

		// A stored 1, written by SetGameRated, turns this upsell off while that value stays
		// stored.
		if( (int)Storage.KeyValueStorage.GetValue( "RateGameRated", 0 ) == 1 )
		{
			return false;
		}

		if( Singleton<RemoteConfigSettings>.Instance.PlayTimeBeforeRateGameUpsell < 0.0f )
		{
			return false;
		}

		// A stored 0 means never deferred. With PlayTimeBeforeRateGameUpsell 600 and
		// PlayTimeBetweenRateGameUpsells 300: no stored time and play time 450 gives false, 700
		// gives true; after SetRateGameLater at 700, play time 900 gives false because 200 < 300,
		// and 1000 gives true.
		float last_time = (float)(Storage.KeyValueStorage.GetValue( "LastRateGameTime", 0.0f ));
		if( last_time == 0.0f )
		{
			if( Singleton<OverallStatsTracker>.Instance.StatPlayTime < Singleton<RemoteConfigSettings>.Instance.PlayTimeBeforeRateGameUpsell )
			{
				return false;
			}
			return true;
		}
		else if( Singleton<OverallStatsTracker>.Instance.StatPlayTime - last_time < Singleton<RemoteConfigSettings>.Instance.PlayTimeBetweenRateGameUpsells )
		{
			return false;
		}

		return true;
	}

	public void SetGameRated()
	{
		Storage.KeyValueStorage.SetValue( "RateGameRated", 1 );
	}

	public void SetRateGameLater()
	{
		Storage.KeyValueStorage.SetValue( "LastRateGameTime", Singleton<OverallStatsTracker>.Instance.StatPlayTime );
	}

	bool ShouldShowDisableAdvertsUpsell()
	{
		if( Debug.isDebugBuild && DebugAlwaysShowDisableAdsUpsell )
		{
			return true;
		}

		if( MelriLor.Core.NetworkState.CurrentState != MelriLor.Core.NetworkState.Status.Online )
		{
			return false;
		}

		// Once adverts are disabled this upsell is off; otherwise the first-time and interval
		// logic mirrors the rate-game check with its own stored key and thresholds.
		if( ProfileManager.Instance.GetAdvertsDisabled() )
		{
			return false;
		}

		if( Singleton<RemoteConfigSettings>.Instance.PlayTimeBeforeDisableAdsUpsell < 0.0f )
		{
			return false;
		}

		float last_time = (float)(Storage.KeyValueStorage.GetValue( "LastDisableAdsUpsellTime", 0.0f ));
		if( last_time == 0.0f )
		{
			if( Singleton<OverallStatsTracker>.Instance.StatPlayTime < Singleton<RemoteConfigSettings>.Instance.PlayTimeBeforeDisableAdsUpsell )
			{
				return false;
			}
			return true;
		}
		else if( Singleton<OverallStatsTracker>.Instance.StatPlayTime - last_time < Singleton<RemoteConfigSettings>.Instance.PlayTimeBetweenDisableAdsUpsells )
		{
			return false;
		}

		return true;
	}

	public void SetDisableAdvertsLater()
	{
		Storage.KeyValueStorage.SetValue( "LastDisableAdsUpsellTime", Singleton<OverallStatsTracker>.Instance.StatPlayTime );
	}

	bool ShouldShowPushNotificationUpsell()
	{
		if( Debug.isDebugBuild && DebugAlwaysShowPushNotificationUpsell )
		{
			return true;
		}

		// Outside the debug override this check returns false, so this upsell is reached only
		// through DebugAlwaysShowPushNotificationUpsell.
		return false;
	}

	public void SetPushNotificationsLater()
	{
		Storage.KeyValueStorage.SetValue( "LastPushNotificationUpsellTime", Singleton<OverallStatsTracker>.Instance.StatPlayTime );
	}

	bool ShouldShowFacebookConnectUpsell()
	{
		if( Debug.isDebugBuild && DebugAlwaysShowFacebookConnectUpsell )
		{
			return true;
		}

		if( MelriLor.Core.NetworkState.CurrentState != MelriLor.Core.NetworkState.Status.Online )
		{
			return false;
		}

		// Authenticated profiles skip this upsell; otherwise the timing mirrors the rate-game
		// check.
		if( ProfileManager.Instance.IsFacebookAuthenticated() )
		{
			return false;
		}

		if( Singleton<RemoteConfigSettings>.Instance.PlayTimeBeforeFacebookConnectUpsell < 0.0f )
		{
			return false;
		}

		float last_time = (float)(Storage.KeyValueStorage.GetValue( "LastFacebookConnectUpsellTime", 0.0f ));
		if( last_time == 0.0f )
		{
			if( Singleton<OverallStatsTracker>.Instance.StatPlayTime < Singleton<RemoteConfigSettings>.Instance.PlayTimeBeforeFacebookConnectUpsell )
			{
				return false;
			}
			return true;
		}
		else if( Singleton<OverallStatsTracker>.Instance.StatPlayTime - last_time < Singleton<RemoteConfigSettings>.Instance.PlayTimeBetweenFacebookConnectUpsells )
		{
			return false;
		}

		return true;
	}

	public void SetFacebookConnectLater()
	{
		Storage.KeyValueStorage.SetValue( "LastFacebookConnectUpsellTime", Singleton<OverallStatsTracker>.Instance.StatPlayTime );
	}

}
