// Stand-in for the Unity engine's player loop, Time, Application and Resources (UnityEngine):
// EngineLoop is what the host drives (scenes, build batches, frames); message methods are found by
// name whatever their access; coroutines; LoadLevel swaps scenes at the end of the frame; Resources
// answers from a registry the host fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 0.02f;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();	// live, creation order
		static readonly List<MonoBehaviour> unawoken = new List<MonoBehaviour> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>> ();
		static int buildDepth;
		internal static string pendingLevel;
		internal static int frame;
		internal static double time;

		/// <summary>Every live object, creation order (active or not).</summary>
		public static List<GameObject> Objects { get; } = new List<GameObject> ();

		/// <summary>Exceptions thrown by script callbacks, coroutines and EventDelegate calls.</summary>
		public static List<Exception> Exceptions { get; } = new List<Exception> ();

		public static void Reset ()
		{
			foreach (GameObject go in Objects.ToArray ()) {
				if (go.transform.parent == null) {
					DestroyNow (go);
				}
			}
			Objects.Clear ();
			behaviours.Clear ();
			unawoken.Clear ();
			routines.Clear ();
			destroyQueue.Clear ();
			scenes.Clear ();
			Resources.Clear ();
			pendingLevel = null;
			buildDepth = 0;
			frame = 0;
			time = 0;
			Input.Clear ();
			Random.Unseed ();
			Application.loadedLevelName = "";
			Application.QuitRequested = false;
			PlayerPrefs.Load ();
			Exceptions.Clear ();
		}

		public static void RegisterScene (string name, Action build) { scenes [name] = build; }

		internal static bool HasScene (string name) { return name != null && scenes.ContainsKey (name); }

		/// <summary>Immediate: sets Application.loadedLevelName and runs the scene's builder in a build batch.</summary>
		public static void LoadScene (string name)
		{
			if (!HasScene (name)) {
				throw new ArgumentException ("no scene registered as " + name);
			}
			Application.loadedLevelName = name;
			Build (scenes [name]);
		}

		internal static void Build (Action build)
		{
			BeginBuild ();
			try {
				build ();
			} finally {
				EndBuild ();
			}
		}

		public static void BeginBuild () { buildDepth++; }

		/// <summary>At the outermost EndBuild: Awake then OnEnable for every waiting script of an active object.</summary>
		public static void EndBuild ()
		{
			if (buildDepth > 0) {
				buildDepth--;
			}
			if (buildDepth > 0) {
				return;
			}
			foreach (MonoBehaviour mb in unawoken.ToArray ()) {
				if (mb.destroyed) {
					unawoken.Remove (mb);
				} else if (!mb.awoken && mb.gameObject.activeInHierarchy) {
					Awaken (mb);
				}
			}
		}

		public static void Run (float seconds)
		{
			double end = time + seconds;
			do {
				RunFrame ();
			} while (time < end - 1e-6 && !Application.QuitRequested);
		}

		/// <summary>The host's taps and presses for this frame, sent once input is current (NGUI's UICamera part).</summary>
		public static System.Action InputEvents;

		public static void RunFrame ()
		{
			frame++;
			time = frame * (double)FrameTime;
			Input.BeginFrame ();
			StartPass ();
			if (InputEvents != null) {
				try {
					InputEvents ();
				} catch (Exception e) {
					Report (e);
				}
			}
			// FixedUpdate runs exactly once per frame here, because every frame is exactly
			// FrameTime long; in Unity it can run several times or not at all in one frame,
			// depending on how long that frame took.
			CallAll ("FixedUpdate");
			foreach (GameObject go in Objects.ToArray ()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components.ToArray ()) {
						if (c is Rigidbody) {
							((Rigidbody)c).Step (FrameTime);
						}
					}
				}
			}
			CallAll ("Update");
			foreach (Routine r in routines.ToArray ()) {
				if (!r.handle.done && r.Ready ()) {
					Step (r);
				}
			}
			CallAll ("LateUpdate");
			ApplyDestroys ();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in Objects.ToArray ()) {
					if (!go.destroyed && go.transform.parent == null && !go.keep) {
						DestroyNow (go);
					}
				}
				Application.loadedLevelName = level;
				Build (scenes [level]);
			}
			Input.EndFrame ();
		}

		static bool Doomed (MonoBehaviour mb)
		{
			if (mb.doomed) {
				return true;
			}
			for (Transform t = mb.transform; t != null; t = t.parent) {
				if (t.gameObject.doomed) {
					return true;
				}
			}
			return false;
		}

		static void StartPass ()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray ()) {
					if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !Doomed (mb)) {
						mb.started = true;
						any = true;
						Send (mb, "Start", null, false);
					}
				}
			}
		}

		static void CallAll (string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray ()) {
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) {
					Send (mb, message, null, false);
				}
			}
		}

		// ---- awake, enable, activation -------------------------------------------------------

		internal static void ComponentAdded (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) {
				return;
			}
			behaviours.Add (mb);
			if (buildDepth == 0 && c.gameObject.activeInHierarchy) {
				Awaken (mb);
			} else {
				unawoken.Add (mb);
			}
		}

		static void Awaken (MonoBehaviour mb)
		{
			mb.awoken = true;
			unawoken.Remove (mb);
			Send (mb, "Awake", null, false);
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				Send (mb, "OnEnable", null, false);
			}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) {
				Send (mb, mb.enabled ? "OnEnable" : "OnDisable", null, false);
			}
		}

		/// <summary>The object went active or inactive in the hierarchy: its scripts and its children's hear of it.</summary>
		internal static void ActivationChanged (GameObject go, bool nowActive)
		{
			if (go.activeInHierarchy != nowActive) {
				return;
			}
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) {
					continue;
				}
				if (nowActive) {
					if (!mb.awoken) {
						if (buildDepth == 0) {
							Awaken (mb);
						}
					} else if (mb.enabled) {
						Send (mb, "OnEnable", null, false);
					}
				} else {
					if (mb.awoken && mb.enabled) {
						Send (mb, "OnDisable", null, false);
					}
					StopRoutines (mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				if (child.gameObject.activeSelf) {
					ActivationChanged (child.gameObject, nowActive);
				}
			}
		}

		// ---- destroy ---------------------------------------------------------------------------

		internal static void QueueDestroy (Object obj, float t)
		{
			destroyQueue.Add (new KeyValuePair<Object, double> (obj, time + Math.Max (0, t)));
		}

		static void ApplyDestroys ()
		{
			while (true) {
				int i = destroyQueue.FindIndex (e => e.Value <= time + 1e-6);
				if (i < 0) {
					return;
				}
				Object obj = destroyQueue [i].Key;
				destroyQueue.RemoveAt (i);
				DestroyNow (obj);
			}
		}

		/// <summary>OnDisable and OnDestroy, then the object compares equal to null.</summary>
		internal static void DestroyNow (Object obj)
		{
			if ((object)obj == null || obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Component c in go.components.ToArray ()) {
					if (!(c is Transform)) {
						DestroyComponent (c);
					}
				}
				foreach (Transform child in go.transform.children.ToArray ()) {
					DestroyNow (child.gameObject);
				}
				go.transform.Detach ();
				go.destroyed = true;
				go.transform.destroyed = true;
				Objects.Remove (go);
			} else if (obj is Transform) {
				Debug.LogError ("Destroying the transform component is not allowed.");
			} else if (obj is Component) {
				DestroyComponent ((Component)obj);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyComponent (Component c)
		{
			if (c.destroyed) {
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) {
					Send (mb, "OnDisable", null, false);
				}
				if (mb.awoken) {
					Send (mb, "OnDestroy", null, false);
				}
				StopRoutines (mb);
				behaviours.Remove (mb);
				unawoken.Remove (mb);
			}
			c.destroyed = true;
			c.gameObject.components.Remove (c);
		}

		// ---- messages ----------------------------------------------------------------------------

		sealed class Message
		{
			public MethodInfo method;
			public Type parameter;	// null: no parameter
		}

		static readonly Dictionary<KeyValuePair<Type, string>, Message[]> messages = new Dictionary<KeyValuePair<Type, string>, Message[]> ();

		/// <summary>The methods of that name declared on the script's own class or nearest base class that has one.</summary>
		static Message[] Find (Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string> (type, name);
			Message[] found;
			if (messages.TryGetValue (key, out found)) {
				return found;
			}
			List<Message> list = new List<Message> ();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && list.Count == 0; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] ps = m.GetParameters ();
					if (m.Name == name && !m.IsGenericMethodDefinition && ps.Length <= 1) {
						list.Add (new Message { method = m, parameter = ps.Length == 1 ? ps [0].ParameterType : null });
					}
				}
			}
			return messages [key] = list.ToArray ();
		}

		/// <summary>Calls the message method on target, if it has one; exceptions are reported, not thrown.</summary>
		internal static bool Send (Object target, string name, object arg, bool hasArg)
		{
			Message[] ms = Find (target.GetType (), name);
			if (ms.Length == 0) {
				return false;
			}
			Message none = null, one = null;
			foreach (Message m in ms) {
				if (m.parameter == null) {
					none = none ?? m;
				} else if (!hasArg || (arg == null ? !m.parameter.IsValueType : m.parameter.IsInstanceOfType (arg))) {
					one = one ?? m;
				}
			}
			Message pick = hasArg ? one ?? none : none ?? one;
			if (pick == null) {
				return false;
			}
			object[] args = null;
			if (pick.parameter != null) {
				args = new object[] { hasArg ? arg : (pick.parameter.IsValueType ? Activator.CreateInstance (pick.parameter) : null) };
			}
			try {
				IEnumerator routine = pick.method.Invoke (target, args) as IEnumerator;
				if (routine != null && target is MonoBehaviour) {
					((MonoBehaviour)target).StartCoroutine (routine);
				}
			} catch (Exception e) {
				Report (e);
			}
			return true;
		}

		/// <summary>Prints the exception as the engine's console would and keeps it in Exceptions.</summary>
		internal static void Report (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) {
				e = e.InnerException;
			}
			Console.WriteLine ("Exception: " + e);
			Exceptions.Add (e);
		}

		// ---- coroutines --------------------------------------------------------------------------

		sealed class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle;
			public object wait;
			public int frame;
			public double until;

			public bool Ready ()
			{
				if (EngineLoop.frame <= frame) {
					return false;
				}
				if (wait is WaitForSeconds) {
					return time >= until - 1e-6;
				}
				if (wait is Coroutine) {
					return ((Coroutine)wait).done;
				}
				if (wait is AsyncOperation) {
					return ((AsyncOperation)wait).isDone;
				}
				if (wait is WWW) {
					return ((WWW)wait).isDone;
				}
				return true;
			}
		}

		internal static Coroutine StartRoutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, handle = new Coroutine () };
			routines.Add (r);
			Step (r);
			return r.handle;
		}

		static void Step (Routine r)
		{
			bool more;
			try {
				more = r.body.MoveNext ();
			} catch (Exception e) {
				Report (e);
				more = false;
			}
			if (!more || r.handle.done) {
				r.handle.done = true;
				routines.Remove (r);
				return;
			}
			r.wait = r.body.Current;
			r.frame = frame;
			if (r.wait is WaitForSeconds) {
				r.until = time + ((WaitForSeconds)r.wait).seconds;
			}
		}

		internal static void StopRoutines (MonoBehaviour owner)
		{
			foreach (Routine r in routines.ToArray ()) {
				if (ReferenceEquals (r.owner, owner)) {
					r.handle.done = true;
					routines.Remove (r);
				}
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// This is a fixed 0.02 seconds on every frame in this stub, whereas Unity gives the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return EngineLoop.FrameTime; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Set by Quit; the host ends on it.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>Swaps to the scene at the end of the frame (a null or unknown name is ignored).</summary>
		public static void LoadLevel (string name)
		{
			if (name == null) {
				return;
			}
			if (!EngineLoop.HasScene (name)) {
				Debug.LogError ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			EngineLoop.pendingLevel = name;
		}

		/// <summary>Builds the scene's objects beside the current ones, at once; the operation is done.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync (string name)
		{
			if (EngineLoop.HasScene (name)) {
				// The scene is fully built before this call returns, whereas in Unity an async
				// additive load finishes over later frames.
				LoadAdditive (name);
			} else {
				Debug.LogError ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			}
			return new AsyncOperation ();
		}

		static void LoadAdditive (string name)
		{
			string current = loadedLevelName;
			EngineLoop.LoadScene (name);
			loadedLevelName = current;
		}

		/// <summary>
		/// This only prints the address, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL: " + url); }

		public static void Quit ()
		{
			// This only prints and sets QuitRequested, so the process keeps running until the host
			// checks the flag, whereas a Unity player shuts down.
			Console.WriteLine ("Application.Quit");
			QuitRequested = true;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object> ();

		/// <summary>Load(path) gives a prefab (never active, no callbacks); Instantiate runs build.</summary>
		public static void RegisterPrefab (string path, Func<GameObject> build)
		{
			registry [path] = new GameObject (path.Substring (path.LastIndexOf ('/') + 1), build);
		}

		/// <summary>An asset (material, texture, ...); a nameless one is named after the path's last part.</summary>
		public static void Register (string path, Object asset)
		{
			if (string.IsNullOrEmpty (asset.name)) {
				asset.name = path.Substring (path.LastIndexOf ('/') + 1);
			}
			registry [path] = asset;
		}

		internal static void Clear () { registry.Clear (); }

		public static Object Load (string path) { return Load (path, typeof(Object)); }

		public static Object Load (string path, Type type)
		{
			Object found;
			return path != null && registry.TryGetValue (path, out found) && type.IsInstanceOfType (found) ? found : null;
		}

		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof(T)); }

		/// <summary>Every registered T directly in that folder, ordered by path.</summary>
		public static T[] LoadAll<T> (string path) where T : Object
		{
			string prefix = path.TrimEnd ('/') + "/";
			List<string> keys = new List<string> ();
			foreach (KeyValuePair<string, Object> e in registry) {
				if (e.Key.StartsWith (prefix, StringComparison.Ordinal) && e.Key.IndexOf ('/', prefix.Length) < 0 && e.Value is T) {
					keys.Add (e.Key);
				}
			}
			keys.Sort (StringComparer.Ordinal);
			return keys.ConvertAll (k => (T)registry [k]).ToArray ();
		}
	}
}
