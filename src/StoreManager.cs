using UnityEngine;
using System;
using System.Collections.Generic;

// Scene singleton between the game and the app store. Items are matched to the store's products
// by googleStoreID; callers know them by localID.
public class StoreManager : MonoBehaviour
{
	public enum PurchaseFailed
	{
		StoreError
	}

	// Shown through Localization, so the names are localization keys.
	public enum RestorePurchasesFailed
	{
		RestorePurchasesError
	}

	public StoreItemInfo[] storeItemInfos;

	public Action<string, int> purchasedSuccessCallback;
	public Action<PurchaseFailed, string> purchasedFailedCallback;
	public Action restorePurchaseSuccessCallback;
	// Never called: the billing service has no restore failure.
	public Action<RestorePurchasesFailed, string> restoreItemsFailedCallback;

	private static StoreManager _instance = null;
	public static StoreManager instance
	{
		get
		{
			if(_instance == null) _instance = FindObjectOfType(typeof(StoreManager)) as StoreManager;
			if(_instance == null) Debug.LogError("Could not locate an StoreManager object");
			return _instance;
		}
	}

	public static bool ThereIsAnActiveInstance()
	{
		return _instance != null && _instance.gameObject != null;
	}

	void Awake()
	{
		_instance = this;
	}

	// Built again on each read from the store's products, sorted by local id. Products without a
	// matching StoreItemInfo are left out.
	public List<StoreItem> storeItems
	{
		get
		{
			List<StoreItem> items = new List<StoreItem>();
			StoreItemInfo info;
			foreach(BillingProduct product in BillingService.products)
			{
				info = Array.Find(storeItemInfos, i => i.googleStoreID == product.productId);
				if(info != null)
					items.Add(new StoreItem(info.localID, product.productId, product.price, product.currency));
			}
			items.Sort();
			return items;
		}
	}

	public StoreItemInfo GetStoreItemInfoFromLocalID(string localId)
	{
		return Array.Find(storeItemInfos, i => i.localID == localId);
	}

	public void Purchase(string localId)
	{
		BillingService.Purchase(GetStoreItemInfoFromLocalID(localId).googleStoreID, (string productId) => {
			if(purchasedSuccessCallback != null)
				purchasedSuccessCallback(localId, 1);
		}, (string productId, string message) => {
			if(purchasedFailedCallback != null)
				purchasedFailedCallback(PurchaseFailed.StoreError, message);
		});
	}

	// Packs are consumable: once consumed the same pack can be bought again.
	public void ConsumePurchase(string localId)
	{
		BillingService.Consume(GetStoreItemInfoFromLocalID(localId).googleStoreID);
	}

	public void RestorePurchases()
	{
		BillingService.RestorePurchases((List<string> productIds) => {
			if(restorePurchaseSuccessCallback != null)
				restorePurchaseSuccessCallback();
		});
	}
}
