using UnityEngine;

/// <summary>
/// 各种格子 (Slot<T, S>) 的共同基类: 创建完成时用它把格子交给回调
/// </summary>
public abstract class MSlot : BaseSlot
{
	public delegate void DelegateCreated(MSlot slot);
}
