using System.Runtime.InteropServices;

/// <summary>
/// 元素塔请求: 据点各槽, 占领或帮助一个槽
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementTowerApply
{
	public int								iCPID;						//据点ID
	public int								iSlot;						//槽
}

/// <summary>
/// 资源点请求: 场景的资源点 (iSpotID 为 0), 抢夺, 收获; 保护结束的推送
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotApply
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
}

/// <summary>
/// 元素塔单个据点更新
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloor
{
	public int								iSlotID;					//据点位置
	public ElemTowerSlotInfo				slotInfo;					//据点信息
}

/// <summary>
/// 元素塔据点占领成功
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementFloorOccupySuc
{
	public int								iSlot;						//据点位置
	public ElemTowerSlotInfo				slotInfo;					//据点信息
}

/// <summary>
/// 元素塔据点列表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElementTowerInfo
{
	public int								iCPID;						//据点ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.TOWER_SLOT_NUM)]
	public ElemTowerSlotInfo[]				slotInfo;					//各据点信息

	public CMD_G_ElementTowerInfo(int iCheckpoint)
	{
		iCPID = iCheckpoint;
		slotInfo = new ElemTowerSlotInfo[ExportFile.TOWER_SLOT_NUM];
		for (int i = 0; i < slotInfo.Length; i++)
		{
			slotInfo[i].iHelpFriend = new uint[5];
		}
	}
}

/// <summary>
/// 资源点驻守玩家更新
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotDepend
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cVictorySign;				//胜利宣言
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public uint[]							dwDependPlayers;			//驻守玩家ID
}

/// <summary>
/// 资源点驻守信息推送
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotDependPost
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cVictorySign;				//胜利宣言
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public ResFightTeamMemInfo[]			dependPlayersInfo;			//驻守玩家
	public ResFightTeamInfo					teamInfo;					//占领战队
}

/// <summary>
/// 资源点收获成功
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotHarvestSuc
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
	public ENUM_RES_SPOT_STATUS				iStatuts;					//状态
}

/// <summary>
/// 资源点信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotInfo
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
	public uint								dwUserID;					//占领玩家ID
	public ResFightTeamInfo					teamInfo;					//占领战队
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public ResFightTeamMemInfo[]			dependPlayers;				//驻守玩家
	public ENUM_RES_SPOT_STATUS				iStatuts;					//状态
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cVictorySign;				//胜利宣言
	public int								iLeftOccupyTime;			//剩余占领时间
	public int								iLeftProductTime;			//剩余生产时间
	public int								iLeftProtectTime;			//剩余保护时间
	public int								iOutput;					//产量
	public int								iResID;						//资源ID
	public int								iResType;					//资源类型

	public CMD_G_ResSpotInfo(int iScence, int iSpot)
	{
		this = new CMD_G_ResSpotInfo();
		iScenceID = iScence;
		iSpotID = iSpot;
		cVictorySign = new byte[64];
		dependPlayers = new ResFightTeamMemInfo[3];
		for (int i = 0; i < dependPlayers.Length; i++)
		{
			dependPlayers[i].cNickName = new byte[32];
		}
		teamInfo.cName = new byte[32];
	}
}

/// <summary>
/// 资源点占领申请成功
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotOccupyApplySuc
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
}

/// <summary>
/// 资源点占领变更
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotOccupyChange
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
	public ENUM_RES_SPOT_OCCUPY_CHANGE		iChangeReaSon;				//变更原因
	public ResFightTeamInfo					teamInfo;					//新的占领战队
}

/// <summary>
/// 资源点占领失败
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotOccupyLost
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
}

/// <summary>
/// 资源点生产信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResSpotProduct
{
	public int								iScenceID;					//场景ID
	public int								iSpotID;					//资源点ID
	public int								iLeftProductTime;			//剩余生产时间
	public int								iOutput;					//产量
	public int								iResID;						//资源ID
	public int								iResType;					//资源类型
	public ENUM_RES_SPOT_STATUS				iStatuts;					//状态
}

/// <summary>
/// 元素塔战斗记录
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerFightExample
{
}

/// <summary>
/// 元素塔据点玩家信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ElemTowerUserInfo
{
	public uint								dwUser;						//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					//昵称
}

/// <summary>
/// 元素塔据点信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ElemTowerSlotInfo
{
	public ElemTowerUserInfo				userInfo;					//占领玩家
	public int								iLeftTime;					//剩余占领时间
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public uint[]							iHelpFriend;				//帮助过的好友
}

/// <summary>
/// 资源点占领战队信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ResFightTeamInfo
{
	public uint								dwTeamID;					//战队ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cName;						//战队名称
}

/// <summary>
/// 资源点驻守玩家信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ResFightTeamMemInfo
{
	public uint								dwUserID;					//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					//玩家昵称
	public int								iFightingPower;				//战斗力
	public int								iOccupation;				//职业
}

/// <summary>
/// 资源点占领变更原因
/// </summary>
public enum ENUM_RES_SPOT_OCCUPY_CHANGE
{
	SPOT_OCCUPY_CHANGE_LOSE_TIMEOUT			= 1,		//占领超时
	SPOT_OCCUPY_CHANGE_LOSE_PLAYER			= 2,		//被其他玩家夺取
}

/// <summary>
/// 资源点状态
/// </summary>
public enum ENUM_RES_SPOT_STATUS
{
	SPOT_NOMAL								= 0,		//空闲
	SPOT_IDLE								= SPOT_NOMAL,	//空闲(失去占领后)
	SPOT_PRODUCTING							= 1,		//生产中
	SPOT_FULL								= 2,		//产量已满
}

/// <summary>
/// 特殊资源点活动状态
/// </summary>
public enum ENUM_SpotActivityStatus
{
	eClose									= 0,		//关闭
	eOpen									= 1,		//开启
	eWaiting								= 2,		//等待开启
}
