/*
 * Store entry that shows storePrice whatever is owned and puts the coins a purchase grants in
 * place of %amount% in the description.
 */
using UnityEngine;

public class UIStoreItem : UIShopItem {

  public string storeLocalId;

  public override void SetPriceValue(ShopItem item) {
    priceLabel.text = item.storePrice.ToString();
  }

  public override void FillShopItemFields(ShopItem item) {
    StoreItem storeItem = item as StoreItem;
    storeLocalId = storeItem.storeLocalId;
    
    base.FillShopItemFields(item);
    descriptionLabel.text = descriptionLabel.text.Replace("%amount%", storeItem.storeItemInfo.coinToAssignWhenPurchased.ToString());
  }
}
