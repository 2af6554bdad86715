/*
 * Upgrade shop. On enable it logs the visit and fills the grid with one slot per GameData upgrade,
 * named by index; on disable it saves and destroys them. Buying parses the index from the slot
 * name and reacts to the result, Next Page opens the cash screen with this screen as its return
 * target, and Back goes to pre-game.
 */
using UnityEngine;

public class ShopUIState : UIState
{
	public UIPanel panel;
	public UIGrid grid;
	public GameObject uiSingleSlotPrefab;
	public GameObject playHavenCRNotEnoughMedals;

	private void OnEnable()
	{
		AnalyticsManager.instance.LogEvent("Shop Screen Checked");
		
		Fill();
	}
	
	private void OnDisable()
	{
		// Unlike PreGameUIState, this saves without first checking that a GameData instance
		// exists.
		GameData.instance.Save();
		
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
		UIManager.instance.currentState = UIManager.instance.preGameUIState;
	}
	
	public void NextPageButtonPressed(GameObject btn)
	{
		// Sets the return target before switching, so the cash screen's Back leads here.
		UIManager.instance.cashUIState.uiToGoWhenBackIsPressed = this;
		UIManager.instance.currentState = UIManager.instance.cashUIState;
	}
	
	public void BuyButtonPressed(GameObject btn)
	{
		// The slot name is the upgrade index padded to five digits, as assigned in Fill.
		int index = int.Parse(btn.transform.parent.name);
		switch(GameData.instance.BuyUpgrade(index))
		{
			case GameData.ShopBuyResults.Ok:

				// The slot is updated by message with the new upgrade value.
				btn.transform.parent.SendMessage("SetUpgradeValue",GameData.instance.upgrades[index]);
				break;
			case GameData.ShopBuyResults.NoMoney:

				UIManager.instance.confirmUI.Show(Localization.instance.Get("NotEnoughMoney"),ConfirmGoToMarket,AbortGoToMarket);

				if(playHavenCRNotEnoughMedals  != null)
				{
					playHavenCRNotEnoughMedals.SendMessage("RequestPlayHavenContent");
				}
				break;
			case GameData.ShopBuyResults.MaxReached:
				UIManager.instance.messageUI.Show(Localization.instance.Get("MaxUpgradeItem"), null);
				break;
		}
	}
	
	void ConfirmGoToMarket()
	{
		UIManager.instance.fruitWidget.OpenShopMarket();
	}
	
	void AbortGoToMarket()
	{
	}
	
	void Fill()
	{
		GameData data = GameData.instance;
		
		UIUpgradeItem slot = null;
		
		for(int i = 0, l = data.upgrades.Length; i < l; i++)
		{
			slot = (Instantiate(uiSingleSlotPrefab) as GameObject).GetComponent<UIUpgradeItem>();
			slot.name = i.ToString("D5");
			slot.transform.parent = grid.transform;
			slot.transform.localScale = uiSingleSlotPrefab.transform.localScale;
			// Slots sit at z 30, unlike the pre-game slots at z 1.
			slot.transform.localPosition = new Vector3(0, 0, 30);
			slot.RegisterBuyFunction(gameObject, "BuyButtonPressed");
			slot.FillShopItemFields(data.upgrades[i]);
		}
		
		grid.Reposition();
	}

}
