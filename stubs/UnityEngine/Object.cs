// Stand-in for the Unity engine's Object, ScriptableObject, Debug and script attributes (UnityEngine):
// Unity's null rule for destroyed objects, Destroy, DontDestroyOnLoad, Instantiate of the prefabs
// registered with Resources; Debug prints to the console.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;	// gone: compares equal to null
		internal bool doomed;		// Destroy(obj) called, applied at the end of the frame

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Dead (Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool (Object o) { return !Dead (o); }

		public static bool operator == (Object a, Object b)
		{
			bool an = Dead (a), bn = Dead (b);
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object other) { return ReferenceEquals (this, other); }

		public override int GetHashCode () { return RuntimeHelpers.GetHashCode (this); }

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		/// <summary>Queued: applied at the end of the frame in which t seconds have passed.</summary>
		public static void Destroy (Object obj, float t)
		{
			if (Dead (obj)) {
				return;
			}
			if (t <= 0) {
				obj.doomed = true;
			}
			EngineLoop.QueueDestroy (obj, t);
		}

		/// <summary>Keeps the root of the object (a component means its gameObject) across LoadLevel.</summary>
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) {
				go = ((Component)target).gameObject;
			}
			if (go != null) {
				go.transform.root.gameObject.keep = true;
			}
		}

		/// <summary>Runs a prefab's builder (see Resources.RegisterPrefab) in a build batch; the copy is named NAME(Clone).</summary>
		public static Object Instantiate (Object original)
		{
			if (Dead (original)) {
				throw new ArgumentException ("The Object you want to instantiate is null.");
			}
			GameObject prefab = original as GameObject;
			if (prefab == null || prefab.prefabBuild == null) {
				throw new NotSupportedException ("Instantiate: only prefabs registered with Resources.RegisterPrefab can be copied");
			}
			EngineLoop.BeginBuild ();
			try {
				GameObject copy = prefab.prefabBuild ();
				copy.name = prefab.name + "(Clone)";
				return copy;
			} finally {
				EngineLoop.EndBuild ();
			}
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject { return (T)CreateInstance (typeof(T)); }

		/// <summary>An asset made in code: Awake and OnEnable run at once; no scene holds it.</summary>
		public static ScriptableObject CreateInstance (Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance (type, true);
			EngineLoop.Send (so, "Awake", null, false);
			EngineLoop.Send (so, "OnEnable", null, false);
			return so;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public static class Debug
	{
		static string Text (object message) { return message == null ? "Null" : message.ToString (); }

		public static void Log (object message) { Console.WriteLine (Text (message)); }

		public static void LogError (object message) { Console.WriteLine ("Error: " + Text (message)); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { }
	}
}
