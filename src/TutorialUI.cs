/*
 * Runs a single-gesture tutorial prompt. Each tutorial call plays an arrow clip, saves
 * GameDirector's inGameTimeScale, passes 0 to SetInGameTileScale and records the expected swipe.
 * Update then waits for that swipe or the matching arrow key, hides the prompt, which restores the
 * saved scale, and forwards the input to the main character controller. The pause button stays
 * hidden while this UI is enabled.
 */
using UnityEngine;

public class TutorialUI : UIState {

  public Animation arrow;
  public GameObject pauseButton;

  private string _expectedSwipe = string.Empty;
  private SwipeDetector _sd;
  private bool _started = false;
  private float _oldTimeScale;
  private string _currentAnim = string.Empty;

  /*
   * MonoBehaviour callbacks
   */
  void Start () {
    _started = true;
    // The first OnEnable runs before Start, while _started is still false, so the swipe detector
    // is fetched only on this second call.
    OnEnable();
  }
	
  void OnEnable () {
    if (_started) {
      _sd = GameDirector.instance.mainCharacter.GetComponent<SwipeDetector>();
    }
    pauseButton.SetActiveRecursively(false);
  }
	
  void OnDisable () {
    _sd = null;
    pauseButton.SetActiveRecursively(true);
  }
	
  void Update () {
    UpdateRealTimeDelta();

    if (_sd == null)
      _sd = GameDirector.instance.mainCharacter.GetComponent<SwipeDetector>();

    // Each branch hides first and then sends the same input that the gesture would normally give.
    if (_expectedSwipe != string.Empty) {
      if (_expectedSwipe == SwipeDetector.Up) {
        if (_sd.Swiped(SwipeDetector.Up) || Input.GetKey(KeyCode.UpArrow)) {
          Hide();
          GameDirector.instance.mainCharacterController.UpInput();
        }
      }

      if (_expectedSwipe == SwipeDetector.Down) {
        if (_sd.Swiped(SwipeDetector.Down) || Input.GetKey(KeyCode.DownArrow)) {
          Hide();
          GameDirector.instance.mainCharacterController.DownInput();
        }
      }

      if (_expectedSwipe == SwipeDetector.Left) {
        if (_sd.Swiped(SwipeDetector.Left) || Input.GetKey(KeyCode.LeftArrow)) {
          Hide();
          GameDirector.instance.mainCharacterController.LeftInput();
        }
      }

      if (_expectedSwipe == SwipeDetector.Right) {
        if (_sd.Swiped(SwipeDetector.Right) || Input.GetKey(KeyCode.RightArrow)) {
          Hide();
          GameDirector.instance.mainCharacterController.RightInput();
        }
      }
    }

    if (_currentAnim != string.Empty) {
      // Moves the clip forward by real elapsed time from the base class and samples it, so the
      // arrow keeps moving whatever the time scale.
      arrow[_currentAnim].time += realTimeDelta;
      arrow.Sample();
    }
  }

  /*
   * Public functions Callbacks
   */

  public void PlaySwipeRightTutorial() {
    _currentAnim = "ArrowSwipeRight";
    arrow.Play(_currentAnim);
  }

  public void PlaySwipeLeftTutorial() {
    _currentAnim = "ArrowSwipeLeft";
    arrow.Play(_currentAnim);
  }

  public void PlaySwipeUpTutorial() {
    _currentAnim = "ArrowSwipeUp";
    arrow.Play(_currentAnim);
  }

  public void PlaySwipeDownTutorial() {
    _currentAnim = "ArrowSwipeDown";
    arrow.Play(_currentAnim);
  }

  public void Hide() {
    arrow.Stop();
    // Deactivating the object runs OnDisable, which shows the pause button again.
    gameObject.SetActiveRecursively(false);
    GameDirector.instance.SetInGameTileScale(_oldTimeScale);
    _currentAnim = string.Empty;
  }

  public void TutorialJump() {
    PlaySwipeUpTutorial();
    // The scale is read before zeroing so that Hide can put the old value back.
    _oldTimeScale = GameDirector.instance.inGameTimeScale;
    GameDirector.instance.SetInGameTileScale(0f);
    _expectedSwipe = SwipeDetector.Up;
  }

  public void TutorialSlide() {
    PlaySwipeDownTutorial();
    _oldTimeScale = GameDirector.instance.inGameTimeScale;
    GameDirector.instance.SetInGameTileScale(0f);
    _expectedSwipe = SwipeDetector.Down;
  }

  public void SwipeLeftTutorial() {
    PlaySwipeLeftTutorial();
    _oldTimeScale = GameDirector.instance.inGameTimeScale;
    GameDirector.instance.SetInGameTileScale(0f);
    _expectedSwipe = SwipeDetector.Left;
  }

  public void SwipeRightTutorial() {
    PlaySwipeRightTutorial();
    _oldTimeScale = GameDirector.instance.inGameTimeScale;
    GameDirector.instance.SetInGameTileScale(0f);
    _expectedSwipe = SwipeDetector.Right;
  }
}
