using UnityEngine;

/// <summary>
/// 兵种槽: 点击后由当前窗口显示该兵种的内容 (MasterWnd.ShowItemTip)
/// </summary>
public class ArmySlot : Slot<Army, CMD_G_ArmyInfo>
{
	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/Army"; }
	}

	protected override void OnClick()
	{
		if (MasterWnd.Wnd != null && Obj)
		{
			MasterWnd.Wnd.ShowItemTip(Obj);
		}
		base.OnClick();
	}
}
