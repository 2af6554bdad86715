// Stand-in for the engine's object model (not the real engine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and the script attributes, run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object {
		internal string _name;
		internal bool destroyed;

		public string name {
			get { Component c = this as Component; return c != null && c._go != null ? c._go._name : _name; }
			set { Component c = this as Component; if (c != null && c._go != null) c._go._name = value; else _name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other == null ? destroyed : other is Object && this == (Object)other; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(GameObject original) { return EngineHost.Clone(original); }
		/// <summary>
		/// Only a GameObject can be destroyed here, and there is no delay argument. Unity's Destroy
		/// also takes a component or an asset and an optional delay.
		/// </summary>
		public static void Destroy(GameObject obj) { if (!IsNull(obj)) EngineHost.pendingDestroys.Add(obj); }
		public static void DestroyImmediate(GameObject obj) { EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(GameObject target) { target.keep = true; }
		public static Object FindObjectOfType(Type type) { Object[] all = EngineHost.Find(type, true); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type) { return EngineHost.Find(type, false); }
	}

	public sealed class GameObject : Object {
		internal string _tag = "Untagged";
		internal bool _active = true, isAsset, keep, dying;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			_name = name;
			_transform = new Transform();
			_transform._go = this;
			components.Add(_transform);
			EngineHost.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool CompareTag(string tag) { return _tag == tag; }
		public int layer { get; set; }

		public bool active {
			get { return _active; }
			// Only this object is refreshed, and each behaviour checks just its own object's flag,
			// so deactivating a parent leaves its children's scripts running. In Unity a child
			// under an inactive parent is inactive in the hierarchy.
			set { if (_active == value) return; _active = value; EngineHost.Refresh(new List<GameObject> { this }); }
		}

		public void SetActiveRecursively(bool state) {
			var tree = EngineHost.Tree(this);
			foreach (GameObject g in tree) g._active = state;
			EngineHost.Refresh(tree);
		}

		public Component AddComponent(Type componentType) {
			if (componentType == typeof(Transform)) return _transform;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c._go = this;
			components.Add(c);
			if (c is MonoBehaviour) EngineHost.Refresh(new List<GameObject> { this });
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component {
			var list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)c);
			return list.ToArray();
		}

		// Depth first, self included; only active objects' components count.
		public T GetComponentInChildren<T>() where T : Component {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component {
			var list = new List<T>();
			foreach (GameObject g in EngineHost.Tree(this))
				if (g._active) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { EngineHost.Send(this, methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.Send(this, methodName, null, options); }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object {
		internal GameObject _go;
		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }

		public T GetComponent<T>() where T : Component { return _go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return _go.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { _go.SendMessage(methodName, null, options); }

		public Renderer renderer { get { return _go.GetComponent<Renderer>(); } }
		public Collider collider { get { return _go.collider; } }
		public Camera camera { get { return _go.camera; } }

		// Called on every component of a fresh Instantiate copy, after its fields are copied.
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component {
		internal bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour && _go != null) EngineHost.Refresh(new List<GameObject> { _go }); }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(string methodName) {
			object r;
			if (!EngineHost.TryInvoke(this, methodName, null, out r)) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return r is IEnumerator ? EngineHost.StartCoroutine(this, (IEnumerator)r, methodName) : null;
		}
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
