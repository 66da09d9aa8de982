/*
 * Manages the social windows loaded from prefabs. Open windows are tracked in a static registry
 * keyed by their GameObject and looked up by name, so network handlers can refresh them. Create
 * loads a prefab with a Params object. Ready uses it to name the window, initialise it and, when
 * other social windows are already open, slide them apart side by side. OnButtonExit removes the
 * window and plays the existing tweens in reverse.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;

public class SocialWnd : WndBase
{

    /// <summary>
    /// Holds only windows that went through Ready; windows from CreateFixed are never added, so
    /// UpdateDisplayEx cannot reach them.
    /// </summary>
    public static Dictionary<GameObject, SocialWnd> socialWnd = new Dictionary<GameObject, SocialWnd>();
    void Start()
    {
        
    }

	void Ready(object param)
	{
		Params p = param as Params;
		// Only a Params object from Create sets up a window; any other parameter leaves it unnamed
		// and unregistered.
		if (p == null)
			return;

		string prefab = p.prefab;
		float offset = p.offset;


		// Names the window after the last path segment, such as "Social/WndSocial" becoming
		// "WndSocial"; a path without '/' keeps the whole string.
		this.name = prefab.Substring(prefab.LastIndexOf('/') + 1);
        Init();

        if (socialWnd.Count > 0)
        {
            Bounds b;
            float width = 0;
            foreach (KeyValuePair<GameObject, SocialWnd> kvp in socialWnd)
            {
                b = NGUIMath.CalculateRelativeWidgetBounds(kvp.Key.transform);
                width += b.size.x;
            }
            b = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
            float[] offset_x = new float[2];
            // Open windows are shifted left by half the new window's width, and the new window is
            // shifted right by half the total open width, each minus 23 plus the caller's offset.
            // With 400 already open, a new window 300 wide and offset 0, the new window moves 177
            // right and the others 127 left.
            offset_x[0] = width / 2 - 23 + offset;
            offset_x[1] = b.size.x / 2 - 23 + offset;

            foreach (KeyValuePair<GameObject, SocialWnd> kvp in socialWnd)
            {
                TweenPosition tp = kvp.Value.gameObject.GetComponent<TweenPosition>();
                if (tp == null)
                {
                    tp = kvp.Value.gameObject.AddComponent<TweenPosition>();
                }
                tp.from = kvp.Value.transform.localPosition;
                tp.to = tp.from - new Vector3(offset_x[1], 0, 0);
                tp.duration = 0.5f;
                UITweener.Begin<TweenPosition>(kvp.Key, 0.5f);
            }

            TweenPosition _tp = this.gameObject.AddComponent<TweenPosition>();
            _tp.from = this.transform.localPosition;
            _tp.to = _tp.from + new Vector3(offset_x[0], 0, 0);
            _tp.duration = 0.5f;
        }
        // Registered after the layout step so its own width is not counted in the sum. Adding the
        // same GameObject twice throws.
        socialWnd.Add(this.gameObject, this);
	}

	public new static void Create(string prefabName, bool flag = false, float offset_x = 0, AssetBundleLoader.DelegateAdded onAdded = null)
	{
		AssetBundleLoader.AddChild(GameObject.Find(strRoot), "DynamicPrefabs/" + prefabName, new SocialWnd.Params(prefabName, offset_x, flag), onAdded);
	}

    public override void OnButtonExit(GameObject go)
    {
        // Removed first so the closing window is not tweened with the others. Swapping from and to
        // on each remaining tween sends those windows back toward where they came from.
        socialWnd.Remove(this.gameObject);
        if (socialWnd.Count > 0)
        {
            foreach (KeyValuePair<GameObject, SocialWnd> kvp in socialWnd)
            {
                TweenPosition tp = kvp.Value.gameObject.GetComponent<TweenPosition>();
                if (tp == null)
                {
                    tp = kvp.Value.gameObject.AddComponent<TweenPosition>();
                }
                Vector3 p = tp.from;
                tp.from = tp.to;
                tp.to = p;
                tp.duration = 0.5f;
                UITweener.Begin<TweenPosition>(kvp.Key, 0.5f);
            }
        }
        this.OnClose();
    }

    public static void Destroy()
    {
        foreach (KeyValuePair<GameObject, SocialWnd> kvp in socialWnd)
        {
            // Unity defers destruction of these objects, while the registry is emptied at once.
            Destroy(kvp.Key);
        }
        socialWnd.Clear();
    }

    public static void UpdateDisplayEx(string name, object obj = null)
    {
        foreach (KeyValuePair<GameObject, SocialWnd> kvp in socialWnd)
        {
            // Matches on the GameObject name that Ready set, and updates every matching window. If
            // no window is open, the data stays in SocialData until a window is shown.
            if (kvp.Key.name == name)
            {
                kvp.Value.UpdateDisplay(obj);
            }
        }
    }

    public static SocialWnd GetWndClass(string name)
    {
        foreach (KeyValuePair<GameObject, SocialWnd> kvp in socialWnd)
        {
            if (kvp.Key.name == name)
            {
                // Returns the first window with that name, or null if none is registered.
                return kvp.Value;
            }
        }
        return null;
    }

	public new static void CreateFixed(string prefabName, GameObject parent = null, object param = null, AssetBundleLoader.DelegateAdded onAdded = null)
	{
		if (parent == null)
		{
			parent = GameObject.Find(strRoot);
		}

		// The callback runs even when loading yields no object, so onAdded may receive null.
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/" + prefabName, param, delegate(GameObject go)
		{
			if (go)
			{
				
				WndBase wnd = go.GetComponent < WndBase>();
				if (wnd)
				{
					wnd.name = prefabName.Substring(prefabName.LastIndexOf('/') + 1);
					wnd.Init();
				}

				// Placed at the parent's origin with z of -30 rather than laid out beside other
				// social windows.
				go.transform.localPosition = new Vector3(0, 0, -30);
			}
			if (onAdded != null)
			{
				onAdded(go);
			}
		});
	}
  /// <summary>
  /// Carries the prefab path and horizontal offset from Create to Ready through the loader's object
  /// parameter.
  /// </summary>
  private class Params
	{
		public string prefab;
		public float offset;
        public bool flag;

		public Params(string str, float f,bool b)
		{
			prefab = str;
			 offset = f;
            flag = b;
		}
	}
}
