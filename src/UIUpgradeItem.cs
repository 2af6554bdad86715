/*
 * Adds an upgrade bar to a shop entry: slots below currentLevel show enabled, slots up to maxLevel
 * show disabled, later slots hide both, and the description uses the key with a _level suffix.
 */
using UnityEngine;

public class UIUpgradeItem : UIShopItem {

  public UIGrid upgradeBarSlotGrid;
  public GameObject[] upgradeBarSlot_enabled;
  public GameObject[] upgradeBarSlot_disabled;

  public void FillShopItemFields(Upgrade upgrade) {
    base.FillShopItemFields(upgrade);

    SetUpgradeValue(upgrade);
  }

  public void SetUpgradeValue(Upgrade upgrade) {
    for (int i = 0; i < upgradeBarSlot_enabled.Length; i++) {
      // For example, maxLevel 4 and currentLevel 2 on six slots gives slots 0-1 enabled, 2-3
      // disabled and 4-5 hidden.
      if (i < upgrade.maxLevel) {
        if (i < upgrade.currentLevel) {
          upgradeBarSlot_enabled[i].SetActiveRecursively(true);
          upgradeBarSlot_disabled[i].SetActiveRecursively(false);
        }
        else {
          upgradeBarSlot_enabled[i].SetActiveRecursively(false);
          upgradeBarSlot_disabled[i].SetActiveRecursively(true);
        }
      }
      else {
        upgradeBarSlot_enabled[i].SetActiveRecursively(false);
        upgradeBarSlot_disabled[i].SetActiveRecursively(false);
      }
    }

    descriptionLabel.text = Localization.instance.Get(upgrade.description + "_" + upgrade.currentLevel);
    SetPriceValue(upgrade);
  }
}
