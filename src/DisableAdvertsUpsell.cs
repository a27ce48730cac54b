/*
 * Shows the advert-removal upsell in either the English panel or the international panel,
 * depending on the system language. The price is put into the translated blurb through
 * string.Format. UpsellManager is told through SetDisableAdvertsLater on every entry.
 */
using Data;
using UnityEngine;
using UnityEngine.UI;

public class DisableAdvertsUpsell : UISceneBase
{
	public void OnScreenEntry()
	{
		GameObject englishObj = transform.Find("Panel/English").gameObject;
		GameObject internationalObj = transform.Find("Panel/International").gameObject;

		Text price = null;

		if (Application.systemLanguage == SystemLanguage.English)
		{
			englishObj.SetActive(true);
			internationalObj.SetActive(false);

			price = englishObj.transform.Find("price_text").gameObject.GetComponent<Text>();
		}
		else
		{
			englishObj.SetActive(false);
			internationalObj.SetActive(true);

			price = internationalObj.transform.Find("price_text").gameObject.GetComponent<Text>();
		}

		if (price)
		{
			string priceStr = MelriLor.Store.StoreManager.GetProduct("com.melrilor.fl.disableads").LocalisedPrice;
			if(priceStr != string.Empty)
			{
				price.text = priceStr;
			}
			else if (priceStr == string.Empty && Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				priceStr = "$3.00";
			}
			StringTableData string_table = Database.Instance.GetData<StringTableData>();
			// This replaces any text set above, so the panel shows the blurb with the price
			// inserted.
			price.text = string.Format(string_table.Translate("ID_DISABLE_ADVERTS_UPSELL_BLURB"), priceStr);
		}

		UpsellManager.Instance.SetDisableAdvertsLater();
	}

	public void OnDisableAds()
	{
		// Only changes the background; the purchase itself is not started here.
		UIController.Instance.TransitionBackgroundToBeige();
	}
}
