/*
 * Shows the tutorial UI with all its children active, then sends it a message named by tutorialID.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/World/Tutorial Trigger")]
public class TutorialTrigger : MonoBehaviour{
	
	public string tutorialID;
	
	public void LaunchTutorial(){
		UIManager.instance.tutorialUI.gameObject.SetActiveRecursively(true);
		UIManager.instance.tutorialUI.SendMessage(tutorialID);
	}
}
