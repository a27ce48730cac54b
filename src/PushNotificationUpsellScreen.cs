public class PushNotificationUpsellScreen : UISceneBase
{
	public void OnScreenEntry()
	{
		UpsellManager.Instance.SetPushNotificationsLater();
	}
}
