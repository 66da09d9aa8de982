using System.Runtime.InteropServices;

/// <summary>
/// Active Reward Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ActiveRewardFail
{
	public ENUM_ActiveRewardFail			enFail;
}

/// <summary>
/// Active Reward Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ActiveRewardSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iLevel;						//等级
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iPrestige;					//声望
	public int								iStamina;					//体力
	public int								iTalent;					//天赋之魂
}

/// <summary>
/// Daily Quest
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_DailyQuest
{
	public int								iQuestID;					//任务ID
	public int								iCurrent;					//当前进度
	public int								iFinish;					//完成条件
}

/// <summary>
/// Daily Quest Finish
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_DailyQuestFinish
{
	public int								iActive;					//活跃度
}

/// <summary>
/// Sign Reward Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SignRewardFail
{
	public ENUM_SignRewardFail				enFail;
}

/// <summary>
/// Sign Reward Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SignRewardSuc
{
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iPrestige;					//声望
	public int								iStamina;					//体力
	public int								iTalent;					//天赋之魂
	public int								iDiamond;					//钻石
	public int								nSigned;
}

/// <summary>
/// 活跃度信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ActiveData
{
	public int								iActive;					//活跃度
	public int								iLevel;						//达到的活跃度等级
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public byte[]							bReward;					//各等级奖励是否已领取

	public CMD_G_ActiveData(int iLevelCount)
	{
		iActive = 0;
		iLevel = 0;
		bReward = new byte[iLevelCount];
	}
}

/// <summary>
/// 每日签到信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_DailyLogin
{
	public int								iCurrent;					//已签到天数
	public int								iFinish;					//总天数
	public byte								bReward;					//今日奖励是否已领取
}

/// <summary>
/// Daily Quest Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_DailyQuestData
{
	public int								iCurrent;					//当前进度
	public int								iFinish;					//完成条件
	public int								iQuestID;					//任务ID
}

/// <summary>
/// 活跃度奖励领取失败原因
/// </summary>
public enum ENUM_ActiveRewardFail
{
	EAR_DATA_ERROR							= 1,		//数据错误
	EAR_NO_SLOT								= 2,		//背包已满！
	EAR_RECIEVED							= 3,		//已经领取过了
	EAR_NO_LEVEL							= 4,		//活跃度等级不够
}

/// <summary>
/// 签到奖励领取失败原因
/// </summary>
public enum ENUM_SignRewardFail
{
	ESR_DATA_ERROR							= 1,		//数据错误
	ESR_NO_SLOT								= 2,		//背包已满！
	ESR_RECIEVED							= 3,		//已经领取过了
	ESR_EXPIRED								= 4,		//过期无法领取
}
