using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Does the engine's part for the game's scripts: builds the first scene with its persistent
	/// objects, registers a builder for every scene and prefab the scripts load, and turns typed
	/// commands into taps, presses, touches, keys and frames.
	/// </summary>
	public class HostGame
	{
		public Vars Vars;
		public bool Ended;

		static HouseAdsServer houseAds;
		Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2> ();

		/// <summary>Builds the start: the MainMenu scene, as the game opens on a phone.</summary>
		public void Start ()
		{
			EngineLoop.Reset ();
			if (houseAds == null) {
				houseAds = HouseAdsServer.Start ();
			}
			WWW.MapHost ("mads.houseads.example", "127.0.0.1:" + houseAds.Port);

			Vars = ScriptableObject.CreateInstance<Vars> ();
			Build.Reset (Vars);
			Scenes.Register ();
			Prefabs.Register ();
			EngineLoop.LoadScene ("MainMenu");
		}

		/// <summary>Runs one typed command; returns false once the program should end.</summary>
		public bool Execute (string line)
		{
			line = line.Trim ();
			if (line == string.Empty || line.StartsWith ("#")) {
				return !Ended;
			}
			try {
				Run (line);
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine ("cannot read: " + line);
			}
			if (Application.QuitRequested) {
				Ended = true;
			}
			if (Ended) {
				PlayerPrefs.Save ();
			}
			return !Ended;
		}

		void Run (string line)
		{
			string command = line.Split (' ') [0];
			string rest = line.Substring (command.Length).Trim ();
			switch (command) {
			case "tap":
				Tap (rest);
				break;
			case "press":
				Press (rest, true);
				break;
			case "release":
				Press (rest, false);
				break;
			case "touch":
				Touch (rest.Split (' '));
				break;
			case "type":
				Type (rest);
				break;
			case "key":
				Input.QueueKeyDown ((KeyCode)Enum.Parse (typeof(KeyCode), rest));
				EngineLoop.RunFrame ();
				break;
			case "pass":
				Pass (rest);
				break;
			case "notify":
				string[] parts = rest.Split (new char[] { ' ' }, 2);
				NativeNotificationAgent.NotificationClicked (parts [0], parts.Length > 1 ? parts [1] : string.Empty);
				EngineLoop.RunFrame ();
				break;
			case "wait":
				EngineLoop.Run (float.Parse (rest, CultureInfo.InvariantCulture));
				break;
			case "screen":
				Console.Write (Screen ());
				break;
			case "quit":
				Ended = true;
				break;
			default:
				Console.WriteLine ("unknown command: " + command);
				break;
			}
		}

		/// <summary>The latest-made active object of that name: the top pop-up's before the scene's.</summary>
		public static GameObject Find (string name)
		{
			List<GameObject> all = EngineLoop.Objects;
			for (int i = all.Count - 1; i >= 0; i--) {
				if (all [i] != null && all [i].name == name && all [i].activeInHierarchy) {
					return all [i];
				}
			}
			return null;
		}

		void Tap (string name)
		{
			GameObject go = Find (name);
			if (go == null) {
				Console.WriteLine ("no active object named " + name);
				return;
			}
			Collider box = go.GetComponent<Collider> ();
			if (box != null) {
				GameObject cam = GameObject.Find ("UICamera");
				Camera c = cam != null ? cam.GetComponent<Camera> () : Camera.main;
				Input.QueueMouseDown (c.WorldToScreenPoint (go.transform.position));
			}
			Frame (delegate {
				go.SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
			});
		}

		void Press (string name, bool down)
		{
			GameObject go = Find (name);
			if (go == null) {
				Console.WriteLine ("no active object named " + name);
				return;
			}
			Frame (delegate {
				go.SendMessage ("OnPress", down, SendMessageOptions.DontRequireReceiver);
			});
		}

		/// <summary>One frame in which the event reaches its object once input is current, as NGUI sends it.</summary>
		static void Frame (Action inputEvent)
		{
			EngineLoop.InputEvents = inputEvent;
			try {
				EngineLoop.RunFrame ();
			} finally {
				EngineLoop.InputEvents = null;
			}
		}

		void Touch (string[] args)
		{
			int finger = int.Parse (args [0]);
			Vector2 pos = new Vector2 (float.Parse (args [1], CultureInfo.InvariantCulture), float.Parse (args [2], CultureInfo.InvariantCulture));
			TouchPhase phase = (TouchPhase)Enum.Parse (typeof(TouchPhase), args [3]);
			Vector2 last;
			Touch t = new Touch ();
			t.fingerId = finger;
			t.position = pos;
			t.deltaPosition = phase != TouchPhase.Began && fingers.TryGetValue (finger, out last) ? pos - last : Vector2.zero;
			t.phase = phase;
			fingers [finger] = pos;
			Input.QueueTouch (t);
		}

		/// <summary>The phone's keyboard: the text goes into the input field NAME.</summary>
		void Type (string rest)
		{
			string[] parts = rest.Split (new char[] { ' ' }, 2);
			GameObject go = Find (parts [0]);
			if (go == null || go.GetComponent<UIInput> () == null) {
				Console.WriteLine ("no active input field named " + parts [0]);
				return;
			}
			go.GetComponent<UIInput> ().value = parts.Length > 1 ? parts [1] : string.Empty;
			EngineLoop.RunFrame ();
		}

		void Pass (string name)
		{
			GameObject trigger = Find (name);
			GameObject main = GameObject.Find ("MainObject");
			if (trigger == null || main == null || main.GetComponent<MainScript> ().PlayerCar == null) {
				Console.WriteLine ("no car or no active trigger named " + name);
				return;
			}
			main.GetComponent<MainScript> ().PlayerCar.SendMessage ("OnTriggerEnter", trigger.GetComponent<Collider> (), SendMessageOptions.DontRequireReceiver);
			EngineLoop.RunFrame ();
		}

		/// <summary>The scene, the open pop-ups and every active label as name: text.</summary>
		public string Screen ()
		{
			StringBuilder sb = new StringBuilder ();
			sb.AppendLine ("scene: " + Application.loadedLevelName);
			List<string> pops = new List<string> ();
			foreach (GameObject go in EngineLoop.Objects) {
				if (go != null && go.activeInHierarchy && go.name.EndsWith ("(Clone)") && Prefabs.Menus.Contains (go.name.Replace ("(Clone)", string.Empty))) {
					pops.Add (go.name);
				}
			}
			sb.AppendLine ("pop-ups: " + string.Join (", ", pops));
			foreach (GameObject go in EngineLoop.Objects) {
				if (go == null || !go.activeInHierarchy) {
					continue;
				}
				UILabel label = go.GetComponent<UILabel> ();
				if (label != null && label.enabled && Shown (go.transform)) {
					sb.AppendLine (go.name + ": " + label.text);
				}
			}
			return sb.ToString ();
		}

		/// <summary>False under a panel that is switched off (the opened loading screen).</summary>
		static bool Shown (Transform t)
		{
			for (; t != null; t = t.parent) {
				UIPanel panel = t.GetComponent<UIPanel> ();
				if (panel != null && !panel.enabled) {
					return false;
				}
			}
			return true;
		}

		/// <summary>The text of the latest-made active label of that name, or null.</summary>
		public string Label (string name)
		{
			GameObject go = Find (name);
			return go != null && go.GetComponent<UILabel> () != null ? go.GetComponent<UILabel> ().text : null;
		}
	}
}
