/*
 * Revive offer. On enable it pauses the game, prices the revive from the distance run and starts
 * an 8-second real-time countdown. When the countdown expires, it goes to post-game. Paying with
 * coins resumes play, and disabling the screen restores the in-game time scale.
 */
using UnityEngine;

public class ReviveUIState : UIState
{
    public UILabel priceLabel;
    public UILabel countdownLabel;

	private float _resumeTimer, _startupTimer;
    private int _priceForRevive;

    private bool _buying;

	public float resumeTime = 8;
	
	
	private void OnEnable()
	{
	    _buying = false;

		RestartTimer();
		countdownLabel.text = string.Empty;

		// The price depends on how far the character ran.
		_priceForRevive = GameData.instance.GetPriceForRevive(GameDirector.instance.mainCharacterController.distance);

		priceLabel.text = _priceForRevive.ToString();
		
		// The game is paused here, so the countdown below uses real time.
		Time.timeScale = 0.0f;
		
		UIManager.instance.backgroundPanel.gameObject.SetActiveRecursively(false);
	}
	
	private void OnDisable()
	{
		Time.timeScale = GameDirector.instance.inGameTimeScale;
	}

	private void RestartTimer()
	{
		_startupTimer = Time.realtimeSinceStartup;
	}
	
	private void Update()
	{
	    // While the not-enough-money dialog is open, the countdown is frozen. AbortBuy does not
	    // restart the timer, so time spent in the dialog still counts: after 10 s there, the
	    // revive expires at once.
	    if(!_buying)
	    {
			_resumeTimer = resumeTime - (Time.realtimeSinceStartup - _startupTimer);
			
			if(_resumeTimer < 0.0f)
			{
				NoButtonPressed(null);
			}
			else
			{
				countdownLabel.text = string.Empty + Mathf.CeilToInt(_resumeTimer);
			}
	    }
	}

	public void YesButtonPressed(GameObject btn)
	{
		if(GameData.instance.coins >= _priceForRevive)
		{
			// Coins are deducted and saved before returning to play.
			GameData.instance.coins -= _priceForRevive;
			GameDirector.instance.UseReviveWithCoins();
			GameData.instance.Save();
			UIManager.instance.currentState = UIManager.instance.inGameUIState;
			AnalyticsManager.instance.LogEvent("Revive buy");
		}
		else
		{
			_buying = true;
			UIManager.instance.confirmUI.Show(Localization.instance.Get("NotEnoughMoneyForRevive"),ConfirmBuy,AbortBuy);
		}
	}

	void ConfirmBuy()
	{
		UIManager.instance.fruitWidget.OpenShopMarket();
	}
	
	void AbortBuy()
	{
        _buying = false;
	}
	
	public void NoButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.postGameUIState;
	}
}
