using UnityEngine;
using System;

// MainCharacter controller serves as mediator for the character components and
// keeps control of the character's state machine.
// It was necessary to divide it into components because the MegaFiers
// component seems to not work properly with multiple target modifiers.
// So the MainCharacter's components are:
//	- The MainCharacterController.
//	- The MegaMovePlayer (the locomotion mega fier).
[AddComponentMenu("Norreno Studios/Actors/Main Character Controller")]
[RequireComponent(typeof(MegaMovePlayer))]
public class MainCharacterController : MonoBehaviour
{
	public enum DieCauses
	{
		NONE,
		HOLE,
		COLLISION_HIGH,
		COLLISION_LOW
	}

	private enum State
	{
		IDLE,
		START_RUN,
		RUNNING,
		JUMPING,
		JUMP_LANDING,
		CROUCHING,
		CHANGING_LANE_SX,
		CHANGING_LANE_DX,
		CHANGING_LANE_JUMPING_SX,
		CHANGING_LANE_JUMPING_DX,
		DIEING_HOLE,
		DIEING_COLLISION,
		ON_LIANA,
		REBORNING,
		SELECTION_OUT,
		SELECTION_IN
	}

	public float startSpeed = 20.0f;
	public float maxSpeed = 35.0f;
	public float speedIncrement = 0.1f;
	public float jumpSpeed = 0.12f;

	public int laneNumber = 3;

	public float changeLaneStartTime = 0.15f;
	public float changeLaneMinTime = 0.08f;		// the change line time to use when going at max speed.

	public float fromJumpToCrouchSpeed = -0.2f;

	public GameObject timeManager;
	public GameObject gfx;

	public Animations animations;

	public Transform lianaAnchor;
	public Transform cameraTarget;
	public bool invulnerable = false;
	
	[HideInInspector]
	public Segment startingSegment;
	public LayerMask terrainTriggerLayer;
	public LayerMask forkTriggerLayer;
	public LayerMask coinTriggerLayer;

	public Collider magnetCollider;

	public bool inputLocked;

	public int coins
	{
		get { return _coins; }
	}
	
	public int powerUpsCollected
	{
		get { return _powerUpsCollected; }
	}
	
	public int jumps
	{
		get { return _jumps; }
	}
	
	public int lanesChanged
	{
		get { return _lanesChanged; }
	}
	
	public int slides
	{
		get { return _slides; }
	}
	
	public float runningTime
	{
		get { return _runningTime; }
	}

	private bool _speedIncrementActive = true;
	private DieCauses _dieCause = DieCauses.NONE;
	private bool _isAlive;
	private State _state;
	private WorldDirector _worldDirector;
	
	public MainCameraManager _mcManager;
	private MainCharacterSounds _mainCharacterSounds;
	private int _coins;
	private int _powerUpsCollected;
	private int _jumps;
	private int _lanesChanged;
	private int _slides;
	private float _runningTime;
	private int _currentLane = 1;
	private Segment _currentSegment;
	private MegaMovePlayer _mmPlayer;
	private Material _originalMat;
	private SkinnedMeshRenderer _renderer;
	
	private float _speed;
	private float _currentChangeLaneTime;
	private bool _changingLane = false;
	private int _laneChangeDir;
	private bool _jumping = false;
	private bool _crouching = false;
	private bool _reborn = false;
	private bool _turning = false;
	
	private SwipeDetector _swipeDetector;
	private Vector3 _gfxFwd;

	private string _jumpName;
	private string _jumpLandName;

	private int _coinValueMultiplier = 1;
	private int _magnetActivations = 0;
	private int _slowMoActivations = 0;

	private float _speedMultiplier = 1.0f;

	// liana
	private Liana _currentLiana;
	private int _currentLianaLane;

	// one previous position of the model to raycast and move between
	private Vector3 _prevPosition;
	private Vector3 _prevLianaAnchorPosition;

	private Vector3 _triggerCollisionOffset;

	private RaycastHit _triggerCollisionHitInfo;

	// dying hole effect
	private float _gfxVSpeed;

	// autodriving
	private bool _autoDriveAfterReborn;
	private float _autoDriveTimer;
	// end auto driving

	// cutscene
	private bool _cutsceneMode;
	private float _cutsceneSpeed;
	// end cutscene

	// menu
	private Vector3 _menuPosition;

	// reborn
	private enum AutoDrivingObstacleType
	{
		NONE,
		SHORT_HOLE,
		LONG_HOLE,
		LOW_OBSTACLE,
		HIGH_OBSTACLE,
		FULL_OBSTACLE
	}

	// just when reborting
	private float _unholdCameraTimer;
	// end reborn

	// autodriving vars
	public bool autoDriving
	{
		get { return _autoDriving; }
		set
		{
			// While hanging in liana mode only the request is stored. Update applies it once
			// lianaMode is off again, so autopilot never switches on or off mid-swing.
			if (!_mcManager.lianaMode)
			{
				_autoDriving = value;
				_autoDrivingRequest = _autoDriving;
			}
			else
			{
				_autoDrivingRequest = value;
			}
		}
	}

	public float autoDriveTimer
	{
		get { return _autoDriveTimer; }
	}
	
	public LayerMask autoDrivingObstacleCollisionMask;
	private bool _autoDriving;
	private bool _autoDrivingRequest;
	private Vector3 _footSensor;
	private Vector3 _eyesSensor;
	private Vector3 _undergroundSensor;
	private RaycastHit _footSensorHitInfo;
	private RaycastHit _eyesSensorHitInfo;
	private RaycastHit _undergoundSensorHitInfo;
	private AutoDrivingObstacleType _autoDrivingObstacleType;
	private float _autoDrivingClosestObstacleDistance;
	public float autoDrivingEyesHeight = 1.5f;
	public float autoDrivingUndergroundHeight = -0.5f;
	public float shortHoleZSize = 10.0f;
	private float _autodriveSensorDistance = 5.0f;
	// end auto driving vars

	private Transform _lastHittedTrigger;

	// animation events callbacks
	private Action _selectionOutEndAnimCallback;
	private Action _selectionInEndAnimCallback;
	// end animation events callbacks
	
	void Awake()
	{
		_worldDirector = WorldDirector.instance;
		_mmPlayer = GetComponent<MegaMovePlayer>();
		_swipeDetector = GetComponent<SwipeDetector>();
		_mainCharacterSounds = GetComponent<MainCharacterSounds>();
		
		_prevPosition = new Vector3();
		_prevLianaAnchorPosition = new Vector3();
		_triggerCollisionOffset = new Vector3();
		
		_renderer = gfx.GetComponentInChildren<SkinnedMeshRenderer>();
		_originalMat = _renderer.material;

		_menuPosition = transform.position;

		ResetController();
	}
	
	void Update()
	{
		// A zero or negative delta (e.g. timeScale 0 while paused) skips the whole frame. Nothing
		// moves, counts time or checks triggers.
		if (Time.deltaTime <= 0.0f)
			return;
		
		if (_state == State.IDLE || _state == State.SELECTION_IN || _state == State.SELECTION_OUT)
		{
			_mmPlayer.MoveForward(0.0f);
			_mmPlayer.DoUpdate(false, true);
		}
		else if (_state == State.REBORNING)
		{
			// because the gfx is moving downside when dieing
			// and for a little case also when rebirth
			// the camera would follow it until it's not reset to origin
			// so we need to hold it until out of a specific time
			// this will reset the camera to origin when the gfx is outside the frustum
			// but not so visible.
			// right know it's set to 0.5s 
			// because it takes around 2.5s for the model to be visible again
			// so we free up camera in a second
			
			_gfxVSpeed += _mmPlayer.gravity * Time.deltaTime;
			gfx.transform.Translate(Vector3.down * _gfxVSpeed * Time.deltaTime, Space.Self);
			_mmPlayer.DoUpdate(false, true);
			
			_unholdCameraTimer -= Time.deltaTime;
			if (_unholdCameraTimer <= 0.0f)
			{
				// set the character to a free lane
				// just in case has been reborn on a wrong lane
				SetToTheFirstFreeLane();

				_mcManager.UnholdCamera();
				// Pushing the timer to float.MaxValue makes this block run only once per rebirth.
				_unholdCameraTimer = float.MaxValue;
			}
			
			// The model was dropped from 50 units up by Revive. Once it reaches local y 0 it is
			// snapped to origin and the run restarts immediately, with the magnet on for the
			// autopilot window.
			if (gfx.transform.localPosition.y <= 0.0f)
			{
				gfx.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

				SendMessage("OnBeginReborn");
				// Paired with the DisableMagnet call when the autopilot timer runs out, so the
				// reference count goes back to its previous value.
				EnableMagnet();
				StartRunning(true);
			}
		}
		else if (_isAlive)
		{
			_runningTime += Time.deltaTime;
			
			if (_autoDriveAfterReborn)
			{
				_autoDriveTimer -= Time.deltaTime;
				// Once the post-reborn autopilot time is spent, autopilot, invulnerability and the
				// reborn magnet are all dropped together.
				if (_autoDriveTimer < 0.0f)
				{
					_autoDriving = false;
					_autoDrivingRequest = false;
					invulnerable = false;
					_autoDriveAfterReborn = false;
					DisableMagnet();

					SendMessage("OnEndReborn");
				}
			}
			
			// MOVING
			if (!_cutsceneMode && !_mcManager.lianaMode)
			{
				if (_speedIncrementActive)
				{
					_speed += speedIncrement * Time.deltaTime;
					
					// set the correct change lane time depending on current speed
					_currentChangeLaneTime = (changeLaneMinTime - changeLaneStartTime) * (_speed - startSpeed) / (maxSpeed - startSpeed) + changeLaneStartTime;
				}
				
				// The clamp comes after the increment, so a baseSpeed set above maxSpeed or below
				// startSpeed is pulled back into range on the next frame. The lane time above was
				// computed from the unclamped value.
				_speed = Mathf.Clamp(_speed, startSpeed, maxSpeed);
				
				// Animation speed follows the ratio to the start speed. With the defaults, a speed
				// of 35 plays the run at 35 / 20 = 1.75. SetAnimationsSpeed clamps the result to
				// 1..2.
				SetAnimationsSpeed(speed / startSpeed);
				
				_mmPlayer.MoveForward(speed);
			}
			else
			{
				SetAnimationsSpeed(1.0f);
				_mmPlayer.MoveForward(_cutsceneSpeed);
			}
			// END MOVING
				
			if (_changingLane)
			{
				UpdateChangingLane();
			}
			
			if (_jumping)
			{
				UpdateJumping();
			}
			
			if (!_autoDriving)
			{
				UpdateControls();
			}
			else
			{
				UpdateAutoDriving();
			}
			
			// simple segments change logic
			if (_mmPlayer.normalizedPosition > 1.0f)
			{
				_currentSegment.SetAsUsed();
				_currentSegment = _currentSegment.nextSegment;
				_mmPlayer.SetSpline(_currentSegment.spline, _mmPlayer.distance);
			}
			
			_mmPlayer.DoUpdate(false, false);
			
			// so the gfx always look forward
			// also if the player rotates when changing lanes
			_gfxFwd = transform.forward;
			_gfxFwd.y = 0.0f;
			_gfxFwd.Normalize();
			gfx.transform.forward = _gfxFwd;
			// end rotation hack
			
			if (_state == State.ON_LIANA &&  _currentLiana != null)
			{
				// Pulls the character toward the liana anchor height at 18 units per second. It
				// only changes y, so the spline still drives x and z.
				Vector3 position = new Vector3(transform.position.x, Mathf.MoveTowards(transform.position.y, _currentLiana.anchorPoint.position.y, 18.0f * Time.deltaTime), transform.position.z);
				transform.position = position;
			}
			
			// trigger collision
			UpdateTriggerCollisions();
		}
		else
		{
			// A dead character keeps its die cause. The state switches to the matching dying
			// state, which selects the death animation in UpdateAnimations.
			switch (_dieCause)
			{
			case DieCauses.HOLE:
				// So the player falls where he was
				// it fixes the respawn bug on holes
				// it might cause some other bug,
				// but revive should always be used on segment change.
				// You should always die on the ground or nothing
				// that's why if i need this functionality i'll use
				// the do update, with the correct parameters.
				
				_gfxVSpeed += _mmPlayer.gravity * Time.deltaTime;
				gfx.transform.Translate(Vector3.down * _gfxVSpeed * Time.deltaTime, Space.Self);
				
				_state = State.DIEING_HOLE;
				break;
			case DieCauses.COLLISION_HIGH:
				// Collision deaths keep updating the locomotion with the flags used only for
				// dying.
				_mmPlayer.DoUpdate(true, true);
				_state = State.DIEING_COLLISION;
				break;
			case DieCauses.COLLISION_LOW:
				_mmPlayer.DoUpdate(true, true);
				_state = State.DIEING_COLLISION;
				break;
			}
		}
		
		UpdateAnimations();
		
		// autodriving request is different when hanging to a liana
		// and we've to wait when the character is done
		// where he is now 
		// to put him on autopilot if he's requested.
		if (_autoDriving != _autoDrivingRequest && !_mcManager.lianaMode)
		{
			_autoDriving = _autoDrivingRequest;
		}
		
		// Save the current position to do a look while moving 
		_prevPosition.Set(transform.position.x, transform.position.y, transform.position.z);
		_prevLianaAnchorPosition.Set(lianaAnchor.position.x, lianaAnchor.position.y, lianaAnchor.position.z);
	}
	
	void OnGUI()
	{
		
	}
	
	private void UpdateAnimations()
	{
		switch (_state)
		{
		case State.IDLE:
			gfx.animation.CrossFade(animations.idleMenu.name, 0.2f, PlayMode.StopAll);
			break;
		case State.START_RUN:
			gfx.animation.CrossFade(animations.startRun.name, 0.05f, PlayMode.StopAll);
			break;
		case State.RUNNING:
			gfx.animation.CrossFade(animations.run.name, 0.05f, PlayMode.StopAll);
			break;
		case State.JUMPING:
			gfx.animation.CrossFade(_jumpName, 0.05f, PlayMode.StopAll);
			break;
		case State.JUMP_LANDING:
			gfx.animation.Play(_jumpLandName, PlayMode.StopAll);
			break;
		case State.CROUCHING:
			gfx.animation.CrossFade(animations.crouch.name, 0.1f, PlayMode.StopAll);
			break;
		case State.CHANGING_LANE_SX:
			gfx.animation.CrossFade(animations.run.name, 0.1f, PlayMode.StopAll);
			break;
		case State.CHANGING_LANE_DX:
			gfx.animation.CrossFade(animations.run.name, 0.1f, PlayMode.StopAll);
			break;
		case State.CHANGING_LANE_JUMPING_SX:
			gfx.animation.CrossFade(_jumpName, 0.1f, PlayMode.StopAll);
			break;
		case State.CHANGING_LANE_JUMPING_DX:
			gfx.animation.CrossFade(_jumpName, 0.1f, PlayMode.StopAll);
			break;
		case State.DIEING_HOLE:
			gfx.animation.CrossFade(animations.deathFall.name, 0.1f, PlayMode.StopAll);
			break;
		case State.DIEING_COLLISION:
			switch (_dieCause)
			{
			case DieCauses.COLLISION_HIGH:
				gfx.animation.CrossFade(animations.death.name, 0.1f, PlayMode.StopAll);
				break;
			case DieCauses.COLLISION_LOW:
				gfx.animation.CrossFade(animations.deathStumble.name, 0.1f, PlayMode.StopAll);
				break;
			}
			break;
		case State.ON_LIANA:
			gfx.animation.CrossFade(animations.liana.name, 0.1f, PlayMode.StopAll);
			break;
		case State.REBORNING:
			gfx.animation.CrossFade(_jumpName, 0.05f, PlayMode.StopAll);
			break;
		case State.SELECTION_IN:
			gfx.animation.Play(animations.selectionIn.name, AnimationPlayMode.Stop);
			break;
		case State.SELECTION_OUT:
			gfx.animation.CrossFade(animations.selectionOut.name, 0.2f, PlayMode.StopAll);
			break;
		}
	}
	
	private void UpdateControls()
	{
		if (inputLocked)
			return;
		
		// Up uses GetKey, not GetKeyDown, so holding the key jumps again on each landing. UpInput
		// only jumps when grounded or hanging.
		if (_swipeDetector.Swiped(SwipeDetector.Up) || Input.GetKey(KeyCode.UpArrow))
			UpInput();

		if (Input.GetKeyDown(KeyCode.LeftArrow) || _swipeDetector.Swiped(SwipeDetector.Left))
			LeftInput();
			
		if (Input.GetKeyDown(KeyCode.RightArrow) || _swipeDetector.Swiped(SwipeDetector.Right))
			RightInput();

		if (Input.GetKeyDown(KeyCode.DownArrow) || _swipeDetector.Swiped(SwipeDetector.Down))
			DownInput();
	}
	
	private void UpdateTriggerCollisions()
	{
		bool hitHigh = false;
		bool hitLow = false;

		// The eye-height sweep runs first for forks and most terrain triggers. The foot-height
		// sweep follows with the offset set to 0.
		_triggerCollisionOffset.y = autoDrivingEyesHeight;
		
		if (_currentSegment.IsAFork())
		{
			Fork _tempFork = (_currentSegment as Fork);
			
			if (_tempFork && Physics.Linecast(_prevPosition + _triggerCollisionOffset, transform.position + _triggerCollisionOffset, out _triggerCollisionHitInfo, forkTriggerLayer))
			{
				switch (_triggerCollisionHitInfo.transform.name)
				{
				// forkIn is handled once per fork, guarded by _turning. forkOut clears it. A lane
				// with direction None on the fork is a wall and kills unless invulnerable.
				case "forkIn":
					if (!_turning)
					{
						_turning = true;
						
						// check if forks are free
						if (_tempFork.directions[_currentLane] != Fork.Directions.None)
						{
							_mmPlayer.SetSpline(_tempFork.splines[_currentLane]);
							_tempFork.ChooseDirection(_currentLane);
							switch (_tempFork.directions[_currentLane])
							{
							case Fork.Directions.Left:
								_mcManager.BeginTurning(1);
								break;
							case Fork.Directions.Right:
								_mcManager.BeginTurning(-1);
								break;
							}
						}
						else
						{
							if (!invulnerable)
							{
								SendMessage("EmitEyeCollisionParticle", SendMessageOptions.RequireReceiver);
								SendMessage("EmitFootCollisionParticle", SendMessageOptions.RequireReceiver);
								_mcManager.Shake();
								Die(DieCauses.COLLISION_HIGH);
							}
						}
					}
					break;
				case "forkOut":
					if (_turning)
					{
						_turning = false;
						_mcManager.EndTurning();
					}
					break;
				}
			}
		}

		if (Physics.Linecast(_prevPosition + _triggerCollisionOffset, transform.position + _triggerCollisionOffset, out _triggerCollisionHitInfo, terrainTriggerLayer))
		{
			// send a message to the hitted trigger, so it can react on its own.
			if (_lastHittedTrigger != _triggerCollisionHitInfo.transform)
			{
				_triggerCollisionHitInfo.transform.SendMessage("OnTriggerIn", SendMessageOptions.DontRequireReceiver);
			}
			
			_lastHittedTrigger = _triggerCollisionHitInfo.transform;
			
			switch (_triggerCollisionHitInfo.transform.name)
			{
			case "obstacleTrigger":
				if (!invulnerable)
					hitHigh = true;
				break;
			case "lianaIn":
				_mcManager.lianaMode = true;
				
				_currentLianaLane = _triggerCollisionHitInfo.transform.GetComponent<LianaInTrigger>().lianaLane;
				EnableSlowMo();
				break;
			case "lianaOut":
				_mcManager.lianaMode = false;
				DisableSlowMo();
				break;
			case "beginCameraLookAt":
				_mcManager.BeginFollowLookAt();
				break;
			case "beginCameraFollow":
				_cutsceneMode = false;
				_mcManager.BeginFollow();
				inputLocked = false;
				break;
			case "terrainToBranchesIn":
				_mcManager.terrainToBranchesMode = true;
				inputLocked = true;
				
				break;
			case "beginJump":
				_mcManager.mainCamera.StopFollowing();
				_cutsceneMode = true;
				BeginSpecialJump(40.0f);
				break;
			case "terrainToBranchesOut":
				_mcManager.mainCamera.SetPosition(_currentSegment.nextSegment.cameraDummy);
				_mcManager.terrainToBranchesMode = false;
				_mmPlayer.ResetJump();
				break;
				
				
			case "branchesToTerrainIn":
				_mcManager.terrainToBranchesMode = true;
				inputLocked = true;
				break;
				
			case "branchesToTerrainOut":
				_mcManager.mainCamera.SetPosition(_currentSegment.nextSegment.cameraDummy);
				_mcManager.terrainToBranchesMode = false;
				break;
			case "tutorialTrigger":
				_triggerCollisionHitInfo.transform.SendMessage("LaunchTutorial");
				break;
			}
		}

		_triggerCollisionOffset.y = 0.0f;

		if (Physics.Linecast(_prevPosition + _triggerCollisionOffset, transform.position + _triggerCollisionOffset, out _triggerCollisionHitInfo, terrainTriggerLayer))
		{
			switch (_triggerCollisionHitInfo.transform.name)
			{
			case "holeTrigger":
				if (!invulnerable)
				{
					// Unity appends " (Instance)" to instanced material names. It is stripped
					// before comparing with the water material name.
					if (_triggerCollisionHitInfo.collider.material.name.Replace(" (Instance)", string.Empty) == MaterialImpactManager.GetWaterPhysicMaterialName())
					{
						SendMessage("EmitWaterSplashParticle", SendMessageOptions.RequireReceiver);
						// Let's make noise in the water
						if (_mainCharacterSounds)
						{
							_mainCharacterSounds.PlaySplashSound();
						}
					}
					
					// Returning right after a hole death skips the liana check and the obstacle
					// resolution for this frame, so only one Die call happens.
					Die(DieCauses.HOLE);
					_gfxVSpeed = 0.0f;
					return;
				}
				break;
			case "obstacleTrigger":
				if (!invulnerable)
					hitLow = true;
				break;
			}
		}

		// The liana sweep uses the hand anchor's own previous position, not the body's, and is
		// ignored while already hanging.
		if (Physics.Linecast(_prevLianaAnchorPosition, lianaAnchor.position, out _triggerCollisionHitInfo, terrainTriggerLayer)
		    && _state != State.ON_LIANA
		    && _triggerCollisionHitInfo.transform.name == "liana")
		{
			// In teoria non è possibile avere lo stesso layer mask per liana e terrain perchà quest'ultimo è fisso,
			// mentre la liana è un elemento dinamico.
			
			SetToLianaMode(_triggerCollisionHitInfo.transform);
		}

		// Both heights hit means a full obstacle. It always kills with the high cause, even while
		// crouching.
		if (hitHigh && hitLow)
		{
			SendMessage("EmitEyeCollisionParticle", SendMessageOptions.RequireReceiver);
			SendMessage("EmitFootCollisionParticle", SendMessageOptions.RequireReceiver);
			
			if (_mainCharacterSounds)
			{
				_mainCharacterSounds.PlayHitSound();
			}
			_mcManager.Shake();
			Die(DieCauses.COLLISION_HIGH);
		}
		else if (hitHigh)
		{
			// Crouching is what lets the character pass under a high-only obstacle.
			if (_state != State.CROUCHING)
			{
				SendMessage("EmitEyeCollisionParticle", SendMessageOptions.RequireReceiver);
				
				if (_mainCharacterSounds)
				{
					_mainCharacterSounds.PlayHitSound();
				}
				
				_mcManager.Shake();
				Die(DieCauses.COLLISION_HIGH);
			}
		}
		else if (hitLow)
		{
			SendMessage("EmitFootCollisionParticle", SendMessageOptions.RequireReceiver);
			
			if (_mainCharacterSounds)
			{
				_mainCharacterSounds.PlayHitSound();
			}
			
			_mcManager.Shake();
			Die(DieCauses.COLLISION_LOW);
		}
	}

	private void BeginChangeLane(int direction, bool dontCheckTurning)
	{
		// While turning on a fork, a manual lane change may only enter a lane whose fork spline
		// goes the same way as the chosen one. The autopilot passes dontCheckTurning to skip this.
		if (_turning && !dontCheckTurning)
		{
			// we cannot go in a lane where there are no forks splines
			Fork forkSegment = _currentSegment as Fork;
			int lane = _currentLane + direction;
			if (lane >= 0 && lane < _worldDirector.lanesOffsets.Length)
			{
				if (forkSegment.directions[lane] == Fork.Directions.None)
					return;
				// we cannot go in a lane where the fork spline is different from the choosen one
				if (forkSegment.directions[lane] != forkSegment.directions[_currentLane])
					return;
			}
			else
			{
				Debug.Log("Voglio andare fuori dal percorso");
				return;
			}
		}
		
		_changingLane = true;
		_laneChangeDir = direction;
		// The lane is incremented before the state change and clamped after it. The camera move
		// and sound only happen when the new lane was already in range.
		_currentLane += direction;
		
		// don't change animations if crouching: there is no crouch while changing lane.
		if (!_crouching)
		{
			if (direction < 0)
			{
				if (!_jumping)
				{
					_state = State.CHANGING_LANE_SX;
				}
				else
				{
					_state = State.CHANGING_LANE_JUMPING_SX;
				}
			}
			else if (direction > 0)
			{
				if (!_jumping)
				{
					_state = State.CHANGING_LANE_DX;
				}
				else
				{
					_state = State.CHANGING_LANE_JUMPING_DX;
				}
			}
		}
		
		if (_currentLane < 0)
		{
			_currentLane = 0;
		}
		else if (_currentLane >= _worldDirector.lanesOffsets.Length)
		{
			_currentLane = _worldDirector.lanesOffsets.Length - 1;
		}
		else
		{
			// if _mcManager == null, we're loading a level for tutorial messages
			if (_mcManager)
			{
				_mcManager.MoveLateralTo(-_worldDirector.lanesOffsets[_currentLane] * 0.5f, direction);
			}

			if (_mainCharacterSounds != null)
			{
				_mainCharacterSounds.PlayChangeLaneSound();
			}
		}
		
		// Every call counts as a lane change for the results. This includes each step of a
		// multi-lane autopilot move.
		_lanesChanged++;
	}

	private void UpdateChangingLane()
	{
		// MoveLateralDamped returns true once the lane offset is reached. The offset is then
		// snapped exactly so damping leaves no residue.
		if (_mmPlayer.MoveLateralDamped(_worldDirector.lanesOffsets[_currentLane], _currentChangeLaneTime, 0.05f))
		{
			_mmPlayer.sideOffset = _worldDirector.lanesOffsets[_currentLane];
			
			_changingLane = false;
			
			// A jump or crouch keeps its own state after the lane change finishes. Otherwise
			// running resumes.
			if (!_jumping && !_crouching)
			{
				_state = State.RUNNING;
			}
		}
	}
	
	private void BeginJump()
	{
		EndCrouching();
		
		if (_mainCharacterSounds != null)
		{
			_mainCharacterSounds.PlayJumpSound();
		}
		_state = State.JUMPING;
		_jumping = true;
		
		_mmPlayer.Jump(jumpSpeed);
		
		// 3d models doesn't support crossfade + on play animation event regarding moving effects
		// So I've picked jump names from an array
		int currentJumpIndex = UnityEngine.Random.Range(0, animations.jump.Length);
		_jumpName = animations.jump[currentJumpIndex].name;
		_jumpLandName = animations.jumpLand[currentJumpIndex].name;
		
		_jumps++;
	}
	
	private void BeginSpecialJump(float newJumpSpeed)
	{
		EndCrouching();
		
		if (_mainCharacterSounds != null)
		{
			_mainCharacterSounds.PlayJumpSound();
		}
		_state = State.JUMPING;
		_jumping = true;
		
		_mmPlayer.Jump(newJumpSpeed);
		
		// 3d models doesn't support crossfade + on play animation event regarding moving effects
		// So I've picked jump names from an array
		int currentJumpIndex = UnityEngine.Random.Range(0, animations.jump.Length);
		_jumpName = animations.jump[currentJumpIndex].name;
		_jumpLandName = animations.jumpLand[currentJumpIndex].name;
	}

	private void UpdateJumping()
	{
		// On landing a pending crouch turns into a slide, counted here. Otherwise the matching
		// land clip plays and OnJumpLandEnded returns to running.
		if (_mmPlayer.isGounded)
		{
			if (_crouching)
			{
				if (_mainCharacterSounds != null)
				{
					_mainCharacterSounds.PlaySlideSound();
				}
				_state = State.CROUCHING;
				
				_slides++;
			}
			else
			{
				_state = State.JUMP_LANDING;
				gfx.animation.Play(_jumpLandName, PlayMode.StopAll);

				SendMessage("EmitLandingParticle");
			}
			
			_jumping = false;
		}
	}

	private void BeginCrouching()
	{
		if (_crouching)
		{
			return;
		}

		_crouching = true;

		if (!_jumping)
		{
			if (_mainCharacterSounds != null)
			{
				_mainCharacterSounds.PlaySlideSound();
			}
			gfx.animation.Rewind(animations.crouch.name);
			_state = State.CROUCHING;

			_slides++;
		}
		else
		{
			// Crouching in mid-air pushes the character down with a negative jump speed. The slide
			// then starts when UpdateJumping sees the landing.
			_mmPlayer.Jump(fromJumpToCrouchSpeed);
		}
	}

	// EndAnimation event
	private void EndCrouching()
	{
		if (_crouching)
		{
			gfx.animation.CrossFade(animations.run.name, 0.05f, PlayMode.StopAll);
			_state = State.RUNNING;
			_crouching = false;
		}
	}
	
	private void SetAnimationsSpeed(float animSpeed)
	{
		// The playback rate is kept within 1x..2x whatever the speed ratio.
		animSpeed = Mathf.Clamp(animSpeed, 1.0f, 2.0f);
		
		gfx.animation[animations.run.name].speed = animSpeed;
		
		for (int i = 0; i < animations.jumpLand.Length; i++)
		{
			gfx.animation[animations.jumpLand[i].name].speed = animSpeed;
		}
	}
	
	private void SetToLianaMode(Transform lianaTrans)
	{
		_currentLiana = lianaTrans.GetComponent<Liana>();
		_currentLiana.character = this;

		_state = State.ON_LIANA;
		_mmPlayer.flying = true;
	}
	
	private void OutOfLianaMode()
	{
		_mmPlayer.flying = false;

		if (_currentLiana)
		{
			_currentLiana.character = null;
			_currentLiana = null;
		}
	}

	private void ResetAutoDriving()
	{
		_autoDriveAfterReborn = false;

		// Sensors start at the terrain height under the character. FindObstacleInLane later places
		// them relative to the spline height instead.
		_footSensor.Set(transform.position.x, _mmPlayer.terrainY, transform.position.z);
		_eyesSensor.Set(transform.position.x, _mmPlayer.terrainY + autoDrivingEyesHeight, transform.position.z);
		_undergroundSensor.Set(transform.position.x, _mmPlayer.terrainY + autoDrivingUndergroundHeight, transform.position.z);
		_autoDrivingObstacleType = AutoDrivingObstacleType.NONE;
		_autoDrivingClosestObstacleDistance = float.MaxValue;
	}

	private void UpdateAutoDriving()
	{
		if (_currentSegment.IsAFork())
		{
			Fork f = _currentSegment as Fork;
			if (f.directions[_currentLane] == Fork.Directions.None)
			{
				// fork is full on current lane, go somewhere
				GoToTheFirstFreeFork(f);
			}
		}

		// LET THE PLAYER FLY :D
		if (_mcManager.lianaMode)
		{
			// checks if the player's hand is already on liana: this is faster than an overlapsphere :)
			if (_state == State.ON_LIANA)
			{
				// auto release: we can set the release angle by lowering the default one in liana component
				if (_currentLiana.angle > 35.0f)
				{
					OutOfLianaMode();
					BeginJump();
				}
			} 
			else
			{
				// get ready to catch it!
				if (_currentLane != _currentLianaLane)
				{
					if (_currentLane < _currentLianaLane)
					{
						BeginChangeLane(1, false);
					}
					else
					{
						BeginChangeLane(-1, false);
					}
				}

				// On the approach to a liana, autopilot jumps only within 1.1 units of the hole
				// below it and when grounded.
				if (FindWhenToJump() && _autoDrivingClosestObstacleDistance < 1.1f && _mmPlayer.isGounded)
				{
					BeginJump();
				}
			}
		} 
		else
		{
			FindObstacleInLane(_currentLane);
			switch (_autoDrivingObstacleType)
			{
			case AutoDrivingObstacleType.NONE:
				break;
			case AutoDrivingObstacleType.LOW_OBSTACLE:
				// maybe wa can jump later because of some curve, i don't know.
				if (_autoDrivingClosestObstacleDistance < 3.2f && _mmPlayer.isGounded)
				{
					BeginJump();
				}
				break;
			case AutoDrivingObstacleType.HIGH_OBSTACLE:
				if (_autoDrivingClosestObstacleDistance < 2.8f && !_crouching)
				{
					BeginCrouching();
				}
				break;
			case AutoDrivingObstacleType.FULL_OBSTACLE:
				GoToTheFirstFreeLane();
				break;
			case AutoDrivingObstacleType.SHORT_HOLE:
				if (_autoDrivingClosestObstacleDistance < 1.1f && _mmPlayer.isGounded)
				{
					// maybe wa can jump later because of some curve, i don't know.
					BeginJump();
				}
				break;
			case AutoDrivingObstacleType.LONG_HOLE:
				if (!GoToTheFirstFreeLane())
				{
					BeginJump();
				}
				break;
			}
		}
	}

	private bool GoToTheFirstFreeLane()
	{
		// FindNearestFreeLane probes other lanes through FindObstacleInLane. That overwrites the
		// shared obstacle type and distance, so afterwards they describe the last lane probed.
		int freeLaneIndex = FindNearestFreeLane(_currentLane);
		
		// -1000 is the "no lane found" result of FindNearestFreeLane.
		if (freeLaneIndex == -1000)
		{
			return false;
		}
		
		// The lane change is issued once per lane crossed, all in the same frame. For example,
		// lane 0 to 2 issues two +1 changes, and the damped move then goes straight to the final
		// lane.
		int direction = freeLaneIndex - _currentLane < 0 ? -1 : 1;
		int times = Mathf.Abs(_currentLane - freeLaneIndex);
		for (int i = 0; i < times; ++i)
		{
			BeginChangeLane(direction, true);
		}
		
		return true;
	}

	private void SetToTheFirstFreeLane()
	{
		if (!ThereIsTerrainUnderYourFeet(_currentLane))
		{
			int freeLaneIndex = FindNearFreeLaneUnderYourFeet(_currentLane);

			if (freeLaneIndex != -1000)
			{
				_mmPlayer.sideOffset = _worldDirector.lanesOffsets[freeLaneIndex];
				_currentLane = freeLaneIndex;
			}
		}
		
		// Reapplied unconditionally so the offset matches _currentLane even when no move was
		// needed.
		_mmPlayer.sideOffset = _worldDirector.lanesOffsets[_currentLane];
	}

	private bool ThereIsTerrainUnderYourFeet(int lane)
	{
		Vector3 p = _mmPlayer.GetPositionWithoutLocalOffset() + transform.right * _worldDirector.lanesOffsets[lane];
		
		RaycastHit hitInfo;
		// Casts from 100 units above the lane point straight down, up to 1000 units, on the
		// locomotion's terrain mask. Any hit counts as ground.
		if (Physics.Raycast(p + Vector3.up * 100.0f, Vector3.down, out hitInfo, 1000.0f, _mmPlayer.raycastMask))
		{
			return true;
		}
		
		return false;
	}

	private int FindNearFreeLaneUnderYourFeet(int startingLane)
	{
		int result;
		// The first side searched is random. The opposite side is tried only when the first
		// reaches the lane bounds without success.
		int direction = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
		if (RecursiveFindNearFreeLaneUnderYourFeet(startingLane + direction, direction, out result))
		{
			return result;
		}
		if (RecursiveFindNearFreeLaneUnderYourFeet(startingLane - direction, -direction, out result))
		{
			return result;
		}
		
		// simply when we will go outside the lane bounds, we will find no result
		// this is enough to say to the autodriver to think not turning anymore
		// -1000 can never be a valid lane index.
		return -1000;
	}

	private bool RecursiveFindNearFreeLaneUnderYourFeet(int lane, int direction, out int freeLaneIndex)
	{
		freeLaneIndex = 0;
		
		if (lane < 0)
		{
			return false;
		}
		
		if (lane >= _worldDirector.lanesOffsets.Length)
		{
			return false;
		}
		
		if (ThereIsTerrainUnderYourFeet(lane))
		{
			freeLaneIndex = lane;
			return true;
		}
		
		return RecursiveFindNearFreeLaneUnderYourFeet(lane + direction, direction, out freeLaneIndex);
	}

	private void FindObstacleInLane(int lane)
	{
		Vector3 p = _mmPlayer.GetPositionWithoutLocalOffset() + transform.right * _worldDirector.lanesOffsets[lane];
		
		// Three forward rays in the given lane, placed relative to the spline height: feet, eyes
		// at autoDrivingEyesHeight, and below ground at autoDrivingUndergroundHeight. Each reaches
		// _autodriveSensorDistance.
		_footSensor.Set(p.x, splineY, p.z);
		_eyesSensor.Set(p.x, splineY + autoDrivingEyesHeight, p.z);
		_undergroundSensor.Set(p.x, splineY + autoDrivingUndergroundHeight, p.z);
		_autoDrivingObstacleType = AutoDrivingObstacleType.NONE;
		_autoDrivingClosestObstacleDistance = float.MaxValue;
		
		// We need to check everything directly to avoid false results
		if (Physics.Raycast(_footSensor, transform.forward, out _footSensorHitInfo, _autodriveSensorDistance, autoDrivingObstacleCollisionMask))
		{
			if (_footSensorHitInfo.transform.name == "obstacleTrigger" && _footSensorHitInfo.distance < _autoDrivingClosestObstacleDistance)
			{
				_autoDrivingClosestObstacleDistance = _footSensorHitInfo.distance;
				_autoDrivingObstacleType = AutoDrivingObstacleType.LOW_OBSTACLE;
			}
		}
		
		if (Physics.Raycast(_eyesSensor, transform.forward, out _eyesSensorHitInfo, _autodriveSensorDistance, autoDrivingObstacleCollisionMask))
		{
			if (_eyesSensorHitInfo.transform.name == "obstacleTrigger")
			{
				// this means this is an obstacle.
					if (_footSensorHitInfo.collider != null && Mathf.Abs(_footSensorHitInfo.distance - _eyesSensorHitInfo.distance) < 0.1f)
				{
					_autoDrivingObstacleType = AutoDrivingObstacleType.FULL_OBSTACLE;
					if (_eyesSensorHitInfo.distance < _autoDrivingClosestObstacleDistance)
					{
						_autoDrivingClosestObstacleDistance = _eyesSensorHitInfo.distance;
					}
				}
				else if (_eyesSensorHitInfo.distance < _autoDrivingClosestObstacleDistance) 
				{
					_autoDrivingClosestObstacleDistance = _eyesSensorHitInfo.distance;
					_autoDrivingObstacleType = AutoDrivingObstacleType.HIGH_OBSTACLE;
				}
			}
		}
		
		// ALWAYS DO THIS LAST
		if (_autoDrivingObstacleType == AutoDrivingObstacleType.NONE)
		{
			if (Physics.Raycast(_undergroundSensor, transform.forward, out _undergoundSensorHitInfo, _autodriveSensorDistance, autoDrivingObstacleCollisionMask))
			{
				if (_undergoundSensorHitInfo.transform.name == "holeTrigger" && _undergoundSensorHitInfo.distance < _autoDrivingClosestObstacleDistance)
				{
					_autoDrivingClosestObstacleDistance = _undergoundSensorHitInfo.distance;
					
					// Hole triggers are expected to be BoxColliders. A hole deeper along z than
					// shortHoleZSize (10 by default) is long and is avoided by changing lanes
					// instead of jumping.
					if ((_undergoundSensorHitInfo.collider as BoxCollider).size.z > shortHoleZSize)
					{
						_autoDrivingObstacleType = AutoDrivingObstacleType.LONG_HOLE;
					}
					else
					{
						_autoDrivingObstacleType = AutoDrivingObstacleType.SHORT_HOLE;
					}
				}
			}
		}
	}
	
	private int FindNearestFreeLane(int startingLane)
	{
		int result;
		int direction = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
		if (RecursiveFindNearestFreeLane(startingLane + direction, direction, out result))
		{
			return result;
		}
		if (RecursiveFindNearestFreeLane(startingLane - direction, -direction, out result))
		{
			return result;
		}
		
		// simply when we will go outside the lane bounds, we will find no result
		// this is enough to say to the autodriver to think not turning anymore
		// -1000 can never be a valid lane index.
		return -1000;
	}
	
	private bool RecursiveFindNearestFreeLane(int lane, int direction, out int freeLaneIndex)
	{
		freeLaneIndex = 0;
		
		if (lane < 0)
		{
			return false;
		}
		
		if (lane >= _worldDirector.lanesOffsets.Length)
		{
			return false;
		}
		
		FindObstacleInLane(lane);
		// A lane counts as free unless it holds a full obstacle or a long hole. Low and high
		// obstacles and short holes can be handled in place.
		if (_autoDrivingObstacleType != AutoDrivingObstacleType.FULL_OBSTACLE 
		    && _autoDrivingObstacleType != AutoDrivingObstacleType.LONG_HOLE)
		{
			freeLaneIndex = lane;
			return true;
		}
		
		return RecursiveFindNearestFreeLane(lane + direction, direction, out freeLaneIndex);
	}

	private void GoToTheFirstFreeFork(Fork fork)
	{
		int freeLaneIndex = FindNearestFreeFork(_currentLane, fork);
		
		int direction = freeLaneIndex - _currentLane < 0 ? -1 : 1;
		int times = Mathf.Abs(_currentLane - freeLaneIndex);
		for (int i = 0; i < times; ++i)
		{
			BeginChangeLane(direction, true);
		}
	}
	
	private int FindNearestFreeFork(int startingLane, Fork fork)
	{
		int result;
		int direction = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
		if (RecursiveFindNearestFreeFork(startingLane + direction, direction, out result, fork))
		{
			return result;
		}
		if (RecursiveFindNearestFreeFork(startingLane - direction, -direction, out result, fork))
		{
			return result;
		}
		
		// With no free fork lane found this returns lane 0.
		return 0;
	}
	
	private bool RecursiveFindNearestFreeFork(int lane, int direction, out int freeLaneIndex, Fork fork)
	{
		freeLaneIndex = 0;
		
		if (lane < 0)
		{
			return false;
		}
		
		if (lane >= _worldDirector.lanesOffsets.Length)
		{
			return false;
		}
		
		if (fork.directions[lane] != Fork.Directions.None)
		{
			freeLaneIndex = lane;
			return true;
		}
		
		return RecursiveFindNearestFreeFork(lane + direction, direction, out freeLaneIndex, fork);
	}

	private bool FindWhenToJump()
	{
		Vector3 p = _mmPlayer.GetPositionWithoutLocalOffset() + transform.right * _worldDirector.lanesOffsets[_currentLane];

		_undergroundSensor.Set(p.x, splineY + autoDrivingUndergroundHeight, p.z);
		_autoDrivingObstacleType = AutoDrivingObstacleType.NONE;
		_autoDrivingClosestObstacleDistance = float.MaxValue;

		// This check reaches 10 units, twice the normal sensor range, and treats any hole ahead as
		// long.
		if (Physics.Raycast(_undergroundSensor, transform.forward, out _undergoundSensorHitInfo, 10.0f, autoDrivingObstacleCollisionMask))
		{
			if (_undergoundSensorHitInfo.transform.name == "holeTrigger" && _undergoundSensorHitInfo.distance < _autoDrivingClosestObstacleDistance)
			{
				_autoDrivingClosestObstacleDistance = _undergoundSensorHitInfo.distance;
				_autoDrivingObstacleType = AutoDrivingObstacleType.LONG_HOLE;
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Puts the character back at the menu position in idle with all match counters cleared. Revive
	/// also uses it and then restores what must survive a rebirth.
	/// </summary>
	public void ResetController()
	{
		_mmPlayer.Reset();
		
		gfx.transform.localPosition = Vector3.zero;
		gfx.transform.localRotation = Quaternion.identity;
		
		_currentSegment = startingSegment;
		
		transform.position = _menuPosition;
		_mcManager.StopBouncing();
		inputLocked = true;
		_state = State.IDLE;
		_isAlive = true;
		_changingLane = false;
		_jumping = false;
		_crouching = false;
		_turning = false;
		_speed = startSpeed;
		_currentChangeLaneTime = changeLaneStartTime;
		_speedIncrementActive = true;
		_reborn = false;
		
		gfx.animation.Play(animations.idleMenu.name);
		
		_gfxFwd = transform.forward;

		// Magnet, revive etc.
		// Set it to false from the start, we're gonna use it!
		magnetCollider.gameObject.active = false;
		magnetCollider.enabled = false;

		// REBORN: again, because we don't want
		// to reset the class itself every time
		_magnetActivations = 0;
		_slowMoActivations = 0;

		// MATCH/REBORN RESULTS
		_coins = 0;
		_powerUpsCollected = 0;
		_jumps = 0;
		_slides = 0;
		_lanesChanged = 0;
		_runningTime = 0.0f;
		// end reborn

		// AUTO DRIVING VARS
		_autoDriving = false;
		_autoDrivingRequest = false;
		invulnerable = false;

		// CUTSCENE VARS
		_cutsceneMode = false;
		_cutsceneSpeed = startSpeed;
		// END CUTSCENE VARS

		// LIANA VARS
		// doesn't matter to set it regardinge reborn:
		// it should change every
		_currentLianaLane = -1;

		//reset powerups values
		_coinValueMultiplier = 1;
		_speedMultiplier = 1.0f;

		_prevPosition.Set(transform.position.x, transform.position.y, transform.position.z);
		_triggerCollisionOffset.y = autoDrivingEyesHeight;

		RestoreMaterial();
		ResetAutoDriving();
		
		// Other components on this object reset in response to this message. It requires a
		// receiver.
		SendMessage("Reset");
	}
	
	public void StartRunning(bool immediateStart)
	{
		// The camera manager is started before the state changes. An immediate start skips the
		// start-run animation and unlocks input at once.
		_mcManager.StartGame(immediateStart);
		if (immediateStart)
		{
			_state = State.RUNNING;
			inputLocked = false;
		}
		else
		{
			SendMessage("GameStarted", SendMessageOptions.DontRequireReceiver);
			_state = State.START_RUN;
		}
	}
	
	public void GoToSelectionOut(Action selectionOutEndAnimCallback)
	{
		_state = State.SELECTION_OUT;
		_selectionOutEndAnimCallback = selectionOutEndAnimCallback;
		gfx.animation.Stop(animations.selectionIn.name);
	}
	
	public void GoToSelectionIn(Action selectionInEndAnimCallback)
	{
		_state = State.SELECTION_IN;
		_selectionInEndAnimCallback = selectionInEndAnimCallback;
		gfx.animation.Play(animations.selectionIn.name);
	}

	// do not remove, it uses animation event
	public void OnJumpLandEnded()
	{
		if (!_crouching && !_jumping && _state != State.ON_LIANA)
		{
			_state = State.RUNNING;
		}
	}
	
	// do not remove, it uses animation event
	public void OnCrouchAnimationEnded()
	{
		EndCrouching();
	}

	public Segment currentSegment
	{
		get { return _currentSegment; }
	}

	public bool isAlive
	{
		get { return _isAlive; }
	}

	public float speed
	{
		// The effective speed is the base speed times the power-up multiplier. Only the base speed
		// is clamped in Update.
		get { return _speed * _speedMultiplier; }
	}

	// with this you can set the new base speed increment
	// disabling the speed increment and increasing the base speed
	// to make a temporary boost.
	public float baseSpeed
	{
		get { return _speed; }
		set { _speed = value; }
	}
	
	public float changeLaneTime
	{
		get { return _currentChangeLaneTime; }
		set { _currentChangeLaneTime = value; }
	}
	
	public bool speedIncrementActive
	{
		get { return _speedIncrementActive; }
		set { _speedIncrementActive = value; }
	}

	public float speedMultiplier
	{
		get { return _speedMultiplier; }
		set { _speedMultiplier = value; }
	}

	public bool jumping
	{
		get { return _jumping; }
	}

	public float verticalSpeed
	{
		get { return _mmPlayer.verticalSpeed; }
	}

	public bool crouching
	{
		get { return _crouching; }
	}

	public float splineY
	{
		get { return _mmPlayer.GetPositionWithoutLocalOffset().y; }
	}
	
	public float terrainY
	{
		get { return _mmPlayer.terrainY; }
	}

	public int coinValueMultiplier
	{
		get { return _coinValueMultiplier; }
		set { _coinValueMultiplier = value; }
	}
	
	public bool reborn
	{
		get { return _reborn; }
		set { _reborn = value; }
	}

	public bool turning
	{
		get { return _turning; }
	}

	public float distance
	{
		// Reported distance is half the spline distance travelled.
		get { return _mmPlayer.totalDistance * 0.5f; }
	}

	public void DieOnLiana()
	{
		OutOfLianaMode();
		Die(DieCauses.HOLE);
		_gfxVSpeed = 0.0f;
	}

	// MAGNET METHOD
	public void EnableMagnet()
	{
		// The magnet is reference counted: each enable needs a matching disable, and it turns off
		// only when the count drops to 0.
		_magnetActivations++;
		magnetCollider.gameObject.active = true;
		magnetCollider.enabled = true;
	}

	public void DisableMagnet()
	{
		_magnetActivations--;
		if (_magnetActivations <= 0)
		{
			_magnetActivations = 0;
			magnetCollider.gameObject.active = false;
			magnetCollider.enabled = false;
		}
	}

	// SLOWMO METHOD
	public void EnableSlowMo()
	{
		// Slow motion is reference counted like the magnet. The time scale returns to 1 only when
		// the last activation is released.
		_slowMoActivations++;
		
		if (timeManager != null)
		{
			timeManager.SendMessage("SetInGameTileScale", 0.5f);
		}
	}

	public void DisableSlowMo()
	{
		_slowMoActivations--;
		if (_slowMoActivations <= 0)
		{
			_slowMoActivations = 0;
			
			if (timeManager != null)
			{
				timeManager.SendMessage("SetInGameTileScale", 1.0f);
			}
		}
	}
	
	public void DisableAndResetSlowMo()
	{
		// sometimes when using liana,
		// character could dies
		// So we reset slowmo to release well timescale
		_slowMoActivations = 0;
		DisableSlowMo();
	}

	// GET A COIN METHOD
	public void CollectCoin(int value)
	{
		_coins += value;
		
		if (_mainCharacterSounds != null)
		{
			_mainCharacterSounds.PlayCoinCollectedSound();
		}
	}

	public void CollectPowerUp(int value)
	{
		_powerUpsCollected += value;
	}

	public void Die(DieCauses dieCause)
	{
		// Slow motion is released first, so dying while on a liana never leaves time slowed.
		DisableAndResetSlowMo();
		
		_isAlive = false;
		_dieCause = dieCause;
		_mcManager.StopBouncing();
		_mcManager.Died();
		SendMessage("OnDie", SendMessageOptions.DontRequireReceiver);

		// Speed and lane change time go back to their start values, so a revived run starts slow
		// again.
		_speed = startSpeed;
		_currentChangeLaneTime = changeLaneStartTime;
	}

	public void OnDeadAnimationEnded()
	{
		Debug.Log("OnDeadAnimationEnded");

		_crouching = false;

		SendMessage("Died");

		// The reborn flag decides between reviving in place and ending the game.
		if (_reborn)
		{
			Revive();
		}
		else if (GameDirector.ThereIsAnActiveInstance())
		{
			GameDirector.instance.OnGameOver();
		}

		RestoreMaterial();
	}
	
	public void OnStartAnimationEnd()
	{
		_state = State.RUNNING;

		inputLocked = false;

		SendMessage("BeginRun");
	}
	
	public void OnSelectionInAnimationEnd()
	{
		if (_selectionInEndAnimCallback != null)
			_selectionInEndAnimCallback();

		_selectionInEndAnimCallback = null;

		_state = State.IDLE;
	}

	public void OnSelectionOutAnimationEnd()
	{
		if (_selectionOutEndAnimCallback != null)
			_selectionOutEndAnimCallback();

		_selectionOutEndAnimCallback = null;
	}
	
	public void SetMaterial(Material mat)
	{
		_renderer.material = mat;
	}
	
	public void RestoreMaterial()
	{
		_renderer.material = _originalMat;
	}
	
	public Material GetMaterial()
	{
		return _renderer.material;
	}

	public void Revive()
	{
		// On a fork the revive lane is moved to a lane that has a direction, and that direction is
		// chosen.
		Segment currSeg = _currentSegment;

		if (currSeg.IsAFork())
		{
			Fork currFork = currSeg as Fork;
			int laneIndex = FindNearestFreeFork(_currentLane, currFork);
			
			_currentLane = laneIndex;
			currFork.ChooseDirection(laneIndex);
		}
		
		// Don't reset some values
		int coins = this.coins;
		float distance = _mmPlayer.totalDistance;

		_mcManager.HoldCamera();
		_mcManager.ResetFollowLerp();


		// this will wait because of model begins in hole or crash
		_unholdCameraTimer = 0.5f;

		ResetController();
		
		_coins = coins;
		_mmPlayer.totalDistance = distance;
		_currentSegment = currSeg;
		
		// The character is placed at 30% of the last segment of an environment, or 90% of any
		// other segment.
		if (currSeg.isLastOfEnvironment)
		{
			_mmPlayer.SetNormalizedPositionIntoSplince(0.3f);
		}
		else
		{
			_mmPlayer.SetNormalizedPositionIntoSplince(0.9f);
		}
		
		_mcManager.ResetDie();
		
		_state = State.REBORNING;
		_jumpName = animations.jump[0].name;
		_jumpLandName = animations.jumpLand[0].name;
		
		// no need to set animations because it'll be setted on update
		gfx.transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);
		_gfxVSpeed = 0.0f;

		// After rebirth the character runs on autopilot and is invulnerable for 3 seconds.
		_autoDriveTimer = 3.0f;
		_autoDriving = true;
		_autoDrivingRequest = true;
		_autoDriveAfterReborn = true;
		invulnerable = true;

		// NOTE: this message is sent to coin spawner 
		// because it needs to be updated when the spline changes
		// (i don't like it because spawner shouldn't know MainCharacterController)
		// but.... it works :D
		// no need to specify we're sending it to coin spawner, as the other script has another parent.
		// we could need just to attach it on the same gameobject, since there are other scripts with this signal.
		SendMessage("OnResurrect");
	}

	public void UpInput()
	{
		// On a liana, up always releases and jumps, grounded or not.
		if (_state == State.ON_LIANA)
		{
			OutOfLianaMode();
			BeginJump();
		}
		else if (_mmPlayer.isGounded)
		{
			BeginJump();
		}
	}
	
	public void LeftInput()
	{
		if (_state == State.ON_LIANA)
		{
			OutOfLianaMode();
		}

		BeginChangeLane(-1, false);
	}

	public void RightInput()
	{
		if (_state == State.ON_LIANA)
		{
			OutOfLianaMode();
		}

		BeginChangeLane(1, false);
	}
	
	public void DownInput()
	{
		if (_state == State.ON_LIANA)
		{
			OutOfLianaMode();
			BeginCrouching();
		}
		else
		{
			BeginCrouching();
		}
	}

	public void JumpToSegment(Segment seg)
	{
		_currentSegment = seg;
		// Sets the segment's spline without a lateral offset, then puts the character on the
		// terrain at its new place.
		_mmPlayer.SetSplineNoOffset(_currentSegment.spline);
		_mmPlayer.DoUpdate(false, true);
		_mmPlayer.SetAtTerrainHeight();
	}
}
