// Stand-in for NGUI's widget classes (UIRect, UIWidget, sprites, textures, labels): they keep their values; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
		public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }
	public Transform cachedTransform { get { return transform; } }
	public UIRect parent { get { Transform p = transform.parent; return p != null ? p.GetComponentInParent<UIRect>() : null; } }

	// Moves the anchored edges to their targets (the target's widget rectangle, or its position).
	public virtual void UpdateAnchors()
	{
		UIWidget w = this as UIWidget;
		Transform p = transform.parent;
		if (w == null || p == null) return;
		Vector2 po = w.pivotOffset;
		Vector3 pos = transform.localPosition;
		float left = pos.x - po.x * w.width, bottom = pos.y - po.y * w.height;
		float right = left + w.width, top = bottom + w.height;
		Edge(leftAnchor, p, true, ref left);
		Edge(rightAnchor, p, true, ref right);
		Edge(bottomAnchor, p, false, ref bottom);
		Edge(topAnchor, p, false, ref top);
		w.width = Mathf.RoundToInt(right - left);
		w.height = Mathf.RoundToInt(top - bottom);
		transform.localPosition = new Vector3(left + po.x * (right - left), bottom + po.y * (top - bottom), pos.z);
	}

	static void Edge(AnchorPoint a, Transform space, bool horizontal, ref float edge)
	{
		if (a == null || a.target == null) return;
		UIWidget tw = a.target.GetComponent<UIWidget>();
		Vector3 min, max;
		if (tw != null)
		{
			Vector3[] c = tw.localCorners;
			min = space.InverseTransformPoint(a.target.TransformPoint(c[0]));
			max = space.InverseTransformPoint(a.target.TransformPoint(c[2]));
		}
		else min = max = space.InverseTransformPoint(a.target.position);
		edge = horizontal ? Mathf.Lerp(min.x, max.x, a.relative) + a.absolute : Mathf.Lerp(min.y, max.y, a.relative) + a.absolute;
	}

	protected virtual void Start() { UpdateAnchors(); }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMaterial;
	[System.NonSerialized] public UIDrawCall.OnRenderCallback onRender;

	public virtual int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public virtual int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public override float alpha { get { return color.a; } set { color.a = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }
	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }

	// Corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 o = pivotOffset;
			float x0 = -o.x * width, y0 = -o.y * height, x1 = x0 + width, y1 = y0 + height;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	// Sizes the widget to its picture when it has one, and rounds its position to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null) { width = tex.width; height = tex.height; }
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;
	public Flip flip = Flip.Nothing;
	public bool invert;
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
	public override Texture mainTexture { get { return sprite2D != null ? sprite2D.texture : base.mainTexture; } set { base.mainTexture = value; } }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public int fontSize = 16;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public bool applyGradient;
	public int maxLineCount;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; Resize(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; Resize(); } }

	// Resizing labels take the size of their text, measured at half the font size per narrow character.
	void Resize()
	{
		// ShrinkContent and ClampContent leave width, height and fontSize unchanged here. NGUI's
		// UILabel with ShrinkContent prints the text at a smaller size until it fits.
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		string[] lines = NGUIText.StripSymbols(mText).Split('\n');
		float widest = 0f;
		int rows = 0;
		foreach (string line in lines)
		{
			float w = 0f;
			foreach (char c in line) w += c < 0x2E80 ? fontSize * 0.5f : fontSize;
			widest = Mathf.Max(widest, w);
			rows += mOverflow == Overflow.ResizeHeight ? Mathf.Max(1, Mathf.CeilToInt(w / width)) : 1;
		}
		if (mOverflow == Overflow.ResizeFreely) width = Mathf.CeilToInt(widest);
		else if (maxLineCount > 0) rows = Mathf.Min(rows, maxLineCount);
		height = rows * fontSize;
	}

	// Nothing lays out glyphs here, so a tap on the label hits its first [url=...] link.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		int i = mText.IndexOf("[url=", System.StringComparison.Ordinal);
		if (i < 0) return null;
		int end = mText.IndexOf(']', i);
		return end < 0 ? null : mText.Substring(i + 5, end - i - 5);
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// "RRGGBB" or "RRGGBBAA" hex, starting at offset.
	public static Color ParseColor(string text, int offset = 0)
	{
		// An alpha pair is read whenever eight or more characters remain after offset, so
		// "ff000080" gives alpha 128/255. NGUI's NGUIText.ParseColor reads only the six colour
		// digits and keeps alpha at 1.
		int n = text.Length - offset >= 8 ? 4 : 3;
		float[] v = { 0f, 0f, 0f, 1f };
		for (int i = 0; i < n; i++)
			v[i] = System.Convert.ToInt32(text.Substring(offset + i * 2, 2), 16) / 255f;
		return new Color(v[0], v[1], v[2], v[3]);
	}

	// The text without its [..] markup tags.
	public static string StripSymbols(string text)
	{
		return text == null ? "" : System.Text.RegularExpressions.Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisuc]|/?sub|/?sup|/?url[^\]]*)\]", "");
	}
}

public static class UIDrawCall
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
	public delegate void OnRenderCallback(Material mat);
}

/// <summary>
/// Both classes are empty here. NGUI's UIAtlas holds an atlas material and its sprite list, and
/// UIFont holds font data.
/// </summary>
public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour { }
