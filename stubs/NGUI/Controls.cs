// Stands in for the NGUI UI kit's camera, popup list, slider and checkbox; a small replacement, not the real thing.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// True while a text input holds the keyboard.
	public static bool inputHasFocus = false;

	public static Camera mainCamera
	{
		get
		{
			UICamera uc = (UICamera)FindObjectOfType(typeof(UICamera));
			return uc != null ? uc.camera : null;
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName;

	string mSelection;

	// A new selection is sent to eventReceiver's functionName.
	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;

	float mValue = 1f;

	// From 0 to 1; a change is sent to eventReceiver's functionName.
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;

	bool mChecked = false;

	// A change is sent to eventReceiver's functionName.
	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	// A click flips it.
	void OnClick ()
	{
		if (enabled) isChecked = !isChecked;
	}
}
