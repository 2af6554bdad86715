using UnityEngine;

public class ConfirmUI : UIState
{
	private System.Action _okAction;
	private System.Action _abortAction;

	public UILabel label;

	public void Show(string labelText, System.Action okAction, System.Action abortAction)
	{
		_okAction = okAction;
		_abortAction = abortAction;
		label.text = labelText;
		gameObject.SetActiveRecursively(true);
	}

	// Hides before running the action, so the action can show the dialog again.
	public void OkButtonPressed(GameObject btn)
	{
		gameObject.SetActiveRecursively(false);
		if(_okAction != null) _okAction();
	}

	public void CancelButtonPressed(GameObject btn)
	{
		gameObject.SetActiveRecursively(false);
		if(_abortAction != null) _abortAction();
	}
}
