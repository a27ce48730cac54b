// Stand-in for the SDK's Facebook app request (invite) settings (MelriLor.Social.FacebookAppRequestConfig): keeps the invite's message.
using System.Collections.Generic;

namespace MelriLor.Social
{
	public class FacebookAppRequestConfig
	{
		public readonly string Message;

		public FacebookAppRequestConfig(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title)
		{
			Message = message;
		}
	}
}
