/*
 * Lists the enhancement level of each of the player's items that has an equipment record. The list
 * is drawn one frame after opening and on each UpdateDisplay, and the argument is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// 铁匠铺 - 继承: 身上装备的强化等级
/// </summary>
public class MasterInherit : MasterWnd
{
	public UILabel lbEquips;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		CheckSmithyFunc();
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		foreach (CMD_G_ItemData item in PlayerData.MyData.GetDict(PlayerData.ITEM).Values)
		{
			CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, item.key);
			// A record with key 0 is taken as no equipment, so that item is left out.
			if (equip.key != 0)
				sb.AppendLine(Item.ColorName(item.iID) + " +" + equip.iLevel);
		}
		lbEquips.text = sb.ToString();
	}
}
