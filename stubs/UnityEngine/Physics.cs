// Stand-in for the engine's Physics, RaycastHit and LayerMask (not the real engine): ray and line tests
// against box colliders and trigger-enter messages; nothing moves by physics.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public struct LayerMask {
		int _mask;
		public int value { get { return _mask; } set { _mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask._mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m._mask = intVal; return m; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		/// <summary>
		/// This gives the collider's transform even when a Rigidbody sits above it, whereas Unity
		/// returns the Rigidbody's transform when the hit collider has one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics {
		// Enabled colliders of active live objects.
		static List<Collider> LiveColliders() {
			List<Collider> list = new List<Collider>();
			foreach (Collider c in EngineHost.Find(typeof(Collider), false))
				if (c.enabled) list.Add(c);
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return false;
			bool found = false;
			foreach (Collider c in LiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (!c.Raycast(origin, dir, out t) || t > distance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo.collider = c; hitInfo.distance = t; hitInfo.point = origin + dir * t;
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		static HashSet<(Collider, Collider)> _overlapping = new HashSet<(Collider, Collider)>(new PairComparer());

		// One fixed step: a pair that starts to overlap, with a trigger in it and a Rigidbody on or above
		// either side (not the same body), sends OnTriggerEnter to both objects and the bodies' objects.
		internal static void Step() {
			List<Collider> all = LiveColliders();
			int n = all.Count;
			Rigidbody[] bodies = new Rigidbody[n];
			Vector3[] centres = new Vector3[n], extents = new Vector3[n];
			Vector3[][] axes = new Vector3[n][];
			bool[] solid = new bool[n];
			for (int i = 0; i < n; i++) {
				bodies[i] = all[i].attachedRigidbody;
				axes[i] = new Vector3[3];
				solid[i] = all[i].WorldBox(out centres[i], axes[i]);
				foreach (Vector3 a in axes[i]) extents[i] += new Vector3(Mathf.Abs(a.x), Mathf.Abs(a.y), Mathf.Abs(a.z));
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(_overlapping.Comparer);
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < n; i++) {
				if ((object)bodies[i] == null || !solid[i]) continue;
				for (int j = 0; j < n; j++) {
					if (j == i || !solid[j] || (object)bodies[j] == (object)bodies[i] || ((object)bodies[j] != null && j < i)) continue;
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Vector3 d = centres[j] - centres[i], e = extents[i] + extents[j];
					if (Mathf.Abs(d.x) > e.x || Mathf.Abs(d.y) > e.y || Mathf.Abs(d.z) > e.z || !Overlap(d, axes[i], axes[j])) continue;
					now.Add((a, b));
					if (!_overlapping.Contains((a, b)) && !_overlapping.Contains((b, a))) entered.Add((a, b));
				}
			}
			_overlapping = now;
			// Only OnTriggerEnter is sent here. Unity also sends OnTriggerStay and OnTriggerExit,
			// and collision messages for pairs without a trigger.
			foreach ((Collider a, Collider b) in entered) {
				GameObject ga = a.gameObject, gb = b.gameObject;
				Send(ga, b);
				Send(gb, a);
				Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
				if (ra != null && ra.gameObject != ga && ra.gameObject != gb) Send(ra.gameObject, b);
				if (rb != null && rb.gameObject != ga && rb.gameObject != gb && rb != ra) Send(rb.gameObject, a);
			}
		}

		// Only enabled behaviours of an active object get it.
		static void Send(GameObject go, Collider other) {
			if (go == null || !go.active) return;
			// Unity sends trigger messages to disabled MonoBehaviours as well, so that they can
			// enable themselves in response.
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				if (b != null && b.enabled && go.active) EngineHost.Message(b, "OnTriggerEnter", other);
		}

		sealed class PairComparer : IEqualityComparer<(Collider, Collider)> {
			public bool Equals((Collider, Collider) p, (Collider, Collider) q) { return ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2); }
			public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
		}

		// Separating-axis test of two boxes given by half-edge vectors; d joins their centres.
		static bool Overlap(Vector3 d, Vector3[] a, Vector3[] b) {
			for (int k = 0; k < 15; k++) {
				Vector3 u, v;
				if (k < 3) { u = a[(k + 1) % 3]; v = a[(k + 2) % 3]; }
				else if (k < 6) { u = b[(k + 1) % 3]; v = b[(k + 2) % 3]; }
				else { u = a[(k - 6) / 3]; v = b[(k - 6) % 3]; }
				Vector3 axis = Vector3.Cross(u, v);
				if (axis.sqrMagnitude <= 1e-10f * u.sqrMagnitude * v.sqrMagnitude) continue;
				float r = 0f;
				for (int i = 0; i < 3; i++) r += Mathf.Abs(Vector3.Dot(a[i], axis)) + Mathf.Abs(Vector3.Dot(b[i], axis));
				if (Mathf.Abs(Vector3.Dot(d, axis)) > r) return false;
			}
			return true;
		}
	}
}
