// Stand-in for Unity's analytics service: it records the events and transactions it is given.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		// Stand-in only: every CustomEvent (name, data) and every Transaction's product id.
		public static List<KeyValuePair<string, IDictionary<string, object>>> SentEvents { get; } = new List<KeyValuePair<string, IDictionary<string, object>>>();
		public static List<string> Transactions { get; } = new List<string>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			SentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData)));
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Transactions.Add(productId);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult SetUserId(string userId)
		{
			return AnalyticsResult.Ok;
		}
	}

	public enum AnalyticsResult
	{
		Ok,
		NotInitialized
	}
}
