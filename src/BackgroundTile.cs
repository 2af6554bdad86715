/*
 * Pooled background tile that becomes used when something enters its trigger or SetAsUsed is
 * called, then despawns itself and notifies the BackgroundDirector once its terrain is no longer
 * rendered.
 */
using UnityEngine;

[AddComponentMenu("Norreno Studios/World/Background Tile")]
public class BackgroundTile : MonoBehaviour {

  public Transform nextSpawn;

  private Renderer _terrainRenderer;
  private BackgroundDirector _bkgDirector;
  private bool _used;

  void Awake () {
    _bkgDirector = BackgroundDirector.instance;

    Transform terrain = transform.FindChild("terrain");
    if (terrain == null) {
      string name = this.name;
      // Pooled copies carry the "(Clone)" suffix, which the graphics child's name lacks.
      name = name.Replace("(Clone)", string.Empty);
      terrain = transform.FindChild(name+"_gfx").FindChild("terrain");
    }
    _terrainRenderer = terrain.renderer;
  }

  void OnEnable () {
    _used = false;
  }

  void Update () {
    if (_used && !_terrainRenderer.isVisible) {
      GameObjectPool.DeSpawnObject(gameObject);
      _bkgDirector.TileRemoved(this);
    }
  }
  
  void OnTriggerEnter() {
    _used = true;
  }

  public void SetAsUsed() {
    _used = true;
  }
}
