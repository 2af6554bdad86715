using UnityEngine;

/// This class is used to manage all the bonus effects used by the bonus items
[RequireComponent(typeof(MainCharacterController))]
[AddComponentMenu("Norreno Studios/Actors/Main Character Bonus Effects")]

public class MainCharacterBonusEffects : IgnoreTimeScale
{
	public const int bonusNumber = 2;

	public bool useCheatKeys = false; // this is used to enable some cheat keys

	public Material extraLifeFeedbackEffect;
		
	// private components	
	GameData _gd;
	CoinManager _cm;
	MainCharacterController _mcController;
	// private variables
	bool _reborning=false;
	float _materialBlinkTimer=0;
	/// <summary>
	/// Indexed by casting BonusTypes to int, so every enum value used with IsActive must be below
	/// bonusNumber.
	/// </summary>
	bool[] _bonusArray = new bool[bonusNumber];
	
	void Awake()
	{
		// gets the needed components
		_gd = GameData.instance;
		_cm = CoinManager.instance;
		_mcController = GetComponent<MainCharacterController>();
	}
	
	void Update()
	{
		if (useCheatKeys) UpdateCheatKeys();      
		
		UpdateRealTimeDelta();
		
		// if this is the reborn effect deal with the material
		if (_reborning && _mcController.autoDriveTimer<2)
		{
			_materialBlinkTimer-=Time.deltaTime;
			if (_materialBlinkTimer <= 0)
			{
				// change the material
				if (_mcController.GetMaterial().name == extraLifeFeedbackEffect.name + " (Instance)") _mcController.RestoreMaterial();
				else _mcController.SetMaterial(extraLifeFeedbackEffect);
				
				// Toggles every 0.25 s, so a full on-off blink takes half a second.
				_materialBlinkTimer = 0.25f;
			}
		}	
	}
		
	void UpdateCheatKeys()
	{
		if (Input.GetKeyDown(KeyCode.J)) ActivateSecondChance(); // set an extra life	
	}
	
	public void Reset()
	{	
		for (int i=0; i<_bonusArray.Length; ++i) _bonusArray[i] = false; // deactivate all bonuse
		_reborning = false;
	}
	
	public void Init()
	{
		// this is called at the menu, store here the bonuses bought by the player
		if (_gd.bonuses[(int)BonusTypes.SecondChance].owned>0) 
		{
			ActivateSecondChance(); // activate the second chance
			// Consumed and saved at Init, so the item is spent even if the run never needs a
			// revival.
			_gd.bonuses[(int)BonusTypes.SecondChance].owned--; // subtract one bonus from the inventory - the extra "if" is for sanity check
			if (_gd.bonuses[(int)BonusTypes.SecondChance].owned<0) _gd.bonuses[(int)BonusTypes.SecondChance].owned = 0;
		}
		GameData.instance.Save();
	}
	
	public void BeginRun()
	{
	}
	
	public void ActivateSecondChance()
	{
		_bonusArray[(int)BonusTypes.SecondChance] = true; // set the second chance as actived
		_mcController.reborn = true; // set the actor controller as ready to be activated
	}
	
	public void DeactivateSecondChance()
	{
		_bonusArray[(int)BonusTypes.SecondChance] = false; // set the second chance as deactivated
		_mcController.reborn = false; // the actor controller can no longer be reborn
	}

	
	public void OnBeginReborn()
	{	
		_reborning = true; // reborn started
		_mcController.SetMaterial(extraLifeFeedbackEffect); // set blinning material
		 // Zero makes the first blink toggle happen on the next qualifying frame.
		 _materialBlinkTimer = 0;
	}
	
	public void OnEndReborn()
	{	
		_reborning = false; // reborn ended
		_mcController.RestoreMaterial(); // restore original material
	}
	
	public bool IsActive(BonusTypes bonus)
	{
		return _bonusArray[(int)bonus];
	}

	public void OnResurrect()
	{		
		Debug.Log("MORTO IL BONUS EFFECT");
		DeactivateSecondChance();
	}

}
