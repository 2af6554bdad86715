/*
 * Keeps a scrolling chain of pooled background tiles while the WorldDirector is in the background
 * environment. Restart lays out visibleTiles tiles end to end, and Update slides them along their
 * own forward axis. Each tile that despawns calls TileRemoved, which adds one regular tile or,
 * once the WorldDirector says it is time to change environment, one closing tile that stops
 * generation. ClearAll returns the listed tiles to the pool and sets isMaster back to true.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(WorldDirector))]
[AddComponentMenu("Norreno Studios/World/Background Director")]
public class BackgroundDirector : MonoBehaviour {

  public int visibleTiles = 5;
  public float scrollingSpeed = 1.5f;
  public GameObject[] tilesPrefab;
  public GameObject[] endEnvironmenteTilesPrefab;
  public int backgroundEnvIndex = 1;
  public int stadiumEnvIndex = 2;
  public MainCharacterController mainCharacter;

  private WorldDirector _wd;
  private BackgroundTile _lastSpawnedTile;
  private int _currentVisibleTiles;
  private List<BackgroundTile> _tileList;
  private bool _started = false;
  private bool _generationActive = false;

  /*
   * Singleton Stuff
   */

  private static BackgroundDirector _instance = null;
  public static BackgroundDirector instance {
    get {
      // Falls back to a scene search when Awake has not yet stored the instance; if no director is
      // found, an error is logged and null is returned.
      if (_instance == null) {
        _instance = FindObjectOfType(typeof(BackgroundDirector)) as BackgroundDirector;
      }
      
      if (_instance == null) {
        Debug.LogError("Could not locate an WorldDirector object");
      }
      
      return _instance;
    }
  }
  
  public static bool ThereIsAnActiveInstance() {
    return _instance != null && _instance.gameObject != null;
  }

  /*
   * MonoBehaviour callbacks
   */
  private void Awake () {
    _instance = this;
    _started = false;
    _tileList = new List<BackgroundTile>();
    _wd = GetComponent<WorldDirector>();
  }

  private void Start () {
    _started = true;
  }

  public void Reset() {
    Restart(Vector3.zero, Quaternion.identity);
  }

  public void Restart(Vector3 position, Quaternion rotation) {
    // Outside the background environment nothing happens, so the tile list and counter stay as
    // they were.
    if (_wd.currentEnvironmentIndex == backgroundEnvIndex) {

      _wd.isMaster = false;

      _generationActive = true;
      _tileList.Clear();
      _currentVisibleTiles = 1;

      GameObject go = GameObjectPool.SpawnObject(tilesPrefab[Random.Range(0, tilesPrefab.Length)]);
      position.y = 0f; //force the height and let the tile move when collide
      go.transform.position = position;
      go.transform.rotation = rotation;
      _lastSpawnedTile = go.GetComponent<BackgroundTile>();
      _tileList.Add(_lastSpawnedTile);

      for (int i = 0; i < (visibleTiles - 1); i++) {
        AddTile(GameObjectPool.SpawnObject(tilesPrefab[Random.Range(0, tilesPrefab.Length)]));
      }
    }
  }

  void Update () {
    if (!mainCharacter.isAlive) {
      return;
    }

    // Skips frames with no elapsed time, such as when Time.timeScale is zero.
    if (Time.deltaTime <= 0)
      return;

    int length = _tileList.Count;
    for (int i = 0; i < length; i++) {

      //lets use translate, so it can be possible to stop it. for evironment change
      _tileList[i].transform.Translate(_tileList[i].transform.forward * scrollingSpeed * Time.deltaTime, Space.World);

      // Pins each tile back to y = 0 after the move along its forward axis.
      Vector3 newPos = _tileList[i].transform.position;
      newPos.y = 0f;
      _tileList[i].transform.position = newPos;
    }
  }

  /*
   * Private functions
   */
  private void AddTile(GameObject go) {
    // Chains the new tile onto the previous tile's nextSpawn point, so _lastSpawnedTile must
    // already be set, as Restart does before its loop.
    go.transform.position = _lastSpawnedTile.nextSpawn.position;
    go.transform.rotation = _lastSpawnedTile.nextSpawn.rotation;
    _lastSpawnedTile = go.GetComponent<BackgroundTile>();
    _tileList.Add(_lastSpawnedTile);
    _currentVisibleTiles++;
  }

  /*
   * Public functions
   */
  public void TileRemoved(BackgroundTile tile) {
    // Once the closing tile is placed, removals are ignored entirely: the tile stays in _tileList
    // and the count is not lowered.
    if (!_generationActive) {
      return;
    }

    _currentVisibleTiles--;
    _tileList.Remove(tile);

    if (_currentVisibleTiles < visibleTiles) {
      if (_wd.IsTimeToChangeEnvironment()) {
        AddTile(GameObjectPool.SpawnObject(endEnvironmenteTilesPrefab[Random.Range(0, endEnvironmenteTilesPrefab.Length)]));
        _generationActive = false;
      }
      else {
        AddTile(GameObjectPool.SpawnObject(tilesPrefab[Random.Range(0, tilesPrefab.Length)]));
      }
    }
  }

  public void ClearAll() {
    for (int i = 0; i < _tileList.Count; i++) {
      // Tiles removed after generation stopped are already back in the pool but still listed, so
      // only active ones are despawned here.
      if (_tileList[i].gameObject.active) {
        GameObjectPool.DeSpawnObject(_tileList[i].gameObject);
      }
    }
    _tileList.Clear();
    _wd.isMaster = true;
  }
}
