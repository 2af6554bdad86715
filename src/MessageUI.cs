/*
 * Simple message box. Show sets the text, stores an optional callback and activates the object.
 * The OK button hides it first and then runs the callback, if one was given.
 */
using UnityEngine;

public class MessageUI : UIState
{
	private System.Action _okAction;
	
	public UILabel label;

	public string Text
	{
		get
		{
			return label.text;
		}
		set
		{
			label.text = value;
		}
	}

	public void Show(string labelText, System.Action okAction = null)
	{
		_okAction = okAction;
		label.text = labelText;
		gameObject.SetActiveRecursively(true);
	}
	
	public void OkButtonPressed(GameObject btn)
	{
		gameObject.SetActiveRecursively(false);
		if(_okAction != null) _okAction();
	}
}
