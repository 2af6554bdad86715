using UnityEngine;

/// <summary>
/// Serializable so product setup can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class StoreItemInfo {
	public string localID;
	public string appleStoreID;
	public string googleStoreID; // the product id on google play
	public string nameID;
	public string descriptionID;
	public string iconNameID;
	/// <summary>
	/// canBuy refuses purchases once owned reaches this value.
	/// </summary>
	public int maxOwnable;
	public int coinToAssignWhenPurchased;
}
