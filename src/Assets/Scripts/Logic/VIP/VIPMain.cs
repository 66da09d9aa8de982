/*
 * Static queries over the VIP privilege table, where each row ties one privilege to one grade.
 * They give grade names, numbered privilege text and counts, and the lowest grade that unlocks a
 * building or product, which is compared with the player's effective grade from VIPData.
 */
using System.Text;

/// <summary>
/// VIP 特权 (G_VipPrivilege 每行是某个 VIP 等级的一项特权): 说明, 以及要 VIP 才开放的建筑和生产
/// </summary>
public class VIPMain
{
	public static string GetVipName(int iGrade)
	{
		G_VipType vipType = new G_VipType();
		ScriptInfo.GetVipTypeInfo(iGrade, ref vipType);
		return Converter.RealTrim(vipType.cName);
	}

	//该等级所有特权的说明, 一行一项
	public static string GetVipPrivilegeDesc(int iGrade)
	{
		StringBuilder sb = new StringBuilder();
		int iNum = 0;
		foreach (G_VipPrivilege pri in ScriptInfo.Table<G_VipPrivilege>())
		{
			if (pri.iGrade != iGrade)
				continue;
			if (sb.Length > 0)
				sb.Append('\n');
			// Builds lines like "1. desc" and "2. desc", joined by newlines with no trailing one.
			sb.Append(++iNum).Append(". ").Append(Converter.RealTrim(pri.cDesc));
		}
		return sb.ToString();
	}

	public static int GetVipRrivilegeCount(int iGrade)
	{
		return ScriptInfo.Table<G_VipPrivilege>().FindAll(pri => pri.iGrade == iGrade).Count;
	}

	public static bool CheckBuildingOpenOr(int iBuildingID)
	{
		int iNeedGrade = 0;
		return CheckBuildingOpenOr(iBuildingID, ref iNeedGrade);
	}

	//建筑是否对当前 VIP 开放; iNeedGrade: 开放它的最低 VIP 等级 (不需要 VIP 为 0)
	public static bool CheckBuildingOpenOr(int iBuildingID, ref int iNeedGrade)
	{
		iNeedGrade = NeedGrade(pri => pri.iBuildingID == iBuildingID);
		// A non-VIP counts as grade 0, so anything that no row requires (need 0) is always open.
		return VIPData.GetGrade() >= iNeedGrade;
	}

	public static bool CheckProductOpenOr(int iProductID)
	{
		return VIPData.GetGrade() >= NeedGrade(pri => pri.iProductID == iProductID);
	}

	//VIP 可直接查看战斗结果 (跳过战斗)
	public static bool CanCheckRetNow()
	{
		return VIPData.IsVIP();
	}

	static int NeedGrade(System.Predicate<G_VipPrivilege> match)
	{
		int iNeedGrade = 0;
		foreach (G_VipPrivilege pri in ScriptInfo.Table<G_VipPrivilege>())
		{
			// Keeps the smallest matching grade; for example, matches at grades 3 and 2 give 2,
			// and no match gives 0.
			if (match(pri) && (iNeedGrade == 0 || pri.iGrade < iNeedGrade))
				iNeedGrade = pri.iGrade;
		}
		return iNeedGrade;
	}
}
