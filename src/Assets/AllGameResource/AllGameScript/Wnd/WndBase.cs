/*
 * Keeps the windows that are open together in a static list, with wnd pointing at the most
 * recently opened one. Create loads a prefab under the given parent or the window root, and Init
 * then registers the window, hooks its exit button and calls OnOpen. Closing removes the window,
 * and Prune then resets wnd to the last window left in the list. The static UpdateDisplay,
 * GetInstance and Destroy act on every window in the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 可同时打开多个的窗口 (社交, 副本地图, 组队邀请...); wnd 为最后打开的一个
/// </summary>
public class WndBase : MonoBehaviour
{
	public const string strRoot = "PanelUI 1 Window";

	public static WndBase wnd = null;
	static List<WndBase> listWnd = new List<WndBase>();

	public GameObject buttonExit;

	// ==================================================================================
	// 打开 / 关闭
	public void Init()
	{
		// The Contains check keeps a window from being listed twice if Init runs again.
		if (!listWnd.Contains(this))
			listWnd.Add(this);
		wnd = this;

		if (buttonExit)
			GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);

		OnOpen();
	}

	protected virtual void OnOpen()
	{
		OnOpenSound();
	}

	protected virtual void OnClose()
	{
		OnCloseSound();
		// Unity carries out Destroy at the end of the frame, so the object still exists while the
		// list is updated.
		Destroy(gameObject);

		listWnd.Remove(this);
		Prune();
	}

	protected void OnOpenSound()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
	}

	protected void OnCloseSound()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
	}

	public virtual void OnButtonExit(GameObject go = null)
	{
		OnClose();
	}

	public virtual void UpdateDisplay(object obj)
	{
	}

	// ==================================================================================
	// 静态方法

	/// 去掉已销毁的窗口
	static void Prune()
	{
		// Unity's overloaded == treats destroyed windows as null, so they drop out here. For
		// example, with list [A, B] and wnd = B, closing B leaves [A] and wnd becomes A.
		listWnd.RemoveAll(w => w == null);
		if (wnd == null || !listWnd.Contains(wnd))
			wnd = listWnd.Count > 0 ? listWnd[listWnd.Count - 1] : null;
	}

	public static void Create(string strPrefab, GameObject parent = null, AssetBundleLoader.DelegateAdded onAdded = null)
	{
		if (parent == null)
		{
			parent = GameObject.Find(strRoot);
			//根上的窗口一次只开一个 (副本地图 <-> 世界地图): 先关掉当前的
			if (wnd != null)
				wnd.OnButtonExit(null);
		}

		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/" + strPrefab, null, delegate(GameObject go)
		{
			if (go)
			{
				// The name is the last path segment, so "a/b/Map" gives "Map".
				go.name = strPrefab.Substring(strPrefab.LastIndexOf('/') + 1);
				WndBase w = go.GetComponent<WndBase>();
				if (w)
					w.Init();
			}
			// onAdded is called even when loading returned no object.
			if (onAdded != null)
				onAdded(go);
		});
	}

	public static void UpdateDisplay<T>(object obj) where T : WndBase
	{
		Prune();
		// A copy is looped over so that handlers can close windows without breaking the loop.
		foreach (WndBase w in listWnd.ToArray())
		{
			if (w is T)
				w.UpdateDisplay(obj);
		}
	}

	public static T GetInstance<T>() where T : WndBase
	{
		Prune();
		// This returns the first match in opening order, which is the oldest window of that type.
		foreach (WndBase w in listWnd)
		{
			T t = w as T;
			if (t != null)
				return t;
		}
		return null;
	}

	/// 关闭所有窗口
	public static void Destroy()
	{
		foreach (WndBase w in listWnd.ToArray())
		{
			if (w)
				Destroy(w.gameObject);
		}
		// The list is cleared without calling OnClose, so no close sound plays.
		listWnd.Clear();
		wnd = null;
	}
}
