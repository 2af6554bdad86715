/*
 * A pooled track piece that links to the next piece and returns itself to the pool. OnAwake finds
 * its child spline, its next spawn point and its terrain renderer. Once SetAsUsed has told the
 * director, the piece despawns itself and any registered extras as soon as its terrain is no
 * longer visible.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Norreno Studios/World/Segment")]
public class Segment : MonoBehaviour {
	
	public enum Lanes{
		_111 = 0,
		_100 = 1,
		_010 = 2,
		_001 = 3,
		_110 = 4,
		_011 = 5,
		_101 = 6 
	}
	
	public Lanes startAvailableLanes;
	public Lanes endAvailableLanes;
	
	[HideInInspector]
	public Segment nextSegment;

	public bool isLastOfEnvironment;
	
	public Transform cameraDummy;
	
	protected MegaShape _spline;
	protected Segment _nextSegment;
	protected Transform _nextSpawnTranform;
	protected WorldDirector _director;
	
	private Renderer _terrainRenderer;
	private Renderer _objectsRenderer;
	private bool _used;
	private List<GameObject> gameObjectsToDespawn;

	public Transform nextSpawnTranform {
		get {
			return _nextSpawnTranform;
		}	
	} 
	
	public  MegaShape spline {
		get {
			return _spline;
		}	
	} 

	void Awake(){
		OnAwake();
	}
	void Update() {
		OnUpdate();
	}

	void OnEnable(){
		// Pooled objects are reused, so the used flag must be cleared on each enable.
		_used = false;
	}

	void OnDisable(){
		gameObjectsToDespawn.Clear();
	}

	protected void OnAwake (){
		gameObjectsToDespawn = new List<GameObject>();
		_director = WorldDirector.instance;
		_nextSpawnTranform = transform.FindChild("nextSpawn");
		_spline = transform.FindChild("spline").GetComponent<MegaShape>();
		
		// Else it seems that it's really difficult to get the terrain
		Transform terrain = transform.FindChild("terrain");
		// The fallback path drops the pool's (Clone) suffix, so an instance named Road(Clone)
		// looks for Road_gfx/terrain. Without either child, this throws.
		if(terrain == null){
			string name = this.name;
			name = name.Replace("(Clone)", string.Empty);
			terrain = transform.FindChild(name+"_gfx").FindChild("terrain");
		}
		_terrainRenderer = terrain.renderer;

	}
	
	protected void OnUpdate () {
		if (_used && !_terrainRenderer.isVisible) {			
			Despawn();
		}
	}

	public void Despawn () {
		for(int i = 0; i < gameObjectsToDespawn.Count;++i){
			// Extras that are already inactive are skipped, so they are not despawned twice.
			if(gameObjectsToDespawn[i].active)
				GameObjectPool.DeSpawnObject(gameObjectsToDespawn[i]);
		}
		gameObjectsToDespawn.Clear();
		
		GameObjectPool.DeSpawnObject(this.gameObject);
	}

	public void SetAsUsed (){
		_used = true;
		if (_director) {
			_director.SegmentUsed();
		}
	}

	public Transform GetNextSpawnTransform(){
		return nextSpawnTranform;
	}

	public virtual bool IsAFork (){
		return false;
	}

	public void AddObjectToDespawnObjectList(GameObject obj){
		gameObjectsToDespawn.Add(obj);
	}
}
