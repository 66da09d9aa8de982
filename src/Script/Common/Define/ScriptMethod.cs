/// <summary>
/// 配置公式
/// </summary>
public class ScriptMethod
{
	//战斗力: 一级属性每点 2, 攻防每点 1, 生命能量每点 0.2, 比率属性每 0.1% 为 1, 百分比属性按其余部分加成
	public static int G_GetFightingPower(int iHP, int iMP, int iAttack, int iDefense, int iPower, int iAgile, int iIntelligence, int iSpirit,
		float fHitRate, float fDodgeRate, float fCritRate, float fToughness, float fDmgAdd, float fDmgCut, float fLifeCF)
	{
		float fBase = (iHP + iMP) * 0.2f + iAttack + iDefense + (iPower + iAgile + iIntelligence + iSpirit) * 2
			+ (fHitRate + fDodgeRate + fCritRate + fToughness) * 1000;
		return (int)(fBase * (1 + fDmgAdd + fDmgCut + fLifeCF));
	}

	//战旗 (纹章) 的战斗力: 同上
	public static int G_GetFightingFlagPower(int iHP, int iMP, int iAttack, int iDefense, int iPower, int iAgile, int iIntelligence, int iSpirit,
		float fHitRate, float fDodgeRate, float fCritRate, float fToughness, float fDmgAdd, float fDmgCut, float fLifeCF)
	{
		return G_GetFightingPower(iHP, iMP, iAttack, iDefense, iPower, iAgile, iIntelligence, iSpirit,
			fHitRate, fDodgeRate, fCritRate, fToughness, fDmgAdd, fDmgCut, fLifeCF);
	}

	//军衔俸禄食物: 系数 * 领主等级
	public static int G_GetRankingFood(int iCoefficient, int iGrade)
	{
		return iCoefficient * iGrade;
	}

	//军衔俸禄金币: 金币 * 领主等级
	public static int G_GetRankingGold(int iSalaryGold, int iGrade)
	{
		return iSalaryGold * iGrade;
	}

	//资源点每次产量: 基础产量随等级成长, 再乘时间系数与间隔 (分钟)
	public static int G_GetSpotProduct(int iBaseNum, int iGrade, float fLevelRatio, float fTimeRatio, int iInterval)
	{
		return (int)(iBaseNum * (1 + fLevelRatio * iGrade) * fTimeRatio * iInterval / 60);
	}
}

namespace Com.Proto
{
	/// <summary>
	/// 配置公式 (活动)
	/// </summary>
	public class ScriptMethod
	{
		//转盘第 iCount 次的花费: 基础 + 递增 * (次数 - 1)
		public static int G_GetTurntableDraw(int iBase, int iCF, int iCount)
		{
			return iBase + iCF * (iCount - 1);
		}
	}
}
