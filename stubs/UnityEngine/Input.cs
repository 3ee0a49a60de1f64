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
		public int tapCount;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323
	}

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

		public static bool GetKey (KeyCode key) { return keys.Contains (key); }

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
