/*
 * Plays the character's sound effects through one shared AudioSource with PlayOneShot, so sounds
 * overlap instead of cutting each other off. Footstep, landing and slide sounds come from
 * MaterialImpactManager for the ground under the sibling MegaMovePlayer; the other sounds pick a
 * random clip from their arrays.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Actors/Main Character Sounds")]
[RequireComponent(typeof(MegaMovePlayer))]
public class MainCharacterSounds : MonoBehaviour {
	
	public AudioSource audioSource;
	public AudioClip[] changeLaneSounds;
	public AudioClip[] jumpSounds;
	public AudioClip[] hitSounds;
	public AudioClip[] splashSounds;
	public AudioClip coinCollected;

	private MegaMovePlayer _mmPlayer;

	private void Start() {
		// This is set in Start, and the ground-based sounds need it to have run.
		_mmPlayer = GetComponent<MegaMovePlayer>();
	}
	
	public void PlayLeftStepSound() {
		
		audioSource.PlayOneShot(MaterialImpactManager.GetPlayerFootstepSound(_mmPlayer.groundMaterial));
	}
	
	public void PlayRightStepSound() {
		
		audioSource.PlayOneShot(MaterialImpactManager.GetPlayerFootstepSound(_mmPlayer.groundMaterial));
	}
	
	public void PlayLandingSound() {
		
		audioSource.PlayOneShot(MaterialImpactManager.GetPlayerLandingSound(_mmPlayer.groundMaterial));
	}

	public void PlaySlideSound() {
		
		audioSource.PlayOneShot(MaterialImpactManager.GetPlayerSlideSound(_mmPlayer.groundMaterial));
	}
	
	public void PlayChangeLaneSound() {
		
		// Random.Range with ints excludes the maximum, so the index runs from 0 to Length - 1. An
		// empty array makes the indexing throw.
		audioSource.PlayOneShot(changeLaneSounds[UnityEngine.Random.Range(0, changeLaneSounds.Length)]);
	}
	
	public void PlayJumpSound() {
		
		audioSource.PlayOneShot(jumpSounds[UnityEngine.Random.Range(0, jumpSounds.Length)]);
	}
	
	public void PlayHitSound() {
		
		audioSource.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]);
	}
	
	public void PlaySplashSound() {
		
		audioSource.PlayOneShot(splashSounds[UnityEngine.Random.Range(0, splashSounds.Length)]);
	}
	
	public void PlayCoinCollectedSound() {
		
		audioSource.PlayOneShot(coinCollected);
	}
}
