/// <summary>
/// 装备提示里属性的写法: 百分比属性(生命%、命中、闪避、暴击、免爆、伤害、免伤)带%,其余取整
/// </summary>
public class EquipmentTip
{
	static bool IsPercent(int iAttr)
	{
		// The range check depends on hit rate through damage reduction being consecutive values in
		// UnitAttr.
		return iAttr == (int)ScriptDefine.UnitAttr.UA_BASE_LIFECF
			|| (iAttr >= (int)ScriptDefine.UnitAttr.UA_BASE_HITRATE && iAttr <= (int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT);
	}

	/// <summary>
	/// 属性值; bRate: 百分比属性的值是比率(0.05 即 5%)
	/// </summary>
	public static string AttrFormat(int iAttr, float fValue, bool bRate)
	{
		if (IsPercent(iAttr))
		{
			// For example, rate 0.123 gives 12.3 and shows "12.3%"; the "0.#" format keeps at most
			// one decimal.
			return (bRate ? fValue * 100 : fValue).ToString("0.#") + "%";
		}
		return GlobalMethod.RoundToInt(fValue).ToString();
	}

	/// <summary>
	/// 一条属性奖励: "[ff7800]名字 +值[-] "
	/// </summary>
	public static string AttrInfoFormat(int iAttr, float fValue)
	{
		string strName;
		// A missing name leaves strName null, which concatenates as empty.
		GWord.dictAttrType.TryGetValue(iAttr, out strName);
		return "[ff7800]" + strName + " +" + AttrFormat(iAttr, fValue, true) + "[-] ";
	}
}
