// Stand-in for NGUI 2.x's helpers: NGUITools (children, widgets, colliders, symbols), NGUIMath (colours, widget
// bounds) and BetterList.
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty child of PARENT, at its origin.</summary>
	public static GameObject AddChild(GameObject parent) { return AddChild(parent, (GameObject)null); }

	/// <summary>A copy of PREFAB (or a new empty object) as a child of PARENT, at its origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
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

	/// <summary>A new child named after T ("UIPanel" gives "Panel") carrying a T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string s = typeof(T).Name;
		go.name = s.StartsWith("UI") ? s.Substring(2) : s;
		return go.AddComponent<T>();
	}

	/// <summary>A new child widget drawn above the widgets already under GO.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) { depth = Mathf.Max(depth, w.depth); }
		T widget = AddChild<T>(go);
		widget.depth = depth + 1;
		return widget;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddWidget<UISprite>(go);
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A box collider around the widgets under GO.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) { return null; }
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) { return null; }
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) { return comp; }
		}
		return null;
	}

	/// <summary>The text without its colour tags ([rrggbb] and [-]).</summary>
	public static string StripSymbols(string text)
	{
		return text == null ? null : Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", string.Empty);
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) { go.SetActive(state); } }
}

public static class NGUIMath
{
	/// <summary>0xRRGGBBAA to a colour.</summary>
	public static Color HexToColor(uint val)
	{
		return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	/// <summary>The bounds, in ROOT's space, of the widgets under CHILD: each widget covers its relative size around
	/// its pivot, scaled and moved by the transforms between it and ROOT.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			Vector2 size = w.relativeSize;
			int col = (int)w.pivot % 3, row = (int)w.pivot / 3;
			float x0 = -col * 0.5f * size.x, y1 = row * 0.5f * size.y;
			foreach (Vector3 corner in new[] { new Vector3(x0, y1 - size.y), new Vector3(x0 + size.x, y1) })
			{
				Vector3 p = corner;
				for (Transform t = w.cachedTransform; t != null && t != root; t = t.parent) { p = t.localPosition + Vector3.Scale(t.localScale, p); }
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
				else { b.Encapsulate(p); }
			}
		}
		return b;
	}
}

public class BetterList<T> : IEnumerable<T>
{
	readonly List<T> mList = new List<T>();

	public void Add(T item) { mList.Add(item); }
	public T[] ToArray() { return mList.ToArray(); }
	public IEnumerator<T> GetEnumerator() { return mList.GetEnumerator(); }
	IEnumerator IEnumerable.GetEnumerator() { return mList.GetEnumerator(); }
}
