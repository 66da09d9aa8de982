/*
 * Shows the current rank's name, rank xp and salary: the rank row from ScriptInfo supplies the
 * name and salary base, and both salary parts scale with the lord's grade.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 称号 (军衔) 窗口: 当前军衔, 声望, 俸禄
/// </summary>
public class MasterRank : MasterWnd
{
	public UILabel lbRankName;
	public UILabel lbRankXp;
	public UILabel lbSalary;

	/// 能否晋升: 有下一级军衔时为声望 (>= 0), 否则 -1
	public static int CheckRankUpgradable()
	{
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		G_RankStatus next = new G_RankStatus();
		// Only a missing next-rank row gives -1; otherwise the raw rank xp is returned.
		if (!ScriptInfo.GetRankStatus(master.iRank + 1, ref next))
		{
			return -1;
		}
		return master.iRankXp;
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		G_RankStatus rank = new G_RankStatus();
		ScriptInfo.GetRankStatus(master.iRank, ref rank);

		lbRankName.text = Converter.Bytes2String(rank.strName);
		lbRankXp.text = master.iRankXp.ToString();
		// Example: salary gold 50 at grade 20 shows 1000; a food coefficient of 2.7 is truncated
		// to 2, giving 40.
		lbSalary.text = ScriptMethod.G_GetRankingGold(rank.iSalaryGold, master.iGrade) + " / "
			+ ScriptMethod.G_GetRankingFood((int)rank.fFoodCoefficient, master.iGrade);
	}
}
