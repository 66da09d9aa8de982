/*
 * Shows the forge (reroll) stats of the equipment chosen in the ForgeWnd list, next to any pending
 * reroll result stored for that item. Opening runs CheckSmithyFunc and fills the list with
 * category 4 items. Picking an item goes through ShowItemTip to UpdateDisplay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 铁匠铺 - 洗练: 包裹中的装备 (ForgeWnd 的列表), 选中装备的洗练属性, 以及待确认的洗练结果
/// </summary>
public class MasterForge : ForgeWnd
{
	const int TID_EQUIP = 4;		//道具类别: 装备

	public UILabel lbForge;
	public UILabel lbTempForge;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		CheckSmithyFunc();
		InitEquipments(TID_EQUIP);
	}

	//列表中点选的装备
	public override void ShowItemTip(object obj)
	{
		ItemSlot slot = obj as ItemSlot;
		if (slot == null || slot.Obj == null)
			return;
		CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, slot.Obj.Data.key);
		// The key is written onto this copy because UpdateDisplay looks up the pending result by
		// equip.key.
		equip.key = slot.Obj.Data.key;
		UpdateDisplay(equip);
	}

	public override void UpdateDisplay(object obj)
	{
		if (!(obj is CMD_G_EquipData))
			return;

		CMD_G_EquipData equip = (CMD_G_EquipData)obj;
		lbForge.text = FormatForge(equip.Forge);

		G_ForgeData temp;
		// When no pending result is stored for this key, the second label is cleared.
		if (PlayerData.MyData.tryGetData(CLT_DataIndex.MASTER_TEMPFORGE, equip.key, out temp))
			lbTempForge.text = FormatForge(temp.Forge);
		else
			lbTempForge.text = string.Empty;
	}

	static string FormatForge(CMD_G_Forge[] forge)
	{
		string str = string.Empty;
		for (int i = 0; forge != null && i < forge.Length; i++)
		{
			// Entries with attribute ID 0 are skipped, and a null array yields an empty string.
			if (forge[i].iAID != 0)
				str += GWord.dictAttrType[forge[i].iAID] + " +" + BattleStatus.MakeAttrValue(forge[i].iAID, forge[i].fValue) + "\n";
		}
		return str;
	}
}
