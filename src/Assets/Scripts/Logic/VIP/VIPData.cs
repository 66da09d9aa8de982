/*
 * Holds the player's own VIP grade, expiry and daily gift flag in static fields that the network
 * handler writes and the UI reads. Expiry is stored as an absolute second count, so the remaining
 * time shrinks on its own between server updates. Grade, gift and privilege lookups all go through
 * IsVIP, so an expired VIP reads as grade 0 everywhere.
 */
using System;

/// <summary>
/// 自己的 VIP 信息 (由 VIPNetMsg 收到的 SUB_G_VIP_INFO 更新)
/// </summary>
public class VIPData
{
	static int m_iGrade;				//VIP 等级
	static long m_lEndTime;				//到期时间 (GlobalMethod.CalcTotalSeconds)
	static bool m_bGiftReceived;		//今天的 VIP 礼包已领取

	public static void SetVipInfo(int iGrade, int iLeftTime)
	{
		m_iGrade = iGrade;
		// Turns the server's relative seconds into an end moment; for example, now 5000 with 3600
		// left gives an end of 8600.
		m_lEndTime = GlobalMethod.CalcTotalSeconds(DateTime.Now) + iLeftTime;
	}

	public static void SetGiftReceived(bool bReceived)
	{
		m_bGiftReceived = bReceived;
	}

	/// 剩余时间 (秒)
	public static int GetLeftTime()
	{
		long lLeft = m_lEndTime - GlobalMethod.CalcTotalSeconds(DateTime.Now);
		// Clamped at zero, so an expired VIP never reports negative time.
		return lLeft > 0 ? (int)lLeft : 0;
	}

	public static bool IsVIP()
	{
		return m_iGrade > 0 && GetLeftTime() > 0;
	}

	public static int GetGrade()
	{
		return IsVIP() ? m_iGrade : 0;
	}

	/// 已是最高的 VIP 等级
	public static bool IsVIPFull()
	{
		G_VipGradeList list = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref list);
		int iMax = 0;
		for (int i = 0; i < list.iGradeNum; i++)
		{
			iMax = Math.Max(iMax, list.iGradeList[i]);
		}
		return IsVIP() && GetGrade() >= iMax;
	}

	public static G_VipType GetVipType()
	{
		G_VipType info = new G_VipType();
		ScriptInfo.GetVipTypeInfo(GetGrade(), ref info);
		return info;
	}

	/// 今天可领的 VIP 礼包 (没有为 0)
	public static int GetGiftID()
	{
		if (!IsVIP() || m_bGiftReceived)
		{
			return 0;
		}
		return GetVipType().iGiftID;
	}

	/// 当前等级的某项特权 (特权ID = 类型 * 100 + VIP等级; 不是 VIP 时为 0)
	public static G_VipPrivilege GetPrivilegeByType(E_VIP_Define type)
	{
		G_VipPrivilege privilege = new G_VipPrivilege();
		if (IsVIP())
		{
			// Type 3 at grade 2 gives ID 302; a non-VIP keeps the default ID 0, which
			// GetPrivilegeInfoByType turns into 0.
			privilege.iPriID = (int)type * 100 + GetGrade();
		}
		return privilege;
	}

	/// 某项特权的数值 (数值表中以特权ID为编号)
	public static float GetPrivilegeInfoByType(E_VIP_Define type)
	{
		G_VipPrivilege privilege = GetPrivilegeByType(type);
		G_ValueRange range = new G_ValueRange();
		if (privilege.iPriID == 0 || ScriptInfo.GetValueRange(privilege.iPriID, ref range) == 0)
		{
			return 0;
		}
		return range.fMinVal;
	}
}
