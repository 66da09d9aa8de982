using System.Runtime.InteropServices;

/// <summary>
/// Task Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TaskRequest
{
	public int								iTaskID;					//任务ID
}

/// <summary>
/// Task Update: 子任务完成的次数
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TaskUpdate
{
	public int								iTaskID;					//任务ID
	public int								iSubID;						//子任务ID
	public int								iDoneTime;					//已完成次数
}

/// <summary>
/// Task Reward
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TaskReward
{
	public int								iTaskID;					//任务ID
}

/// <summary>
/// Upgrade Building Finish
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingFinish
{
	public int								iBID;						//建筑ID
	public int								iCivil;						//文明度
	public int								iGrade;						//等级
	public int								iMaxWorker;					//最大工人数
	public int								iWorker;					//工人
	public int								iXP;						//经验
}

/// <summary>
/// Cave Product Finish
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_GCaveProductFinish
{
	public int								iBuildID;					//建筑ID
	public int								iCount;						//数量
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iGoods;
	public int								iWorker;					//工人
}

/// <summary>
/// Product Finish
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_GProductFinish
{
	public int								iBuildID;					//建筑ID
	public int								iCivil;						//文明度
	public int								iExperience;
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iWorker;					//工人
}

/// <summary>
/// 领取迷雾事件奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_AwardEvent
{
	public uint								dwUserID;					//玩家ID
	public int								et;							//事件类型(E_EventType)
	public int								iIndex;						//事件位置
	public int								iAwardID;					//奖励ID
	public int								iGold;						//金币
	public int								iFood;						//粮食
	public int								iCiviliNum;					//文明度
	public int								iProp1;						//道具1
	public int								iProp2;						//道具2
}

/// <summary>
/// 城市事件 (推送; 超时时推送 SUB_G_TIMEOUT_EVENT)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Event
{
	public int								et;							//事件类型(ENUM_EventType)
	public int								iIndex;						//事件位置
	public int								iEventID;					//事件ID
	public int								iBID;						//建筑ID (建筑事件)
}

/// <summary>
/// Building Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BuildingData
{
	public int								iGrade;						//等级
	public int								iID;						//ID
}

/// <summary>
/// Cave Product Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_CaveProductSuc
{
	public int								iBID;						//建筑ID
	public int								iDiamod;					//钻石
	public int								iGold;						//金币
	public int								iStamina;					//体力
	public int								iTime;						//时间
	public int								iWorker;					//工人
}

/// <summary>
/// Product
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Product
{
	public uint								dwUserID;					//玩家ID
	public int								iBID;						//建筑ID
	public int								iType;						//类型
}

/// <summary>
/// Product Build Speed Up
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductBuildSpeedUp
{
	public uint								dwUserID;					//玩家ID
	public int								iBuildID;					//建筑ID
}

/// <summary>
/// 生产加速失败
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductBuildSpeedUpFail
{
	public int								iBuildID;					//建筑ID
	public int								pbsf;						//失败原因
}

/// <summary>
/// Product Build Speed Up Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductBuildSpeedUpSuc
{
	public int								iBuildID;					//建筑ID
	public int								iDiamod;					//钻石
}

/// <summary>
/// 生产失败
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductFail
{
	public int								pf;							//失败原因
}

/// <summary>
/// Product Harvest
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductHarvest
{
	public int								iBuildID;					//建筑ID
	public int								iWorker;					//工人
}

/// <summary>
/// Product Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductSuc
{
	public int								iBID;						//建筑ID
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iStamina;					//体力
	public int								iWorker;					//工人
}

/// <summary>
/// Producting Building Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ProductingBuildingData
{
	public int								iBID;						//建筑ID
	public int								iNeedTime;
	public int								iProductType;
}

/// <summary>
/// Region Unlock
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RegionUnlock
{
	public uint								dwUserID;					//玩家ID
	public int								iReType;
	public int								iRegionID;
}

/// <summary>
/// Region Unlock Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RegionUnlockFail
{
	public int								enFail;
}

/// <summary>
/// Region Unlock Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RegionUnlockSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iReNum;
	public int								iReType;
	public int								iRegionID;
}

/// <summary>
/// Request Havest
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RequestHavest
{
	public uint								dwUserID;					//玩家ID
	public int								iBuildID;					//建筑ID
}

/// <summary>
/// Speed Up Need Resource
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SpeedUpNeedResource
{
	public int								iBuildID;					//建筑ID
	public int								iDiamod;					//钻石
}

/// <summary>
/// Task Inquiry
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TaskInquiry
{
	public uint								dwUserID;					//玩家ID
	public int								iTaskID;					//任务ID
}

/// <summary>
/// Upgrade Build
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuild
{
	public uint								dwUserID;					//玩家ID
	public int								iBuildID;					//建筑ID
}

/// <summary>
/// Upgrade Build Speed Up
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildSpeedUp
{
	public uint								dwUserID;					//玩家ID
	public int								iBuildID;					//建筑ID
}

/// <summary>
/// 升级加速失败
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildSpeedUpFail
{
	public int								iBuildID;					//建筑ID
	public int								ubsf;						//失败原因
}

/// <summary>
/// Upgrade Build Speed Up Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildSpeedUpSuc
{
	public int								iBuildID;					//建筑ID
	public int								iDiamod;					//钻石
}

/// <summary>
/// Upgrade Building Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingData
{
	public int								iID;						//ID
	public int								iNeedLastingTime;
}

/// <summary>
/// Upgrade Building Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingFail
{
	public byte								cbfCode;
}

/// <summary>
/// Upgrade Building Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iBID;						//建筑ID
	public int								iDiamod;					//钻石
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iLastingTime;
	public int								iMaxWorker;					//最大工人数
	public int								iWorker;					//工人
}

/// <summary>
/// Function Open
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FunctionOpen
{
	public int								iGrade;						//等级
	public int								iTaskID;					//任务ID
	public int								iType;						//类型
}

/// <summary>
/// 迷雾事件类型
/// </summary>
public enum ENUM_EventType
{
	EVENT_BUILDING							= 1,
	EVENT_FIGHT								= 2,
	EVENT_PET								= 3,
	EVENT_TREASURE							= 4,
	EVENT_WORKER							= 5,
}
