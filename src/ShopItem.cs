/// <summary>
/// Contract for a shop entry: price and text, ownership count and limit, and local and platform
/// store identifiers.
/// </summary>
public interface ShopItem{
	
	float price{get;}
	string itemName{get;}
	string description{get;}
	string iconName{get;}
	bool canBuy{get;}
	int owned {get; set;}
	int maxOwnable {get;}
	string storeLocalId {get;}

	// Store items from 3rd parties
	string storePlatformId {get;}	
	string storePrice {get;}
	string storeCurrency {get;}	
}
