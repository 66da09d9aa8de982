using UnityEngine;

/// <summary>
/// 合成材料格子: 所需的道具与 拥有/所需 数量, 不够时显示标记
/// </summary>
public class MaterialSlot : ItemSlot
{
	public GameObject goMark;		//材料不足
	public UILabel lbCount;

	//data.iCount 为所需数量; iID 为 0 时清空
	public override void AddObj(CMD_G_ItemData data, GameObject parent = null)
	{
		if (data.iID == 0)
		{
			RemoveObj(parent);
			lbCount.text = string.Empty;
			goMark.SetActive(false);
			return;
		}

		base.AddObj(data, parent);

		int iHave = MasterItem.GetItemCount(data.iID);
		lbCount.text = iHave + "/" + data.iCount;
		lbCount.color = iHave < data.iCount ? Color.red : Color.white;
		goMark.SetActive(iHave < data.iCount);
	}
}
