/*
 * Shows the gem in each socket of an equipment item passed to UpdateDisplay. Opening only runs
 * CheckSmithyFunc, so the list stays empty until equipment data arrives.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 铁匠铺 - 镶嵌: 装备的孔与镶嵌的宝石
/// </summary>
public class MasterEmbed : MasterWnd
{
	public UILabel lbGems;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		CheckSmithyFunc();
	}

	public override void UpdateDisplay(object obj)
	{
		if (!(obj is CMD_G_EquipData))
			return;

		CMD_G_EquipData equip = (CMD_G_EquipData)obj;
		string str = string.Empty;
		for (int i = 0; i < equip.nSlot; i++)
		{
			// One line is written per socket up to nSlot, and gem 0 means an empty socket.
			str += (equip.Gem[i] != 0 ? Item.ColorName(equip.Gem[i]) : "空") + "\n";
		}
		lbGems.text = str;
	}
}
