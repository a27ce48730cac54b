// Stand-in for the SDK's access point to the game server (MelriLor.PCubed.CoreObjectManager).
namespace MelriLor.PCubed
{
	public static class CoreObjectManager
	{
		public static ServerConnection ServerConnection { get; } = new ServerConnection();

		public static ServiceManager ServiceManager { get; } = new ServiceManager();
	}
}
