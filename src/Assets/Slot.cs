/*
 * Generic slot base that casts MSlot's object and data to T and S, routing the untyped AddObj and
 * ReleaseItem through typed overloads that subclasses override. Create loads a prefab, adds it
 * under the parent, and reuses or adds the U component. It then optionally fills it and calls
 * onCreated. A missing prefab logs an error and returns without calling back.
 */
using UnityEngine;

/// <summary>
/// 放一种物体的格子: T 是格子里的物体, S 是物体的数据
/// </summary>
public abstract class Slot<T, S> : MSlot where T : BaseObj where S : struct
{
	public new T Obj
	{
		get { return base.Obj as T; }
	}

	#region Data-Object

	public override BaseObj AddObj(System.ValueType data, GameObject parent = null)
	{
		// The cast throws if data is not an S.
		AddObj((S)data, parent);
		// When the object was put under another parent, it is looked up there instead of on this
		// slot.
		if (parent == null || parent == gameObject)
		{
			return base.Obj;
		}
		return parent.GetComponentInChildren<BaseObj>();
	}

	public virtual void AddObj(S data, GameObject parent = null)
	{
		base.AddObj(data, parent);
	}

	protected override void ReleaseItem(BaseObj obj, Collider col)
	{
		ReleaseItem(obj as T, col);
	}

	protected virtual void ReleaseItem(T obj, Collider col)
	{
		base.ReleaseItem(obj, col);
	}

	#endregion

	#region Create

	//格子的预制体是通用的 (如包裹也用它): 没有 U 时加上
	static U New<U>(GameObject parent, string path) where U : Slot<T, S>
	{
		GameObject prefab = AssetBundleLoader.GetPrefab(path);
		if (prefab == null)
		{
			return null;
		}
		GameObject go = NGUITools.AddChild(parent, prefab);
		return go.GetComponent<U>() ?? go.AddComponent<U>();
	}

	//从预制体 path 创建格子 U 并放入数据
	public static void Create<U>(GameObject parent, S data, string path, DelegateCreated onCreated = null) where U : Slot<T, S>
	{
		U slot = New<U>(parent, path);
		if (slot == null)
		{
			Debug.LogError("创建格子失败: " + path);
			return;
		}
		slot.AddObj(data);
		if (onCreated != null)
		{
			onCreated(slot);
		}
	}

	//从预制体 path 创建空格子 U
	public static void Create<U>(GameObject parent, string path, DelegateCreated onCreated = null) where U : Slot<T, S>
	{
		U slot = New<U>(parent, path);
		if (slot == null)
		{
			Debug.LogError("创建格子失败: " + path);
			return;
		}
		if (onCreated != null)
		{
			onCreated(slot);
		}
	}

	#endregion
}
