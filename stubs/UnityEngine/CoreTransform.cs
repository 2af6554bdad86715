// Stand-in for the engine's Transform (not the real engine): a parent/child tree holding local
// position, rotation and scale; world values are computed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 localScale { get; set; }

		internal Transform() { localRotation = Quaternion.identity; localScale = Vector3.one; }

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentRaw(value);
				position = p;
				rotation = r;
				localScale = Div(s, _parent != null ? _parent.lossyScale : Vector3.one);
			}
		}

		internal void SetParentRaw(Transform p) {
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		// a / b by components, 0 where b is 0.
		static Vector3 Div(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
		/// Unity throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		// A direct child by name, or a path "a/b" through children.
		public Transform FindChild(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void RotateAroundLocal(Vector3 axis, float angle) {
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
			return _parent == null ? p : _parent.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 p = (_parent == null ? position : _parent.InverseTransformPoint(position)) - localPosition;
			return Div(Quaternion.Inverse(localRotation) * p, localScale);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}
}
