// Stand-in for the NGUI widget kit's widgets (UIWidget, UILabel, UITexture, UIPanel, UIInput): the
// state the scripts set and read (size, depth, colour, text, texture, clip region, input value);
// nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;

	public Vector3 worldCenter { get { return transform.position; } }
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UITexture : UIWidget
{
	Texture mTexture;

	public Material material;
	public Shader shader;

	/// <summary>The texture set on the widget, else its material's.</summary>
	public Texture mainTexture {
		get { return mTexture != null ? mTexture : material != null ? material.mainTexture : null; }
		set { mTexture = value; }
	}
}

/// <summary>A clipped panel: baseClipRegion is (centre x, centre y, width, height) in panel space.</summary>
public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
	public Vector4 baseClipRegion;
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public UILabel label;
	public string defaultText = "";

	/// <summary>Setting it also shows it on the label, if there is one.</summary>
	public string value {
		get { return mValue; }
		set {
			mValue = value ?? "";
			if (label != null) {
				label.text = mValue;
			}
		}
	}
}
