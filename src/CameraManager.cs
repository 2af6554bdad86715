/*
 * Moves the rendering camera in LateUpdate by following a MainCameraManager through a small state
 * machine. Each frame it first updates the spline follower and the manager. Intro and Cutscene
 * then turn toward the manager's look-at point, while Game eases position and rotation toward the
 * manager's transform with a lerp speed that rises every second until the camera simply copies it.
 * Idle and Holded leave the transform alone. The start methods set the manager and the state, and
 * Reset restores the pose recorded in Awake.
 */
using UnityEngine;


[AddComponentMenu("Norreno Studios/Camera/Camera Manager")]
public class CameraManager : MonoBehaviour {

	public enum State {
		Idle, Intro, Game, Holded, Cutscene
	};//Enumeratore che descrive i vari stadi in cui può trovarsi la telecamera.

	/// <summary>
	/// Lerp speed that Game state builds up from after Reset, StartIntro or ResetFollowLerp.
	/// </summary>
	public float startingLerpSpeed;
	private MainCameraManager _mainCameraManager;//Manager delle tre telecamere presenti.
	public FollowCharacterSpline followCharacter;//Utilizzato per le curve (tutte queste callbacks servono per migliorare la fluidità)
	private State _state;//Stato attuale della telecamera
	private float _lerpSpeed;//Interpolazione tra le telecamere
	private Vector3 _startingPosition;
	private Quaternion _startingRotation;
	private Vector3 _startingLocalEulerAngles;
	private Vector3 _tempPos;//Utilizzato per allocare meno memoria durante i calcoli.
	/// <summary>
	/// Added to _lerpSpeed for each second spent in Game state.
	/// </summary>
	public float lerpIncrementPerSecond = 8;
	public float cutsceneLerpSpeed = 5;
	/// <summary>
	/// Once _lerpSpeed reaches this value, Game state copies the target instead of lerping. The
	/// clamp caps the speed at lerpLimit + 100.
	/// </summary>
	public float lerpLimit = 20;
	public float lookAtLerpSpeed = 40;//Utilizzato durante l'intro per il lookat.

	/// <summary>
	/// Records the scene pose so Reset can bring the camera back to it.
	/// </summary>
	void Awake()
	{
		_startingPosition = transform.position;
		_startingRotation = transform.rotation;
		_startingLocalEulerAngles = transform.localRotation.eulerAngles;
		_tempPos = new Vector3();
	}

	/// <summary>
	/// Runs after every Update and refreshes the follower and manager first, so the state handling
	/// below reads their updated transforms.
	/// </summary>
	void LateUpdate () {
		if (followCharacter) {
			followCharacter.MyUpdate();
		}
		if (_mainCameraManager) {
			_mainCameraManager.MyUpdate();
		}
		switch (_state) {
			case State.Idle:
				break;
			case State.Intro:
				if (_mainCameraManager) {
					Quaternion lookAtRot = Quaternion.LookRotation(_mainCameraManager.GetPositionToLookAtInIntro() - transform.position);
					transform.rotation = Quaternion.Slerp(transform.rotation, lookAtRot, Time.deltaTime * lookAtLerpSpeed);
				}
				break;
			case State.Game:
				if (_mainCameraManager) {
					_tempPos.Set(_mainCameraManager.transform.position.x, _mainCameraManager.transform.position.y, _mainCameraManager.transform.position.z);
					// Example: from a starting speed of 0, with increment 8 and limit 20, the
					// camera lerps for 2.5 s and then copies the target exactly.
					_lerpSpeed = Mathf.Clamp(_lerpSpeed + lerpIncrementPerSecond * Time.deltaTime, 0, lerpLimit + 100);
					if (_lerpSpeed < lerpLimit) {
						// The factor is speed times deltaTime, so speed 10 with 0.02 s frames
						// closes 20% of the gap each frame.
						transform.position = Vector3.Lerp(transform.position, _tempPos , _lerpSpeed * Time.deltaTime);
						transform.rotation = Quaternion.Lerp(transform.rotation, _mainCameraManager.transform.rotation, _lerpSpeed * Time.deltaTime);
					} else {
						transform.position = _tempPos;
						transform.rotation = _mainCameraManager.transform.rotation;
					}
				}
				break;
			case State.Holded:
				break;
			case State.Cutscene:
				// Unlike Game, a cutscene copies the manager's position at once and only slerps
				// the rotation toward the intro look-at point.
				_tempPos.Set(_mainCameraManager.transform.position.x, _mainCameraManager.transform.position.y, _mainCameraManager.transform.position.z);
				transform.position = _tempPos;
				Quaternion cutsceneLookAtRot = Quaternion.LookRotation(_mainCameraManager.GetPositionToLookAtInIntro() - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, cutsceneLookAtRot, Time.deltaTime * lookAtLerpSpeed);
				break;
		}
	}

	/// <summary>
	/// Restores the Awake pose and starting lerp speed and returns to Idle. The manager reference
	/// is kept.
	/// </summary>
	public void Reset() {
		transform.position = _startingPosition;
		transform.rotation = _startingRotation;
		_lerpSpeed = startingLerpSpeed;
		_state = State.Idle;
	}

	public void SetCameraManager(MainCameraManager mainCameraManager) {
		_mainCameraManager = mainCameraManager;
	}

	public void StartIntro(MainCameraManager mainCameraManager) {
		_mainCameraManager = mainCameraManager;
		_state = State.Intro;
		ResetFollowLerp();
	}

	/// <summary>
	/// Has the same effect as StartFollowing: it sets the manager and Game state and keeps the lerp
	/// speed built up so far.
	/// </summary>
	public void ImmediateStart(MainCameraManager mainCameraManager) {
		_mainCameraManager = mainCameraManager;
		_state = State.Game;
	}

	public void StartFollowing(MainCameraManager mainCameraManager) {
		_mainCameraManager = mainCameraManager;
		_state = State.Game;
	}

	/// <summary>
	/// Follows in Game state, but starts the lerp at cutsceneLerpSpeed instead of
	/// startingLerpSpeed.
	/// </summary>
	public void StartFollowingCutcene(MainCameraManager mainCameraManager) {
		_mainCameraManager = mainCameraManager;
		_state = State.Game;
		_lerpSpeed = cutsceneLerpSpeed;
	}
	
	public void ResetFollowLerp() {
		_lerpSpeed = startingLerpSpeed;
	}

	public State state {get {return _state;}}

	/// <summary>
	/// Holded freezes the camera where it is until a start method or SetToGameState changes the
	/// state.
	/// </summary>
	public void StopFollowing() {
		_state = State.Holded;
	}

	public void SetToGameState() {
		_state = State.Game;
	}

	/// <summary>
	/// Relies on a manager set earlier through a start method or SetCameraManager.
	/// </summary>
	public void StartCutscene() {
		_state = State.Cutscene;
	}

	/// <summary>
	/// Places the camera directly. In Game state, the following frames lerp on from this pose.
	/// </summary>
	public void SetPosition(Transform targetTransform) {
		transform.position = targetTransform.position;
		transform.rotation = targetTransform.rotation;
	}
	
}
