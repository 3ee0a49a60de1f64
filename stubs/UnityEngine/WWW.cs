// Stand-in for the Unity engine's WWW, yield instructions and SystemInfo (UnityEngine): WWW does a
// real HTTP GET through .NET, synchronously in the constructor with a 5 s timeout; WWW.MapHost and
// WWW_HOST_MAP (name=127.0.0.1:port[,...]) send a host name to an address on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient (new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds (5) };
		static readonly Dictionary<string, string> hosts = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
		static bool envRead;

		public string text { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }

		/// <summary>Requests go to hostAndPort (e.g. "127.0.0.1:8080") instead of hostName.</summary>
		public static void MapHost (string hostName, string hostAndPort)
		{
			ReadEnvironment ();
			hosts [hostName] = hostAndPort;
		}

		static void ReadEnvironment ()
		{
			if (envRead) {
				return;
			}
			envRead = true;
			string map = Environment.GetEnvironmentVariable ("WWW_HOST_MAP");
			foreach (string pair in (map ?? "").Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf ('=');
				if (eq > 0) {
					hosts [pair.Substring (0, eq).Trim ()] = pair.Substring (eq + 1).Trim ();
				}
			}
		}

		static string Rewrite (string address)
		{
			ReadEnvironment ();
			Uri u;
			string to;
			if (Uri.TryCreate (address, UriKind.Absolute, out u) && (u.Scheme == "http" || u.Scheme == "https") && hosts.TryGetValue (u.Host, out to)) {
				return u.Scheme + "://" + to + u.PathAndQuery + u.Fragment;
			}
			return address;
		}

		public WWW (string url)
		{
			text = "";
			bytes = new byte[0];
			try {
				using (HttpResponseMessage response = client.GetAsync (Rewrite (url)).GetAwaiter ().GetResult ()) {
					byte[] body = response.Content.ReadAsByteArrayAsync ().GetAwaiter ().GetResult ();
					if (response.IsSuccessStatusCode) {
						bytes = body;
						text = Encoding.UTF8.GetString (body);
					}
				}
			} catch (Exception) {
				// a failed request leaves text and bytes empty
			}
		}

		/// <summary>Takes the image's size from its PNG header.</summary>
		public void LoadImageIntoTexture (Texture2D texture)
		{
			byte[] b = bytes;
			if (texture == null || b.Length < 24 || b [0] != 0x89 || b [1] != 'P' || b [2] != 'N' || b [3] != 'G' || Encoding.ASCII.GetString (b, 12, 4) != "IHDR") {
				return;
			}
			texture.width = (b [16] << 24) | (b [17] << 16) | (b [18] << 8) | b [19];
			texture.height = (b [20] << 24) | (b [21] << 16) | (b [22] << 8) | b [23];
		}
	}

	public static class SystemInfo
	{
		/// <summary>Stable for this machine: a hash of its name.</summary>
		public static string deviceUniqueIdentifier {
			get {
				using (SHA1 sha = SHA1.Create ()) {
					return Convert.ToHexString (sha.ComputeHash (Encoding.UTF8.GetBytes (Environment.MachineName))).ToLowerInvariant ();
				}
			}
		}
	}
}
