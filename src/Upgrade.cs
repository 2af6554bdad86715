using UnityEngine;

/// <summary>
/// Base for level-based shop upgrades. owned and currentLevel are the same value, and canBuy turns
/// false at maxLevel.
/// </summary>
public abstract class Upgrade : MonoBehaviour, ShopItem {

	// PROPERTIES VISIBLE IN THE INSPECTOR: -----
	
	public string nameID;
	public string descriptionID;
	public string iconNameID;
	public float[] prices;	// array of prices for each level, starting in level 0;
	
	// PROPERTIES
	int _currentLevel = 0;
	public int maxLevel;
	
	// PROPERTIES RELATED TO THE SHOP ITEM INTERFACE -----
	public float price {get { return prices[currentLevel]; } }
	public string itemName {get {return nameID;}}
	public string description {get {return descriptionID;}}
	public string iconName {get {return iconNameID;}}
	public bool canBuy {get { if (currentLevel >= maxLevel) { return false; } return true; } }
	public int currentLevel {get {return _currentLevel;} set {_currentLevel = value;} }
	public int owned {get {return _currentLevel;} set {_currentLevel = value;} }
	public int maxOwnable {get {return maxLevel;} }
	public string storeLocalId {get {return "";}}
	public string storePlatformId {get {return "";}}
	public string storePrice {get {return "";}}
	public string storeCurrency {get {return "";}}
}
