/*
 * Fills a shop entry from a ShopItem with its icon, localized texts, price and owned count, and
 * points its buy button at a target object and method name.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour {

  public UISprite icon;
  public UILabel nameLabel;
  public UILabel descriptionLabel;
  public UILabel priceLabel;
  public UIButtonMessage buyButtonMessage;
  public UILabel ownedLabel;
  public UISprite quantityBkg;

  public void RegisterBuyFunction(GameObject target, string functionToCall) {
    buyButtonMessage.target = target;
    buyButtonMessage.functionName = functionToCall;
  }

  public virtual void FillShopItemFields(ShopItem item) {
    icon.spriteName = item.iconName;
    nameLabel.text = Localization.instance.Get(item.itemName);
    descriptionLabel.text = Localization.instance.Get(item.description);
    SetPriceValue(item);

    // The owned label and its background are optional and show only when at least one item is
    // owned.
    if (item.owned > 0) {
      if (ownedLabel != null) {
        ownedLabel.enabled = true;
        ownedLabel.text = item.owned.ToString();
      }

      if (quantityBkg != null)
        quantityBkg.enabled = true;
    }
    else {
      if (ownedLabel != null)
        ownedLabel.enabled = false;

      if (quantityBkg != null)
        quantityBkg.enabled = false;
    }
  }

  public virtual void SetPriceValue(ShopItem item) {
    // At or above maxOwnable, the localized MaxPrice text replaces the price; subclasses can
    // override this choice.
    if (item.owned >= item.maxOwnable) {
      priceLabel.text = Localization.instance.Get("MaxPrice");
    }
    else {
      priceLabel.text = item.price.ToString();
    }
  }
}
