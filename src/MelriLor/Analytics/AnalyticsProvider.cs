using System.Collections.Generic;
using MelriLor.Store.IAP;

namespace MelriLor.Analytics
{
	public abstract class AnalyticsProvider
	{
		public abstract void ResumeSession();

		public abstract void PauseSession();

		public abstract void Send(AnalyticEvent analytic_event);

		public abstract void MonetisationEvent(string type, float price, string currency_code, string formatted_price, int quantity, Dictionary<StoreAnalyticsKey, string> literal_data);

		public abstract void SetUserID(string user_id);
	}
}
