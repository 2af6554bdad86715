using UnityEngine;

[AddComponentMenu("Norreno Studios/Actors/Main Character Graphic Animation Event Broadcaster")]
public class MainCharacterGraphicAnimationEventBroadcaster : MonoBehaviour {
	
	public MainCharacterController mainCharController;
	public MainCharacterParticles mainCharParticle;
	public MainCharacterSounds mainCharacterSounds;
	
	/// <summary>
	/// Called by animation associated with body mesh
	/// </summary>
	public void JumpLandAnimationEnded() {
		
		mainCharController.OnJumpLandEnded();		
	}
	
	/// <summary>
	/// Called by animation associated with body mesh
	/// </summary>
	public void OnCrouchAnimationEnded() {
		
		mainCharController.OnCrouchAnimationEnded();
	}
	
	/// <summary>
	/// Called by slide animation
	/// </summary>
	public void EmitLeftStepParticle() {
		
		mainCharParticle.EmitLeftStepParticle();
		
		mainCharacterSounds.PlayLeftStepSound();
	}
	
	/// <summary>
	/// Called by slide animation
	/// </summary>
	public void EmitRightStepParticle() {
		
		mainCharParticle.EmitRightStapParticle();
		
		mainCharacterSounds.PlayRightStepSound();
	}
	
	/// <summary>
	/// Called by slide animation
	/// </summary>
	public void EmitLandingParticle() {
		
		mainCharParticle.EmitLandingParticle();
		
		mainCharacterSounds.PlayLandingSound();
	}
	
	/// <summary>
	/// Called by animation associated with body mesh
	/// </summary>
	public void OnDeadAnimationEnded() {
		
		mainCharController.OnDeadAnimationEnded();
	}
	
	/// <summary>
	/// Called by animation fetus
	/// </summary>
	public void OnStartAnimationEnd() {
		
		mainCharController.OnStartAnimationEnd();
	}
	
	/// <summary>
	/// Called by animation associated with body mesh
	/// </summary>
	public void OnSelectionOutAnimationEnd() {
		
		mainCharController.OnSelectionOutAnimationEnd();
	}
	
	/// <summary>
	/// Called by animation associated with body mesh
	/// </summary>
	public void OnSelectionInAnimationEnd() {
		
		mainCharController.OnSelectionInAnimationEnd();
	}
}
