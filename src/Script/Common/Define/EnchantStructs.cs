/// <summary>
/// 附魔配置
/// </summary>
public class EnchantStructs
{
	public static bool GetEnchantData(int iBID, int iIDX, ref G_EnchantData row)
	{
		return ScriptInfo.Find(r => r.iBID == iBID && r.iIDX == iIDX, ref row) != 0;
	}

	public static bool GetEnchantUpgrade(int iRuleID, int iGrade, ref G_EnchantUpgrade row)
	{
		return ScriptInfo.Find(r => r.iRuleID == iRuleID && r.iGrade == iGrade, ref row) != 0;
	}

	public static bool GetEnchantReward(int iID, ref G_EnchantReward row)
	{
		return ScriptInfo.Find(r => r.iID == iID, ref row) != 0;
	}
}
