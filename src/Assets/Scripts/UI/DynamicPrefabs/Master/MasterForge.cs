using UnityEngine;
using System.Collections;

/// <summary>
/// 铁匠铺 - 洗练: 装备的洗练属性, 以及待确认的洗练结果
/// </summary>
public class MasterForge : MasterWnd
{
	public UILabel lbForge;
	public UILabel lbTempForge;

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
		lbForge.text = FormatForge(equip.Forge);

		G_ForgeData temp;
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
			if (forge[i].iAID != 0)
				str += GWord.dictAttrType[forge[i].iAID] + " +" + BattleStatus.MakeAttrValue(forge[i].iAID, forge[i].fValue) + "\n";
		}
		return str;
	}
}
