using System.Runtime.InteropServices;

/// <summary>
/// Team Duplicate Create Room
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateCreateRoom
{
	public uint								dwUserID;					//玩家ID
	public int								iDifficulty;				//难度
	public int								iSceneID;					//场景ID
}

/// <summary>
/// Team Duplicate Enter
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateEnter
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Team Duplicate Leave
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateLeave
{
	public uint								dwDstID;
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Team Duplicate Room
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateRoom
{
	public int								iCount;						//数量
	public int								iDifficulty;				//难度
	public int								iRoomID;					//房间ID
	public int								iSceneID;					//场景ID
}

/// <summary>
/// Team Duplicate Add Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateAddInfo
{
	public int								iAddInfo;
}

/// <summary>
/// Team Duplicate Add Room
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateAddRoom
{
	public uint								dwUserID;					//玩家ID
	public int								iRoomID;					//房间ID
}

/// <summary>
/// Team Duplicate Auto Match
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateAutoMatch
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Team Duplicate Begin
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateBegin
{
	public uint								dwUserID;					//玩家ID
	public int								iRoomID;					//房间ID
}

/// <summary>
/// Team Duplicate Begin Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateBeginInfo
{
	public uint								dwDstID;
	public int								iBeginInfo;
}

/// <summary>
/// Team Duplicate Change Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateChangeInfo
{
	public uint								dwDstUserID;
}

/// <summary>
/// Team Duplicate Change Room Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateChangeRoomInfo
{
	public uint								dwUserID;					//玩家ID
	public int								iDifficulty;				//难度
	public int								iSceneID;					//场景ID
}

/// <summary>
/// Team Duplicate Create Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateCreateInfo
{
	public int								iCreateInfo;
}

/// <summary>
/// Team Duplicate Enter Room
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateEnterRoom
{
	public int								iRoomLen;
	public int								iSceneLen;
}

/// <summary>
/// Team Duplicate Fast Add Room
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateFastAddRoom
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Team Duplicate Invite Player
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateInvitePlayer
{
	public uint								dwFirendID;
	public uint								dwUserID;					//玩家ID
	public int								iDifficulty;				//难度
	public int								iRoomID;					//房间ID
	public int								iSceneID;					//场景ID
	public int								iType;						//类型
}

/// <summary>
/// 组队副本调整位置
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicatePos
{
	public uint								dwUserID;					//玩家ID
	public int								iRoomID;					//房间ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public uint[]							dwUserPos;					//各位置的玩家ID
}

/// <summary>
/// Team Duplicate Pos Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicatePosInfo
{
	public int								iChangeInfo;
}

/// <summary>
/// Team Duplicate Ready
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateReady
{
	public uint								dwUserID;					//玩家ID
	public int								iRoomID;					//房间ID
}

/// <summary>
/// Team Duplicate Refuse
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateRefuse
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// 组队副本房间信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateRoomInfo
{
	public uint								dwUserID;					//玩家ID
	public int								iRoomID;					//房间ID
	public int								iSceneID;					//场景ID
	public int								iDifficulty;				//难度
	public uint								dwRoomMasterID;				//房主ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public PVPUserInfo[]					UserInfo;					//房间成员
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public int[]							iStatus;					//成员状态(ENUM_TeamDuplicate)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public int[]							iFightingTime;				//成员已战斗次数
}

/// <summary>
/// 组队副本场景开启信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateScene
{
	public int								iSceneID;					//场景ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public int[]							iDifficulty;				//各难度是否开启
}

/// <summary>
/// Team Duplicate Updata
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TeamDuplicateUpdata
{
	public int								iFightingTimes;
}

/// <summary>
/// 组队副本状态与错误码
/// </summary>
public enum ENUM_TeamDuplicate
{
	TEAMDUPLICATE_STATUS_NOT_READY			= 0,		//未准备
	TEAMDUPLICATE_STATUS_READY				= 1,		//已准备
	READY									= TEAMDUPLICATE_STATUS_READY,	//已准备
	TEAMDUPLICATE_CREATE_NOFREE				= 2,		//已创建房间
	TEAMDUPLICATE_CREATE_FAIL				= 3,		//创建房间失败
	TEAMDUPLICATE_ADD_NOFREE				= 4,		//已在房间中
	TEAMDUPLICATE_FASTADD_NOFREE			= 5,		//快速加入失败
	TEAMDUPLICATE_CHANGEPOS_FAIL			= 6,		//换位失败
	TEAMDUPLICATE_BEGIN_SCENE				= 7,		//场景未开启
	TEAMDUPLICATE_BEGIN_STAMINA				= 8,		//体力不足
	TEAMDUPLICATE_BEGIN_STATUS				= 9,		//未准备
	TEAMDUPLICATE_INVAIT_SUC				= 10,		//邀请成功
	TEAMDUPLICATE_INVAIT_FAIL				= 11,		//邀请失败
}
