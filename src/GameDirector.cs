/*
 * Runs the game session. Awake sets a 30 fps target, registers the two music clips and takes the
 * first character as the player, and Start resets the world and wires that character to the camera
 * and sky. StartRunning spends a SuperMedals bonus when one is owned, resets the pool, coins,
 * world and character, and starts the run and its music. A revive flag limits each run to one
 * revive, so a second game over goes straight to the post-game screen.
 */
using UnityEngine;
using PlayHaven;

public class GameDirector : MonoBehaviour {
	
	private GameObject _mainCharacter;
	public GameObject[] characters;
	public FollowCharacterSpline followCharacterSpline;
	public SkyDome skyDome;
	
	private static GameDirector _instance = null;
	public static GameDirector instance{
		get{
			if(_instance == null) _instance = FindObjectOfType(typeof(GameDirector)) as GameDirector;
			if(_instance == null) Debug.LogError("Could not locate an GameDirector object");
			return _instance;
		}
	}
	
	public static bool ThereIsAnActiveInstance()
	{
		return _instance != null && _instance.gameObject != null;
	}
	
	/// <summary>
	/// Outside play mode Awake has not set _mainCharacter, so editor code gets the first character.
	/// </summary>
	public GameObject mainCharacter{
		get{
			if(Application.isPlaying) return _mainCharacter;
			return characters[0];
		}
	}
	
	
	private MainCharacterController _mainCharacterController;
	public MainCharacterController mainCharacterController{
		get{
			return _mainCharacterController;
		}
	}
	
	private MegaMovePlayer _megaMovePlayer;
	public MegaMovePlayer megaMovePlayer{
		get{
			return _megaMovePlayer;
		}
	}
	
	public AudioClip menuMusic;
	public AudioClip inGameMusic;
	
	public GameObject playHavenCRGameLaunch;
	
	private float _inGameTimeScale = 1.0f;
	public float inGameTimeScale{
		get{
			return _inGameTimeScale;
		}
	}
	
	/// <summary>
	/// Time.timeScale is set here; Reset restores the stored value to 1 but leaves Time.timeScale
	/// unchanged.
	/// </summary>
	public void SetInGameTileScale(float timeScale)
	{
		_inGameTimeScale = timeScale;
		Time.timeScale = _inGameTimeScale;
	}

	void Awake()
	{
		Application.targetFrameRate = 30;
		_instance = this;
		
		//inizializza la classe che gestisce le musiche
		Jukebox.Init();
		
		//aggiunge alla classe le musiche da gestire (mi sembrano solo due quindi possono essere aggiunte a mano, per prudenza ho usato l'awake)
		Jukebox.AddClip(menuMusic.name, menuMusic);
		// Clips are keyed by their asset names, which StartRunning uses to play the in-game music.
		Jukebox.AddClip(inGameMusic.name, inGameMusic);
		
		_mainCharacter = characters[0];
		
		_mainCharacterController = _mainCharacter.GetComponent<MainCharacterController>();
		_megaMovePlayer = _mainCharacter.GetComponent<MegaMovePlayer>();
		
		skyDome.mainCharacter = _mainCharacter.transform;
	}
	
	void OnDestroy() {
		_instance = null;
	}
	
	private bool _reviveUsed = false;
	
	public void Reset()
	{
		GameData gd = GameData.instance;
		_reviveUsed = false;
		_inGameTimeScale = 1.0f;
		
		// Pooled objects are returned before the coin and world managers rebuild. The third
		// upgrade must be a NewFruitsUpgrade or the cast throws.
		GameObjectPool.DespawnAllActiveChildren();
		
		CoinManager.instance.Reset(((NewFruitsUpgrade)gd.upgrades[2]).GetProbability(), 5);
		WorldDirector.instance.Reset(gd.tutorialDone == 0);
		if (BackgroundDirector.instance != null)
			BackgroundDirector.instance.Reset();
		
		ResetCharacter();
	}
	
	void ResetCharacter()
	{
		
		// Needs WorldDirector.Reset to have run first, so that startingSegment points at the new
		// starting segment.
		_mainCharacterController.startingSegment = WorldDirector.instance.startingSegment;
		_mainCharacter.GetComponent<MegaShapeFollow>().Targets[0].shape = WorldDirector.instance.startingSegment.spline;
		
		_mainCharacterController.ResetController();
		
		followCharacterSpline.mainCameraManager.Reset();
	}
	
	void Start()
	{
		Reset();
		
		// Runs ResetCharacter a second time and also wires the camera and sky dome to the
		// character.
		ChangeCharacter(_mainCharacter);
	}
	
	void OnApplicationPause(bool paused)
	{
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
	}
	
	public void StartRunning()
	{
		GameData gd = GameData.instance;
		// One SuperMedals is consumed before Reset and is not saved here; the new count reaches
		// PlayerPrefs on the next GameData.Save.
		if(gd.bonuses[(int)BonusTypes.SuperMedals].owned > 0)
		{
			CoinManager.instance.onlyBonusCoin = true;
			gd.bonuses[(int)BonusTypes.SuperMedals].owned--;
			if(gd.bonuses[(int)BonusTypes.SuperMedals].owned < 0)
				gd.bonuses[(int)BonusTypes.SuperMedals].owned = 0;
		}
		else
		{
			CoinManager.instance.onlyBonusCoin = false;
		}
		
		Reset();
		UIManager.instance.inGameUIState.DisableNoiseEffect();
		UIManager.instance.inGameUIState.yearsAndPlace.Hide();
		_mainCharacterController.StartRunning(false);
		_mainCharacterController.GetComponent<MainCharacterBonusEffects>().Init();
		Jukebox.PlayWithFade(inGameMusic.name, 4f);
		
		// This is set after Reset, so this run's world was already built in tutorial mode.
		if(GameData.instance.tutorialDone == 0)
		{
			GameData.instance.tutorialDone = 1; 
		}
	}
	
	public void UseReviveWithCoins()
	{
		_reviveUsed = true;
		mainCharacterController.Revive();	
	}
	
	public void OnGameOver()
	{
		// The first game over offers a revive; once UseReviveWithCoins has set the flag, the run
		// ends at the post-game screen. Reset clears the flag.
		if(_reviveUsed)
		{
			UIManager.instance.currentState = UIManager.instance.postGameUIState;
		}
		else
		{
			UIManager.instance.currentState = UIManager.instance.reviveUIState;
		}
	}
	
	public void ChangeCharacter(GameObject newCharacter)
	{
		_mainCharacter = newCharacter;
		
		_mainCharacterController = _mainCharacter.GetComponent<MainCharacterController>();
		_megaMovePlayer = _mainCharacter.GetComponent<MegaMovePlayer>();
		
		ResetCharacter();
		
		followCharacterSpline.mainCharController = _mainCharacterController;
		followCharacterSpline.mainCameraManager.cameraTarget = _mainCharacterController.cameraTarget;
		
		skyDome.mainCharacter = _mainCharacter.transform;
	}
}
