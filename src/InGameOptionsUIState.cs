using UnityEngine;

// The options reached from the pause screen.
public class InGameOptionsUIState : OptionsUIState
{
	public override void BackButtonPressed(GameObject btn)
	{
		GameData.instance.SaveOptions();

		UIManager.instance.currentState = UIManager.instance.pauseUIState;
	}
}
