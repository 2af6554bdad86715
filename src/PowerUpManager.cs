/// <summary>
/// Power up manager.
/// Keeps track of upgrade levels and other data.
/// Related with the PowerUp class.
/// </summary>
using UnityEngine;

/// <summary>
/// Singleton holding upgrade levels. Each power-up duration is a base value plus the effect-table
/// entry at its current level.
/// </summary>
[AddComponentMenu("Norreno Studios/Coins And Bonuses/PowerUp Manager")]
public class PowerUpManager : MonoBehaviour {
	
	//UPGRADE LEVELS
	public int newFruitsUpgradeLevel;
	/// <summary>
	/// Each level indexes a six-entry array below, so with the default tables valid levels are 0 to
	/// 5.
	/// </summary>
	public int shieldDurationUpgradeLevel;
	public int doubleCoinsDurationUpgradeLevel;
	public int magnetDurationUpgradeLevel;
	public int burstDurationUpgradeLevel;
	
	// UPGRADE PRICES AND EFFECTS
	public float shieldBaseDuration = 5f;
	public float doubleCoinsBaseDuration = 8f;
	public float burstBaseDuration = 4f;
	public float magnetBaseDuration = 5f;
	/// <summary>
	/// Multiplies the character's speed to give a coin's homing speed toward a magnet area.
	/// </summary>
	public float magniteAttractionMultiplier = 2f;
	public float[] newFruitsUpgradePrices = { 0f, 2500f, 5000f, 10000f, 20000f ,50000f };
	public float[] shieldDurationUpgradePrices = { 0f, 1000f, 2000f, 3500f, 5000f ,8000f };
	public float[] shieldDurationUpgradeEffect = { 0f, 0.5f, 1f, 1.5f, 2f, 3f};
	public float[] doubleCoinsDurationUpgradePrices = { 0f, 2500f, 5000f, 10000f, 20000f ,50000f };
	public float[] doubleCoinsDurationUpgradeEffect = { 0f, 0.5f, 1f, 1.5f, 2f, 3f};
	public float[] magnetDurationUpgradePrices = { 0f, 1500f, 3000f, 6500f, 13000f, 20000f };
	public float[] magnetDurationUpgradeEffect = { 0f, 0.5f, 1f, 1.5f, 2f, 3f};
	public float[] burstDurationUpgradePrices = { 0f, 3000f, 6500f, 12000f, 25000f, 60000f };
	public float[] burstDurationUpgradeEffect = { 0f, 0.5f, 1f, 1.5f, 2f, 3f};
	
	

	#region MANAGE_SETTINGS
	
	public float shieldDuration {
		// Example: base 5 s at level 2 gives 5 + 1 = 6 s of shield.
		get { return shieldBaseDuration + shieldDurationUpgradeEffect[shieldDurationUpgradeLevel]; }
	}

	public float doubleCoinsDuration {
		get { return doubleCoinsBaseDuration + doubleCoinsDurationUpgradeEffect[doubleCoinsDurationUpgradeLevel]; }
	}

	public float magnetDuration {
		get { return magnetBaseDuration + magnetDurationUpgradeEffect[magnetDurationUpgradeLevel]; }
	}

	public float burstDuration {
		get { return burstBaseDuration + burstDurationUpgradeEffect[burstDurationUpgradeLevel]; }
	}
	
	/// <summary>
	/// Puts every level back to 0, so each duration is its base plus the level-0 entry of 0.
	/// </summary>
	public void ResetBonusLevels() {
		newFruitsUpgradeLevel = 0;
		shieldDurationUpgradeLevel = 0;
		doubleCoinsDurationUpgradeLevel = 0;
		magnetDurationUpgradeLevel = 0;
		burstDurationUpgradeLevel = 0;
	}
	#endregion
	
	#region ObjectSpawn
	
	private static PowerUpManager _instance = null;
	
	/// <summary>
	/// Searches the scene when no instance is registered yet, and logs an error if none exists.
	/// </summary>
	public static PowerUpManager instance {
		  get {
			if (_instance == null) {
			  _instance = FindObjectOfType(typeof(PowerUpManager)) as PowerUpManager;
			}
	  
			if (_instance == null) {
			  Debug.LogError("Could not locate an PowerUpManager object");
			}
	  
			return _instance;
		  }
	}
	  
	public static bool ThereIsAnActiveInstance() { 
		return(_instance != null && _instance.gameObject != null); 
	}

	
	/// <summary>
	/// Registers itself so instance does not need to search the scene.
	/// </summary>
	void Awake() {
		_instance = this;
	}
	
	#endregion
}
