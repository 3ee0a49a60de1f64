// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour (UnityEngine):
// objects with a Transform and components, active state, tags, Find, SendMessage and coroutines.
// The message timing (Awake, OnEnable, Start, ...) is driven by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal readonly Transform _transform;
		internal bool active = true;
		internal bool keep;				// DontDestroyOnLoad
		internal Func<GameObject> prefabBuild;	// set on a prefab: never in a scene, never active

		/// <summary>
		/// Any string is accepted here, whereas Unity throws when a tag that is not defined in the
		/// project is set.
		/// </summary>
		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			_transform = new Transform ();
			_transform.go = this;
			components.Add (_transform);
			EngineLoop.Objects.Add (this);
		}

		internal GameObject (string name, Func<GameObject> build)
		{
			this.name = name;
			_transform = new Transform ();
			_transform.go = this;
			components.Add (_transform);
			prefabBuild = build;
			active = false;
		}

		public Transform transform { get { return _transform; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (active == value || destroyed || prefabBuild != null) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			if (activeInHierarchy != was) {
				EngineLoop.ActivationChanged (this, !was);
			}
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			components.Add (c);
			EngineLoop.ComponentAdded (c);
			return c;
		}

		public Camera camera { get { return GetComponent<Camera> (); } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		/// <summary>Calls the method of that name on every MonoBehaviour of this active object.</summary>
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Deliver (methodName, value, value != null, options);
		}

		void Deliver (string methodName, object value, bool hasArg, SendMessageOptions options)
		{
			if (!activeInHierarchy) {
				return;
			}
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour && !c.destroyed && EngineLoop.Send (c, methodName, value, hasArg)) {
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>The first active object (creation order) with that name, or "a/b" path.</summary>
		public static GameObject Find (string name)
		{
			if (name == null) {
				return null;
			}
			bool rootOnly = name.StartsWith ("/");
			string path = rootOnly ? name.Substring (1) : name;
			int slash = path.IndexOf ('/');
			string first = slash < 0 ? path : path.Substring (0, slash);
			foreach (GameObject go in EngineLoop.Objects) {
				if (go.name != first || (rootOnly && go._transform.parent != null)) {
					continue;
				}
				GameObject hit = go;
				if (slash >= 0) {
					Transform t = go._transform.Find (path.Substring (slash + 1));
					hit = t == null ? null : t.gameObject;
				}
				if (hit != null && hit.activeInHierarchy) {
					return hit;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject go in EngineLoop.Objects) {
				if (go.tag == tag && go.activeInHierarchy) {
					found.Add (go);
				}
			}
			return found.ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go._transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T> () { return go.GetComponent<T> (); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }

		public AudioSource audio { get { return go.audio; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		/// <summary>Changing it calls OnEnable / OnDisable on an awake script of an active object.</summary>
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) {
					return;
				}
				_enabled = value;
				EngineLoop.EnabledChanged (this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Runs the routine to its first yield at once; EngineLoop resumes it.</summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (routine == null) {
				throw new NullReferenceException ("StartCoroutine: routine is null");
			}
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartRoutine (this, routine);
		}

		public static void print (object message) { Debug.Log (message); }
	}
}
