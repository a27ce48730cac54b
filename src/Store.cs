/*
 * Connects StoreManager to the game's advert-removal feature. Start passes the inspector-set key
 * and catalogue address to StoreManager, opens the store and subscribes the handlers below.
 * Purchase and restore requests go straight to StoreManager, and results come back only through
 * those callbacks. The callbacks log, set the profile's adverts-disabled flag, report purchases to
 * analytics and relay outcomes through the three public events.
 */
using System.Collections.Generic;
using MelriLor.Core;
using MelriLor.Store;
using MelriLor.Store.IAP;
using MelriLor.Analytics;
using UnityEngine;
using System;

public class Store : Singleton<Store> 
{
	public event Action DisableAdsPurchasedEvent;
	public event Action DisableAdsPurchaseFailedEvent;
	public event Action RestorePurchasesFinishedEvent;

	public string AndroidPublicKey;

	public string ProductCatalogueURL = "http://catalogue-dev.example/staticProductList.json";

	void Start()
	{
		// Settings are copied before OpenStore so the store has them when it opens.
		StoreManager.ProductCatalogueURL = ProductCatalogueURL;
		StoreManager.AndroidPublicKey = AndroidPublicKey;

		StoreManager.OpenStore();
		StoreManager.StoreUpdated += OnStoreUpdated;
		StoreManager.PurchaseSucceeded += OnProductPurchased;
		StoreManager.PurchaseFailed += OnProductPurchaseFailed;
		StoreManager.RestorePurchasesFailed += OnRestorePurchasesFailed;
		StoreManager.RestorePurchasesFinished += OnRestorePurchasesFinished;
	}

	public void RestorePurchases()
	{
		StoreManager.RestorePurchases();
	}

	public void PurchaseDisableAds()
	{
		StoreManager.PurchaseProduct("com.melrilor.fl.disableads");
	}

	public bool HasPurchasedDisableAds()
	{
		// A product StoreManager does not return counts as not purchased, so the result stays
		// false until it is known.
		StoreProduct product = StoreManager.GetProduct("com.melrilor.fl.disableads");
		if (product != null)
		{
			return product.Purchased;
		}

		return false;
	}

	void OnStoreUpdated()
	{
		Log.Debug("Store: Store Updated.\n");
	}

	void OnProductPurchased(StoreProduct product, string receipt, Dictionary<StoreAnalyticsKey, string> literalData)
	{
		if (product != null)
		{
			Log.Debug("Store: Product purchased: " + product.ProductId);

			// Every non-null purchased product disables adverts here; the product id is not
			// checked.
			DisableAds();

			Analytics.ProductPurchasedEvent(product.ProductId, product.Category, product.PriceValue, product.LocalisedPrice, product.CurrencyCode, false, receipt, literalData);
		}
	}

	// A purchase or a restore of the disable-adverts product.
	void DisableAds()
	{
		// The profile flag is set before listeners run, so their handlers see adverts already
		// disabled.
		Singleton<ProfileManager>.Instance.SetAdvertsDisabled(true);

		if (DisableAdsPurchasedEvent != null)
		{
			DisableAdsPurchasedEvent();
		}
	}

	void OnProductPurchaseFailed(string error)
	{
		Log.Debug("Store: Product purchase failed: " + error);

		if (DisableAdsPurchaseFailedEvent != null)
		{
			DisableAdsPurchaseFailedEvent();
		}
	}

	void OnRestorePurchasesFailed(string error)
	{
		Log.Debug("Store: Restoring purchases failed: " + error);
		// A failed restore still raises the finished event, so listeners hear that restoring ended
		// either way.
		if (RestorePurchasesFinishedEvent != null)
		{
			RestorePurchasesFinishedEvent();
		}
	}

	void OnRestorePurchasesFinished()
	{
		Log.Debug("Store: Restoring finished.\n");

		// Adverts are disabled only when the restored product reports Purchased.
		if (HasPurchasedDisableAds())
		{
			DisableAds();
		}

		if (RestorePurchasesFinishedEvent != null)
		{
			RestorePurchasesFinishedEvent();
		}
	}
}
