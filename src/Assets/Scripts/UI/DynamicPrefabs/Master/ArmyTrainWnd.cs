/*
 * Lists each army of the player as its configured name and grade. The list is filled one frame
 * after opening and on every UpdateDisplay, whose argument is ignored. PlayAnimation pops the
 * label from 1.2x back to normal size in 0.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// 兵营窗口: 各兵种与等级
/// </summary>
public class ArmyTrainWnd : MasterWnd
{
	public UILabel lbArmy;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		foreach (CMD_G_ArmyInfo army in PlayerData.MyData.GetDict(PlayerData.ARMY).Values)
		{
			G_Army armyBase = new G_Army();
			ScriptInfo.GetArmyBase(army.iArmyID, ref armyBase);
			sb.AppendLine(Converter.Bytes2String(armyBase.cArmyName) + " Lv" + army.iArmyGrade);
		}
		lbArmy.text = sb.ToString();
	}

	/// 升级的动画
	public void PlayAnimation()
	{
		lbArmy.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1);
		TweenScale.Begin(lbArmy.gameObject, 0.3f, Vector3.one);
	}
}
