/*
 * Runs the purchase screen for removing adverts. OnScreenEntry caches the normal and thanks panels
 * and fills in the store's localised price. OnDisableAdverts hides both panels, shows a large
 * activity indicator and starts the purchase. The store then calls back either the success
 * handler, which shows the thanks panel, or the failure handler, which goes back.
 */
using Data;
using UnityEngine;
using UnityEngine.UI;

public class DisableAdvertsPopup : UISceneBase
{
	GameObject node_normal;
	GameObject node_thanks;

	public void OnScreenEntry()
	{
		node_normal = transform.Find("PanelNormal").gameObject;
		node_thanks = transform.Find("PanelThanks").gameObject;

		node_normal.SetActive(true);
		node_thanks.SetActive(false);


		Text price = node_normal.transform.Find("price_text").gameObject.GetComponent<Text>();

		string priceStr = MelriLor.Store.StoreManager.GetProduct("com.melrilor.fl.disableads").LocalisedPrice;
		// An empty localised price on a Windows player or editor is replaced with a fixed
		// placeholder price.
		if(priceStr != string.Empty)
		{
			price.text = priceStr;
		}
		else if (priceStr == string.Empty && Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			priceStr = "$3.00";
		}

		price.text = priceStr;
	}

	public void OnDisableAdverts()
	{
		node_normal.SetActive(false);
		node_thanks.SetActive(false);

		// These handlers are attached only for this purchase, and each result handler detaches
		// both, so another attempt does not run them twice.
		Store.Instance.DisableAdsPurchasedEvent += OnDisableAdsPurchased;
		Store.Instance.DisableAdsPurchaseFailedEvent += OnDisableAdsPurchaseFailed;
		Store.Instance.PurchaseDisableAds();

        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
	}

	void OnDisableAdsPurchased()
	{
		Store.Instance.DisableAdsPurchasedEvent -= OnDisableAdsPurchased;
		Store.Instance.DisableAdsPurchaseFailedEvent -= OnDisableAdsPurchaseFailed;

		Handheld.StopActivityIndicator();

		node_thanks.SetActive(true);

	}

	void OnDisableAdsPurchaseFailed()
	{
		Store.Instance.DisableAdsPurchasedEvent -= OnDisableAdsPurchased;
		Store.Instance.DisableAdsPurchaseFailedEvent -= OnDisableAdsPurchaseFailed;

		Handheld.StopActivityIndicator();

		ui_controller.SetMainFlowTrigger("common_back");
	}
}
