using UnityEngine;

/// <summary>
/// 放在格子 (BaseSlot) 中的对象: 持有一份数据, 由子类显示
/// </summary>
public class BaseObj : Unit
{
	private System.ValueType mVal;

	public System.ValueType Val
	{
		get { return mVal; }
	}

	public virtual void Init(System.ValueType data)
	{
		mVal = data;
	}

	public void DestroyPooled()
	{
		ObjectPoolManager.DestroyPooled(gameObject);
	}
}
