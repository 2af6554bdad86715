/*
 * Drives the camera rig's local position and rotation under the character-following parent, once
 * per MyUpdate call. Game code changes state through the public methods and the lianaMode and
 * terrainToBranchesMode properties, and MyUpdate then takes one of three paths: death pose, normal
 * play, or the branches offset mode. Normal play layers, in order, lane smoothing, crouch and jump
 * poses, a bounce roll from bouncingCurve, lane and turn tilts, random shake and the liana offset.
 * Start must run before MyUpdate, since it fetches the parent FollowCharacterSpline and records
 * the starting pose that Reset and most smoothing targets fall back to.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/Actors/Main Camera Manager")]
public class MainCameraManager : MonoBehaviour 
{
	//Componentes
	public CameraManager 	mainCamera;
	public Transform 		cameraTarget;

	public AnimationCurve bouncingCurve;
	
	//Variáveis
	public float changeLaneSmoothTime 		= 0.1f;
	public float bouncingDuration 			= 1f;
	public float bouncingScale 				= 1f;
	public float yLerpSpeed 				= 10f;
	public float changeLaneTiltMagnitude 	= 5f;
	public float changeLaneTiltLerpTime 	= 0.035f;
	public float turningTiltMagnitude 		= 5f;
	public float turningTiltLerpTime 		= 0.3f;
	public float shakeDecay 				= 0.2f;
	public float shakeIntensity				= 0.3f;
	public float rotationShakeIntensity		= 0.3f;
	public float introTime					= 0.45f;
	public float jumpingSmoothTime			= 0.2f;
	public float crouchingSmoothTime		= 0.2f;
	public Vector3 onDieLocalRotation;
	public Vector3 jumpingTargetAngle;
	public Vector3 crouchingLocalPosition;
	public Vector3 crouchingTargetAngle;

	public Vector3 lianaModeOffset = new Vector3(1.3f, 0.0f, 0.0f);
	public Vector3 lianaModeRotation = new Vector3(0.0f, 350.0f, 0.0f);
	public Vector3 jungleToBranchesModeOffset = new Vector3(1.3f, 0.0f, 0.0f);
	public Vector3 jungleToBranchesModeRotation = new Vector3(0.0f, 350.0f, 0.0f);

	private FollowCharacterSpline _followCharacterSpline;

	//Posições iniciais
	private Vector3 	_startingLocalPosition;

	//Others
	private bool _died = false;
	
	//Variáveis que eu mechi
	private Vector3	    _targetPosition;
	private Vector3	    _eulerRotation;
	private Quaternion	_localRotation;
	private Quaternion	_startingLocalRotation;
	private float	    _tiltTargetEulerRotation;
	private float	    _currentTiltTargetEulerRotation;
	private float	    _tiltTurningEulerRotation;
	private float	    _currentTiltTurningEulerRotation;
	/// <summary>
	/// Phase of the bounce roll in seconds, kept within one bouncingDuration while bouncing.
	/// </summary>
	private float	    _timer;
	private bool	    _bouncing;
	private bool	    _turning;
	/// <summary>
	/// Counts down from introTime during the Intro camera state; BeginFollowLookAt sets it to
	/// float.MaxValue so it does not run out.
	/// </summary>
	private float	    _introTimer;
	private float	    _vel1;
	private float		_vel2;
	private Vector3		_velVect;
	private Vector3		_velVect2;
	private Vector3		_velVect3; // rotation
	private float		_shakeIntensity;
	private float	    _shakeRotIntensity;
	private Vector3	    _shakeLocalPos;
	private Quaternion  _shakeRotOffset;
	private Vector3		_localPosition;

	private bool		_lianaMode = false;
	private bool		_terrainToBranchesMode = false;
	/// <summary>
	/// Eased toward _offsetTarget and _rotationTarget, then applied on top of the normal pose each
	/// frame in liana mode.
	/// </summary>
	private Vector3		_offsetAccum;
	private Vector3		_offsetTarget;
	private Quaternion	_rotationAccum;
	private Quaternion	_rotationTarget;

	void Start()
	{
		// The parent must carry a FollowCharacterSpline, because normal play reads its
		// mainCharController every frame.
		_followCharacterSpline = transform.parent.GetComponent<FollowCharacterSpline>();
		_startingLocalPosition	= new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		_startingLocalRotation = transform.localRotation;
		Reset();
	}

	/// <summary>
	/// Returns the rig to the pose captured in Start and clears smoothing velocities, tilts, bounce
	/// and modes; the intro timer and shake intensities are left as they are.
	/// </summary>
	public void Reset()
	{
		mainCamera.Reset();

		_localPosition						= _startingLocalPosition;
		_targetPosition						= _startingLocalPosition;
		_localRotation						= _startingLocalRotation;
		_eulerRotation						= _startingLocalRotation.eulerAngles;
		_died								= false;
		_tiltTargetEulerRotation			= 0f;
		_currentTiltTargetEulerRotation		= 0f;
		_tiltTurningEulerRotation			= 0f;
		_currentTiltTurningEulerRotation	= 0f;
		_bouncing							= false;
		_turning							= false;
		_timer								= 0f;
		_velVect							= Vector3.zero; // velocidade, usado no SmoothDamp() da posição
		_velVect2							= Vector3.zero;
		_velVect3							= Vector3.zero;
		_offsetAccum						= Vector3.zero;
		_offsetTarget						= Vector3.zero;
		_rotationAccum						= Quaternion.identity;
		_rotationTarget						= Quaternion.identity;

		_vel1 = 0.0f;
		_vel2 = 0.0f;
		// Goes through the property so the liana offset and rotation targets are zeroed as well.
		lianaMode = false;
		_terrainToBranchesMode = false;
	}
	
	public void MyUpdate()
	{
		// A zero time scale freezes the rig entirely, including the intro countdown.
		if(Time.timeScale <= 0) {
			return;
		}
		if(mainCamera.state == CameraManager.State.Intro){
			_introTimer -= Time.deltaTime;
			// Checked every frame, so StartFollowing is called again on each update until the
			// camera leaves the Intro state.
			if(_introTimer < 0){
				mainCamera.StartFollowing(this);
			}
		}
		// Death takes precedence over both other paths; it eases back to the starting position and
		// toward onDieLocalRotation, reusing the normal-play velocities.
		if(_died){
			_localPosition = Vector3.SmoothDamp(_localPosition, _startingLocalPosition, ref _velVect, changeLaneSmoothTime);
			_eulerRotation = Vector3.SmoothDamp(_eulerRotation, onDieLocalRotation, ref _velVect3, crouchingSmoothTime);
			_localRotation.eulerAngles = _eulerRotation;

			ShakeUpdate();
		}else if(!_terrainToBranchesMode){
			
			_localPosition	= Vector3.SmoothDamp(_localPosition, _targetPosition, ref _velVect, changeLaneSmoothTime);

			// Crouching pulls the whole local position toward crouchingLocalPosition on top of the
			// lane damping, with its own velocity; turning suppresses it.
			if(_followCharacterSpline.mainCharController.crouching && !_followCharacterSpline.mainCharController.turning){
				_localPosition = Vector3.SmoothDamp(_localPosition, crouchingLocalPosition, ref _velVect2, crouchingSmoothTime);
			}


			if(_bouncing){
				// A non-positive duration would make the wrap loop below never end and divide by
				// zero in the roll calculation, so it is forced to 1.
				if(bouncingDuration <= 0) bouncingDuration = 1;
				// The timer wraps by whole durations, e.g. duration 1 and timer 2.3 becomes 0.3.
				_timer += Time.deltaTime;
				while(_timer > bouncingDuration) _timer -= bouncingDuration;
			}else{
				_timer = 0;
			}

			// Crouching without turning wins, then rising in a jump tilts toward
			// jumpingTargetAngle, while falling or plain running eases back to the starting
			// angles.
			if(_followCharacterSpline.mainCharController.crouching && !_followCharacterSpline.mainCharController.turning){
				_eulerRotation = Vector3.SmoothDamp(_eulerRotation, crouchingTargetAngle, ref _velVect3, crouchingSmoothTime);
			}else if(_followCharacterSpline.mainCharController.jumping){
				if(_followCharacterSpline.mainCharController.verticalSpeed > 0){
					_eulerRotation = Vector3.SmoothDamp(_eulerRotation, jumpingTargetAngle, ref _velVect3, jumpingSmoothTime);
				} else {
					_eulerRotation = Vector3.SmoothDamp(_eulerRotation, _startingLocalRotation.eulerAngles, ref _velVect3, jumpingSmoothTime);
				}
			}else{
				_eulerRotation = Vector3.SmoothDamp(_eulerRotation, _startingLocalRotation.eulerAngles, ref _velVect3, jumpingSmoothTime);
			}

			// Roll is rebuilt each frame from the starting roll plus the bounce curve, discarding
			// the damped z; yaw is pinned to zero.
			_eulerRotation.z = _startingLocalRotation.eulerAngles.z + bouncingCurve.Evaluate(_timer/bouncingDuration)*bouncingScale;
			_eulerRotation.y = 0;


			// Once the lane tilt gets within 0.1 degree of its target, the target drops to 0, so
			// magnitude 5 and direction -1 tilt to about -5 and then swing back.
			_currentTiltTargetEulerRotation = Mathf.SmoothDamp(_currentTiltTargetEulerRotation, _tiltTargetEulerRotation, ref _vel1, changeLaneTiltLerpTime);
			if(Mathf.Abs(_currentTiltTargetEulerRotation - _tiltTargetEulerRotation) < 0.1f){
				_tiltTargetEulerRotation = 0f;
			}

			// Turning tilt is held while turning and eases back to zero after EndTurning.
			if(!_turning) _tiltTurningEulerRotation = 0;
			_currentTiltTurningEulerRotation	= Mathf.SmoothDamp(_currentTiltTurningEulerRotation, _tiltTurningEulerRotation, ref _vel2, turningTiltLerpTime);

			_eulerRotation.z += _currentTiltTargetEulerRotation + _currentTiltTurningEulerRotation;
			_localRotation.eulerAngles = _eulerRotation;

			// ShakeUpdate writes the transform first; UpdateLianaMode then adds its offset and
			// rotation to that result, so this order matters.
			ShakeUpdate();
			UpdateLianaMode();
		}else{
			// Branches mode moves position only, leaving the rotation from the last normal-play
			// frame in place.
			UpdateOffsetMode();
		}
	}
	
	/// <summary>
	/// Applies _localPosition and _localRotation to the transform, jittered while either shake
	/// intensity is above zero.
	/// </summary>
	private void ShakeUpdate()
	{
		if(_shakeIntensity > 0 || _shakeRotIntensity > 0){
			_shakeLocalPos		= _localPosition  + Random.insideUnitSphere * _shakeIntensity; //puxa uma direção aleatória dentro de uma sphera de raio 'shakeIntensity'
			// Each quaternion component is nudged by up to 0.2 times the rotation shake intensity.
			_shakeRotOffset		= new Quaternion( _localRotation.x + Random.Range(-_shakeRotIntensity, _shakeRotIntensity) * .2f,
												  _localRotation.y + Random.Range(-_shakeRotIntensity, _shakeRotIntensity) * .2f,
												  _localRotation.z + Random.Range(-_shakeRotIntensity, _shakeRotIntensity) * .2f,
												  _localRotation.w + Random.Range(-_shakeRotIntensity, _shakeRotIntensity) * .2f); //a cada iteração ele cria uma nova rotação aleatória
			
			// Intensities fall linearly and stop at zero; with intensity 0.3 and decay 0.2 the
			// shake lasts 1.5 seconds.
			_shakeIntensity		= Mathf.Clamp(_shakeIntensity    - shakeDecay * Time.deltaTime, 0, float.MaxValue);
			_shakeRotIntensity	= Mathf.Clamp(_shakeRotIntensity - shakeDecay * Time.deltaTime, 0, float.MaxValue);
		}else{
			_shakeLocalPos  = _localPosition;
			_shakeRotOffset = _localRotation;
		}
		
		transform.localPosition	= _shakeLocalPos;
		transform.localRotation	= _shakeRotOffset;
	}

	private void UpdateLianaMode(){
		// Each frame closes 5 times deltaTime of the remaining gap, about 8% at 60 frames per
		// second.
		_offsetAccum = Vector3.Lerp(_offsetAccum, _offsetTarget, 5.0f * Time.deltaTime);
		transform.localPosition += _offsetAccum;
		_rotationAccum = Quaternion.Lerp(_rotationAccum, _rotationTarget, 5.0f * Time.deltaTime);
		transform.localRotation *= _rotationAccum;
	}

	private void UpdateOffsetMode(){
		// Here _offsetTarget serves as the local position itself, not an offset, approached at 3
		// times deltaTime per frame.
		_localPosition = Vector3.Lerp(_localPosition, _offsetTarget, 3.0f * Time.deltaTime);
		transform.localPosition = _localPosition;
	}

	public void StartGame(bool immediateStart)
	{
		// Starts the intro countdown that MyUpdate uses to hand over to following.
		_introTimer = introTime;
		if(immediateStart){
			mainCamera.ImmediateStart(this);
		}else{
			mainCamera.StartIntro(this);
		}

		StartBouncing();
	}
	
	public void BeginFollowLookAt()
	{
		_introTimer = float.MaxValue;
		mainCamera.StartIntro(this);
	}
	
	public void BeginFollow()
	{
		mainCamera.StartFollowingCutcene(this);
	}

	public void MoveLateralTo(float x, int direction)
	{
		// Only the target x changes; the sign of direction picks which way the camera tilts.
		_targetPosition.x			  = x;
		_tiltTargetEulerRotation = changeLaneTiltMagnitude * direction;
	}
	
	public void StopBouncing()
	{
		_bouncing = false;
	}
	
	public void StartBouncing()
	{
		_bouncing = true;
	}
	
	public void BeginTurning(int direction)
	{
		_turning 					= true;
		// The sign of direction picks the tilt side; the tilt holds until EndTurning.
		_tiltTurningEulerRotation	= turningTiltMagnitude * direction;
	}
	
	public void EndTurning()
	{
		_turning = false;
	}

	public void Shake()
	{
		// Restarts both intensities at the inspector values, so repeated calls reset the shake
		// rather than stacking it.
		_shakeLocalPos 	= Vector3.zero;
		_shakeRotOffset	= Quaternion.identity;
		_shakeIntensity 	= shakeIntensity;
		_shakeRotIntensity = rotationShakeIntensity;
	}

	public bool lianaMode{
		set{
			_lianaMode = value;
			// The targets are eased toward in UpdateLianaMode, so the switch blends in over
			// several frames.
			if(_lianaMode){
				_offsetTarget = lianaModeOffset;
				_rotationTarget = Quaternion.Euler(lianaModeRotation);

			}else{
				_offsetTarget = Vector3.zero;
				_rotationTarget = Quaternion.identity;
			}
		}
		get{
			return _lianaMode;
		}
	}

	public bool terrainToBranchesMode{
		set{
			_terrainToBranchesMode = value;
			// Switching on also starts the camera cutscene and sends MyUpdate into
			// UpdateOffsetMode.
			if(_terrainToBranchesMode){
				mainCamera.StartCutscene();
				_offsetTarget = jungleToBranchesModeOffset;
				_rotationTarget = Quaternion.Euler(jungleToBranchesModeRotation);
			}else{
				_offsetTarget = Vector3.zero;
				_rotationTarget = Quaternion.identity;
			}
		}
		get{
			return _terrainToBranchesMode;
		}
	}

	/// <summary>
	/// Writes the fields directly, so neither property setter runs and no cutscene is started.
	/// </summary>
	public void ResetDie(){
		_offsetTarget = Vector3.zero;
		_rotationTarget = Quaternion.identity;
		_lianaMode = false;
		_terrainToBranchesMode = false;
		_died = false;
	}

	public void Died()
	{
		_died = true;
	}

	public Vector3 GetPositionToLookAtInIntro()
	{
		// World position of cameraTarget, not a local one.
		return cameraTarget.position;
	}
	
	//Others
	public void ResetFollowLerp()
	{
		mainCamera.ResetFollowLerp();
	}

	public void HoldCamera()
	{
		mainCamera.StopFollowing();
	}

	public void UnholdCamera()
	{
		mainCamera.SetToGameState();
	}
}
