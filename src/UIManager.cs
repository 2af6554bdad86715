using UnityEngine;

public class UIManager : MonoBehaviour {
  
  public AchievementsUIState achievementsUIState;
  public CashUIState cashUIState;
  public InGameOptionsUIState inGameOptionsUIState;
  public InGameUIState inGameUIState;
  public LeaderboardsUIState leaderboardsUIState;
  public MainMenuUIState mainMenuUIState;
  public OptionsUIState optionsUIState;
  public PauseUIState pauseUIState;
  public PostGameUIState postGameUIState;
  public PreGameUIState preGameUIState;
  public ResumeGameCountdownUIState resumeGameCountdownUIState;
  public ReviveUIState reviveUIState;
  public ShopUIState shopUIState;
  public SocialUIState socialUIState;
  public StatsUIState statsUIState;
  public InterstitialAdsUIState adsUIState;
  public ConfirmUI confirmUI;
  public MessageUI messageUI;
  public CoinWidget fruitWidget;
  public TutorialUI tutorialUI;
  public GameOverCountdownUIState gameOverCountdownUIState;
  public UIPanel backgroundPanel;
  public UIState startingState;

  private UIState _currentState = null;
  private UIState _nextState = null;

  private bool allowQuitting;

  /**
   * Singleton Stuff
   * 
   */
  private static UIManager _instance = null;
  public static UIManager instance {
    get {
      if (_instance == null) {
        _instance = FindObjectOfType(typeof(UIManager)) as UIManager;
      }
      
      if (_instance == null) {
        Debug.LogError("Could not locate an UIManager object");
      }
      
      return _instance;
    }
  }
  
  public static bool ThereIsAnActiveInstance() {
    return _instance != null && _instance.gameObject != null;
  }

  /**
   * UIManager Intrerface
   */

  public UIState currentState {
    get {
      return _currentState;
    }
    set {
      if (_nextState == null) {
        _nextState = value;
        if (_currentState) {
          _currentState.OnClosing();
          _currentState.PlayCloseAnimation();
        }
        else {
          ActivateNextGameState();
        }
      }
    }
  }

  /*
   * MonoBehaviour callbacks
   */
  public void OnOpenAnimationEnded() {
    _nextState = null;
    _currentState.OnOpen(); 
  }

  public void OnCloseAnimationEnded() {
    _currentState.OnClosed();
    _currentState.gameObject.SetActiveRecursively(false);
    ActivateNextGameState();
  }

  private void ActivateNextGameState() {
    if (_nextState != null) {
      _currentState = _nextState;
      _currentState.gameObject.SetActiveRecursively(true);
      _currentState.OnOpening();
      _currentState.PlayOpenAnimation();
    }
  }

  private void Awake() {
    _instance = this;
  }

  private void Start () {
    _nextState = startingState;
    ActivateNextGameState();

    string flurryIDkey = string.Empty;
#if UNITY_ANDROID
    flurryIDkey = PluginsIDManager.instance.flurryAppIDAndroid;
#endif

    AnalyticsManager.instance.StartSession(flurryIDkey);
      AnalyticsManager.instance.LogEvent("App Started");
  }

  private void Update() {
    if (Input.GetKeyDown(KeyCode.Escape))
      StartCoroutine("DelayedQuit");
  }

  private void OnApplicationPause(bool paused) {
    if (paused) {
      AnalyticsManager.instance.StopSession();
    } else {
      AnalyticsManager.instance.StartSession(PluginsIDManager.instance.flurryAppIDAndroid);
    }
  }

  public void OnApplicationQuit() {
    AnalyticsManager.instance.LogEvent("App Closed");
    AnalyticsManager.instance.StopSession();
  }

  /*
   * Private functions
   */
  private void DelayedQuit() {
    UIManager.instance.confirmUI.Show(Localization.instance.Get("AreYouSure"), OkPressed, AbortPressed);
  }

  private void OkPressed() {
    allowQuitting = true;
    Application.Quit();
  }

  private void AbortPressed() {
    allowQuitting = false;
  }
}
