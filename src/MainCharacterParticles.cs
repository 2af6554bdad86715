/*
 * Plays the character's particle effects on request. The footstep and landing effects first take a
 * material from MaterialImpactManager for the ground reported by the sibling MegaMovePlayer, so
 * their look follows the surface. The other effects just replay.
 */
using UnityEngine;

[RequireComponent(typeof(MegaMovePlayer))]
[AddComponentMenu("Norreno Studios/Actors/Main Character Particles")]
public class MainCharacterParticles : MonoBehaviour {
	
	public ParticleSystem rightDirtParticle;
	public ParticleSystem leftDirtParticle;
	public ParticleSystem landingParticle;
	public ParticleSystem waterSplashParticle;
	public ParticleSystem eyeCollisionParticle;
	public ParticleSystem footCollisionParticle;
	
	private MegaMovePlayer _mmPlayer;
	
	private void Start() {
		
		// Emit calls that read the ground material need Start to have run first.
		_mmPlayer = GetComponent<MegaMovePlayer>();
	}
	
	public void Reset() {
		
		// Clearing removes the particles already alive, and the Stop calls below then halt further
		// emission.
		rightDirtParticle.Clear();
		leftDirtParticle.Clear();
		landingParticle.Clear();
		waterSplashParticle.Clear();
		eyeCollisionParticle.Clear();
		footCollisionParticle.Clear();
		
		rightDirtParticle.Stop();
		leftDirtParticle.Stop();
		landingParticle.Stop();
		waterSplashParticle.Stop();
		eyeCollisionParticle.Stop();
		footCollisionParticle.Stop();
	}
	
	public void EmitLeftStepParticle() {
		
		leftDirtParticle.renderer.material = MaterialImpactManager.GetPlayerFootstepParticleMaterial(_mmPlayer.groundMaterial);
		// Calling Stop before Play restarts the system, so each call gives a fresh burst even if
		// the previous one is still running.
		leftDirtParticle.Stop();
		leftDirtParticle.Play();
	}
	
	public void EmitRightStapParticle() {
		
		rightDirtParticle.renderer.material = MaterialImpactManager.GetPlayerFootstepParticleMaterial(_mmPlayer.groundMaterial);
		rightDirtParticle.Stop();
		rightDirtParticle.Play();
	}
	
	public void EmitLandingParticle() {
		
		landingParticle.renderer.material = MaterialImpactManager.GetPlayerFootstepParticleMaterial(_mmPlayer.groundMaterial);
		landingParticle.Stop();
		landingParticle.Play();
	}
	
	public void EmitWaterSplashParticle() {
		
		waterSplashParticle.Stop();
		waterSplashParticle.Play();
	}
	
	public void EmitEyeCollisionParticle() {
		eyeCollisionParticle.Stop();
		eyeCollisionParticle.Play();
	}
	
	public void EmitFootCollisionParticle() {	
		footCollisionParticle.Stop();
		footCollisionParticle.Play();
	}
}
