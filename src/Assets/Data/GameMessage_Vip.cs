using System.Runtime.InteropServices;

/// <summary>
/// Vip Expire
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipExpire
{
	public int								iTime;						//时间
}

/// <summary>
/// Vip Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipInfo
{
	public int								iGrade;						//等级
	public int								iTime;						//时间
}

/// <summary>
/// Vip Renewal Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipRenewalSuc
{
	public int								iGrade;						//等级
}
