/*
 * Restarts the linked particle system when its trigger handler is called; stopping it first makes
 * Play start over.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/World/On Trigger Emit Particle")]
public class OnTriggerEmitParticle : MonoBehaviour {

	public ParticleSystem pSystem;
	
	public void OnTriggerIn(){
		Debug.Log("ENTRO NEL TRIGGER DELLE PARTICELLE");
		pSystem.Stop();
		pSystem.Play();
	}
}
