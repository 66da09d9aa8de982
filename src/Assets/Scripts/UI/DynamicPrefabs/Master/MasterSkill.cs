/*
 * Lists learned skills as icons and text lines and shows the lord's skill soul count. Icons are
 * found by their skill-ID name and reused, or instantiated when absent, so redraws do not
 * duplicate them.
 */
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

	public UIPanel pnSkill;			// 技能图标 (Skill), 名字为技能ID
	public UILabel lbSkills;
	public UILabel lbSkillSoul;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
		// Cleared after the first draw, so the new-skill highlight shows only once after opening;
		// later redraws show no highlight.
		newSkillID = 0;
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		int n = 0;
		foreach (CMD_G_SkillData skill in PlayerData.MyData.GetDict(PlayerData.SKILL).Values)
		{
			Transform t = pnSkill.transform.Find(skill.iID.ToString());
			GameObject go = t != null ? t.gameObject : AssetBundleLoader.AddChild(Skill.Prefab, pnSkill.gameObject);
			go.name = skill.iID.ToString();
			// Icons are laid out in one row, Skill.Width plus 10 apart: if Skill.Width were 80, x
			// would be 0, 90 and 180.
			go.transform.localPosition = new Vector3(n++ * (Skill.Width + 10), 0, 0);
			go.GetComponent<Skill>().Init(skill);

			G_SkillMain sm = new G_SkillMain();
			ScriptInfo.GetSkillMain(skill.iID, ref sm);
			sb.Append(skill.iID == newSkillID ? "[00FF00]" : string.Empty);
			sb.Append(Converter.Bytes2String(sm.szName));
			sb.Append(" Lv" + skill.iSkillSoul);
			// The bracketed use count appears only when Used is above 0.
			sb.Append(skill.Used > 0 ? " [" + skill.Used + "]" : string.Empty);
			sb.Append(skill.iID == newSkillID ? "[-]\n" : "\n");
		}
		lbSkills.text = sb.ToString();
		lbSkillSoul.text = TownMain.MasterInfo.iSkillSoul.ToString();
	}
}
