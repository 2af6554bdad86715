/*
 * Runs the character's timed power-ups, one at a time. Each Activate method works only when no
 * power-up is active. It first undoes all effects, then sets a timer from the PowerUpManager base
 * duration plus the matching upgrade's extra time, then switches its effects on in
 * MainCharacterController and CoinManager. Update counts the timer down. UpdatePowerUp shows a
 * warning in the last two seconds and calls the matching Deactivate method at zero.
 */
using UnityEngine;

[RequireComponent(typeof(MainCharacterController))]
[AddComponentMenu("Norreno Studios/Actors/Main Character PowerUp Effects")]
public class MainCharacterPowerUpEffects : MonoBehaviour {
	
	public ParticleSystem magnetFeedbackEffect;
	public Material shieldFeedbackEffect;
	public Material burstFeedbackEffect;
	public bool useCheatKeys;
	
	public MagnetDurationUpgrade magnetUpgrade;
	public ShieldDurationUpgrade shieldUpgrade;
	public DoubleDurationUpgrade doubleMedalsUpgrade;

	private MainCharacterController _mcController;
	private PowerUpManager _powerUpManager;
	/// <summary>
	/// None means no power-up is running; Update counts down only while this holds another value.
	/// </summary>
	private PowerUpTypes _currentPowerUp;
	private float _currentPowerUpTimer;
	private float _prevBaseSpeed;
	private float _prevChangeLaneTime;
	
	/// <summary>
	/// The particle rate is read in Awake and restored on each magnet start, after the warning has
	/// dropped it to 10.
	/// </summary>
	private float _magnetParticleEmissionRate;
	/// <summary>
	/// Counts down to the next shield material swap during the blinking phase.
	/// </summary>
	private float _materialBlinkTimer;
	
	private void Awake() {
		
		_powerUpManager = PowerUpManager.instance;
		_mcController = GetComponent<MainCharacterController>();
		
		magnetFeedbackEffect.Stop();
		_magnetParticleEmissionRate = magnetFeedbackEffect.emissionRate;
	}
	
	private void Start() {
		Reset();
	}
	
	private void Update() {
		
		if (useCheatKeys) UpdateCheatKeys();
		if (_currentPowerUp != PowerUpTypes.None){
			
			_currentPowerUpTimer -= Time.deltaTime;
			
			UpdatePowerUp();
		}
	}
	
	private void OnGUI() {
	}
	
	public void Reset() {
		
		_currentPowerUp = PowerUpTypes.None;
		// A negative timer marks that no countdown is running.
		_currentPowerUpTimer = -1f;
		_prevBaseSpeed = 0f;
		_prevChangeLaneTime = 0f;
	}
	
	private void UpdateCheatKeys() {
		
		if (Input.GetKeyDown(KeyCode.V)) {
			ActivateShield();
		} else if (Input.GetKeyDown(KeyCode.B)) {
			ActivateMagnet();
		} else if (Input.GetKeyDown(KeyCode.N)) {
			ActvateDubleCoins();
		}
		
	}
	
	private void UpdatePowerUp() {
		
		switch(_currentPowerUp) {
		case PowerUpTypes.Magnet:
			
			if (_currentPowerUpTimer < 2f) {
				magnetFeedbackEffect.emissionRate = 10f;
			}
			
			if (_currentPowerUpTimer <= 0f) {
				DeactivateMagnet();
			}
			break;
			
		case PowerUpTypes.DoublesCoins:
			
			if (_currentPowerUpTimer <= 0f) {
				DeactvateDubleCoins();
			}
			break;
			
		case PowerUpTypes.Shield:
			
			if (_currentPowerUpTimer < 2f){
				
				_materialBlinkTimer -= Time.deltaTime;
				
				if (_materialBlinkTimer <= 0f){
					
					// The current material counts as the shield when its name is the shield
					// material's name plus " (Instance)", the suffix Unity gives an instanced
					// material copy.
					if (_mcController.GetMaterial().name == shieldFeedbackEffect.name + " (Instance)") {
						_mcController.RestoreMaterial();
					}else {
						_mcController.SetMaterial(shieldFeedbackEffect);

					}
					// Example: a shield duration of 5 plus an upgrade of 3 gives 8 s. From 6 s in,
					// the material swaps at once, because the blink timer starts at 0, and then
					// every 0.25 s, which is about eight swaps before the shield ends.
					_materialBlinkTimer = 0.25f;
				}
			}
			
			if (_currentPowerUpTimer <= 0f) {
				DeactivateShield();
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns the character to its plain state. It is called before every activation and on death,
	/// and it leaves _currentPowerUp untouched.
	/// </summary>
	private void DeactivateAllEffects() {
		
		_mcController.RestoreMaterial();
		_mcController.coinValueMultiplier = 1;
		_mcController.autoDriving = false;

		_mcController.speedMultiplier = 1f;
		CoinManager.instance.denyBonusSpawining = false;
		magnetFeedbackEffect.Stop();
	}
	
	public void ActivateShield() {
		
		// A request made while another power-up runs is ignored, not queued.
		if (_currentPowerUp == PowerUpTypes.None) {
			
			DeactivateAllEffects();
				
			CoinManager.instance.denyBonusSpawining = true;

			_currentPowerUp = PowerUpTypes.Shield;
			_currentPowerUpTimer = _powerUpManager.shieldDuration + shieldUpgrade.currentDuration;
	
			// The shield also brings the magnet, auto-driving and invulnerability, and
			// DeactivateShield undoes all three.
			_mcController.EnableMagnet();
			_mcController.autoDriving = true;
			_mcController.invulnerable = true;

			_mcController.SetMaterial(shieldFeedbackEffect);
			
			_materialBlinkTimer = 0f;
		}
	}
	
	private void DeactivateShield() {
		
		_mcController.RestoreMaterial();
		
		_currentPowerUp = PowerUpTypes.None;
		_currentPowerUpTimer = -1f;
		_mcController.DisableMagnet();
		_mcController.autoDriving = false;
		_mcController.invulnerable = false;
		
		CoinManager.instance.denyBonusSpawining = false;
	}
	
	public void ActivateMagnet() {
		
		if (_currentPowerUp == PowerUpTypes.None) {
			
			DeactivateAllEffects();
			

			magnetFeedbackEffect.emissionRate = _magnetParticleEmissionRate;
			magnetFeedbackEffect.Play();
			
			CoinManager.instance.denyBonusSpawining = true;
			
			_currentPowerUp = PowerUpTypes.Magnet;
			_currentPowerUpTimer = _powerUpManager.magnetDuration + magnetUpgrade.currentDuration;
			_mcController.EnableMagnet();

			
		}
	}
	
	private void DeactivateMagnet() {
		
		_currentPowerUp = PowerUpTypes.None;
		_currentPowerUpTimer = -1f;
		_mcController.DisableMagnet();

		CoinManager.instance.denyBonusSpawining = false;
		magnetFeedbackEffect.Stop();
	}
	
	public void ActvateDubleCoins() {
		
		if (_currentPowerUp == PowerUpTypes.None) {
			
			DeactivateAllEffects();
			
			CoinManager.instance.denyBonusSpawining = true;
			
			_currentPowerUp = PowerUpTypes.DoublesCoins;
			_currentPowerUpTimer = _powerUpManager.doubleCoinsDuration + doubleMedalsUpgrade.currentDuration;
			_mcController.coinValueMultiplier = 2;
		}
	}
	
	private void DeactvateDubleCoins() {
		
		_currentPowerUp = PowerUpTypes.None;
		_currentPowerUpTimer = -1f;
		_mcController.coinValueMultiplier = 1;
		
		CoinManager.instance.denyBonusSpawining = false;
	}
	
	public void Died() {
		
		DeactivateAllEffects();
	}
}
