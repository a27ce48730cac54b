// Stand-in for the SDK's game server connection (reached as CoreObjectManager.ServerConnection).
namespace MelriLor.PCubed
{
	public class ServerConnection
	{
		public bool IsReady { get; internal set; }
	}
}
