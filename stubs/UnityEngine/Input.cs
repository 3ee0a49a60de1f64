// Stand-in for the Unity engine's Input and Screen (UnityEngine): keys, mouse and touches queued by
// the host for the next frame only (the first touch also moves the mouse, as on a phone); an
// 800 x 480 screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { Escape = 27, LeftAlt = 308 }

	public static class Input
	{
		static readonly List<KeyCode> queuedKeys = new List<KeyCode> (), keys = new List<KeyCode> ();
		static readonly List<Touch> queuedTouches = new List<Touch> ();
		static Touch[] current = new Touch[0];
		static bool queuedMouse, mouseDown;
		static Vector3 queuedMousePosition, mouse;

		public static void QueueKeyDown (KeyCode key) { queuedKeys.Add (key); }

		public static void QueueTouch (Touch touch) { queuedTouches.Add (touch); }

		/// <summary>GetMouseButtonDown(0) is true and mousePosition is set, for the next frame.</summary>
		public static void QueueMouseDown (Vector3 screenPosition)
		{
			queuedMouse = true;
			queuedMousePosition = screenPosition;
		}

		internal static void BeginFrame ()
		{
			keys.Clear ();
			keys.AddRange (queuedKeys);
			queuedKeys.Clear ();
			current = queuedTouches.ToArray ();
			queuedTouches.Clear ();
			mouseDown = false;
			if (current.Length > 0) {
				mouse = current [0].position;
				mouseDown = current [0].phase == TouchPhase.Began;
			}
			if (queuedMouse) {
				mouse = queuedMousePosition;
				mouseDown = true;
				queuedMouse = false;
			}
		}

		internal static void EndFrame ()
		{
			keys.Clear ();
			current = new Touch[0];
			mouseDown = false;
		}

		internal static void Clear ()
		{
			queuedKeys.Clear ();
			queuedTouches.Clear ();
			queuedMouse = false;
			mouse = Vector3.zero;
			EndFrame ();
		}

		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }

		public static Touch[] touches { get { return (Touch[])current.Clone (); } }

		public static int touchCount { get { return current.Length; } }

		public static Touch GetTouch (int index) { return current [index]; }

		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }

		public static int height { get { return 480; } }
	}
}
