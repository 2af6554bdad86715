using UnityEngine;

/// <summary>
/// Pairs a store product's platform data with its StoreItemInfo, found by local id when
/// constructed.
/// </summary>
public class StoreItem: System.IComparable, ShopItem {
	/// <summary>
	/// Always 0; the real price text is in storePrice.
	/// </summary>
	public float price {
		get {
			return 0f;
		}
	}

	/// <summary>
	/// The name of the item.
	/// </summary>
	public string itemName {
		// Returns a localization key, not display text.
		get {
			return _storeItemInfo.nameID;
		}
	}

	/// <summary>
	/// The description of the item.
	/// </summary>
	public string description {
		get {
			return _storeItemInfo.descriptionID;
		}
	}

	/// <summary>
	/// The path with which you can fetch the icon image.
	/// </summary>
	public string iconName {
		get {
			return _storeItemInfo.iconNameID;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance can be buy again.
	/// </summary>
	/// <value><c>true</c> if this instance can buy; otherwise, <c>false</c>.</value>
	public bool canBuy {
		get {
			// With maxOwnable 1 and owned 1 this returns false; with maxOwnable 0 the item can
			// never be bought.
			if (owned >= _storeItemInfo.maxOwnable)
				return false;

			return true;
		}
	}

	// Indiciates the current amount that the player currently owns
	private int _owned;
	/// <summary>
	/// No bounds check: values below 0 or above maxOwnable are kept as given.
	/// </summary>
	public int owned {
		get {
			return _owned;
		}
		set {
			_owned = value;
		}
	}

	/// <summary>
	/// The maximum ownable amount of this item.
	/// </summary>
	public int maxOwnable {
		get {
			return _storeItemInfo.maxOwnable;
		}
	}

	private string _storeLocalId;
	public string storeLocalId {
		get {
			return _storeLocalId;
		}
	}

	private string _storePlatformId;
	public string storePlatformId {
		get {
			return _storePlatformId;
		}
	}

	private string _storePrice;
	public string storePrice {
		get {
			return _storePrice;
		}
	}

	private string _storeCurrency;
	public string storeCurrency {
		get {
			return _storeCurrency;
		}
	}

	private StoreItemInfo _storeItemInfo;
	public StoreItemInfo storeItemInfo {
		get {
			return _storeItemInfo;
		}
	}

	public StoreItem(string storeLocalId, string storePlatformId, string storePrice, string storeCurrency) {
		_storeLocalId = storeLocalId;
		_storePlatformId = storePlatformId;
		_storePrice = storePrice;
		_storeCurrency = storeCurrency;

		// StoreManager.instance must exist when an item is built; the lookup result is used as-is
		// by every info-backed getter.
		_storeItemInfo = StoreManager.instance.GetStoreItemInfoFromLocalID(storeLocalId);
	}

	/// <summary>
	/// Orders the items ascending by their local id.
	/// </summary>
	/// <returns>The result of the comparison.</returns>
	/// <param name="obj">The object to compare to.</param>
	public int CompareTo(object obj) {
		// Null sorts before every item; comparing with a non-StoreItem throws.
		if (obj == null) { return 1; }
		
		StoreItem stor = obj as StoreItem;
		if (stor != null) {
			// Ordinal details follow string.CompareTo, which is culture-sensitive.
			return _storeLocalId.CompareTo(stor._storeLocalId);
		} else {
			throw new System.ArgumentException("Object is not a StoreItem");
		}
	}
}
