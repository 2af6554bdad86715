/*
 * Only exposes a MainCharacterController reference in a public field and defines no behavior of
 * its own.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Actors/Main Character Trigger Message Broadcaster")]
public class MainCharacterTriggerMessageBroadcaster : MonoBehaviour {
	
	public MainCharacterController mainCharController;

}
