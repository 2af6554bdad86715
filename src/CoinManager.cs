/*
 * A scene singleton that decides whether coins and bonuses appear and which prefab each coin uses,
 * spawning them through GameObjectPool. Reset loads the rare-coin probabilities and the bonus
 * interval. Update counts the bonus timer down to zero, and ShouldSpawnBonus returns true at most
 * once per interval because it restarts the timer. Spawners share the required MegaShapeFollow to
 * place objects along splines.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Coins And Bonuses/Coin Manager")]
[RequireComponent(typeof(MegaShapeFollow))]
public class CoinManager : MonoBehaviour {
	
	//PROPERTIES VISIBLE IN THE INSPECTOR:
	
	public CoinSpawnProbability[] rareCoins;
	public GameObject basicCoinPrefab;
	/// <summary>
	/// Percentage chance that a segment gets a coin pattern at all.
	/// </summary>
	public float basicCoinProbability = 100f;
	public float coinDistance = 1f;
	public float coinHeight = 1f;
	public GameObject bonusCoinPrefab;
	/// <summary>
	/// When set, every coin is bonusCoinPrefab and the rare probabilities are ignored.
	/// </summary>
	public bool onlyBonusCoin;
	public GameObject[] bonusPrefabs;
	float  _spawnBonusTimer = 0f;
	float _bonusSpawnFrequencyTime = 10f;
	bool _denyBonusSpawining = false;
	MegaShapeFollow _shapeFollow;
	 
	GameObject _coinToSpawn;
		
	#region MONO METHODS
	 
	void Awake() {
		_instance = this;
		_shapeFollow = GetComponent<MegaShapeFollow>();
	}
	 
	void Update () {
		_spawnBonusTimer -= Time.deltaTime;
		if (_spawnBonusTimer <= 0) {
			_spawnBonusTimer = 0;
		}
	}
	
	void OnDestroy() {
		_instance = null;
	}
	#endregion
	
	/// <summary>
	/// Expects one probability per rare coin, in the same order as rareCoins.
	/// </summary>
	public void Reset(float[] coinProbability, float bonusSpawnFrequencyTime) {
		if (rareCoins.Length != coinProbability.Length) {
			Debug.LogError("L'array delle probabilità ha una lunghezza differente dall'array delle monete rare!!");
		}
		for (int i = 0; i < rareCoins.Length; i ++) {
			rareCoins[i].probability = coinProbability[i];
		}
		_denyBonusSpawining = false;
		_bonusSpawnFrequencyTime = bonusSpawnFrequencyTime;
		// Starting the timer at the full interval means no bonus spawns until one interval has
		// passed.
		_spawnBonusTimer =  bonusSpawnFrequencyTime;

	}
		
	public bool ShouldSpawnCoin() {
		// The integer range is 0..99, so 100 always spawns a coin and 0 never does.
		return (Random.Range(0, 100) < basicCoinProbability);
	}
		
	public bool ShouldSpawnBonus() {
		if (!denyBonusSpawining && _spawnBonusTimer <= 0) {
			_spawnBonusTimer = _bonusSpawnFrequencyTime;
			return true;
		}
		return false;
	}
	
	public bool denyBonusSpawining {
		get { return _denyBonusSpawining; }
		set { _denyBonusSpawining = value; }
	}
		
	#region ObjectSpawn
	
	private static CoinManager _instance = null;
		
	/// <summary>
	/// Searches the scene when no instance is registered yet, and logs an error if none exists.
	/// </summary>
	public static CoinManager instance {
		  get {
			if (_instance == null) {
			  _instance = FindObjectOfType(typeof(CoinManager)) as CoinManager;
			}
	  
			if (_instance == null) {
			  Debug.LogError("Could not locate an CoinManager object");
			}
	  
			return _instance;
		  }
	}
	  
	public static bool ThereIsAnActiveInstance() { 
		return(_instance != null && _instance.gameObject != null); 
	}

	#endregion
	
	GameObject GetNextCoinPrefab () {
		if (onlyBonusCoin) {
			return bonusCoinPrefab;
		}
		// Cumulative pick. With probabilities 5 and 10, rolls 0–4 choose the first rare coin, 5–14
		// the second, and higher rolls the basic coin. Entries after the running sum passes 100
		// can never be chosen.
		float percentage = Random.Range(0, 100);
		float step = 0;
		for (int i = 0; i < rareCoins.Length; i ++) {
			if (percentage < step + rareCoins[i].probability) {
				return rareCoins[i].coinTypePrefab;
			}
			step += rareCoins[i].probability;
		}
			
		return basicCoinPrefab;
	}
		
	GameObject GetNextBonusPrefab () {
		// Uniform choice that needs a non-empty array, which InstantiateBonus checks.
		return bonusPrefabs[Random.Range(0, bonusPrefabs.Length)];
	}
		
	public GameObject InstantiateCoin(Vector3 position, Quaternion rotation) {
		GameObject coinToSpawn = GameObjectPool.SpawnObject(GetNextCoinPrefab());
		coinToSpawn.transform.position = position;
		coinToSpawn.transform.rotation = rotation;
		return coinToSpawn;
	}
		
	/// <summary>
	/// Returns null when no bonus prefabs are set.
	/// </summary>
	public GameObject InstantiateBonus(Vector3 position, Quaternion rotation) {
		if (bonusPrefabs.Length > 0) {
			GameObject bonusToSpawn = GameObjectPool.SpawnObject(GetNextBonusPrefab());
			bonusToSpawn.transform.position = position;
			bonusToSpawn.transform.rotation = rotation;
			return bonusToSpawn;
		}
		return null;
	}
	
	public MegaShapeFollow shapeFollow {get {return _shapeFollow;}}
}
