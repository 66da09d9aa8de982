/*
 * Loads prefabs and NGUI atlases from Resources by path and keeps them in two static dictionaries
 * keyed by that path, then passes the result to optional callbacks at once. AddChild builds on
 * GetPrefab to instantiate under a parent. Its callback form sends Ready(param) to the new object
 * before the callback runs, which is how windows receive their parameters. UnloadAssetBundle only
 * drops cache entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 资源加载: 按路径加载预设 (prefab) 与图集 (atlas), 加载过的缓存起来。
/// 加载完成即调用回调。
/// </summary>
public class AssetBundleLoader
{
	public delegate void DelegateAdded(GameObject go);
	public delegate void DelegateFinish(object obj);
	public delegate void DelegateAtlas(UIAtlas atlas, UISprite sp);

	static Dictionary<string, GameObject> m_dictPrefab = new Dictionary<string, GameObject>();
	static Dictionary<string, UIAtlas> m_dictAtlas = new Dictionary<string, UIAtlas>();

	/// <summary>已加载 (或可加载) 的预设, 没有则为 null</summary>
	public static GameObject GetPrefab(string strPath)
	{
		GameObject prefab;
		// A cached entry that Unity reports as null (destroyed) is reloaded instead of returned.
		if (!m_dictPrefab.TryGetValue(strPath, out prefab) || prefab == null)
		{
			prefab = Resources.Load(strPath) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("Prefab NOT found: " + strPath);
				return null;
			}
			m_dictPrefab[strPath] = prefab;
		}
		return prefab;
	}

	public static void LoadPrefab(string strPath, DelegateAdded funcLoaded)
	{
		GameObject prefab = GetPrefab(strPath);
		if (funcLoaded != null)
		{
			funcLoaded(prefab);
		}
	}

	/// <summary>加载图集并设给精灵 (sp 可为 null), 然后回调</summary>
	public static void LoadAtlas(string strPath, UISprite sp = null, DelegateAtlas funcAtlas = null)
	{
		UIAtlas atlas;
		if (!m_dictAtlas.TryGetValue(strPath, out atlas) || atlas == null)
		{
			atlas = Resources.Load(strPath, typeof(UIAtlas)) as UIAtlas;
			if (atlas == null)
			{
				// 美术资源不在: 空白图集
				GameObject go = new GameObject(strPath.Substring(strPath.LastIndexOf('/') + 1));
				Object.DontDestroyOnLoad(go);
				go.SetActive(false);
				atlas = go.AddComponent<UIAtlas>();
			}
			m_dictAtlas[strPath] = atlas;
		}

		if (sp != null)
		{
			sp.atlas = atlas;
		}

		if (funcAtlas != null)
		{
			funcAtlas(atlas, sp);
		}
	}

	/// <summary>在 parent 下创建预设的实例</summary>
	public static GameObject AddChild(string strPath, GameObject parent)
	{
		GameObject prefab = GetPrefab(strPath);
		if (prefab == null)
		{
			return null;
		}

		GameObject go = NGUITools.AddChild(parent, prefab);
		go.name = prefab.name;
		return go;
	}

	/// <summary>在 parent 下创建预设的实例, 向它发送 Ready(param), 再回调 (找不到预设时回调 null)</summary>
	public static void AddChild(GameObject parent, string strPath, object param = null, DelegateAdded funcAdd = null)
	{
		GameObject go = AddChild(strPath, parent);
		if (go != null)
		{
			// Ready is sent before funcAdd, so the object already holds its parameter when the
			// callback positions or configures it. Objects without a Ready method are accepted.
			go.SendMessage("Ready", param, SendMessageOptions.DontRequireReceiver);
		}

		if (funcAdd != null)
		{
			funcAdd(go);
		}
	}

	public static T[] AddChildren<T>(GameObject parent, string strPath, int nCount) where T : Component
	{
		// Entries stay null where the prefab is missing or the instance has no T.
		T[] children = new T[nCount];
		for (int i = 0; i < nCount; ++i)
		{
			GameObject go = AddChild(strPath, parent);
			if (go != null)
			{
				children[i] = go.GetComponent<T>();
			}
		}
		return children;
	}

	/// <summary>释放资源包: 清掉缓存</summary>
	public static void UnloadAssetBundle(string strName)
	{
		// The keys are load paths, so strName must be the same path that was used to load.
		m_dictPrefab.Remove(strName);
		m_dictAtlas.Remove(strName);
	}
}
