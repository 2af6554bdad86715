using UnityEngine;

/// <summary>
/// Sends out notification via OnPress / OnClick methods when a specific keyboard key is pressed.
/// Similar to UIButtonMessage, but for keyboard input rather than UI input.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update ()
	{
		// Keys are ignored while a UI input has focus.
		if (!UICamera.inputHasFocus)
		{
			if (keyCode == KeyCode.None) return;

			if (Input.GetKeyDown(keyCode))
			{
				SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}

			if (Input.GetKeyUp(keyCode))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				// Release sends OnPress(false) then OnClick, like a mouse click. Receivers are
				// optional.
				SendMessage("OnClick",  SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
