// Stand-in for the Unity engine's Transform (UnityEngine): local and world position, rotation and
// scale through the parent chain, Euler angles, children and Find; no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component
	{
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }

		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler (value); } }

		public Vector3 position {
			get { return _parent == null ? lp : _parent.TransformPoint (lp); }
			set { lp = _parent == null ? value : _parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? lr : _parent.rotation * lr; }
			set { lr = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		/// <summary>The world scale, with the parents' rotations ignored.</summary>
		public Vector3 lossyScale { get { return _parent == null ? ls : Vector3.Scale (_parent.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		/// <summary>Setting it keeps the world position, rotation and scale, as the engine does.</summary>
		public Transform parent { get { return _parent; } set { SetParent (value, true); } }

		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			if ((object)p == (object)_parent) {
				return;
			}
			for (Transform t = p; (object)t != null; t = t._parent) {
				if (t == this) {
					return;	// can't become its own descendant
				}
			}
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if ((object)_parent != null) {
				_parent.children.Remove (this);
			}
			_parent = p;
			if ((object)p != null) {
				p.children.Add (this);
			}
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3 (Div (wsc.x, ps.x), Div (wsc.y, ps.y), Div (wsc.z, ps.z));
			}
			if (gameObject.activeInHierarchy != wasActive) {
				EngineLoop.ActivationChanged (gameObject, !wasActive);
			}
		}

		static float Div (float a, float b) { return b == 0 ? a : a / b; }

		internal void Detach ()
		{
			if ((object)_parent != null) {
				_parent.children.Remove (this);
				_parent = null;
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
		/// Unity throws a UnityException ("Transform child out of bounds").
		/// </summary>
		public Transform GetChild (int index) { return children [index]; }

		/// <summary>A direct child by name, or an "a/b" path, active or not.</summary>
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.name == part) {
						next = c;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild (string name) { return Find (name); }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 v = lp + lr * Vector3.Scale (ls, p);
			return _parent == null ? v : _parent.TransformPoint (v);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 local = _parent == null ? p : _parent.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (lr) * (local - lp);
			return new Vector3 (Div (v.x, ls.x), Div (v.y, ls.y), Div (v.z, ls.z));
		}

		public void Rotate (Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler (eulers);
			if (relativeTo == Space.Self) {
				lr = lr * q;
			} else {
				rotation = q * rotation;
			}
		}

		public void Rotate (float x, float y, float z, Space relativeTo = Space.Self) { Rotate (new Vector3 (x, y, z), relativeTo); }

		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }

		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 f = worldPosition - position;
			if (f.sqrMagnitude > 1e-12f) {
				rotation = Quaternion.LookRotation (f, worldUp);
			}
		}
	}
}
