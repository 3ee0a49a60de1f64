using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// What the scene and prefab builders share: objects, labels, buttons and hit targets, blank
	/// placeholders for art, and the one Vars asset wired into every script.
	/// </summary>
	public static class Build
	{
		public static Vars Vars;

		// Each hit target gets its own spot, so a ray from the UI camera meets only that one.
		static int spot;

		public static void Reset (Vars vars)
		{
			Vars = vars;
			spot = 0;
		}

		public static GameObject Obj (string name, GameObject parent = null)
		{
			GameObject go = new GameObject (name);
			if (parent != null) {
				go.transform.parent = parent.transform;
			}
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			return go;
		}

		public static T Add<T> (GameObject go) where T : Component
		{
			return go.AddComponent<T> ();
		}

		public static UILabel Label (GameObject parent, string name, string text = "")
		{
			UILabel label = Obj (name, parent).AddComponent<UILabel> ();
			label.text = text;
			return label;
		}

		public static UITexture Texture (GameObject parent, string name, Texture2D tex = null)
		{
			UITexture t = Obj (name, parent).AddComponent<UITexture> ();
			t.mainTexture = tex;
			return t;
		}

		/// <summary>A collider the scripts find by raycast and compare by name.</summary>
		public static GameObject Hit (GameObject parent, string name)
		{
			GameObject go = Obj (name, parent);
			Place (go);
			return go;
		}

		/// <summary>An NGUI button named after the public method it calls.</summary>
		public static GameObject Button (GameObject parent, MonoBehaviour target, string method)
		{
			GameObject go = Hit (parent, method);
			go.AddComponent<UIButton> ().onClick.Add (new EventDelegate (target, method));
			return go;
		}

		/// <summary>A pedal or arrow: held down and lifted by the press and release commands.</summary>
		public static GameObject Pedal (GameObject parent, string name, MonoBehaviour target, string down, string up)
		{
			GameObject go = Hit (parent, name);
			UIEventTrigger trigger = go.AddComponent<UIEventTrigger> ();
			trigger.onPress.Add (new EventDelegate (target, down));
			trigger.onRelease.Add (new EventDelegate (target, up));
			return go;
		}

		public static void Place (GameObject go)
		{
			spot++;
			go.transform.localPosition = new Vector3 (spot * 4, 0, 0);
			BoxCollider box = go.GetComponent<BoxCollider> ();
			if (box == null) {
				box = go.AddComponent<BoxCollider> ();
			}
			box.size = new Vector3 (2, 2, 2);
		}

		public static Texture2D Tex (string name)
		{
			Texture2D tex = new Texture2D (1, 1);
			tex.name = name;
			return tex;
		}

		public static AudioClip Clip (string name)
		{
			AudioClip clip = new AudioClip ();
			clip.name = name;
			return clip;
		}

		public static Material Mat (string name)
		{
			Material mat = new Material (Shader.Find ("Diffuse"));
			mat.name = name;
			return mat;
		}

		/// <summary>
		/// Sets the Vars field and fills every unassigned public art reference (textures, clips,
		/// materials, cubemaps) with a blank placeholder named after its field.
		/// </summary>
		public static T Fill<T> (T script) where T : MonoBehaviour
		{
			foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				object value = f.GetValue (script);
				if (f.FieldType == typeof(Vars)) {
					f.SetValue (script, Vars);
				} else if (value as UnityEngine.Object != null) {
					continue;
				} else if (f.FieldType == typeof(Texture2D)) {
					f.SetValue (script, Tex (f.Name));
				} else if (f.FieldType == typeof(AudioClip)) {
					f.SetValue (script, Clip (f.Name));
				} else if (f.FieldType == typeof(Material)) {
					f.SetValue (script, Mat (f.Name));
				} else if (f.FieldType == typeof(Cubemap)) {
					Cubemap cube = new Cubemap ();
					cube.name = f.Name;
					f.SetValue (script, cube);
				}
			}
			return script;
		}

		/// <summary>Adds the script and fills it (see Fill).</summary>
		public static T Script<T> (GameObject go) where T : MonoBehaviour
		{
			return Fill (go.AddComponent<T> ());
		}

		/// <summary>
		/// Creates a label under parent for each unassigned public UILabel field of the script,
		/// named after the field.
		/// </summary>
		public static void Labels (MonoBehaviour script, GameObject parent)
		{
			foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				if (f.FieldType == typeof(UILabel) && (f.GetValue (script) as UILabel) == null) {
					f.SetValue (script, Label (parent, f.Name));
				}
			}
		}
	}
}
