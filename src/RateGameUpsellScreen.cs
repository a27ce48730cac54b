using UnityEngine;

public class RateGameUpsellScreen : UISceneBase
{
	public void OnScreenEntry()
	{
		UpsellManager.Instance.SetRateGameLater();
	}

	public void OnButtonPress_RateGame()
	{
		UpsellManager.Instance.SetGameRated();
		Application.OpenURL(GameDefines.RateGameLink);
	}
}
