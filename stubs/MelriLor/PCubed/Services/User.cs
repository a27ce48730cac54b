// Stand-in for the SDK's game server user (MelriLor.PCubed.Services.User).
namespace MelriLor.PCubed.Services
{
	public class User
	{
		public long UserID;
		public string Alias;
		public AuthService PrimaryAuthService;
	}
}
