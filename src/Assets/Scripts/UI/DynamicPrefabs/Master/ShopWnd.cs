using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 商店窗口: 普通商店的货物与剩余数量
/// </summary>
public class ShopWnd : MasterWnd
{
	public UILabel lbGoods;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		foreach (CMD_G_ItemData goods in PlayerData.GlobalData.GetDict(GLOBAL_DATA.NORMALMARKET).Values)
		{
			sb.AppendLine(Item.ColorName(goods.iID) + " x" + goods.iCount);
		}
		lbGoods.text = sb.ToString();
	}
}
