/// <summary>
/// 战队配置: 消耗/奖励组, 战队等级, 战队科技
/// </summary>
public class FightTeamStructs
{
	public static int G_GetCostRewardGroup(int iGroupID, ref G_CostRewardGroup row)
	{
		return ScriptInfo.Find(r => r.iGroupID == iGroupID, ref row);
	}

	//找不到时 iGroupID 为 0
	public static G_CostRewardGroup GetCostRewardGroup(int iGroupID)
	{
		G_CostRewardGroup row = new G_CostRewardGroup();
		G_GetCostRewardGroup(iGroupID, ref row);
		return row;
	}

	public static int G_GetFightTeamUpgrade(int iTeamGrade, ref G_FightTeamUpgrade row)
	{
		return ScriptInfo.Find(r => r.iTeamGrade == iTeamGrade, ref row);
	}

	public static G_FightTeamUpgrade GetFightTeamUpgrade(int iTeamGrade)
	{
		G_FightTeamUpgrade row = new G_FightTeamUpgrade();
		G_GetFightTeamUpgrade(iTeamGrade, ref row);
		return row;
	}

	//开启战队BOSS的最低战队等级
	public static int GetBossOpenGrade()
	{
		int iGrade = 0;
		foreach (G_FightTeamUpgrade r in ScriptInfo.Table<G_FightTeamUpgrade>())
		{
			if (r.iOpenBoss != 0 && (iGrade == 0 || r.iTeamGrade < iGrade))
			{
				iGrade = r.iTeamGrade;
			}
		}
		return iGrade;
	}

	public static int G_GetFightTeamBless(int iID, ref G_FightTeamBless row)
	{
		return ScriptInfo.Find(r => r.iID == iID, ref row);
	}

	//所有科技ID, 返回个数
	public static int GetBlessList(ref int[] ids)
	{
		return ScriptInfo.Ids<G_FightTeamBless>(r => r.iID, ref ids);
	}
}
