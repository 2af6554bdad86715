/*
 * Lists the store's packs in a grid, one slot per StoreItem, each rebuilt on every enable and
 * destroyed on disable. Each slot's buy button calls back into BuyButtonPressed, which finds the
 * slot and asks StoreManager to buy its local id. The back button goes to whichever state the
 * opener stored in uiToGoWhenBackIsPressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CashUIState : UIState
{
	public UIGrid grid;
	public GameObject uiSingleSlotPrefab;

	[HideInInspector]
	public UIState uiToGoWhenBackIsPressed;

	private void OnEnable()
	{
		Fill();
	}

	private void OnDisable()
	{
		if(grid != null)
		{
			for(int i = grid.transform.GetChildCount(); i > 0; i--)
			{
				DestroyImmediate(grid.transform.GetChild(0).gameObject);
			}
		}
	}

	public void BackButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = uiToGoWhenBackIsPressed;
	}

	// The store's answer comes back through StoreManager's purchase callbacks, which GameData sets.
	public void BuyButtonPressed(GameObject btn)
	{
		// The button must be a direct child of the slot's object, or GetComponent finds no
		// UIStoreItem.
		UIStoreItem slot = btn.transform.parent.GetComponent<UIStoreItem>();
		StoreManager.instance.Purchase(slot.storeLocalId);
	}

	void Fill()
	{
		// The property builds a new sorted list on each read, so it is read once here.
		List<StoreItem> items = StoreManager.instance.storeItems;

		UIStoreItem slot = null;
		for(int i = 0, l = items.Count; i < l; i++)
		{
			slot = (Instantiate(uiSingleSlotPrefab) as GameObject).GetComponent<UIStoreItem>();
			slot.name = i.ToString("D5");
			slot.transform.parent = grid.transform;
			slot.transform.localScale = uiSingleSlotPrefab.transform.localScale;
			slot.transform.localPosition = new Vector3(0, 0, 1);
			slot.RegisterBuyFunction(gameObject, "BuyButtonPressed");
			slot.FillShopItemFields(items[i]);
		}

		grid.Reposition();
	}
}
