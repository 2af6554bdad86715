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

// Base of the controls below: each new value is sent to eventReceiver's functionName.
public class UIValueSender : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;

	protected void Change<T> (ref T field, T value)
	{
		if (EqualityComparer<T>.Default.Equals(field, value)) return;
		field = value;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIPopupList : UIValueSender
{
	public List<string> items = new List<string>();

	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set { Change(ref mSelection, value); }
	}
}

public class UISlider : UIValueSender
{
	float mValue = 1f;

	// From 0 to 1.
	public float sliderValue
	{
		get { return mValue; }
		set { Change(ref mValue, Mathf.Clamp01(value)); }
	}
}

public class UICheckbox : UIValueSender
{
	bool mChecked = false;

	public bool isChecked
	{
		get { return mChecked; }
		set { Change(ref mChecked, value); }
	}

	// A click flips it.
	void OnClick ()
	{
		if (enabled) isChecked = !isChecked;
	}
}
