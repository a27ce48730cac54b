// Stand-in for the SDK's store (MelriLor.Store.StoreManager) over Google Play billing (GoogleIAB): products come from the
// catalogue file <output>/StandIns/catalogue.json; purchases fail unpaid unless billing pays, and fail for a product owned
// and not consumed; a consumable's transaction is finished after its purchase; answers come on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using MelriLor.Core;
using MelriLor.Store.IAP;

namespace MelriLor.Store
{
	public static class StoreManager
	{
		public static string ProductCatalogueURL { get; set; }

		public static string AndroidPublicKey { get; set; }

		public static event Action StoreUpdated;
		public static event Action<StoreProduct, string, Dictionary<StoreAnalyticsKey, string>> PurchaseSucceeded;
		public static event Action<string> PurchaseFailed;
#pragma warning disable CS0067 // the stand-in's billing never fails a restore
		public static event Action<string> RestorePurchasesFailed;
#pragma warning restore CS0067
		public static event Action RestorePurchasesFinished;

		static Dictionary<string, Dictionary<string, object>> catalogue = new Dictionary<string, Dictionary<string, object>>();
		static Dictionary<string, StoreProduct> products = new Dictionary<string, StoreProduct>();
		static List<string> purchases = new List<string>();

		public static void OpenStore()
		{
			string path = Path.Combine(AppContext.BaseDirectory, "StandIns", "catalogue.json");
			foreach (Dictionary<string, object> entry in JSON.Deserialise<List<Dictionary<string, object>>>(File.ReadAllText(path)))
			{
				string product_id = entry["product_id"].ToString();
				catalogue[product_id] = entry;
				ReadProduct(product_id);
			}
			StandInRunner.Later(() =>
			{
				if (StoreUpdated != null)
				{
					StoreUpdated();
				}
			});
		}

		public static StoreProduct GetProduct(string productId)
		{
			StoreProduct product;
			products.TryGetValue(productId, out product);
			return product;
		}

		public static void PurchaseProduct(string productId)
		{
			StandInRunner.Later(() =>
			{
				if (!GoogleIAB.pays || purchases.Contains(productId))
				{
					if (PurchaseFailed != null)
					{
						PurchaseFailed(GoogleIAB.pays ? productId + " is already owned" : "Billing declined the payment for " + productId);
					}
					return;
				}

				StoreProduct product = GetProduct(productId);
				product.UnlockProduct();
				purchases.Add(productId);

				string receipt = JSON.Serialise(new Dictionary<string, object> { { "orderId", "GPA.STANDIN-" + purchases.Count }, { "productId", productId }, { "purchaseState", 0 } });
				Dictionary<StoreAnalyticsKey, string> literal_data = new Dictionary<StoreAnalyticsKey, string>();
				literal_data[StoreAnalyticsKey.Receipt] = receipt;
				if (PurchaseSucceeded != null)
				{
					PurchaseSucceeded(product, receipt, literal_data);
				}
				if (product.Consumable)
				{
					new StoreTransactionManager().FinishTransaction(new Transaction(productId));
				}
			});
		}

		public static void RestorePurchases()
		{
			StandInRunner.Later(() =>
			{
				foreach (string product_id in purchases)
				{
					GetProduct(product_id).UnlockProduct();
				}
				if (RestorePurchasesFinished != null)
				{
					RestorePurchasesFinished();
				}
			});
		}

		// A consumed product is no longer owned: it is read afresh from the catalogue (not purchased).
		internal static void Consume(string productId)
		{
			purchases.Remove(productId);
			ReadProduct(productId);
		}

		static void ReadProduct(string productId)
		{
			StoreProduct product = new StoreProduct();
			product.ReadFrom(catalogue[productId]);
			products[productId] = product;
		}
	}
}
