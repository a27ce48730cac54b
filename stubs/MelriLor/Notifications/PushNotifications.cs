// Stand-in for the SDK's push notification registration (MelriLor.Notifications.PushNotifications): registers nothing.
namespace MelriLor.Notifications
{
	public class PushNotifications
	{
		public static PushNotifications Instance { get; } = new PushNotifications();

		public void RegisterDevice()
		{
		}
	}
}
