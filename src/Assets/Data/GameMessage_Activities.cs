using System.Runtime.InteropServices;

/// <summary>
/// Active Event Reward
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ActiveEventReward
{
	public int								iAEID;						//活动ID
	public int								iDiamod;					//钻石
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iPrestige;					//声望
	public int								iStamina;					//体力
	public int								iTalent;					//天赋之魂
	public int								iXP;						//经验
}

/// <summary>
/// Active Event Reward Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ActiveEventRewardRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iActiveID;					//活动ID
}

/// <summary>
/// Active Event Reward Update
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ActiveEventRewardUpdate
{
	public int								iActiveID;					//活动ID
	public int								iActiveQuanity;
	public int								iActiveStatus;
	public int								iTime;						//时间
	public int								iTimeStatus;
}

/// <summary>
/// CDKEYReward
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_CDKEYReward
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cCDKEY;
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Present
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Present
{
	public uint								dwUID;
	public int								iIndex;						//位置
	public int								iSLotID;
	public int								iP_Count;
	public int								iP_ID;
}

/// <summary>
/// Present Add
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PresentAdd
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cDesc;						//礼包描述
	public uint								dwUID;
	public int								iIndex;						//位置
	public int								iP_Count;
	public int								iP_ID;
	public int								iSLotID;
}

/// <summary>
/// 礼包描述
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PresentDesc
{
	public int								iSLotID;					//礼包栏位
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cDesc;						//礼包描述
}

/// <summary>
/// Turntable Broadcast
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TurntableBroadcast
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					//玩家昵称
	public G_NomalValue						reward;						//抽中的奖励
}

/// <summary>
/// Turntable Draw Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TurntableDrawRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iTurntableID;
}

/// <summary>
/// Turntable Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TurntableInfo
{
	public int								iCount;						//已抽次数
	public int								iOpen;						//是否开启
	public int								iTurntableID;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.TURNTABLE_ITEM_COUNT)]
	public G_NomalValue[]					reward;						//转盘上的奖励
}

/// <summary>
/// 活动完成状态
/// </summary>
public enum ENUM_ActiveStatus
{
	ACTIVE_UNCOMPLETE						= 0,		//未完成
	ACTIVE_COMPLETED						= 1,		//已完成,可领取
	ACTIVE_HAS_OPEN							= 2,		//已领取
}

/// <summary>
/// 活动类型
/// </summary>
public class ENUM_Activities_Type
{
	public const int First_Recharging				= 1;		//首充
	public const int Limited_Gift					= 0x23;		//限时礼包
}

/// <summary>
/// 活动事件状态
/// </summary>
public class ST_ActiveEventStatus
{
	public const int ACTIVE_STATUS_REWARDED			= 2;		//已领取奖励
}
