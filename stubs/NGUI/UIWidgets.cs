// Headless stand-in for NGUI: widgets (UIRect, UIWidget, sprites, textures, labels, atlas); they hold their state and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

/// <summary>
/// Holds its values and nothing more. NGUI's UIWidget also builds geometry for its panel to draw
/// and marks itself changed when its colour or size is set.
/// </summary>
public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public virtual Texture mainTexture { get; set; }

	Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	// Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public void SetDimensions(int w, int h) { width = w; height = h; }

	public Bounds CalculateBounds()
	{
		Vector3[] c = localCorners;
		Bounds b = new Bounds(c[0], Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
		return b;
	}

	protected virtual void Awake() { }

	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	public Type type { get { return mType; } set { mType = value; } }
	public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && (mType == Type.Simple || mType == Type.Filled)) SetDimensions(sp.width, sp.height);
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null) SetDimensions(tex.width, tex.height);
	}
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
	// Shown from the next frame on (used by frame-by-frame animations).
	public Sprite nextSprite;

	protected virtual void Update()
	{
		if (nextSprite == null) return;
		sprite2D = nextSprite;
		nextSprite = null;
	}

	public override Texture mainTexture
	{
		get { return base.mainTexture != null ? base.mainTexture : (sprite2D != null ? sprite2D.texture : null); }
		set { base.mainTexture = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] bool mMultiline = true;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public bool multiLine { get { return mMultiline; } set { mMultiline = value; } }
}

// An atlas holds the sprites that UISprites name; headless it keeps only their names and sizes.
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>
	/// A plain search of the list by name. NGUI's UIAtlas also forwards the lookup to its
	/// replacement atlas when one is set.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		return spriteList.Find(s => s.name == name);
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}
