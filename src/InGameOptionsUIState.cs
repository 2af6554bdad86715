using UnityEngine;

/// <summary>
/// The options reached from the pause screen.
/// </summary>
public class InGameOptionsUIState : OptionsUIState
{
	public override void BackButtonPressed(GameObject btn)
	{
		GameData.instance.SaveOptions();

		UIManager.instance.currentState = UIManager.instance.pauseUIState;
	}
}
