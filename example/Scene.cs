// The scene the engine would load: the game's objects, built in the engine stand-in's load phase.
// There is no scene file and no art: objects are made here, wired as the scripts' fields say.
using System;
using UnityEngine;

public static partial class Scene {
	// Builds the whole scene; the load phase ends with Awake and OnEnable for every active object.
	public static void Load() {
		EngineHost.BeginLoad();
		BuildWorld();
		BuildUI();
		EngineHost.EndLoad();
	}

	// A new object, with its parent and components.
	static GameObject Make(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Make<T>(string name, Transform parent) where T : Component {
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	// A blank clip with a length and the events the code waits for (each at the given time).
	static AnimationClip Clip(string name, float length, WrapMode wrapMode, params object[] events) {
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = wrapMode;
		for (int i = 0; i + 1 < events.Length; i += 2)
			clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = Convert.ToSingle(events[i + 1]) });
		return clip;
	}

	static GameObject Prefab(GameObject go) {
		EngineHost.MarkAsPrefab(go);
		return go;
	}
}
