/*
 * Handles the character entering the environment-change trigger. It fades the in-game UI, marks
 * the current segment used and moves the character into the next environment. It turns the UI
 * noise effect on only for the stadium.
 */
using UnityEngine;

public class MaincCharGfxTriggerCollision : MonoBehaviour 
{
	public BackgroundDirector bkgDirector;
	public WorldDirector worldDirector;
		
	private void OnTriggerEnter(Collider other) 
	{
		if (other.name == "changeEnvTrigger")
		{
			UIManager.instance.inGameUIState.DoFade();
			
			GetComponent<MainCharacterController>().currentSegment.SetAsUsed();
			Segment nextSegment;
			// Without an automatic change, this trigger makes the change itself; otherwise it
			// consumes the flag and jumps past the first segment.
			if (!worldDirector.envChangedAutomatically)
			{
				worldDirector.ClearAll();
				nextSegment = worldDirector.ChangeEnvironment();
				bkgDirector.ClearAll();
				
				GetComponent<MainCharacterController>().JumpToSegment(nextSegment);
			}
			else
			{
				worldDirector.envChangedAutomatically = false;
				nextSegment = worldDirector.GetFirstSegment();
				GetComponent<MainCharacterController>().JumpToSegment(nextSegment.nextSegment);
				// When the background already shows this environment, the background restarts at
				// that segment's pose and the world stops being master.
				if (bkgDirector.backgroundEnvIndex == worldDirector.currentEnvironmentIndex)
				{
					worldDirector.isMaster = false;
					bkgDirector.Restart(nextSegment.nextSegment.transform.position, nextSegment.nextSegment.transform.rotation);
				}
				else 
				{
					worldDirector.isMaster = true;
				}
			}

			if (worldDirector.currentEnvironmentIndex == bkgDirector.stadiumEnvIndex) 
			{
				UIManager.instance.inGameUIState.EnableNoiseEffect();
				UIManager.instance.inGameUIState.yearsAndPlace.OnEnterStadium();
			}
			else {
				
				UIManager.instance.inGameUIState.DisableNoiseEffect();
			}
		}
	}
}
