using System.Runtime.InteropServices;

/// <summary>
/// 幻境据点槽上的玩家
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ElemTowerUserInfo
{
	public uint								dwUser;					//玩家ID (0 为无人占领)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cNickName;				//昵称
}

/// <summary>
/// 幻境据点的一个槽
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ElemTowerSlotInfo
{
	public ElemTowerUserInfo				userInfo;				//占领者
	public int								iLeftTime;				//剩余占领时间 (秒)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = TowerAreaData.MAX_BE_HELPED_NUM)]
	public uint[]							iHelpFriend;			//帮助过的好友
}

/// <summary>
/// 属性类型与数值 (幻境属性奖励的累计)
/// </summary>
public struct TypeValueItem
{
	public int								iType;					//属性类型
	public float							fValue;					//数值
}
