/*
 * Counts down before resuming a paused run. It measures unscaled real time from enable, shows the
 * whole seconds left, then shows a closing word, and switches to the in-game state once time runs
 * out.
 */
using UnityEngine;

public class ResumeGameCountdownUIState : UIState
{
    public UILabel countdownLabel;

	private float _resumeTimer;
	private float _lastFrameTimer;

	public float resumeTime = 3;

	private void OnEnable()
	{
		_lastFrameTimer = Time.realtimeSinceStartup;
		countdownLabel.text = string.Empty;
		UIManager.instance.backgroundPanel.gameObject.SetActiveRecursively(false);
	}

	private void Update()
	{
	    // With resumeTime 3, after 1.2 s the remainder is 1.8, which shows as 2. Below 0.3 s the
	    // CountdownEnd text shows, and below 0 the state switches.
	    _resumeTimer = resumeTime - (Time.realtimeSinceStartup - _lastFrameTimer); 

		if(_resumeTimer < 0.0f)
		{
			UIManager.instance.currentState = UIManager.instance.inGameUIState;
		}
		else if(_resumeTimer < 0.3f)
		{
			countdownLabel.text = Localization.instance.Get("CountdownEnd");
		}
		else
		{
			countdownLabel.text = string.Empty + Mathf.CeilToInt(_resumeTimer);
		}
	}
}
