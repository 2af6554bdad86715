// Stand-in for the engine's colliders, Rigidbody and PhysicMaterial (not the real engine): box shapes
// for ray and overlap tests; nothing is simulated.

namespace UnityEngine {
	public class PhysicMaterial : Object {
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial _sharedMaterial, _material;

		public PhysicMaterial sharedMaterial {
			get { return _sharedMaterial; }
			set { _sharedMaterial = value; _material = null; }
		}

		// The collider's own copy, made on the first read after a material is set.
		public PhysicMaterial material {
			get {
				if ((object)_material == null && _sharedMaterial != null) _material = new PhysicMaterial(_sharedMaterial.name + " (Instance)");
				return _material;
			}
			set { sharedMaterial = value; }
		}

		internal override void AfterClone() { base.AfterClone(); _material = null; }

		// The nearest Rigidbody on this object or a parent.
		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance) { distance = 0f; return false; }
		internal virtual bool WorldBox(out Vector3 c, Vector3[] axes) { c = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Vector3 center;

		static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// Slab test in the transform's local space, where the box is axis-aligned; rays from inside miss.
		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance) {
			Transform tr = transform;
			Vector3 o = tr.InverseTransformPoint(origin), d = tr.InverseTransformPoint(origin + direction) - o;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++) {
				float half = Mathf.Abs(At(size, i)) * 0.5f, lo = At(center, i) - half, hi = At(center, i) + half, oi = At(o, i), di = At(d, i);
				if (Mathf.Abs(di) < 1e-12f) {
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			if (enter > exit || enter < 0f) return false;
			distance = enter;
			return true;
		}

		// World centre and half-edge vectors (rotation and scale of the transform and its parents).
		internal override bool WorldBox(out Vector3 c, Vector3[] axes) {
			Transform tr = transform;
			c = tr.TransformPoint(center);
			for (int i = 0; i < 3; i++) {
				Vector3 e = new Vector3(i == 0 ? size.x : 0f, i == 1 ? size.y : 0f, i == 2 ? size.z : 0f) * 0.5f;
				axes[i] = tr.TransformPoint(center + e) - c;
			}
			// A flat box gets a sliver of thickness so that its faces still give separating axes.
			for (int i = 0; i < 3; i++) {
				if (axes[i].sqrMagnitude > 1e-12f) continue;
				Vector3 n = Vector3.Cross(axes[(i + 1) % 3], axes[(i + 2) % 3]);
				if (n.sqrMagnitude < 1e-20f) return false;
				axes[i] = n.normalized * 1e-4f;
			}
			return true;
		}
	}
}
