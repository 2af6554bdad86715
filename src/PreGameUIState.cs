/*
 * Pre-game screen. It shows the fruit widget and fills the grid with one slot per GameData bonus.
 * Each slot is named by its index so that purchases can find that index again. On disable it saves
 * GameData and destroys the slots, and Play starts the run.
 */
using UnityEngine;

public class PreGameUIState : UIState
{
	public UIGrid grid;
	public GameObject uiSingleSlotPrefab;

	public GameObject playHavenCRNotEnoughMedals;

	private void OnEnable()
	{
		UIManager.instance.fruitWidget.Show();
		Fill();
	}

	private void OnDisable()
	{
		// Saves only when a GameData instance exists.
		if(GameData.ThereIsAnActiveInstance())
		{
			GameData.instance.Save();
		}
		
		if(grid != null)
		{
			// Always destroys child 0; DestroyImmediate removes it at once, so the next child
			// moves to index 0.
			for(int i = grid.transform.GetChildCount(); i > 0; i--)
			{
				DestroyImmediate(grid.transform.GetChild(0).gameObject);
			}
		}
	}

	public void ShopButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.shopUIState;
	}
	
	public void PlayButtonPressed(GameObject btn)
	{
        if(PlayGameServices.isSignedIn())
        {
            // The Beginner achievement is unlocked on every Play press while signed in.
            PlayGameServices.unlockAchievement(PluginsIDManager.instance.googlePlayAchievementBeginner, true);
        } 
		UIManager.instance.fruitWidget.Hide();
		UIManager.instance.currentState = UIManager.instance.inGameUIState;
		GameDirector.instance.StartRunning();
	}

	public void BuyButtonPressed(GameObject btn)
	{
		Debug.Log("BuyButtonPressed" + btn.transform.parent.name);
		// The slot's name is its bonus index padded to five digits, so the slot named 00003 parses
		// back to 3.
		int index = int.Parse(btn.transform.parent.name);
		switch(GameData.instance.BuyBonus(index))
		{
			case GameData.ShopBuyResults.Ok:
				btn.transform.parent.GetComponent<UIShopItem>().FillShopItemFields(GameData.instance.bonuses[index]);
				break;
			case GameData.ShopBuyResults.NoMoney:
				// Lack of money opens a confirm dialog that can open the market, and it also asks
				// the optional object for promotional content.
				UIManager.instance.confirmUI.Show(Localization.instance.Get("NotEnoughMoney"),ConfirmGoToMarket,AbortGoToMarket);

				if(playHavenCRNotEnoughMedals  != null)
				{
					playHavenCRNotEnoughMedals.SendMessage("RequestPlayHavenContent");
				}
				break;
			case GameData.ShopBuyResults.MaxReached:
				UIManager.instance.messageUI.Show(Localization.instance.Get("MaxBonusReached"), null);
				break;
		}
	}
	
	public void BackButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.mainMenuUIState;
		UIManager.instance.fruitWidget.Hide();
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

		UIShopItem slot = null;
		for(int i = 0, l = data.bonuses.Length; i < l; i++)
		{
			slot = (Instantiate(uiSingleSlotPrefab) as GameObject).GetComponent<UIShopItem>();
			// The name doubles as the index that BuyButtonPressed parses.
			slot.name = i.ToString("D5");
			slot.transform.parent = grid.transform;
			slot.transform.localScale = uiSingleSlotPrefab.transform.localScale;
			slot.transform.localPosition = new Vector3(0, 0, 1);
			slot.RegisterBuyFunction(gameObject, "BuyButtonPressed");
			slot.FillShopItemFields(data.bonuses[i]);
		}
		
		grid.Reposition();
	}

}
