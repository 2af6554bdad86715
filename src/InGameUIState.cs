using UnityEngine;
using System.Collections;

public class InGameUIState : UIState
{
	public GameObject fadeObject;
	public GameObject noiseEffect;
	public YearsAndPlace yearsAndPlace;
	public float fadeTime = 0.5f;

	private void OnEnable()
	{
		// Coming back from pause, revive or the resume countdown restarts the run's clock here.
		Time.timeScale = GameDirector.instance.inGameTimeScale;
	}

	public void PauseButtonPressed(GameObject btn)
	{
		Time.timeScale = 0.0f;
		UIManager.instance.currentState = UIManager.instance.pauseUIState;
	}

	// Shows the fade for fadeTime seconds of game time; a new fade restarts the wait.
	public void DoFade()
	{
		fadeObject.SetActiveRecursively(true);
		StopCoroutine("HideFade");
		StartCoroutine("HideFade");
	}

	private IEnumerator HideFade()
	{
		yield return new WaitForSeconds(fadeTime);
		fadeObject.SetActiveRecursively(false);
	}

	public void EnableNoiseEffect()
	{
		noiseEffect.SetActiveRecursively(true);
	}

	public void DisableNoiseEffect()
	{
		noiseEffect.SetActiveRecursively(false);
	}
}
