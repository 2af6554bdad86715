/*
 * Pools GameObjects by prefab name under this transform. Awake can pre-instantiate each configured
 * prefab inactive, Spawn reuses a queued copy or instantiates a new one, and Despawn deactivates
 * an object and queues it under its name. Clones are renamed to the prefab name so Despawn can
 * find their queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour {
	public PoolElement[] poolElements;
	
	private Dictionary<string, GameObject> _prefabs;
	private Dictionary<string, Queue<GameObject>> _instances;
	
	private string _tempName;
	private GameObject _tempGO;
	
	private static GameObjectPool _instance = null;
	
	public bool generatePoolDuringAwake = true;
	
	public static GameObject SpawnObject(GameObject prefab){
		// The static helpers use the instance set in Awake and fail with a null reference before
		// Awake or after OnDestroy.
		return _instance.Spawn(prefab);
	}
	
	public static void DeSpawnObject(GameObject instance)
	{
		_instance.Despawn(instance);
	}
	
	public static void DespawnAllActiveChildren()
	{
		_instance.DespawnAllActiveChildrenGO();
	}
	
	void Awake()
	{
		_instance = this;
		_prefabs = new Dictionary<string, GameObject>();
		_instances = new Dictionary<string, Queue<GameObject>>();
		if(generatePoolDuringAwake) GeneratePool();
	}
	
	void Start () {
	
	}
	
	void OnDestroy()
	{
		_instance = null;
		Resources.UnloadUnusedAssets();
	}
	
	void DespawnAllActiveChildrenGO()
	{
		for(int i = 0;i < transform.childCount;i++)
		{
			GameObject go = transform.GetChild(i).gameObject;
			// Despawn does not reparent, so the child count stays fixed while this loop runs.
			if(go.active)
			{
				Despawn(go);
			}
		}
	}

	void OnDisable()
	{
		// Only queued, inactive copies are destroyed; active children stay in the hierarchy.
		_prefabs.Clear();
		
		foreach (KeyValuePair<string, Queue<GameObject>> entry in _instances)
		{
			while(_instances[entry.Key].Count > 0)
			{
				DestroyImmediate(_instances[entry.Key].Dequeue());
			}
			_instances[entry.Key].Clear();
		}
		_instances.Clear();

		_tempGO = null;
		
		Resources.UnloadUnusedAssets();
	}

	void GeneratePool()
	{
		_prefabs.Clear();
		_instances.Clear();
		
		for(int i =0;i<poolElements.Length;i++)
		{
			GameObject go = poolElements[i].prefab;
			string name = go.name;
			int allocCount = poolElements[i].allocCount;
			// A prefab that shares a name with an earlier one replaces that entry and its queue.
			_prefabs[name] = go;
			_instances[name] = new Queue<GameObject>();
			for(int j=0;j<allocCount;j++)
			{
				_tempGO = Instantiate(go) as GameObject;
				_tempGO.SetActiveRecursively(false);
				_tempGO.name = go.name;
				_tempGO.transform.parent = transform;
				_instances[name].Enqueue(_tempGO);
			}
		}
	}
	
	GameObject Spawn(GameObject prefabRef)
	{
		_tempName = prefabRef.name;
		if(_instances.ContainsKey(_tempName) && _instances[_tempName].Count > 0)
			{
				_tempGO = _instances[_tempName].Dequeue();
				_tempGO.SetActiveRecursively(true);
				return _tempGO;
			}
		
		// A miss creates a new copy parented here, and that copy joins the pool on Despawn.
		_tempGO = Instantiate(prefabRef) as GameObject;
		_tempGO.name = _tempName;
		_tempGO.transform.parent = transform;
			return _tempGO;
	}
	
	void Despawn(GameObject go)
	{
		go.SetActiveRecursively(false);
		// An object whose name has no queue yet gets a new one.
		if(_instances.ContainsKey(go.name))
		{
			_instances[go.name].Enqueue(go);
		}
		else
		{
			_instances[go.name] = new Queue<GameObject>();
			_instances[go.name].Enqueue(go);
		}
	}
}

[System.Serializable]
public class PoolElement
{
	public GameObject prefab;
	public int allocCount;
}
