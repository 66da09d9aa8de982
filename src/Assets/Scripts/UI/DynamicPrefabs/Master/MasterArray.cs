/*
 * Lists each formation slot with the name of the unit placed in it, read from the player's ARRAY
 * data. The list is drawn one frame after opening and on each UpdateDisplay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 阵法窗口: 各阵位上的兵种
/// </summary>
public class MasterArray : MasterWnd
{
	public UILabel lbArray;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<long, System.ValueType> pair in PlayerData.MyData.GetDict(PlayerData.ARRAY))
		{
			// The value is the army ID in that slot. The player's own occupation ID stands for the
			// lord and is shown by the lord's name, and 0 leaves the name blank.
			int iArmyID = (int)pair.Value;
			string strName = string.Empty;
			if (iArmyID == TownMain.MasterInfo.iOccupation)
			{
				strName = TownMain.MasterName;
			}
			else if (iArmyID != 0)
			{
				G_Army armyBase = new G_Army();
				ScriptInfo.GetArmyBase(iArmyID, ref armyBase);
				strName = Converter.Bytes2String(armyBase.cArmyName);
			}
			// The key is mapped to a slot label through ArraySlot.ArrayIndexMap.
			sb.AppendLine(ArraySlot.ArrayIndexMap[(int)pair.Key] + ": " + strName);
		}
		lbArray.text = sb.ToString();
	}
}
