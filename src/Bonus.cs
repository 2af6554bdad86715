/*
 * Base for shop bonuses. Inspector fields back the ShopItem properties, and the owned count set
 * from outside is compared with maxPermitted to give canBuy. All four store properties return
 * empty strings.
 */
using UnityEngine;

public abstract class Bonus : MonoBehaviour, ShopItem {

	//PROPERTIES VISIBLE IN THE INSPECTOR:
	
	public string nameID; // unique identity of each bonus
	public string descriptionID;
	public string iconNameID;
	public float priceID;
	public int maxPermitted;
	
	int _owned = 0;
	

	#region Mono Methods

	#endregion

	// PROPERTIES RELATED TO THE SHOP ITEM INTERFACE	
	public virtual float price { get { return priceID; } }
	public string itemName { get { return nameID; } }
	public string description { get { return descriptionID; } }
	public string iconName { get { return iconNameID; } }
	/// <summary>
	/// Turns false once owned reaches maxPermitted, so a maxPermitted of 0 or less never allows
	/// buying.
	/// </summary>
	public bool canBuy {get { if (owned >= maxPermitted) { return false; } return true; } }
	public int owned {get {return _owned;} set {_owned = value;} }
	public int maxOwnable {get {return maxPermitted;} }
	public string storeLocalId {get {return "";}}
	public string storePlatformId {get {return "";}}
	public string storePrice {get {return "";}}
	public string storeCurrency {get {return "";}}
}
