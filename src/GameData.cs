/*
 * Keeps the player's saved progress and options and stores both in PlayerPrefs: coins, best and
 * lifetime run stats, upgrade levels, bonus counts, volumes and swipe sensitivity. Start needs
 * GameDirector in the scene: it loads options, pushes the sensitivity into each character's
 * SwipeDetector, loads progress, hooks StoreManager's purchase callbacks, and only then sets
 * initialized. Shop buys, store purchases and rewards change coins here and save at once, while
 * RefreshStats folds a finished run's MainCharacterController counters into the bests and totals.
 */
using UnityEngine;
using System;

public class GameData : MonoBehaviour {
	
	private static GameData _instance;
	
	private AchievementData _achievementData;
	public int tutorialDone;

	private int _social;
	private bool _initialized;
	
	public Bonus[] bonuses;
	public Upgrade[] upgrades;
	private int _coins;
	private int _bestCoins;
	private long _bestScore;
	private int _bestDistance;
	private int _totalCoins;
	private int _totalPowerUps;
	private int _totalDistance;
	private int _totalJumps;
	private int _totalSlide;
	private int _totalChangeLane;
	private GameDirector _gd;
	private	bool _mangoSaladActive;
	
	[HideInInspector]
	public int selectedCharacterIndex;
	
	public Action<string, int> purchasedNotificationSuccessCallback;
	public Action<StoreManager.PurchaseFailed, string> purchasedNotificationFailedCallback;
	
	public static GameData instance {
		get {
			// Awake normally fills _instance; the scene search covers calls made before Awake, and
			// when nothing is found it logs an error and returns null.
			if (_instance == null) _instance = FindObjectOfType(typeof(GameData)) as GameData;
			if (_instance == null) Debug.LogError("Could not locate an GameData object");
			return _instance;
		}
	}
	
	public static bool ThereIsAnActiveInstance()
	{
		// This never searches the scene, so it is false before Awake; Unity's null check also
		// treats a destroyed object as null.
		return _instance != null && _instance.gameObject != null;
	}

	private float _soundVolume = 1.0f;
	private float _musicVolume = 1.0f;
	private float _controlSensivity = 0.375f;
	/// <summary>
	/// Sensitivity maps linearly onto swipe length between these bounds: the default 0.375 gives
	/// 0.1 + 0.4 * 0.375 = 0.25.
	/// </summary>
	public float swipeMax = 0.5f;
	public float swipeMin = 0.1f;
	public static string iconBackgroundPath = "ShopItems/Icons/ShopItemIcon";

	void Awake()
	{
		_instance = this;
	}
	
	public ShopBuyResults BuyUnlockCharacter(CharacterInfos cInfo)
	{
		// A price equal to the balance is accepted and leaves zero coins; Save is called right
		// away so the spend persists.
		if (cInfo.coinPrice <= coins)
		{
			coins -= cInfo.coinPrice;
			cInfo.unlocked = true;
			Save();
			return ShopBuyResults.Ok;
		}
		return ShopBuyResults.NoMoney;
	}
	
	public AchievementData achievementData { get{ return _achievementData; } }
	public int social { get { return _social; } set { _social = value; } }
	
	/// <summary>
	/// Setting the volume also sets the global AudioListener volume, so the change is heard at
	/// once.
	/// </summary>
	public float soundVolume { get{ return _soundVolume; } set { _soundVolume = value; AudioListener.volume = _soundVolume; } }
	public float musicVolume { get{ return _musicVolume; } set { _musicVolume = value; Jukebox.SetVolume(_musicVolume); } }
	public float controlSensivity { get{ return _controlSensivity; } set {
			_controlSensivity = value;
			// Uses _gd, which Start assigns, so setting this before Start throws; every character
			// in GameDirector must carry a SwipeDetector.
			for (int i = 0; i < _gd.characters.Length; ++i)
				_gd.characters[i].GetComponent<SwipeDetector>().swipeLength = swipeMin + (swipeMax - swipeMin) * _controlSensivity;
		} }
	public bool initialized { get{ return _initialized; } }
	
	void Start()
	{
		 _gd = GameDirector.instance;
		 _achievementData = new AchievementData();

		// LoadOptions writes the sensitivity field directly, and the self-assignment on the next
		// line runs the setter to push the loaded value into the swipe detectors.
		LoadOptions();
		controlSensivity = _controlSensivity;
		Load();
		
		
		StoreManager.instance.purchasedSuccessCallback = PurchaseSuccedeed;
		StoreManager.instance.purchasedFailedCallback = PurchaseFailed;
		// initialized turns true only after options, progress and the store callbacks are in
		// place.
		_initialized = true;
	}
	
	public void CheatFruits()
	{
		_coins +=1000;
	}
	
	public void Save()
	{
		// Each key is deleted before it is set again; tutorialDone is also written by SaveOptions.
		PlayerPrefs.DeleteKey("tutorialDone");
		PlayerPrefs.SetInt("tutorialDone",tutorialDone);
		
		PlayerPrefs.DeleteKey("coins");
		PlayerPrefs.SetInt("coins",_coins);
		
		PlayerPrefs.DeleteKey("bestScore");
		// PlayerPrefs stores only 32-bit ints, so the long best score is written through an int
		// cast.
		PlayerPrefs.SetInt("bestScore",(int)_bestScore);
		
		PlayerPrefs.DeleteKey("bestCoins");
		PlayerPrefs.SetInt("bestCoins",_bestCoins);
		
		PlayerPrefs.DeleteKey("bestDistance");
		PlayerPrefs.SetInt("bestDistance",_bestDistance);
		
		PlayerPrefs.DeleteKey("totalCoins");
		PlayerPrefs.SetInt("totalCoins",_totalCoins);
		
		PlayerPrefs.DeleteKey("totalPowerUps");
		PlayerPrefs.SetInt("totalPowerUps",_totalPowerUps);
		
		PlayerPrefs.DeleteKey("totalDistance");
		PlayerPrefs.SetInt("totalDistance",_totalDistance);
		
		PlayerPrefs.DeleteKey("totalJumps");
		PlayerPrefs.SetInt("totalJumps",_totalJumps);
		
		PlayerPrefs.DeleteKey("totalSlide");
		PlayerPrefs.SetInt("totalSlide",_totalSlide);
		
		PlayerPrefs.DeleteKey("totalChangeLane");
		PlayerPrefs.SetInt("totalChangeLane",_totalChangeLane);
		
		// Levels and counts are keyed by array position (Upgr0, Bonus0 and so on), so reordering
		// the upgrades or bonuses arrays moves saved values onto other items.
		for(int i=0;i<upgrades.Length;i++)
		{
			PlayerPrefs.DeleteKey("Upgr"+i);
			PlayerPrefs.SetInt("Upgr"+i,upgrades[i].currentLevel);
		}
		
		for(int i=0;i<bonuses.Length;i++)
		{
			PlayerPrefs.DeleteKey("Bonus"+i);
			PlayerPrefs.SetInt("Bonus"+i,bonuses[i].owned);
		}
		
		
		
		Debug.Log("------------------ partita salvata ------------------");
		// Flushes the written keys to storage instead of waiting for Unity to write them on quit.
		PlayerPrefs.Save();
	}
	
	public void Load()
	{
		// Any missing key resets its value to 0, which lets ClearAll return progress to a fresh
		// state.
		if(PlayerPrefs.HasKey("tutorialDone"))
		{
			tutorialDone = PlayerPrefs.GetInt("tutorialDone");
		} else {
			tutorialDone = 0;
		}
		
		if(PlayerPrefs.HasKey("coins"))
		{
			_coins = PlayerPrefs.GetInt("coins");
		} else {
			_coins = 0;
		}
		
		if(PlayerPrefs.HasKey("bestScore"))
		{
			_bestScore = PlayerPrefs.GetInt("bestScore");
		}
		else
		{
			_bestScore = 0;
		}
		
		if(PlayerPrefs.HasKey("bestCoins"))
		{
			_bestCoins = PlayerPrefs.GetInt("bestCoins");
		}
		else
		{
			_bestCoins = 0;
		}
		
		if(PlayerPrefs.HasKey("bestDistance"))
		{
			_bestDistance = PlayerPrefs.GetInt("bestDistance");
		}
		else
		{
			_bestDistance = 0;
		}
		
		if(PlayerPrefs.HasKey("totalCoins"))
		{
			_totalCoins = PlayerPrefs.GetInt("totalCoins");
		}
		else
		{
			_totalCoins = 0;
		}
		
		if(PlayerPrefs.HasKey("totalPowerUps"))
		{
			_totalPowerUps = PlayerPrefs.GetInt("totalPowerUps");
		}
		else
		{
			_totalPowerUps = 0;
		}
		
		if(PlayerPrefs.HasKey("totalDistance"))
		{
			_totalDistance = PlayerPrefs.GetInt("totalDistance");
		}
		else
		{
			_totalDistance = 0;
		}
		
		if(PlayerPrefs.HasKey("totalJumps"))
		{
			_totalJumps = PlayerPrefs.GetInt("totalJumps");
		}
		else
		{
			_totalJumps = 0;
		}
		
		if(PlayerPrefs.HasKey("totalSlide"))
		{
			_totalSlide = PlayerPrefs.GetInt("totalSlide");
		}
		else
		{
			_totalSlide = 0;
		}
		
		if(PlayerPrefs.HasKey("totalChangeLane"))
		{
			_totalChangeLane = PlayerPrefs.GetInt("totalChangeLane");
		}
		else
		{
			_totalChangeLane = 0;
		}
		
		for(int i=0;i<upgrades.Length;i++)
		{
			// A stored level is used as it is; upgrade subclasses index their arrays with
			// currentLevel, so it must stay below each array's length.
			if(PlayerPrefs.HasKey("Upgr"+i))
			{
				upgrades[i].currentLevel = PlayerPrefs.GetInt("Upgr"+i);
			}
			else
			{
				upgrades[i].currentLevel = 0;
			}
		}
		
		for(int i=0;i<bonuses.Length;i++)
		{
			if(PlayerPrefs.HasKey("Bonus"+i))
			{
				bonuses[i].owned = PlayerPrefs.GetInt("Bonus"+i);
			}
			else
			{
				bonuses[i].owned = 0;
			}
		}
		
	}
	
	/// <summary>
	/// Options are saved apart from progress, so changing settings does not rewrite coins or stats.
	/// </summary>
	public void SaveOptions()
	{
		PlayerPrefs.DeleteKey("social");
		PlayerPrefs.SetInt("social", _social);
		PlayerPrefs.DeleteKey("tutorialDone");
		PlayerPrefs.SetInt("tutorialDone", tutorialDone);
		
		PlayerPrefs.DeleteKey("musicVolume");
		PlayerPrefs.SetFloat("musicVolume", _musicVolume);
		
		PlayerPrefs.DeleteKey("soundVolume");
		PlayerPrefs.SetFloat("soundVolume", _soundVolume);
		
		PlayerPrefs.DeleteKey("controlSensivity");
		PlayerPrefs.SetFloat("controlSensivity", _controlSensivity);
		
		PlayerPrefs.Save();
	}
	
	public void LoadOptions()
	{
		if(PlayerPrefs.HasKey("social"))
		{
			_social = PlayerPrefs.GetInt("social");
		}
		else
		{
			// Without a stored choice the social mode defaults to SocialManager.SOCIAL_LOCAL.
			_social = SocialManager.SOCIAL_LOCAL;
		}
		
		if(PlayerPrefs.HasKey("tutorialDone"))
		{
			tutorialDone = PlayerPrefs.GetInt("tutorialDone");
		} else {
			tutorialDone = 0;
		}

		if(PlayerPrefs.HasKey("musicVolume"))
		{
			_musicVolume = PlayerPrefs.GetFloat("musicVolume");
		}
		else
		{
			_musicVolume = 1f;
		}

		if(PlayerPrefs.HasKey("soundVolume"))
		{
			// This goes through the property so AudioListener picks up the volume; music is
			// applied once by Jukebox.SetVolume at the end, and sensitivity is applied by Start.
			soundVolume = PlayerPrefs.GetFloat("soundVolume");
		}
		else
		{
			soundVolume = 1f;
		}

		if(PlayerPrefs.HasKey("controlSensivity"))
		{
			_controlSensivity = PlayerPrefs.GetFloat("controlSensivity");
		}
		else
		{
			_controlSensivity = 0.375f;
		}

		Jukebox.SetVolume(_musicVolume);
	}
	
	/// <summary>
	/// Deletes every PlayerPrefs key, options included, then Load zeroes progress; options in
	/// memory keep their values until LoadOptions runs.
	/// </summary>
	public void ClearAll()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Load();
	}
	
	
	public int coins
	{
		get{
			return _coins;
		}
		set{
			_coins = value;
		}
	}
	
	/// <summary>
	/// Computed live from the current character as (distance + coins + power-ups * 100) * 1.5,
	/// truncated to long: 1000 distance, 50 coins and 2 power-ups give 1250 * 1.5 = 1875.
	/// </summary>
	public long score
	{
		get{			
			return (long)((_gd.mainCharacterController.distance + _gd.mainCharacterController.coins + _gd.mainCharacterController.powerUpsCollected*100)*scoreMultiplier);
		}
	}
	
	public int bestCoins
	{
		get{
			return _bestCoins;
		}
	}
	
	public long bestScore
	{
		get{
			return _bestScore;
		}
		set{
			_bestScore = value;
		}
	}
	
	public int bestDistance
	{
		get{
			return _bestDistance;
		}
	}
	
	public int totalCoins
	{
		get{
			return _totalCoins;
		}
	}
	
	public int totalPowerUps
	{
		get{
			return _totalPowerUps;
		}
	}
	
	public int totalDistance
	{
		get{
			return _totalDistance;
		}
	}
	
	public int totalJumps
	{
		get{
			return _totalJumps;
		}
	}
	
	public int totalSlide
	{
		get{
			return _totalSlide;
		}
	}
	
	public int totalChangeLane
	{
		get{
			return _totalChangeLane;
		}
	}
	
	public float scoreMultiplier{get{return 1.5f;}}
	
	/// <summary>
	/// Call this once per finished run: the bests take a maximum, but the totals are added, so a
	/// second call would count the run twice. Distance is rounded, so 812.6 counts as 813.
	/// </summary>
	public void RefreshStats()
	{
		MainCharacterController mainCC = _gd.mainCharacterController;
		
		if(_bestCoins < mainCC.coins)
		{
			_bestCoins = mainCC.coins;
		}
		
		// score is recomputed on each read, so both the comparison and the assignment use the live
		// character values.
		if(_bestScore < score)
		{
			_bestScore = score;
		}
		
		if(_bestDistance < (int)Math.Round(mainCC.distance))
		{
			_bestDistance = (int)Math.Round(mainCC.distance);
		}
		
		_totalCoins += mainCC.coins;
		_totalPowerUps += mainCC.powerUpsCollected;
		_totalDistance += (int)Math.Round(mainCC.distance);
		_totalJumps += mainCC.jumps;
		_totalSlide += mainCC.slides;
		_totalChangeLane += mainCC.lanesChanged;
		
	}
	
	public enum ShopBuyResults
	{
		Ok,
		NoMoney,
		MaxReached
	}
	
	public ShopBuyResults BuyBonus(int index)
	{
		// canBuy is checked before the price, so an item at its limit reports MaxReached even when
		// affordable; the float price is truncated to int, and index is not range-checked.
		if(bonuses[index].canBuy)
		{
			if((int)bonuses[index].price <= coins)
			{
				coins -= (int)bonuses[index].price;
				bonuses[index].owned++;
				// The purchase is saved before the analytics event is logged.
				Save();
				string eventToLog = string.Empty;
				switch(bonuses[index].nameID)
				{
				case "SuperMedals":
					eventToLog = "Super Medals Boost buy";
					break;
				case "SecondChance":
					eventToLog = "Second Chance";
					break;
				}
				AnalyticsManager.instance.LogEvent(eventToLog);
				return ShopBuyResults.Ok;
			}
			Debug.Log("non posso comprare il bonus: "+bonuses[index].nameID+" non ho abbastanza soldi");
			return ShopBuyResults.NoMoney;
		}
		Debug.Log("non posso comprare il bonus: "+bonuses[index].nameID+" ho raggiunto il numero massimo consentito");
		return ShopBuyResults.MaxReached;
	}
	
	/// <summary>
	/// Follows the same flow as BuyBonus, but a purchase raises the upgrade's level, which selects
	/// the next entry in that upgrade's value arrays.
	/// </summary>
	public ShopBuyResults BuyUpgrade(int index)
	{
		if(upgrades[index].canBuy)
		{
			if((int)upgrades[index].price <= coins)
			{
				coins -= (int)upgrades[index].price;
				upgrades[index].currentLevel++;
				Save();
				
				string eventToLog = string.Empty;
				switch(upgrades[index].nameID)
				{
				case "DoubleUpgrade":
					eventToLog = "SDouble upgrade buy";
					break;
					
				case "MagnetUpgrade":
					eventToLog = "Magnet upgrade buy";
					break;
				
				case "MedalsUpgrade":
					eventToLog = "Medals upgrade Buy";
					break;

				case "ShieldUpgrade":
					eventToLog = "Shield upgrade Buy";
					break;
				}
				
				AnalyticsManager.instance.LogEvent(eventToLog);
				return ShopBuyResults.Ok;
			}
			Debug.Log("non posso comprare l'upgrade: "+upgrades[index].nameID+" non ho abbastanza soldi");
			return ShopBuyResults.NoMoney;
		}
		Debug.Log("non posso comprare l'upgrade: "+upgrades[index].nameID+" ho raggiunto il numero massimo consentito");
		return ShopBuyResults.MaxReached;
	}
	
	public bool mangoSaladActive {
		get {
			return _mangoSaladActive;
		}
		set {
			_mangoSaladActive = value;
		}
	}

	/// <summary>
	/// Adds the pickup's worth to coins and also returns it, so callers must not add the result
	/// again; the int value of type times the multiplier is the worth, so 5 with multiplier 2 adds
	/// 10. Nothing is saved here.
	/// </summary>
	public int GetFruitValue(CoinTypes type)
	{
		_coins += (int)type * _gd.mainCharacterController.coinValueMultiplier;
		return (int)type * _gd.mainCharacterController.coinValueMultiplier;
	}
	
	void ResetGameplayAndScoreValues()
	{
		_mangoSaladActive = false;
	}
	
	/// <summary>
	/// Revive cost is 80% of the first bonus's price plus 0.15 per unit of distance, rounded: a
	/// price of 500 at distance 1000 gives 400 + 150 = 550.
	/// </summary>
	public int GetPriceForRevive(float distance)
	{
		return Mathf.RoundToInt(bonuses[0].price*0.8f + distance*0.15f);
	}
	
	private void PurchaseSuccedeed(string localStoreID, int quantity)
	{
		// Coins are credited and saved before the store purchase is consumed; the localized
		// message and any external listener follow.
		PurchaseSuccedeedCoins(localStoreID, quantity);
		StoreManager.instance.ConsumePurchase(localStoreID);
		UIManager.instance.messageUI.Show(Localization.instance.Get("PurchaseSuccedeed"));
		if (purchasedNotificationSuccessCallback != null)
			purchasedNotificationSuccessCallback(localStoreID, quantity);
	}
	
	private void PurchaseFailed(StoreManager.PurchaseFailed failedReason, string errorMessage)
	{
		UIManager.instance.messageUI.Show(errorMessage);
		if (purchasedNotificationFailedCallback != null)
			purchasedNotificationFailedCallback(failedReason, errorMessage);
	}
	
	private void PurchaseSuccedeedCoins(string localStoreID, int quantity)
	{
		// The coin amount comes from the store item matched by local ID, not from quantity.
		instance.coins += StoreManager.instance.GetStoreItemInfoFromLocalID(localStoreID).coinToAssignWhenPurchased;
		instance.Save();
	}
	
}
