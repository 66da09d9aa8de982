/*
 * Lets a flag slot stop dragging by destroying its drag component and setting its move toggle to
 * None.
 */
using UnityEngine;

/// <summary>
/// 战旗上的纹章槽 (查看别人的战旗时不能拖动)
/// </summary>
public class FlagSlot : ElmSlot
{
	public void RemoveDrag()
	{
		if (dragObj != null)
		{
			Destroy(dragObj);
			// Clearing the field makes a second call skip the destroy.
			dragObj = null;
		}
		MvToggle = MoveToggle.None;
	}
}
