// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UI2DSprite, UILabel, UIPanel, UIFont, NGUIText):
// they hold text, sprite name, colour, alpha, width and fill; nothing is drawn. (The values live in private
// fields, or auto-properties, that are not marked serialized, so the placeholder rule does not fill a label's font or a sprite.)
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Center = 2 }
}

// A bitmap font asset; only passed around and assigned to labels.
public class UIFont : MonoBehaviour
{
}

public class UIRect : MonoBehaviour
{
	float mAlpha = 1f;

	public virtual float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UIWidget : UIRect
{
	int mWidth = 100;

	public Color color { get; set; } = Color.white;

	// A widget's alpha is its colour's alpha.
	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = System.Math.Max(value, 2); }
	}

	// Would size the widget to its sprite's or font's pixels; there are no pixels here, so the size stays.
	public virtual void MakePixelPerfect()
	{
	}
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; } = "";
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont bitmapFont { get; set; }
	public NGUIText.Alignment alignment { get; set; }
}

public class UIPanel : UIRect
{
	public Vector2 clipOffset { get; set; }
}
