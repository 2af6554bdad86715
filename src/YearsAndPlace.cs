using UnityEngine;
using System.Collections;

// The years-and-place caption of the stadium environment, shown for showTime seconds on entering it.
public class YearsAndPlace : MonoBehaviour
{
	public float showTime = 3.0f;

	public void OnEnterStadium()
	{
		gameObject.SetActiveRecursively(true);
		StopCoroutine("HideLater");
		StartCoroutine("HideLater");
	}

	private IEnumerator HideLater()
	{
		yield return new WaitForSeconds(showTime);
		Hide();
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
