using System.Runtime.InteropServices;

/// <summary>
/// Boss ARG
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BossARG
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Boss Active
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BossActive
{
	public int								iAEID;						//活动ID
	public int								iHPMax;						//最大血量
	public int								iHP;						//血量
	public int								iBossGrade;
	public int								iTime;						//时间
}

/// <summary>
/// 世界BOSS活动奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossActiveReward
{
	public uint								dwLastUID;					//最后一击的玩家
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cLastNickName;				//最后一击的玩家昵称
	public int								iHurtValue;					//伤害量
	public float							fHurtPercent;				//伤害百分比
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public CMD_G_WorldBossRewardUnit[]		reward;						//奖励
}

/// <summary>
/// 战斗记录(回合)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightingSave
{
	public int								cbRound;					//回合
	public byte								cbAttackUser;				//攻击方
	public int								cbAction;					//动作
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public byte[]							cbTarget;					//目标
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public int[]							iReduceHP;					//减少的HP
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public int[]							iReduceMP;					//减少的MP
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public int[]							iSkillStatusHP;				//技能状态HP
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public int[]							iSkillStatusMP;				//技能状态MP
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
	public int[]							cbStatus;					//状态
}

/// <summary>
/// 怪物信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MonsterInfo
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[]							iMonsterID;					//怪物ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[]							iMaxHP;						//最大HP
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[]							iMaxMP;						//最大MP
}

/// <summary>
/// 一次扫荡 (或组队副本战斗) 的奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RaidsReward
{
	public int								iExp;						//经验
	public int								iGold;						//金币
	public int								iItemID;					//掉落的道具
	public int								iItemNum;					//道具数量
}

/// <summary>
/// 进入关卡或战斗的错误
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightingError
{
	public int								iErrorCode;					//1 关卡未开启 2 体力不足 3 食物不足 4 背包已满
}

/// <summary>
/// Request Reward
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RequestReward
{
	public uint								dwUserID;					//玩家ID
	public int								iDifficulty;				//难度
	public int								iSceneID;					//场景ID
	public int								iWorldID;
}

/// <summary>
/// 世界BOSS错误码
/// </summary>
public enum ENUM_WorldBoss_TYPE
{
	BOSS_ACTIVE_CLOSE						= 1,		//活动已关闭
	BOSS_ENCOURAGE_NO_COOL					= 2,		//激励冷却中
	BOSS_NO_DIAMOD							= 3,		//钻石不足
	BOSS_NO_PROP							= 4,		//缺少道具
	BOSS_BATTLE_NO_COOL						= 5,		//未复活
	BOSS_REWARD_INVALID						= 6,		//奖励无效
	BOSS_HAS_DIE							= 7,		//BOSS已经被击杀
	BOSS_BAG_FULL							= 8,		//背包已满
	BOSS_INI_ERROR							= 9,		//配置错误
	BOSS_ENCOURAGE_LIMIT					= 10,		//激励已达上限
}
