/*
 * A collectible coin or power-up spawned through the pool. OnEnable restores its meshes and clears
 * the magnet state. FixedUpdate spins it and, once a magnet area has touched it, moves it toward
 * that area. When it touches the character's collector it either starts a power-up effect or
 * passes its value to the character through OnCollect.
 */
using UnityEngine;


[AddComponentMenu("Norreno Studios/Coins And Bonuses/Coin")]
public class Coin : MonoBehaviour {
	
	public CoinTypes type;
	public float rotationSpeed = .1f;
	
	public bool canBeAttracetd = true;

	public MeshRenderer[] gfx;

	ParticleSystem _ps;
	bool _attractByMagnite = false;
	Transform _target;
	Vector3 _tempVect = new Vector3();
	float _magniteAttractionSpeed;


	#region Mono Methods
	 
	/// <summary>
	/// The particle system is stopped on awake, before OnEnable needs it, so that it plays only on collection.
	/// </summary>
	void Awake () {
 		_ps = GetComponentInChildren<ParticleSystem>();
		_ps.Stop();
	}

	/// <summary>
	/// Clears the magnet state on every enable, so a coin spawned again does not keep homing toward
	/// an old target.
	/// </summary>
	void OnEnable() {
		_attractByMagnite = false;
		_target = null;
		_magniteAttractionSpeed = 0f;
		// Particles stay hidden until collection switches them back on.
		_ps.gameObject.SetActiveRecursively(false);
		SetGfxActive(true);
	}

	/// <summary>
	/// Removes leftover particles so a respawned coin does not show the previous burst.
	/// </summary>
	void OnDisable() {
		_ps.Clear();
	}
	
	void FixedUpdate () {
		gfx[0].transform.RotateAroundLocal(Vector3.up, rotationSpeed);
		if (_attractByMagnite) {
			// The direction is recomputed every step, so the coin tracks a moving target. Example:
			// character speed 10 with multiplier 2 gives 20 units per second.
			_tempVect = _target.position - transform.position;
			_magniteAttractionSpeed = GameDirector.instance.mainCharacterController.speed * PowerUpManager.instance.magniteAttractionMultiplier;
			transform.Translate(_tempVect.normalized * _magniteAttractionSpeed * Time.fixedDeltaTime, Space.World);
		}
	}

	void OnTriggerEnter (Collider triggerCollider) {
		MainCharacterController mcc = triggerCollider.transform.parent.GetComponent<MainCharacterController>();
		if (triggerCollider.gameObject.CompareTag("CoinCollector")){
			// Each power-up type counts as one power-up, starts its effect on the character, plays
			// the particles and hides the meshes. Ordinary coins go through OnCollect instead.
			if (type == CoinTypes.PowerUpDouble) {
				mcc.CollectPowerUp(1);
				triggerCollider.transform.parent.GetComponent<MainCharacterPowerUpEffects>().ActvateDubleCoins();
				_ps.gameObject.SetActiveRecursively(true);
				_ps.Play();
				SetGfxActive(false);
			} else if (type == CoinTypes.PowerUpMagnet) {
				mcc.CollectPowerUp(1);
				triggerCollider.transform.parent.GetComponent<MainCharacterPowerUpEffects>().ActivateMagnet();
				_ps.gameObject.SetActiveRecursively(true);
				_ps.Play();
				SetGfxActive(false);
			} else if (type == CoinTypes.PowerUpShield) {
				mcc.CollectPowerUp(1);
				triggerCollider.transform.parent.GetComponent<MainCharacterPowerUpEffects>().ActivateShield();
				_ps.gameObject.SetActiveRecursively(true);
				_ps.Play();
				SetGfxActive(false);
			} else {
				mcc.CollectCoin(OnCollect());
			}
		}
		// The magnet area's transform becomes the homing target. Coins with canBeAttracetd false
		// ignore it.
		if (triggerCollider.gameObject.CompareTag("MaginiteEffectArea") && canBeAttracetd) {
			_attractByMagnite = true;
			_target = triggerCollider.transform;
		}
	}
	#endregion
	
	/// <summary>
	/// Toggles every object in gfx. gfx[0] is also the one spun in FixedUpdate.
	/// </summary>
	void SetGfxActive(bool flag) {
		int maxElem = gfx.Length;
		for (int i = 0; i < maxElem; i ++){
			gfx[i].gameObject.SetActiveRecursively(flag);
		}
	}

	
	/// <summary>
	/// Shows the pickup burst, hides the meshes, stops homing and returns the value GameData gives
	/// for this coin type.
	/// </summary>
	public int OnCollect() {
		_ps.gameObject.SetActiveRecursively(true);
		_ps.Play();
		SetGfxActive(false);
		_attractByMagnite = false;
		return GameData.instance.GetFruitValue(type);
	}
	  
	
}
