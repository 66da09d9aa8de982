using UnityEngine;

/// <summary>
/// 战旗上的纹章槽
/// </summary>
public class FlagSlot : ElmSlot
{
	/// 只用来查看: 不能拖动
	public void RemoveDrag()
	{
		MvToggle = MoveToggle.None;

		UIDragObject drag = GetComponent<UIDragObject>();
		if (drag)
			Destroy(drag);
	}
}
