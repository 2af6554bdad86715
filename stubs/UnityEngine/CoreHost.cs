// Stand-in for the engine's player loop (not the real engine): EngineHost lets a host or a test
// load a scene, run frames of a virtual clock and feed input; coroutines, messages by reflection,
// activation, destruction and Instantiate's deep copy live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int readyFrame;
		internal double resumeAt;
		internal Coroutine() { }
	}

	public static class EngineHost {
		const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pendingDestroys = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static System.Random random = new System.Random(0);
		internal static double scaledClock, realClock;
		static double fixedAcc;
		static int frame;
		static bool loading, quitSent;

		public static bool quitRequested { get; internal set; }

		public static void BeginLoad() { loading = true; }
		public static void EndLoad() { loading = false; Refresh(Live()); }

		public static void MarkAsPrefab(GameObject root) {
			List<GameObject> tree = Tree(root);
			foreach (GameObject g in tree) g.isAsset = true;
			Refresh(tree);
		}

		public static void UnloadScene() {
			foreach (GameObject g in objects.ToArray()) {
				if (g.destroyed || g.isAsset) continue;
				bool keep = false;
				for (Transform t = g.transform; t != null && !keep; t = t._parent) keep = t._go.keep;
				if (!keep) DestroyNow(g);
			}
			Cleanup();
			ResetClock();
		}

		public static void Reset() {
			loading = false;
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			quitRequested = quitSent = false;
			random = new System.Random(0);
			PlayerPrefs.Drop();
			ResetClock();
		}

		static void ResetClock() {
			Time.timeOffset = scaledClock;
			Time.realOffset = realClock;
			Time._deltaTime = 0f;
			Time._timeScale = 1f;
			fixedAcc = 0;
			Input.held.Clear();
			Input.ClearFrame();
		}

		public static void HoldKey(KeyCode k) { if (Input.held.Add(k)) Input.down.Add(k); }
		public static void ReleaseKey(KeyCode k) { if (Input.held.Remove(k)) Input.up.Add(k); }
		public static void SetTouches(params Touch[] touches) { Input._touches = (Touch[])touches.Clone(); }
		public static void SetRandomSeed(int seed) { random = new System.Random(seed); }

		public static void Frame(float seconds) {
			frame++;
			realClock += seconds;
			float dt = seconds * Time._timeScale;
			Time._deltaTime = dt;
			scaledClock += dt;
			fixedAcc += dt;
			StartPass();
			// The number of FixedUpdate steps follows Time.fixedDeltaTime, which here is 0.02
			// times timeScale. In Unity, fixedDeltaTime is a settable value that does not follow
			// timeScale. So at timeScale 0.5 this loop still runs 50 steps per real second
			// (seconds*0.5/0.01), where Unity would run 25.
			while (Time._timeScale > 0f && fixedAcc >= Time.fixedDeltaTime - 1e-7) {
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Guard(Physics.Step);
				Time.inFixedStep = false;
			}
			StartPass();
			Each("Update");
			Resume();
			Guard(() => Animation.AdvanceAll(dt));
			Each("LateUpdate");
			while (pendingDestroys.Count > 0) {
				GameObject g = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(g);
			}
			Input.ClearFrame();
			if (quitRequested && !quitSent) {
				quitSent = true;
				foreach (GameObject g in Live()) Send(g, "OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.Save();
			}
			Cleanup();
		}

		static void Cleanup() {
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.done);
			pendingDestroys.RemoveAll(g => g.destroyed);
		}

		static void Guard(Action a) { try { a(); } catch (Exception e) { LogException(e); } }
		static void LogException(Exception e) { Debug.LogError(e.ToString()); }

		// Scene objects, not destroyed, not prefab assets, in creation order.
		internal static List<GameObject> Live() { return objects.FindAll(g => !g.destroyed && !g.isAsset); }

		internal static List<GameObject> Tree(GameObject root) {
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				list.InsertRange(i + 1, list[i].transform.children.ConvertAll(t => t._go));
			return list;
		}

		static List<MonoBehaviour> Behaviours(List<GameObject> objs, string withMessage) {
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objs)
				if (!g.destroyed)
					foreach (Component c in g.components) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && (withMessage == null || Handlers(b.GetType(), withMessage).Length > 0)) list.Add(b);
					}
			return list;
		}

		static bool Runs(MonoBehaviour b) {
			GameObject g = b._go;
			return !loading && !b.destroyed && b._enabled && !g.destroyed && !g.dying && !g.isAsset && g._active;
		}

		// Sends Awake (first time), OnEnable and OnDisable as the objects' states now ask.
		internal static void Refresh(List<GameObject> objs) {
			if (loading) return;
			List<MonoBehaviour> bs = Behaviours(objs, null);
			foreach (MonoBehaviour b in bs)
				if (Runs(b) && !b.awoken) { b.awoken = true; Message(b, "Awake", null); }
			foreach (MonoBehaviour b in bs) {
				if (Runs(b)) {
					if (!b.awoken) { b.awoken = true; Message(b, "Awake", null); }
					if (Runs(b) && !b.onEnabled) { b.onEnabled = true; Message(b, "OnEnable", null); }
				} else if (b.onEnabled) {
					b.onEnabled = false;
					Message(b, "OnDisable", null);
				}
				if (!b._go._active || b._go.isAsset) StopCoroutines(b, null);
			}
		}

		static void StartPass() {
			foreach (MonoBehaviour b in Behaviours(Live(), null))
				if (Runs(b) && b.awoken && !b.started) { b.started = true; Message(b, "Start", null); }
		}

		static void Each(string message) {
			foreach (MonoBehaviour b in Behaviours(Live(), message))
				if (Runs(b) && b.started) Message(b, message, null);
		}

		internal static Object[] Find(Type type, bool first) {
			var res = new List<Object>();
			foreach (GameObject g in objects) {
				if (g.destroyed || g.isAsset || !g._active) continue;
				if (type.IsInstanceOfType(g)) res.Add(g);
				else foreach (Component c in g.components) if (type.IsInstanceOfType(c)) res.Add(c);
				if (first && res.Count > 0) break;
			}
			return res.ToArray();
		}

		// Destruction

		internal static void DestroyNow(GameObject g) {
			if (ReferenceEquals(g, null) || g.destroyed || g.dying) return;
			g.dying = true;
			List<MonoBehaviour> bs = Behaviours(new List<GameObject> { g }, null);
			foreach (MonoBehaviour b in bs) if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable", null); }
			foreach (MonoBehaviour b in bs) if (b.awoken) Message(b, "OnDestroy", null);
			foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child._go);
			g.transform.SetParentRaw(null);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (MonoBehaviour b in bs) StopCoroutines(b, null);
			g.destroyed = true;
		}

		// Messages

		struct Handler { public MethodInfo method; public Type arg; }
		static readonly Dictionary<(Type, string), Handler[]> handlers = new Dictionary<(Type, string), Handler[]>();

		// Methods with that name and at most one parameter, most derived first.
		static Handler[] Handlers(Type type, string name) {
			Handler[] found;
			if (handlers.TryGetValue((type, name), out found)) return found;
			var list = new List<Handler>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(InstanceAll)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					Type arg = ps.Length == 1 ? ps[0].ParameterType : null;
					if (!list.Exists(h => h.arg == arg)) list.Add(new Handler { method = m, arg = arg });
				}
			return handlers[(type, name)] = list.ToArray();
		}

		// Calls the method; false when there is none that takes the value. Exceptions are logged.
		internal static bool TryInvoke(MonoBehaviour b, string name, object value, out object result) {
			result = null;
			Handler[] hs = Handlers(b.GetType(), name);
			if (hs.Length == 0) return false;
			Handler? pick = null;
			object[] args = null;
			if (value != null)
				foreach (Handler h in hs) if (h.arg != null && h.arg.IsInstanceOfType(value)) { pick = h; args = new[] { value }; break; }
			if (pick == null)
				foreach (Handler h in hs) if (h.arg == null) { pick = h; break; }
			if (pick == null && value == null)
				foreach (Handler h in hs) { pick = h; args = new[] { h.arg.IsValueType ? Activator.CreateInstance(h.arg) : null }; break; }
			if (pick == null) return false;
			try { result = pick.Value.method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { LogException(e); }
			return true;
		}

		internal static bool Message(MonoBehaviour b, string name, object value) {
			object r;
			if (!TryInvoke(b, name, value, out r)) return false;
			if (r is IEnumerator && Runs(b)) StartCoroutine(b, (IEnumerator)r, name);
			return true;
		}

		internal static void Send(GameObject g, string name, object value, SendMessageOptions options) {
			if (loading || g.destroyed || g.isAsset) return;
			bool received = false;
			foreach (Component c in g.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && Message(b, name, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (object '" + g.name + "')");
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string methodName) {
			GameObject g = b._go;
			if (b.destroyed || g.destroyed || g.isAsset || !g._active) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + g.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b, string methodName) {
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, b) && (methodName == null || c.methodName == methodName)) c.done = true;
		}

		static void Step(Coroutine c) {
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more) c.done = true;
			if (c.done) return;
			object y = c.routine.Current;
			c.readyFrame = frame + 1;
			// Any yielded value other than WaitForSeconds waits exactly one frame here. Yielding
			// another Coroutine therefore does not wait for it to finish, as it does in Unity.
			c.resumeAt = y is WaitForSeconds ? scaledClock + ((WaitForSeconds)y).seconds : 0;
		}

		static void Resume() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done) continue;
				GameObject g = c.owner._go;
				if (c.owner.destroyed || g.destroyed || !g._active) { c.done = true; continue; }
				// A coroutine whose behaviour is disabled is held here until the behaviour is
				// enabled again. In Unity, disabling a behaviour leaves its coroutines running,
				// and only deactivating or destroying the object stops them.
				if (!Runs(c.owner) || frame < c.readyFrame || scaledClock < c.resumeAt - 1e-6) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Instantiate

		internal static GameObject Clone(GameObject src) {
			if (src == null) { Debug.LogError("The object you want to instantiate is null."); return null; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var tree = new List<GameObject>();
			GameObject copy = CopyObject(src, null, map, pairs, tree);
			copy._name = src._name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			copy.transform.localRotation = src.transform.rotation;
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
			foreach (GameObject g in tree) foreach (Component c in g.components) c.AfterClone();
			Refresh(tree);
			return copy;
		}

		static GameObject CopyObject(GameObject o, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> tree) {
			var g = new GameObject(o._name) { _tag = o._tag, layer = o.layer, _active = o._active };
			tree.Add(g);
			map[o] = g;
			map[o.transform] = g.transform;
			g.transform.localPosition = o.transform.localPosition;
			g.transform.localRotation = o.transform.localRotation;
			g.transform.localScale = o.transform.localScale;
			g.transform.SetParentRaw(parent);
			foreach (Component c in o.components) {
				if (c is Transform) continue;
				var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				n._go = g;
				if (c is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
				g.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in o.transform.children.ToArray()) CopyObject(child._go, g.transform, map, pairs, tree);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Type[] coreTypes = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		// Instance fields of the type and its bases, up to the core classes (their state is set apart).
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map) {
			FieldInfo[] fields;
			if (!fieldCache.TryGetValue(type, out fields)) {
				var list = new List<FieldInfo>();
				// Every instance field is copied, including private and non-serialized ones, and
				// the copy comes from GetUninitializedObject, so its constructor and field
				// initializers never run. Unity's Instantiate copies only serialized fields and
				// leaves the others at their initialized values.
				for (Type t = type; t != null && Array.IndexOf(coreTypes, t) < 0; t = t.BaseType) list.AddRange(t.GetFields(InstanceAll));
				fieldCache[type] = fields = list.ToArray();
			}
			foreach (FieldInfo f in fields) f.SetValue(to, CloneValue(f.GetValue(from), map));
		}

		static object CloneValue(object v, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array) {
				var a = (Array)v;
				var na = (Array)a.Clone();
				map[v] = na;
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CloneValue(e, map));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(v is Delegate) && !t.FullName.StartsWith("System.")) {
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, t, map);
				return n;
			}
			return v;
		}
	}
}
