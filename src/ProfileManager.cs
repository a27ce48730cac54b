using System;
using UnityEngine;
using MelriLor.Core;
using MelriLor.Core.Storage;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;
using MelriLor.Social;

// The player's profile: tutorial and settings flags, saving, resetting and sign-in.
public class ProfileManager : Singleton<ProfileManager>
{
	const string ProfileKey_NUFComplete = "pf:nuf_complete";
	const string ProfileKey_SFXDisabled = "pf:sfx_disabled";
	const string ProfileKey_MusicDisabled = "pf:music_disabled";
	const string ProfileKey_KiipDisabled = "pf:kiip_disabled";
	const string ProfileKey_AdvertsDisabled = "pf:adverts_disabled";
	const string ProfileKey_LastInterstitialTime = "pf:last_interstitial_time";

	// Play time in seconds between two interstitial adverts.
	const float PlayTimeBetweenInterstitialAdverts = 120.0f;

	public event Action<bool> EventLoginStateChanged;
	public event Action EventLoginFailed;

	bool nuf_complete;
	bool sfx_disabled;
	bool music_disabled;
	bool kiip_disabled;
	bool adverts_disabled;
	bool login_reported;

	// True when the last Facebook sign-in failed.
	public bool AuthFailed { get; private set; }

	void Start()
	{
		AdManager.Instance.EventInterstitialAdvertFinished += OnInterstitialAdvertFinished;
	}

	void Update()
	{
		ReportLogin();
	}

	// Reports the login once, when the server's user is ready.
	void ReportLogin()
	{
		if (!login_reported && IsLoggedIn())
		{
			login_reported = true;
			if (EventLoginStateChanged != null)
			{
				EventLoginStateChanged(true);
			}
		}
	}

	// Loads the flags and switches the audio to the saved settings.
	public void Initialise()
	{
		nuf_complete = (bool)KeyValueStorage.GetValue(ProfileKey_NUFComplete, false);
		sfx_disabled = (bool)KeyValueStorage.GetValue(ProfileKey_SFXDisabled, false);
		music_disabled = (bool)KeyValueStorage.GetValue(ProfileKey_MusicDisabled, false);
		kiip_disabled = (bool)KeyValueStorage.GetValue(ProfileKey_KiipDisabled, false);
		adverts_disabled = (bool)KeyValueStorage.GetValue(ProfileKey_AdvertsDisabled, false);

		AudioController.Instance.SetSfxEnabled(!sfx_disabled);
		AudioController.Instance.SetMusicEnabled(!music_disabled);

		ReportLogin();
	}

	// Saves everything kept in the profile and writes it to disk.
	public void SaveProfile()
	{
		DictionaryManager.Instance.Save();
		OverallStatsTracker.Instance.Save();
		AchievementsManager.Instance.Save();
		SaveFlags();
		KeyValueStorage.Flush();
	}

	// Back to a new player: flags, stats, game records, dictionary progress and achievements.
	public void ResetProfile()
	{
		nuf_complete = sfx_disabled = music_disabled = kiip_disabled = adverts_disabled = false;
		KeyValueStorage.SetValue(ProfileKey_LastInterstitialTime, 0.0f);
		AudioController.Instance.SetSfxEnabled(true);
		AudioController.Instance.SetMusicEnabled(true);

		OverallStatsTracker.Instance.Reset();
		GameStatsTracker.Instance.Reset();
		Singleton<GameStatsRecorder>.Instance.Reset();
		Singleton<WatchStatsTracker>.Instance.Reset();

		foreach (DictionaryManager.DictionaryEntry entry in DictionaryManager.Instance.Dictionary)
		{
			foreach (DictionaryManager.SingleWord word in entry.words)
			{
				word.spell_count = 0;
				word.definition_viewed = false;
			}
		}

		AchievementsManager.Instance.Reset();
		AchievementsManager.Instance.Recheck();

		SaveProfile();
	}

	public bool GetNUFComplete()
	{
		return nuf_complete;
	}

	public void SetNUFComplete()
	{
		nuf_complete = true;
		SaveFlagsNow();
	}

	public bool GetAdvertsDisabled()
	{
		return adverts_disabled;
	}

	public void SetAdvertsDisabled(bool disabled)
	{
		adverts_disabled = disabled;
		AdManager.Instance.DisableAds(disabled);
		SaveFlagsNow();
	}

	public bool ShouldShowBannerAdverts()
	{
		return !adverts_disabled && nuf_complete;
	}

	public bool ShouldShowInterstitialAdvert()
	{
		return nuf_complete && ShouldCacheInterstitialAdvertWithinTime(0);
	}

	// Whether an interstitial is due within that many seconds of play.
	public bool ShouldCacheInterstitialAdvertWithinTime(int seconds)
	{
		if (adverts_disabled)
		{
			return false;
		}
		if (Debug.isDebugBuild && Singleton<UpsellManager>.Instance.DebugAlwaysShowInterstitial)
		{
			return true;
		}
		float last_time = (float)KeyValueStorage.GetValue(ProfileKey_LastInterstitialTime, 0.0f);
		return OverallStatsTracker.Instance.StatPlayTime + seconds - last_time >= PlayTimeBetweenInterstitialAdverts;
	}

	void OnInterstitialAdvertFinished()
	{
		KeyValueStorage.SetValue(ProfileKey_LastInterstitialTime, OverallStatsTracker.Instance.StatPlayTime);
	}

	public bool ShouldShowKiip()
	{
		return !kiip_disabled;
	}

	public bool GetKiipDisabled()
	{
		return kiip_disabled;
	}

	public void SetKiipDisabled(bool disabled)
	{
		kiip_disabled = disabled;
		SaveFlagsNow();
	}

	public bool GetSFXDisabled()
	{
		return sfx_disabled;
	}

	public void SetSFXDisabled(bool disabled)
	{
		sfx_disabled = disabled;
		AudioController.Instance.SetSfxEnabled(!disabled);
		SaveFlagsNow();
	}

	public bool GetMusicDisabled()
	{
		return music_disabled;
	}

	public void SetMusicDisabled(bool disabled)
	{
		music_disabled = disabled;
		AudioController.Instance.SetMusicEnabled(!disabled);
		SaveFlagsNow();
	}

	void SaveFlags()
	{
		KeyValueStorage.SetValue(ProfileKey_NUFComplete, nuf_complete);
		KeyValueStorage.SetValue(ProfileKey_SFXDisabled, sfx_disabled);
		KeyValueStorage.SetValue(ProfileKey_MusicDisabled, music_disabled);
		KeyValueStorage.SetValue(ProfileKey_KiipDisabled, kiip_disabled);
		KeyValueStorage.SetValue(ProfileKey_AdvertsDisabled, adverts_disabled);
	}

	// A flag is saved to disk as soon as it changes: the tutorial, the settings screen and the store save nothing else.
	void SaveFlagsNow()
	{
		SaveFlags();
		KeyValueStorage.Flush();
	}

	// Sign-in

	public bool IsLoggedIn()
	{
		return CoreObjectManager.ServerConnection.IsReady;
	}

	public long GetUserID()
	{
		UserService user_service = CoreObjectManager.ServiceManager.GetService<UserService>();
		return user_service == null ? 0L : user_service.CurrentUser.UserID;
	}

	public bool IsFacebookAuthenticated()
	{
		UserService user_service = CoreObjectManager.ServiceManager.GetService<UserService>();
		return user_service != null && user_service.CurrentUser.PrimaryAuthService.Type == "facebook";
	}

	// Logs in to Facebook, which links the server's user to it.
	public void SignInWithFacebook(Action<bool> callback = null)
	{
		FacebookManager.Instance.Login(delegate (FacebookRequest request)
		{
			bool success = request.IsComplete && !request.IsErrored;
			AuthFailed = !success;
			Log.Debug("ProfileManager Facebook sign-in " + (success ? "succeeded" : "failed"));

			if (success)
			{
				if (EventLoginStateChanged != null)
				{
					EventLoginStateChanged(true);
				}
			}
			else if (EventLoginFailed != null)
			{
				EventLoginFailed();
			}

			if (callback != null)
			{
				callback(success);
			}
		});
	}
}
