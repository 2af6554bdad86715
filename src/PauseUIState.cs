/*
 * Pause screen. On enable it logs the pause, asks an optional object for promotional content and
 * shows the background panel. Resume goes through the countdown screen, and Exit asks for
 * confirmation before returning to the menu.
 */
using UnityEngine;

public class PauseUIState : UIState
{
    public GameObject playHavenCRPauseOpen;

	private void OnEnable()
	{
	    AnalyticsManager.instance.LogEvent("Pause Pressed");

	    if(playHavenCRPauseOpen != null)
	    {
	        playHavenCRPauseOpen.SendMessage("RequestPlayHavenContent");
	    }

		UIManager.instance.backgroundPanel.gameObject.SetActiveRecursively(true);
	}
	
	public void OptionsButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.inGameOptionsUIState;
	}
	
	public void ExitButtonPressed(GameObject btn)
	{
		UIManager.instance.confirmUI.Show(Localization.instance.Get("ConfirmBackToMenu"), ConfirmExit,AbortExit);
	}
	
	public void ResumeButtonPressed(GameObject btn)
	{
	    UIManager.instance.currentState = UIManager.instance.resumeGameCountdownUIState;
	}

	/// <summary>
	/// Stats are refreshed and saved before GameDirector.Reset, and the time scale is set back to
	/// normal before returning to the main menu.
	/// </summary>
	void ConfirmExit()
	{
		GameData.instance.RefreshStats();
		GameData.instance.Save();
		Time.timeScale = 1.0f;
		GameDirector.instance.Reset();
		UIManager.instance.currentState = UIManager.instance.mainMenuUIState;
	}

    void AbortExit()
    {
        
    }
}
