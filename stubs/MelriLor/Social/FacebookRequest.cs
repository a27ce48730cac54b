// Stand-in for the SDK's Facebook request result (MelriLor.Social.FacebookRequest).
namespace MelriLor.Social
{
	public class FacebookRequest
	{
		public bool IsComplete { get; private set; }

		public bool IsErrored { get; private set; }

		public FacebookRequest(bool errored)
		{
			IsComplete = true;
			IsErrored = errored;
		}
	}
}
