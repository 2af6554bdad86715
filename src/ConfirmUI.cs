using UnityEngine;

// A MessageUI with a cancel button as well.
public class ConfirmUI : MessageUI
{
	private System.Action _abortAction;

	public void Show(string labelText, System.Action okAction, System.Action abortAction)
	{
		_abortAction = abortAction;
		Show(labelText, okAction);
	}

	public void CancelButtonPressed(GameObject btn)
	{
		gameObject.SetActiveRecursively(false);
		if(_abortAction != null) _abortAction();
	}
}
