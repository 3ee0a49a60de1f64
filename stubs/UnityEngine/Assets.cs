// Stand-in for the Unity engine's art and sound types (UnityEngine): Texture2D, Cubemap, Material,
// Shader, Renderer/MeshRenderer, AudioClip and AudioSource. They hold state only: nothing is drawn
// or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; internal set; }

		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) : this (width, height, TextureFormat.RGBA32, true) { }

		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Cubemap : Texture { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader> ();

		/// <summary>Every shader name is known: the same Shader object for the same name.</summary>
		public static Shader Find (string name)
		{
			Shader s;
			if (!shaders.TryGetValue (name, out s)) {
				s = shaders [name] = new Shader { name = name };
			}
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();

		public Material (Shader shader) { }

		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }

		public void SetTexture (string propertyName, Texture texture) { textures [propertyName] = texture; }

		public Texture GetTexture (string propertyName)
		{
			Texture t;
			return textures.TryGetValue (propertyName, out t) ? t : null;
		}
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled { get; set; } = true;

		/// <summary>materials[0].</summary>
		public Material material {
			get { return mats.Length > 0 ? mats [0] : null; }
			set {
				if (mats.Length == 0) {
					mats = new Material[1];
				}
				mats [0] = value;
			}
		}

		/// <summary>The getter gives a copy of the array; the setter stores a copy.</summary>
		public Material[] materials {
			get { return (Material[])mats.Clone (); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone (); }
		}
	}

	public class MeshRenderer : Renderer { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1;
		public float dopplerLevel { get; set; } = 1;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }

		public void PlayOneShot (AudioClip clip) { }
	}
}
