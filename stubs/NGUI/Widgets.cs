// Stands in for NGUI's widgets and panels (UIRect, UIWidget, UILabel, UISprite, UIFont, UIPanel,
// UIRoot, UICamera). Nothing is rendered: each widget keeps the state the scripts set (text,
// colour, alpha, size, depth, pivot) so the host can read what the screen would show.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>Own alpha times the alpha of every panel above, as NGUI blends it on screen.</summary>
	public float finalAlpha
	{
		get
		{
			float a = alpha;
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) a *= p.alpha;
			}
			return a;
		}
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
	}

	/// <summary>Where the pivot sits in the widget's rectangle: (0,0) bottom-left, (1,1) top-right.</summary>
	public Vector2 pivotOffset
	{
		get { return new Vector2(((int)pivot % 3) * 0.5f, 1f - ((int)pivot / 3) * 0.5f); }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public UIFont bitmapFont;
	public int fontSize = 16;

	/// <summary>Loads this label's font settings into NGUIText for CalculatePrintedSize.</summary>
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = fontSize;
	}
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UIFont : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public int depth;
	public Vector2 clipOffset;
	/// <summary>Clip rectangle: centre x, centre y, width, height. Zero size means the panel does not clip.</summary>
	public Vector4 baseClipRegion;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public float height { get { return baseClipRegion.w > 0 ? baseClipRegion.w : Screen.height; } }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

/// <summary>
/// NGUI's event camera. The host sets hoveredObject to the object under the touch; mainCamera is
/// the camera of the first enabled UICamera.
/// </summary>
public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();
	public static GameObject hoveredObject;

	public static Camera mainCamera
	{
		get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
	}

	protected void OnEnable() { list.Add(this); }
	protected void OnDisable() { list.Remove(this); }
}
