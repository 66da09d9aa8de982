/// <summary>
/// 元素配置: 纹章, 纹章升级, 战旗
/// </summary>
public class ElmPowerStructs
{
	public static G_ElmMarrow GetElmMarrow(int iID)
	{
		G_ElmMarrow row = new G_ElmMarrow();
		ScriptInfo.Find(r => r.iID == iID, ref row);
		return row;
	}

	public static int G_GetElmUpgrade(int iRule, int iLevel, ref G_ElmUpgrade row)
	{
		return ScriptInfo.Find(r => r.iRule == iRule && r.iLevel == iLevel, ref row);
	}

	//找不到时 iLevel 为 0
	public static G_BattleFlag GetBattleFlag(int iLevel)
	{
		G_BattleFlag row = new G_BattleFlag();
		ScriptInfo.Find(r => r.iLevel == iLevel, ref row);
		return row;
	}

	//纹章属性随等级成长: 每级加 10%
	public static float G_CalcElmAttr(int iLevel, float fValue)
	{
		return fValue * (1 + 0.1f * (iLevel - 1));
	}

	//经验纹章 (基础经验为负) 的战斗力: 基础经验乘等级
	public static float G_CalcExFighting(int iBaseExp, int iLevel)
	{
		return -iBaseExp * iLevel;
	}
}
