// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): int, float and string values by key,
// kept in the file named by PLAYERPREFS_FILE (default playerprefs.txt), one "type<TAB>key<TAB>value"
// line each with \\, \t, \n and \r escaped; loaded at first use and at EngineLoop.Reset, written by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;

		static Dictionary<string, object> Data {
			get {
				if (data == null) {
					Load ();
				}
				return data;
			}
		}

		static string FilePath {
			get {
				string p = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty (p) ? "playerprefs.txt" : p;
			}
		}

		internal static void Load ()
		{
			data = new Dictionary<string, object> ();
			if (!File.Exists (FilePath)) {
				return;
			}
			foreach (string line in File.ReadAllLines (FilePath)) {
				string[] f = line.Split ('\t');
				if (f.Length != 3) {
					continue;
				}
				string key = Unescape (f [1]), value = Unescape (f [2]);
				if (f [0] == "i") {
					data [key] = int.Parse (value, CultureInfo.InvariantCulture);
				} else if (f [0] == "f") {
					data [key] = float.Parse (value, CultureInfo.InvariantCulture);
				} else if (f [0] == "s") {
					data [key] = value;
				}
			}
		}

		public static void Save ()
		{
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, object> e in Data) {
				string type = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				string value = e.Value is float ? ((float)e.Value).ToString ("R", CultureInfo.InvariantCulture) : Convert.ToString (e.Value, CultureInfo.InvariantCulture);
				sb.Append (type).Append ('\t').Append (Escape (e.Key)).Append ('\t').Append (Escape (value)).Append ('\n');
			}
			string dir = Path.GetDirectoryName (Path.GetFullPath (FilePath));
			Directory.CreateDirectory (dir);
			File.WriteAllText (FilePath, sb.ToString ());
		}

		static string Escape (string s)
		{
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r");
		}

		static string Unescape (string s)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				char c = s [i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s [++i];
					c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
				}
				sb.Append (c);
			}
			return sb.ToString ();
		}

		static T Get<T> (string key, T defaultValue)
		{
			object v;
			return key != null && Data.TryGetValue (key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }

		public static float GetFloat (string key, float defaultValue = 0f) { return Get (key, defaultValue); }

		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }

		public static void SetInt (string key, int value) { Data [key] = value; }

		public static void SetFloat (string key, float value) { Data [key] = value; }

		public static void SetString (string key, string value) { Data [key] = value ?? ""; }

		public static bool HasKey (string key) { return key != null && Data.ContainsKey (key); }

		public static void DeleteKey (string key) { Data.Remove (key); }
	}
}
