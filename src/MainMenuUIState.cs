/*
 * Main menu screen. On enable it fades in the menu music over 4 seconds, shows the top and bottom
 * UI, and hides the shared background panel; on disable it reverses all three. Its buttons switch
 * UIManager.currentState to the options, social or pre-game screen, and the play button also logs
 * an analytics event.
 */
using UnityEngine;

public class MainMenuUIState : UIState
{
	public UILabel versionLabel;
	public GameObject bottomUI;
	public GameObject topUI;

	private void Start()
	{
		// Shows the version number.
		versionLabel.text = "v, " + VersionNumber.instance.versionNumberString;
	}

	private void OnEnable()
	{
		Jukebox.PlayWithFade(GameDirector.instance.menuMusic.name, 4.0f);
		topUI.SetActiveRecursively(true);
		bottomUI.SetActiveRecursively(true);
		UIManager.instance.backgroundPanel.gameObject.SetActiveRecursively(false);
	}

	private void OnDisable()
	{
		topUI.SetActiveRecursively(false);
		bottomUI.SetActiveRecursively(false);
		UIManager.instance.backgroundPanel.gameObject.SetActiveRecursively(true);
	}

	public void OptionsButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.optionsUIState;
	}

	public void SocialButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.socialUIState;
	}
	
	public void PlayButtonPressed(GameObject btn)
	{
	    AnalyticsManager.instance.LogEvent("Play Button Pressed ");
		UIManager.instance.currentState = UIManager.instance.preGameUIState;
	}
}
