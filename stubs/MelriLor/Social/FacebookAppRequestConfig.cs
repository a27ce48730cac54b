// Stand-in for the SDK's Facebook app request (invite) settings (MelriLor.Social.FacebookAppRequestConfig): keeps what it is given.
using System.Collections.Generic;

namespace MelriLor.Social
{
	public class FacebookAppRequestConfig
	{
		public readonly string Message;
		public readonly IEnumerable<string> To;
		public readonly IEnumerable<object> Filters;
		public readonly IEnumerable<string> ExcludeIds;
		public readonly int? MaxRecipients;
		public readonly string Data;
		public readonly string Title;

		public FacebookAppRequestConfig(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title)
		{
			Message = message;
			To = to;
			Filters = filters;
			ExcludeIds = excludeIds;
			MaxRecipients = maxRecipients;
			Data = data;
			Title = title;
		}
	}
}
