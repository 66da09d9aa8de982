using System.Runtime.InteropServices;

/// <summary>
/// 占领资源点的战队
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ResFightTeamInfo
{
	public uint								dwTeamID;				//战队ID (0 为怪物占领)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cName;					//战队名字
}

/// <summary>
/// 资源点的出战玩家
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ResFightTeamMemInfo
{
	public uint								dwUserID;				//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cNickName;				//昵称
	public int								iFightingPower;			//战斗力
	public int								iOccupation;			//职业
}

/// <summary>
/// 资源点活动: 活动期间一个资源点的特殊产出
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ResActive
{
	public int								iSceneID;				//场景ID
	public int								iSpot;					//资源点ID
	public int								iResID;					//产出的资源或道具ID
	public int								iProductType;			//产出类型 (3 为道具)
	public int								iProductNum;			//每次产量
	public int								iProductTime;			//产出间隔 (秒)
	public int								iProtectTime;			//保护时间 (秒)
	public int								iResEffect;				//特效类型
	public int								iFocusOccupyACTVType;	//集中占领消耗的资源类型
	public int								iFocusOccupyACTVNum;	//集中占领消耗的数量
}
