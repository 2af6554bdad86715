/*
 * Generates an endless track by chaining pooled segments end to end. Reset places the starting
 * segment at the origin and spawns until visibleSegments pieces are waiting, and each piece
 * reported through SegmentUsed is replaced by one new one. A fork stops generation until
 * ReactivateWorldGeneration resumes it from the branch chosen on that fork. ChooseNextSegment
 * picks tutorial, environment exit, environment entry, corner, after-fork or straight pieces from
 * the current Environment. Environment changes alternate between environment 0 and the others in
 * turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Norreno Studios/World/World Director")]
public class WorldDirector : MonoBehaviour {
	
	public float[] lanesOffsets;
	public bool verboseDebug;
	public bool changeEnvironmentEnabled = true;

	// Number of visual segments
	public int visibleSegments = 8;
	
	// Corner type parameters
	// Segments before each corner
	public int minStraightSegments = 3;
	public int maxStraightSegments = 4;

	// The tutorial segments
	public Segment[] tutorialSegments;
	
	public Environment[] environments;
	public Camera gameCamera;
	public int startingEnvironment;
	private int _currentEnvironmentIndex;
	
	public bool tutorialIsEnabled;
	public GameObject startingSegmentPrefab;

	[HideInInspector]
	public bool isMaster;

	/// <summary>
	/// Counts down non-tutorial spawns before an environment change. It only ever holds whole
	/// numbers, because it is set from integer Random.Range.
	/// </summary>
	private float _segmentBeforeChangeEnvironment;
	
	/// <summary>
	/// Straight pieces left before a corner is due. It is reset from the straight-segment bounds
	/// after each corner and after each environment switch.
	/// </summary>
	private int _segmentBeforeCorner;
	/// <summary>
	/// Segments added since Reset. When the tutorial is enabled, it also indexes tutorialSegments,
	/// so the first spawns follow that list.
	/// </summary>
	private int _segmentCount;
	private Transform _nextSpawnTransform;
	private Segment _lastSpawnedSegment;
	private bool _worldGenerationSuspended;
	/// <summary>
	/// Spawned pieces not yet reported as used; the fill loops spawn until this reaches
	/// visibleSegments. The GameObject list below is what ClearAll walks.
	/// </summary>
	private int _activeSegments;
	private static WorldDirector _instance = null;
	private Segment _startingSegment;
	/// <summary>
	/// _firstSegment makes the next AddSegment record firstEnvSegment. _isFirstSegment makes the
	/// next ChooseNextSegment return an entry piece of the new environment.
	/// </summary>
	private bool _firstSegment;
	private bool _isFirstSegment;
	/// <summary>
	/// Round-robin cursor over environments 1 and up. Index 0 is visited between each of them.
	/// </summary>
	private int _lastNotBasicEnvironmentIndex;
	private List<GameObject> _activeSegment;

	public static WorldDirector instance {
		get {
			// The lazy scene search covers callers that run before this object's Awake, which sets
			// the field directly.
			if ( _instance == null) {
				_instance = FindObjectOfType(typeof(WorldDirector)) as WorldDirector;
			}
			
			if (_instance == null) {
				Debug.LogError("Could not locate an WorldDirector object");
			}
			return _instance;
		}
	}

	/// <summary>
	/// Checks the cached field only, so, unlike instance, it never searches the scene.
	/// </summary>
	public static bool ThereIsAnActiveInstance(){
		return _instance != null && _instance.gameObject != null;  
	}

	public Segment startingSegment {
		get {
			return _startingSegment;
		}	
	}

	void Awake() {
		_instance = this;
		_activeSegment = new List<GameObject>();
		// Every environment's lookup tables must exist before Reset spawns anything.
		for( int i = 0; i<environments.Length;++i){
			environments[i].GenerateDictionaries();
		}

	}

	void OnDestroy (){
		_instance = null;
	}
	
	public void Reset (bool tutorial) {
		firstEnvSegment = null;
		_lastSpawnedSegment = null;
		_firstSegment = false;
		_isFirstSegment = false;
		
		tutorialIsEnabled = tutorial;

		_currentEnvironmentIndex = startingEnvironment;
		_lastNotBasicEnvironmentIndex = _currentEnvironmentIndex;
		
		GameObject startingSegmentGO = GameObjectPool.SpawnObject(startingSegmentPrefab);
		_startingSegment = startingSegmentGO.GetComponent<Segment>();
		
		_startingSegment.transform.rotation = Quaternion.identity;
		_startingSegment.transform.position = Vector3.zero;
		
		_activeSegments = 0;
		_segmentCount = 0;
		// Integer Random.Range excludes the max: with the defaults 3 and 4 this is always 3, and
		// environment bounds of 10 and 30 give 10 to 29.
		_segmentBeforeCorner = UnityEngine.Random.Range(minStraightSegments, maxStraightSegments);
		_segmentBeforeChangeEnvironment =  UnityEngine.Random.Range(environments[_currentEnvironmentIndex].minEnvironmentSegments,environments[_currentEnvironmentIndex].maxEnvironmentSegments);
		
		_nextSpawnTransform = _startingSegment.nextSpawnTranform;
		_lastSpawnedSegment = _startingSegment;
		_worldGenerationSuspended = false;
		
		_firstSegment = false;
		// Fills the view, but stops early if a fork was just added.
		while ( !_worldGenerationSuspended && _activeSegments < visibleSegments ) {
			SpawnSegment();
		}

		envChangedAutomatically = false;
		UIManager.instance.inGameUIState.DisableNoiseEffect();
		UIManager.instance.inGameUIState.yearsAndPlace.Hide();
	}

	public bool envChangedAutomatically;
	
	public Segment firstEnvSegment;

	public void ReactivateWorldGeneration (){
		_worldGenerationSuspended = false;
		
		// Re-read here because Fork.ChooseDirection has replaced the fork's spawn point after
		// AddSegment cached the old one.
		_nextSpawnTransform = _lastSpawnedSegment.GetNextSpawnTransform();
		while ( !_worldGenerationSuspended && _activeSegments < visibleSegments ) {
			SpawnSegment();
		}
	}
	
	public void SegmentUsed () {
		// One piece out and one piece in keeps the count steady. While generation is suspended,
		// SpawnSegment does nothing, so the count drops until generation resumes.
		_activeSegments--;
		
		SpawnSegment();
	}
	
	public void SpawnSegment(){
		// Spawn an object only when the world generation is active
		if (!_worldGenerationSuspended ) {
			// Tutorial pieces come in list order and do not advance the environment countdown.
			if ( tutorialIsEnabled && _segmentCount < tutorialSegments.Length) {
				// We're in the tutorial mode so we should spawn a specific object
				AddSegment( GameObjectPool.SpawnObject(tutorialSegments[_segmentCount].gameObject));
			} else {
				AddSegment( GameObjectPool.SpawnObject(ChooseNextSegment()));
				_segmentBeforeChangeEnvironment--;
			}
		}
	}
	
	public void ClearAll(){
		// Despawn segments we have generated
		for(int i = 0; i < _activeSegment.Count;++i){
			if(_activeSegment[i].active){
				_activeSegment[i].GetComponent<Segment>().Despawn();
			}
		}
		_activeSegments = 0;
		_activeSegment.Clear();
	}
	
	public void Despawned(GameObject obj){
		_activeSegment.Remove(obj);
	}

	private void AddSegment (GameObject obj) {
		if(_firstSegment){
			Debug.Log("LA _firstSegment e' "+obj.name);
			_firstSegment = false;
			firstEnvSegment = obj.GetComponent<Segment>();
		}
		
		// Places the piece at the previous piece's spawn point and links it into the chain before
		// reading its own spawn point.
		obj.transform.position = _nextSpawnTransform.position;
		obj.transform.rotation = _nextSpawnTransform.rotation;


		_lastSpawnedSegment.nextSegment = obj.GetComponent<Segment>();
		_lastSpawnedSegment = _lastSpawnedSegment.nextSegment;

		_nextSpawnTransform = _lastSpawnedSegment.GetNextSpawnTransform();

		// A fork halts the fill loops until a branch is chosen.
		_worldGenerationSuspended = _lastSpawnedSegment.IsAFork();

		_segmentCount++;
		_activeSegments++;

		_activeSegment.Add(obj);
		
		// DontRequireReceiver lets pieces without a SpawnCoinsAndBonuses handler pass without an
		// error.
		obj.SendMessage("SpawnCoinsAndBonuses",options:SendMessageOptions.DontRequireReceiver);
	}
	
	
	private GameObject ChooseNextSegment(){
		// If it's time to change the environemnt, create a 
		// segment from 'lastEnvironmentSegments' field
		if ( IsTimeToChangeEnvironment() && isMaster ) {
			Debug.Log("Is time to Change Environment!");
			GameObject obj = environments[_currentEnvironmentIndex].lastEnvironmentSegments[UnityEngine.Random.Range(0, environments[_currentEnvironmentIndex].lastEnvironmentSegments.Length)].gameObject;
			
			if(_currentEnvironmentIndex == 0)
				ChangeEnvironmentEx();
			else
				ChangeEnvironmentEx(0);

			isMaster = false;
			envChangedAutomatically = true;
			Debug.Log("IsTimeToChangeEnvironment "+obj.name);
			return obj;
		}
		
		// Set by ChangeEnvironmentEx, so the first piece after any switch is an entry piece.
		if(_isFirstSegment){
			_isFirstSegment = false;
			Debug.Log("_firstSegment "+_firstSegment);
			return environments[_currentEnvironmentIndex].firstEnvironmentSegments[UnityEngine.Random.Range(0, environments[_currentEnvironmentIndex].firstEnvironmentSegments.Length)].gameObject;
		}
		
		// If it's time to place a corner then create a corner with a proper connector
		// to mantain a consistency
		if ( IsTimeToSpawnACorner() && environments[_currentEnvironmentIndex].ThereIsAConnectableCorner( _lastSpawnedSegment.endAvailableLanes ) ) {
			_segmentBeforeCorner = UnityEngine.Random.Range(minStraightSegments, maxStraightSegments);
			return environments[_currentEnvironmentIndex].GetRandomConnectableCornerPrefab( _lastSpawnedSegment.endAvailableLanes );
		}
		
		// The piece right after a fork comes from the after-corner set when one matches.
		if( _lastSpawnedSegment.IsAFork() && environments[_currentEnvironmentIndex].ThereIsAConnectableAfterCorner( _lastSpawnedSegment.endAvailableLanes ) ){
			_segmentBeforeCorner--;
			return environments[_currentEnvironmentIndex].GetRandomConnectableAfterCornerPrefab( _lastSpawnedSegment.endAvailableLanes );
		}
		
		// Else generate a straight segment
		_segmentBeforeCorner--;
		return environments[_currentEnvironmentIndex].GetRandomConnectableStraightPrefab( _lastSpawnedSegment.endAvailableLanes );
	}
	
	private bool IsTimeToSpawnACorner(){
		return _segmentBeforeCorner <= 0;
	}
	
	public  bool IsTimeToChangeEnvironment(){
		return changeEnvironmentEnabled && _segmentBeforeChangeEnvironment <= 0;
	}
	
	public Segment ChangeEnvironment() {
		if(_currentEnvironmentIndex == 0)
			ChangeEnvironmentEx();
		else
			ChangeEnvironmentEx(0);
		
		// Returns the first piece this call spawns, turned to identity rotation. It returns null
		// if the track was already full or suspended.
		int index = 0;
		
		Segment ret = null;
		while ( !_worldGenerationSuspended && _activeSegments < visibleSegments ) {
			SpawnSegment();
			
			if(index == 0){
				ret = _lastSpawnedSegment;
				ret.transform.rotation = Quaternion.identity;
			}
			
			index++;
		}
		
		return ret;
	}
	
	private void ChangeEnvironmentEx () {
		_lastNotBasicEnvironmentIndex = _lastNotBasicEnvironmentIndex + 1;
		// Round-robin over the non-basic environments: with four environments and a start at 0,
		// changes go 1, 0, 2, 0, 3, 0, 1.
		if ( _lastNotBasicEnvironmentIndex >= environments.Length) {
			_lastNotBasicEnvironmentIndex = 1; //The first is the basic one
		}
		_currentEnvironmentIndex = _lastNotBasicEnvironmentIndex;
		ChangeEnvironmentEx(_currentEnvironmentIndex);
	}

	private void ChangeEnvironmentEx(int  targetEnvironment){
		// Index 0 is the basic environment and never moves the round-robin cursor.
		if(targetEnvironment != 0)
			_lastNotBasicEnvironmentIndex = targetEnvironment;

		_segmentBeforeCorner = UnityEngine.Random.Range(minStraightSegments, maxStraightSegments);
		
		_currentEnvironmentIndex = targetEnvironment;
		_segmentBeforeChangeEnvironment =  UnityEngine.Random.Range(environments[_currentEnvironmentIndex].minEnvironmentSegments,environments[_currentEnvironmentIndex].maxEnvironmentSegments);
		Debug.Log(_currentEnvironmentIndex+"_segmentBeforeChangeEnvironment "+_segmentBeforeChangeEnvironment);
		// Both first flags are set, so the next choice is an entry piece and AddSegment records it
		// as firstEnvSegment.
		_firstSegment = true;
		_isFirstSegment = true;
		if ( verboseDebug ) {
			Debug.Log("Change Environment at segment count " + _segmentCount + ": switch to environment " + currentEnvironmentIndex);
		}
		
	}

	public int currentEnvironmentIndex {
		get {
			return _currentEnvironmentIndex;
		}	
	}

	/// <summary>
	/// Null after Reset until an environment change has added an entry piece.
	/// </summary>
	public Segment GetFirstSegment(){
		return firstEnvSegment;
	}
}
