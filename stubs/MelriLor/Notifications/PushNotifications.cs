// Stand-in for the SDK's push notification registration (MelriLor.Notifications.PushNotifications): records the registration.
namespace MelriLor.Notifications
{
	public class PushNotifications
	{
		public static PushNotifications Instance { get; } = new PushNotifications();

		public bool DeviceRegistered { get; private set; }

		public void RegisterDevice()
		{
			DeviceRegistered = true;
		}
	}
}
