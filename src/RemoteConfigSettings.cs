using System;
using System.Collections;
using MelriLor.PCubed;
using MelriLor.PCubed.Services;

// The game's tuning values: the game's defaults, replaced by the server's remote config (keys are the property names).
public class RemoteConfigSettings : Singleton<RemoteConfigSettings>
{
	public static event Action OnRemoteConfigReceived;

	public string CurrentRemoteConfigResourceVersion { get; private set; }

	// Game
	public float InitialTimeRemaining { get; private set; }
	public int DifficultyWordBounds1 { get; private set; }
	public int DifficultyWordBounds2 { get; private set; }
	public int DifficultyWordBounds3 { get; private set; }
	public int DifficultyWordBounds4 { get; private set; }
	public float SpeedBonusTime { get; private set; }
	public int MaxBonus { get; private set; }
	public float TimeBonusForCorrectAnswer { get; private set; }
	public int TimerDecayBounds1 { get; private set; }
	public int TimerDecayBounds2 { get; private set; }
	public float TimeDecayScaleInitial { get; private set; }
	public float TimeDecayIncreasePerWordEarly { get; private set; }
	public float TimeDecayIncreasePerWordMid { get; private set; }
	public float TimeDecayIncreasePerWordLate { get; private set; }

	// Menus, adverts and upsells (play times in seconds; a negative time turns that upsell off)
	public int PlayCountBeforeFacebookConnect { get; private set; }
	public int AdvertPriority_Upsell { get; private set; }
	public int AdvertPriority_Kiip { get; private set; }
	public int AdvertPriority_Interstitial { get; private set; }
	public float PlayTimeBeforeRateGameUpsell { get; private set; }
	public float PlayTimeBetweenRateGameUpsells { get; private set; }
	public float PlayTimeBeforeDisableAdsUpsell { get; private set; }
	public float PlayTimeBetweenDisableAdsUpsells { get; private set; }
	public float PlayTimeBeforeFacebookConnectUpsell { get; private set; }
	public float PlayTimeBetweenFacebookConnectUpsells { get; private set; }

	// Sets the defaults; the boot sequence then waits for the server and calls Reload.
	public IEnumerator Initialise()
	{
		CurrentRemoteConfigResourceVersion = "0";

		InitialTimeRemaining = 30.0f;
		DifficultyWordBounds1 = 5;
		DifficultyWordBounds2 = 15;
		DifficultyWordBounds3 = 30;
		DifficultyWordBounds4 = 50;
		SpeedBonusTime = 2.5f;
		MaxBonus = 10;
		TimeBonusForCorrectAnswer = 3.0f;
		TimerDecayBounds1 = 10;
		TimerDecayBounds2 = 30;
		TimeDecayScaleInitial = 1.0f;
		TimeDecayIncreasePerWordEarly = 0.02f;
		TimeDecayIncreasePerWordMid = 0.015f;
		TimeDecayIncreasePerWordLate = 0.01f;

		PlayCountBeforeFacebookConnect = 3;
		AdvertPriority_Upsell = 3;
		AdvertPriority_Kiip = 2;
		AdvertPriority_Interstitial = 1;
		PlayTimeBeforeRateGameUpsell = 600.0f;
		PlayTimeBetweenRateGameUpsells = 1200.0f;
		PlayTimeBeforeDisableAdsUpsell = 300.0f;
		PlayTimeBetweenDisableAdsUpsells = 600.0f;
		PlayTimeBeforeFacebookConnectUpsell = 300.0f;
		PlayTimeBetweenFacebookConnectUpsells = 600.0f;

		yield break;
	}

	// Applies the server's values once its config has arrived (a value it lacks keeps the current one); a new resource version is announced.
	public void Reload()
	{
		RemoteConfigService service = CoreObjectManager.ServiceManager.GetService<RemoteConfigService>();
		if (service == null || !service.ConfigLoadedFromServer)
		{
			return;
		}

		InitialTimeRemaining = service.GetFloat("InitialTimeRemaining", InitialTimeRemaining);
		DifficultyWordBounds1 = service.GetInt("DifficultyWordBounds1", DifficultyWordBounds1);
		DifficultyWordBounds2 = service.GetInt("DifficultyWordBounds2", DifficultyWordBounds2);
		DifficultyWordBounds3 = service.GetInt("DifficultyWordBounds3", DifficultyWordBounds3);
		DifficultyWordBounds4 = service.GetInt("DifficultyWordBounds4", DifficultyWordBounds4);
		SpeedBonusTime = service.GetFloat("SpeedBonusTime", SpeedBonusTime);
		MaxBonus = service.GetInt("MaxBonus", MaxBonus);
		TimeBonusForCorrectAnswer = service.GetFloat("TimeBonusForCorrectAnswer", TimeBonusForCorrectAnswer);
		TimerDecayBounds1 = service.GetInt("TimerDecayBounds1", TimerDecayBounds1);
		TimerDecayBounds2 = service.GetInt("TimerDecayBounds2", TimerDecayBounds2);
		TimeDecayScaleInitial = service.GetFloat("TimeDecayScaleInitial", TimeDecayScaleInitial);
		TimeDecayIncreasePerWordEarly = service.GetFloat("TimeDecayIncreasePerWordEarly", TimeDecayIncreasePerWordEarly);
		TimeDecayIncreasePerWordMid = service.GetFloat("TimeDecayIncreasePerWordMid", TimeDecayIncreasePerWordMid);
		TimeDecayIncreasePerWordLate = service.GetFloat("TimeDecayIncreasePerWordLate", TimeDecayIncreasePerWordLate);

		PlayCountBeforeFacebookConnect = service.GetInt("PlayCountBeforeFacebookConnect", PlayCountBeforeFacebookConnect);
		AdvertPriority_Upsell = service.GetInt("AdvertPriority_Upsell", AdvertPriority_Upsell);
		AdvertPriority_Kiip = service.GetInt("AdvertPriority_Kiip", AdvertPriority_Kiip);
		AdvertPriority_Interstitial = service.GetInt("AdvertPriority_Interstitial", AdvertPriority_Interstitial);
		PlayTimeBeforeRateGameUpsell = service.GetFloat("PlayTimeBeforeRateGameUpsell", PlayTimeBeforeRateGameUpsell);
		PlayTimeBetweenRateGameUpsells = service.GetFloat("PlayTimeBetweenRateGameUpsells", PlayTimeBetweenRateGameUpsells);
		PlayTimeBeforeDisableAdsUpsell = service.GetFloat("PlayTimeBeforeDisableAdsUpsell", PlayTimeBeforeDisableAdsUpsell);
		PlayTimeBetweenDisableAdsUpsells = service.GetFloat("PlayTimeBetweenDisableAdsUpsells", PlayTimeBetweenDisableAdsUpsells);
		PlayTimeBeforeFacebookConnectUpsell = service.GetFloat("PlayTimeBeforeFacebookConnectUpsell", PlayTimeBeforeFacebookConnectUpsell);
		PlayTimeBetweenFacebookConnectUpsells = service.GetFloat("PlayTimeBetweenFacebookConnectUpsells", PlayTimeBetweenFacebookConnectUpsells);

		bool changed = CurrentRemoteConfigResourceVersion != service.ResourceVersion;
		CurrentRemoteConfigResourceVersion = service.ResourceVersion;

		if (changed && OnRemoteConfigReceived != null)
		{
			OnRemoteConfigReceived();
		}
	}
}
