using System.Collections.Generic;
using System.Globalization;
using MelriLor.Store.IAP;

namespace MelriLor.Analytics
{
	// Hands every event to the registered providers.
	public class Analytics : Singleton<Analytics>
	{
		private List<AnalyticsProvider> providers = new List<AnalyticsProvider>();

		void Awake()
		{
			providers.Add(new UnityAnalyticsProvider());
		}

		public static AnalyticEvent Event(string name)
		{
			return new AnalyticEvent(name);
		}

		public static void Send(AnalyticEvent analytic_event)
		{
			foreach (AnalyticsProvider provider in Instance.providers)
			{
				provider.Send(analytic_event);
			}
		}

		public static void ProductPurchasedEvent(string product_id, string category, float price, string localised_price, string currency_code, bool is_restore, string receipt, Dictionary<StoreAnalyticsKey, string> literal_data)
		{
			foreach (AnalyticsProvider provider in Instance.providers)
			{
				provider.MonetisationEvent(product_id, price, currency_code, localised_price, 1, literal_data);
			}

			Send(Event("Purchase")
				.AddString("ProductId", product_id)
				.AddString("Category", category)
				.AddString("Price", price.ToString(CultureInfo.InvariantCulture))
				.AddString("LocalisedPrice", localised_price)
				.AddString("CurrencyCode", currency_code)
				.AddString("Restore", is_restore.ToString())
				.AddString("Receipt", receipt));
		}
	}
}
