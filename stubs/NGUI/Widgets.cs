// Stand-in for NGUI 2.x's widgets, panels, atlases and fonts: plain components holding their state (nothing is drawn).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Transform cachedTransform { get { return transform; } }
	/// <summary>The widget's size in its own space, before its transform's scale.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = string.Empty;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }

	/// <summary>Scales the sprite to its size in the atlas; a sprite the atlas lacks keeps its scale.</summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp != null && sp.outer.width > 0 && sp.outer.height > 0)
		{
			cachedTransform.localScale = new Vector3(Mathf.Round(sp.outer.width), Mathf.Round(sp.outer.height), 1f);
		}
		base.MakePixelPerfect();
	}
}

public class UISlicedSprite : UISprite { }
public class UITiledSprite : UISprite { }
public class UIFilledSprite : UISprite { }

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	string mText = string.Empty;

	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
	public UIFont font;
	public int lineWidth { get; set; }
	public override Vector2 relativeSize { get { return UIFont.PrintedSize(mText, true); } }
}

/// <summary>An atlas is missing art: a blank placeholder that holds no sprites unless code adds them.</summary>
public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public float paddingLeft, paddingRight, paddingTop, paddingBottom;
	}

	List<Sprite> mSprites = new List<Sprite>();
	Texture mTexture;

	public List<Sprite> spriteList { get { return mSprites; } set { mSprites = value; } }
	public Texture texture { get { return mTexture ?? (mTexture = new Texture2D { name = name }); } }

	public Sprite GetSprite(string name) { return string.IsNullOrEmpty(name) ? null : mSprites.FirstOrDefault(s => s.name == name); }

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (Sprite s in mSprites) { list.Add(s.name); }
		return list;
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	/// <summary>Text has no renderer here: one unit a character, one a line (the label's scale makes it pixels).</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle) { return PrintedSize(text, encoding); }

	internal static Vector2 PrintedSize(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) { return Vector2.zero; }
		string[] lines = (encoding ? NGUITools.StripSymbols(text) : text).Split('\n');
		return new Vector2(lines.Max(l => l.Length), lines.Length);
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
	public Transform cachedTransform { get { return transform; } }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour { }
