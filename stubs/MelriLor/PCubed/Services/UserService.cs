// Stand-in for the SDK's user service (MelriLor.PCubed.Services.UserService): the stand-in server's user.
namespace MelriLor.PCubed.Services
{
	public class UserService
	{
		readonly ServerState state;

		public UserService(ServerState state)
		{
			this.state = state;
		}

		public User CurrentUser
		{
			get { return state.User; }
		}

		// Links the user to a sign-in service (kept by the server).
		internal void Link(string auth_type)
		{
			state.User.PrimaryAuthService.Type = auth_type;
			state.Save();
		}
	}
}
