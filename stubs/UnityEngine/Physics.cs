// Stand-in for the Unity engine's Camera, Physics.Raycast, colliders and Rigidbody (UnityEngine):
// cameras map screen and world one to one (orthographic-style hit testing), rays hit active box
// colliders, and a rigidbody integrates added forces on the fixed step (no gravity, no collisions).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (GameObject go in EngineLoop.Objects) {
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						foreach (Component c in go.components) {
							if (c is Camera && ((Camera)c).enabled) {
								return (Camera)c;
							}
						}
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (p.x - c.x + Screen.width / 2, p.y - c.y + Screen.height / 2, p.z - c.z);
		}

		/// <summary>A ray along +z from 1000 units in front of the camera, through the screen point.</summary>
		public Ray ScreenPointToRay (Vector3 s)
		{
			Vector3 c = transform.position;
			return new Ray (new Vector3 (s.x - Screen.width / 2 + c.x, s.y - Screen.height / 2 + c.y, c.z - 1000), Vector3.forward);
		}
	}

	public struct Ray
	{
		Vector3 o, d;

		public Ray (Vector3 origin, Vector3 direction)
		{
			o = origin;
			d = direction.normalized;
		}

		public Vector3 origin { get { return o; } }

		public Vector3 direction { get { return d; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) { return Raycast (ray, out hitInfo, Mathf.Infinity); }

		/// <summary>The nearest BoxCollider of an active object on the ray (world box: position, size * lossyScale, unrotated).</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			bool found = false;
			float best = maxDistance;
			foreach (GameObject go in EngineLoop.Objects) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					BoxCollider box = c as BoxCollider;
					float t;
					if (box != null && Hit (ray, box, out t) && t <= best) {
						best = t;
						found = true;
						hitInfo.collider = box;
					}
				}
			}
			return found;
		}

		static bool Hit (Ray ray, BoxCollider box, out float distance)
		{
			Vector3 centre = box.transform.position;
			Vector3 half = Vector3.Scale (box.size, box.transform.lossyScale) * 0.5f;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { centre.x - Math.Abs (half.x), centre.y - Math.Abs (half.y), centre.z - Math.Abs (half.z) };
			float[] hi = { centre.x + Math.Abs (half.x), centre.y + Math.Abs (half.y), centre.z + Math.Abs (half.z) };
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-9) {
					if (o [i] < lo [i] || o [i] > hi [i]) {
						return false;
					}
					continue;
				}
				double t1 = (lo [i] - o [i]) / d [i], t2 = (hi [i] - o [i]) / d [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			if (near > far || near < 0) {
				return false;	// missed, or the ray starts inside the box
			}
			distance = (float)near;
			return true;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	/// <summary>All the physics there is: added forces change the velocity on the fixed step, and the velocities move the body.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;

		Vector3 force, push;	// divided by mass at the step / not

		static Vector3 Dt (Vector3 v, ForceMode mode)
		{
			return mode == ForceMode.Force || mode == ForceMode.Acceleration ? v * EngineLoop.FrameTime : v;
		}

		public void AddForce (Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) {
				force += Dt (f, mode);
			} else {
				push += Dt (f, mode);
			}
		}

		/// <summary>The force in the body's own axes.</summary>
		public void AddRelativeForce (Vector3 f, ForceMode mode = ForceMode.Force) { AddForce (transform.rotation * f, mode); }

		internal void Step (float dt)
		{
			float m = mass > 0 ? mass : 1;
			velocity += force / m + push;
			RigidbodyConstraints k = constraints;
			velocity = new Vector3 (Free (k, RigidbodyConstraints.FreezePositionX, velocity.x),
				Free (k, RigidbodyConstraints.FreezePositionY, velocity.y), Free (k, RigidbodyConstraints.FreezePositionZ, velocity.z));
			angularVelocity = new Vector3 (Free (k, RigidbodyConstraints.FreezeRotationX, angularVelocity.x),
				Free (k, RigidbodyConstraints.FreezeRotationY, angularVelocity.y), Free (k, RigidbodyConstraints.FreezeRotationZ, angularVelocity.z));
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0) {
				transform.rotation = Quaternion.Euler (angularVelocity * (Mathf.Rad2Deg * dt)) * transform.rotation;
			}
			force = push = Vector3.zero;
		}

		static float Free (RigidbodyConstraints k, RigidbodyConstraints axis, float v) { return (k & axis) != 0 ? 0 : v; }
	}
}
