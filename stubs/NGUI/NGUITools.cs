// Stands in for the NGUI UI kit's helper functions; a small replacement, not the real thing.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		if (go != null) go.SetActiveRecursively(state);
	}
}
