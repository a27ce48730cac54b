// Stand-in for the SDK's push notification registration (MelriLor.Notifications.PushNotifications): records the registration.
namespace MelriLor.Notifications
{
	public class PushNotifications
	{
		static PushNotifications instance;

		public static PushNotifications Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PushNotifications();
				}
				return instance;
			}
		}

		public bool DeviceRegistered { get; private set; }

		public void RegisterDevice()
		{
			DeviceRegistered = true;
		}
	}
}
