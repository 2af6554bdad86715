using UnityEngine;

public class CoinWidget : MonoBehaviour
{
	public UILabel coinsLabel;

	private void Update()
	{
		// Refreshed every frame, so purchases and rewards show while the widget is visible.
		coinsLabel.text = GameData.instance.coins.ToString();
	}

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	// The market's back button returns to the screen that was current when this was called.
	public void OpenShopMarket()
	{
		UIManager.instance.cashUIState.uiToGoWhenBackIsPressed = UIManager.instance.currentState;
		UIManager.instance.currentState = UIManager.instance.cashUIState;
	}
}
