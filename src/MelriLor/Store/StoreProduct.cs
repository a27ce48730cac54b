using System.Collections.Generic;

using MelriLor.Core;

namespace MelriLor.Store
{
	public class StoreProduct
	{
		public StoreProduct()
		{

		}

		public string ProductId { get; private set; }

		public string PlatformId { get; private set; }

		public string Name { get; private set; }

		public string Category { get; private set; }

		public int CategoryOrder { get; private set; }

		public string Description { get; private set; }

		public float PriceValue { get; private set; }

		public string LocalisedPrice { get; private set; }

		public string CurrencyCode { get; private set; }

        public bool New { get; private set; }

		public bool Purchased { get; private set; }

		public bool Consumable { get; private set; }

		public bool DownloadOnly { get; private set; }

        public bool Discontinued { get; private set; }

		public void UnlockProduct()
		{
			Purchased = true;
		}

		public void ReadFrom(Dictionary<string, object> dict)
		{
			ProductId = GetValidValue (ProductId, "product_id", dict);

			PlatformId = GetValidValue(ProductId, "product_id", dict);
			PlatformId = GetValidValue (PlatformId, "googleplay_product_id", dict);


			Name = GetValidValue (Name, "name", dict);
			Category = GetValidValue (Category, "category", dict);

			string temp = GetValidValue (CategoryOrder.ToString (), "category_order", dict);
			CategoryOrder = int.Parse (temp);

			Description = GetValidValue (Description, "description", dict);
		
			temp = GetValidValue(PriceValue.ToString(), "price_value", dict);
			PriceValue = float.Parse(temp);

			LocalisedPrice = GetValidValue (LocalisedPrice, "localised_price", dict);
			CurrencyCode = GetValidValue (CurrencyCode, "currency_code", dict);

            New = ToBoolean(GetValidValue(New.ToString(), "is_new", dict));
			Purchased = ToBoolean (GetValidValue (Purchased.ToString (), "is_purchased", dict));
			Consumable = ToBoolean (GetValidValue (Consumable.ToString (), "is_consumable", dict));
			DownloadOnly = ToBoolean (GetValidValue (DownloadOnly.ToString (), "is_download_only", dict));
			Discontinued = ToBoolean (GetValidValue (Discontinued.ToString (), "is_discontinued", dict));
		}

        public void UpdatePriceInfo(GoogleSkuInfo skuInfo)
        {
            PriceValue = skuInfo.priceAmountMicros * 1.0e-6f;
            LocalisedPrice = skuInfo.price;
            CurrencyCode = skuInfo.priceCurrencyCode;
        }

		bool ToBoolean(string str)
		{
			bool val = false;

			if (!string.IsNullOrEmpty (str)) 
			{
				if (!bool.TryParse (str, out val)) 
				{
					val = str == "0" ? false : true;
				}
			}

			return val;
		}

		Dictionary<string, object> ReplaceNullRefsWithEmptyStrings(Dictionary<string, object> dict)
		{
			Dictionary<string, object> returnDict = new Dictionary<string, object> ();
			foreach (var kv in dict) 
			{
				if (kv.Value == null) 
				{
					returnDict.Add (kv.Key, string.Empty);
				} 
				else 
				{
					returnDict.Add (kv.Key, kv.Value);
				}
			}
			return returnDict;
		}

		public Dictionary<string, object> ToDictionary()
		{
			string storeSpecificKey = "googleplay_product_id";

			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add ("product_id", ProductId);
			dict.Add (storeSpecificKey, PlatformId);

			dict.Add ("name", Name);
			dict.Add ("category", Category);
			dict.Add ("category_order", CategoryOrder);


			dict.Add ("description", Description);
			dict.Add ("price_value", PriceValue);
			dict.Add ("localised_price", LocalisedPrice);
			dict.Add ("currency_code", CurrencyCode);

            dict.Add("is_new", New);
            dict.Add("is_purchased", Purchased);
			dict.Add ("is_consumable", Consumable);
			dict.Add ("is_download_only", DownloadOnly);
			dict.Add ("is_discontinued", Discontinued);

			dict = ReplaceNullRefsWithEmptyStrings (dict);
            return dict;
		}

		public string ToJson()
		{
			return JSON.Serialise(ToDictionary());
		}

		public override string ToString()
		{
			return string.Format("<StoreProduct>\n\tID: {0}\n\tPlatformId: {1}\n\tName: {2}\n\tCategory: {3}\n\tCategoryOrder: {4}\n\tDescription: {5}\n\tPriceValue: {6}\n\tLocalisedPrice: {7}\n\tCurrencyCode: {8}\n\tNew: {9}\n\tPurchased: {10}\n\tConsumable: {11}\n\tDownloadOnly: {12}\n\tDiscountinued: {13}", ProductId, PlatformId, Name, Category, CategoryOrder, Description, PriceValue, LocalisedPrice, CurrencyCode, New, Purchased, Consumable, DownloadOnly, Discontinued);
		}

		string GetValidValue(string oldValue, string key, Dictionary<string, object> json)
		{
			if (!string.IsNullOrEmpty (key) && json.ContainsKey (key)) 
			{
				return json [key].ToString ();
			}
			return oldValue;
		}
	}
}
