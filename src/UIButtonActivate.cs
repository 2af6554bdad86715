using UnityEngine;

/// <summary>
/// Very simple script that lets you activate or deactivate the specified game object
/// when the button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	// Note: Change to OnPress if you want the toggle to happen on press instead of release
	void OnClick ()
	{
		// This sets the target to state on every click rather than toggling it. A missing target
		// is ignored.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
