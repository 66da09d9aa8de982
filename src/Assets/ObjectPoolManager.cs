/*
 * Creates children through NGUI and names each instance after its prefab; disposes of an object by
 * detaching it, deactivating it and then destroying it.
 */
using UnityEngine;

/// <summary>
/// 格子与格子中物品的创建 / 回收。
/// 回收的对象立即离开父节点并隐藏, 帧末销毁 (不再复用, 以免带着旧状态)。
/// </summary>
public static class ObjectPoolManager
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = NGUITools.AddChild(parent, prefab);
		if (prefab != null)
		{
			go.name = prefab.name;
		}
		return go;
	}

	public static void DestroyPooled(GameObject go)
	{
		if (go == null)
		{
			return;
		}

		go.transform.parent = null;
		go.SetActive(false);
		Object.Destroy(go);
	}
}
