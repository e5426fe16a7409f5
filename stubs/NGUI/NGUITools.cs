// Stands in for NGUI's helper statics: NGUITools (AddChild, Destroy), NGUIText
// (CalculatePrintedSize, a plain character-width estimate) and NGUIMath
// (CalculateRelativeWidgetBounds, from the widgets' local positions, sizes and pivots).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates the prefab under parent with an identity local pose and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Detaches first so that a table laid out in the same frame no longer counts it.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}

public static class NGUIText
{
	public static int fontSize = 16;

	/// <summary>Each character is taken as half the font size wide, each line one font size high.</summary>
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
		return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
	}
}

public static class NGUIMath
{
	/// <summary>Bounds, in trans's local space, of every active widget on trans and below it.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		Vector3 min = Vector3.zero, max = Vector3.zero;
		bool any = false;
		Collect(trans, trans, false, ref min, ref max, ref any);
		return any ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(Vector3.zero, Vector3.zero);
	}

	/// <summary>Widens min/max by the corners of each widget under t, expressed in relativeTo's space.</summary>
	internal static void Collect(Transform t, Transform relativeTo, bool considerInactive, ref Vector3 min, ref Vector3 max, ref bool any)
	{
		if (!considerInactive && !t.gameObject.activeInHierarchy) return;
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null && (considerInactive || w.enabled))
		{
			Vector2 po = w.pivotOffset;
			float x0 = -po.x * w.width, y0 = -po.y * w.height;
			for (int i = 0; i < 4; i++)
			{
				Vector3 p = new Vector3(i % 2 == 0 ? x0 : x0 + w.width, i < 2 ? y0 : y0 + w.height, 0);
				for (Transform u = t; u != relativeTo && u != null; u = u.parent)
				{
					Vector3 s = u.localScale;
					p = u.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + u.localPosition;
				}
				if (!any) { min = max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		for (int i = 0; i < t.childCount; i++)
			Collect(t.GetChild(i), relativeTo, considerInactive, ref min, ref max, ref any);
	}
}
