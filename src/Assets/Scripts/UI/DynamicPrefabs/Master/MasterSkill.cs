using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 技能窗口: 已学会的技能, 配置的技能位与技魂
/// </summary>
public class MasterSkill : MasterWnd
{
	public static int newSkillID;		// 新学会的技能 (提示用)

	public UILabel lbSkills;
	public UILabel lbSkillSoul;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
		newSkillID = 0;
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		foreach (CMD_G_SkillData skill in PlayerData.MyData.GetDict(PlayerData.SKILL).Values)
		{
			G_SkillMain sm = new G_SkillMain();
			ScriptInfo.GetSkillMain(skill.iID, ref sm);
			sb.Append(skill.iID == newSkillID ? "[00FF00]" : string.Empty);
			sb.Append(Converter.Bytes2String(sm.szName));
			sb.Append(" Lv" + skill.iSkillSoul);
			sb.Append(skill.Used > 0 ? " [" + skill.Used + "]" : string.Empty);
			sb.Append(skill.iID == newSkillID ? "[-]\n" : "\n");
		}
		lbSkills.text = sb.ToString();
		lbSkillSoul.text = TownMain.MasterInfo.iSkillSoul.ToString();
	}
}
