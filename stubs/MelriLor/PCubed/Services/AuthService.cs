// Stand-in for the SDK's sign-in service of a server user (reached as User.PrimaryAuthService): "anonymous" or "facebook".
namespace MelriLor.PCubed.Services
{
	public class AuthService
	{
		public string Type;
	}
}
