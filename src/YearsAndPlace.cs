using UnityEngine;

/// <summary>
/// The years-and-place caption of the stadium environment.
/// </summary>
public class YearsAndPlace : MonoBehaviour
{
	public void OnEnterStadium()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
