/*
 * Slot for Army units whose pressed unit lives in one static field shared by every ArmySlot; a
 * click runs the base handling first, then asks the open MasterWnd to show the tip for the held
 * Army.
 */
using UnityEngine;

/// <summary>
/// 兵种槽: 点击后由当前窗口显示该兵种的内容 (MasterWnd.ShowItemTip); 选中的兵种槽单独记录, 与其他格子的选中互不影响
/// </summary>
public class ArmySlot : Slot<Army, CMD_G_ArmyInfo>
{
	static Unit ms_pressed = null;

	public static new Unit goPressed
	{
		get { return ms_pressed; }
	}

	public override Unit GetPressed
	{
		protected set { ms_pressed = value; }
		get { return ms_pressed; }
	}

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/Army"; }
	}

	protected override void OnClick()
	{
		base.OnClick();
		if (MasterWnd.Wnd != null && Obj)
		{
			MasterWnd.Wnd.ShowItemTip(Obj);
		}
	}
}
