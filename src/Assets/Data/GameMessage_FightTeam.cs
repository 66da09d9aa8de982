using System.Runtime.InteropServices;

/// <summary>
/// Fight Team Base
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamBase
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cDescription;				//战队宣言
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeamName;				//战队名称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cBossName;					//队长昵称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public uint[]							dwElite;					//护法
	public uint								dwBossUID;
	public uint								dwFTID;						//战队ID
	public int								iFightingPower;				//战斗力
	public int								iGrade;						//等级
	public int								iItemCount;
	public int								iPrevTop;
	public int								iResource;
	public int								iTop;						//排名
	public int								nMember;					//成员数
}

/// <summary>
/// Fight Team Event Log
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamEventLog
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cEventDesc;					//事件描述
	public long								lDate;						//时间
	public int								iReport;					//战报
}

/// <summary>
/// Fight Team Help Summon
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamHelpSummon
{
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// 战队信息(浏览, 邀请)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamInfo
{
	public uint								dwFTID;						//战队ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeamName;				//战队名称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public CMD_MemberName[]					cMember;					//队长与护法昵称
	public int								iGrade;						//战队等级
	public int								iIcon;						//图标
	public int								iCount;						//成员数
	public int								iFightingPower;				//战斗力
	public int								iTop;						//排名
}

/// <summary>
/// Fight Team Invit
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamInvit
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Member
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember
{
	public long								iLastExitTime;				//最后离线时间
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					//昵称
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
	public int								iContributeGross;
	public int								iContribution;				//贡献
	public int								iFightingPower;				//战斗力
	public int								iGrade;						//等级
	public int								iOccupation;				//职业
	public int								iStatus;					//状态
}

/// <summary>
/// Fight Team Member Ref
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMemberRef
{
	public uint								dwUserID;					//玩家ID
	public int								iFightingPower;				//战斗力
	public int								iGrade;						//等级
}

/// <summary>
/// Fight Team Member ARG
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_ARG
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					//昵称
	public uint								dwPlayerID;					//目标玩家ID
}

/// <summary>
/// Fight Team Member Disagree
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_Disagree
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeamName;				//战队名称
}

/// <summary>
/// Fight Team Member Fire
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_Fire
{
	public uint								dwPlayerID;					//目标玩家ID
}

/// <summary>
/// Fight Team Member Transfer
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamMember_Transfer
{
	public uint								dwPlayerID;					//目标玩家ID
}

/// <summary>
/// Fight Team Recruit
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamRecruit
{
	public uint								dwFTID;						//战队ID
	public int								iIcon;						//图标
}

/// <summary>
/// Fight Team Science Up Grade
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamScienceUpGrade
{
	public uint								dwFTID;						//战队ID
	public int								iScienceID;					//科技ID
}

/// <summary>
/// Fight Team Science Up Grade Return
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamScienceUpGradeReturn
{
	public int								iErrorID;					//错误码(ENUM_FightTeamFail)
}

/// <summary>
/// Fight Team Science Up Grade Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamScienceUpGradeSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iContribution;				//贡献
	public int								iScienceID;
	public int								iScienceStatus;
}

/// <summary>
/// Fight Team Summon Reward Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamSummonRewardFail
{
	public int								iErrorID;					//错误码(ENUM_FightTeamFail)
}

/// <summary>
/// Fight Team Up Grade Return
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamUpGradeReturn
{
	public int								iErrorID;					//错误码(ENUM_FightTeamFail)
}

/// <summary>
/// Fight Team ARG
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_ARG
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeamName;				//战队名称
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Announce
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Announce
{
	public uint								dwUserID;					//玩家ID
	public uint								dwFTID;						//战队ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
	public byte[]							cAnnounce;					//公告
}

/// <summary>
/// Fight Team Announce Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Announce_Suc
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cAnnounce;					//战队宣言
}

/// <summary>
/// Fight Team Browse
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Browse
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Common Arg
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_CommonArg
{
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Create
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Create
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeamName;				//战队名称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cDescription;				//战队宣言
}

/// <summary>
/// 设置战队护法
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Crusade
{
	public uint								dwUserID;					//玩家ID
	public uint								dwFTID;						//战队ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public uint[]							dwPlayerID;					//护法玩家
}

/// <summary>
/// Fight Team Disagree
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Disagree
{
	public uint								dwPlayerID;					//目标玩家ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Dismiss
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Dismiss
{
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Donate
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Donate
{
	public int								iDiamod;					//钻石
	public int								iFood;						//粮食
	public int								iItemNum;
}

/// <summary>
/// Fight Team Donate Ret
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_DonateRet
{
	public uint								dwPlay;
	public int								iContribution;				//贡献
	public int								iDiamond;					//钻石
	public int								iFood;						//粮食
	public int								iItemRes;
	public int								iResource;
}

/// <summary>
/// Fight Team Employ
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Employ
{
	public uint								dwPlayerID;					//目标玩家ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Fight
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Fight
{
	public int								iReport;
}

/// <summary>
/// Fight Team Line
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Line
{
	public uint								dwUserID;					//玩家ID
	public int								iLine;
}

/// <summary>
/// Fight Team Quit
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Quit
{
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Recruit
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Recruit
{
	public uint								dwUserID;					//玩家ID
	public uint								dwFTID;						//战队ID
}

/// <summary>
/// Fight Team Reject
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Reject
{
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Ret Code
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_RetCode
{
	public int								iCode;
}

/// <summary>
/// Fight Team Seek
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Seek
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeamName;				//战队名称
	public uint								dwFITD;
}

/// <summary>
/// Fight Team Served
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_Served
{
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Fight Team Up Grade
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeam_UpGrade
{
	public uint								dwFTID;						//战队ID
}

/// <summary>
/// Player Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PlayerData
{
	public uint								dwPlayerID;					//目标玩家ID
	public int								iF_Status;					//在线状态
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					//昵称
	public int								iGrade;						//等级
}

/// <summary>
/// 战队召唤助战信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamHelpSummonInfo
{
	public uint								dwUserID;					//玩家ID
	public int								iBossIndex;
	public int								iErrorID;					//错误码(ENUM_FightTeamFail)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public uint[]							dwHelpSummonID;				//助战的玩家
}

/// <summary>
/// 战队召唤宝箱奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamSummonRewardInfo
{
	public uint								dwUserID;					//玩家ID
	public int								iChestIndex;				//宝箱位置
	public CMD_G_FightTeamSummonRes			Res;						//获得的资源
}

/// <summary>
/// Fight Team Summon Reward
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamSummonReward
{
	public uint								dwFTID;						//战队ID
	public uint								dwUserID;					//玩家ID
	public int								iChestIndex;				//宝箱位置
	public int								iUserIndex;
}

/// <summary>
/// Fight Team Summon Item
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct FightTeamSummonItem
{
	public uint								dwUserID;					//玩家ID
	public int								iChestIndex;				//宝箱位置
	public int								iCount;						//数量
	public int								iItemID;					//道具ID
}

/// <summary>
/// Number Science
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct NumberScience
{
	public int								iScienceGrade;
	public int								iScienceID;
}

/// <summary>
/// 战队操作结果码
/// </summary>
public enum ENUM_FightTeamFail
{
	FT_NO_GRADE								= 1,		//等级不够
	FT_NO_GOLD								= 2,		//费用不够
	FT_NAME_INVALID							= 3,		//非法名称！
	FT_HAS_EXIST							= 4,		//战队已存在
	FT_NO_FIND								= 5,		//战队未找到
	FT_FULL									= 6,		//战队已满员
	FT_HAVE_FT								= 7,		//玩家已加入别的战队
	FT_NO_PLAY								= 8,		//玩家不存在
	FT_BOSS_ELITE							= 9,		//队长必须出战
	FT_ELITE_DUP							= 10,		//精英队员重复
	FT_MEMBER_INVALID						= 11,		//非本队队员
	FT_NO_FOOD								= 12,		//粮食不够
	FT_NO_DIAMOND							= 13,		//钻石不足
	FT_CANNOT_FIRE							= 14,		//不能踢出
	FT_NO_ITEM								= 15,		//道具不足
	FT_UP_GRADE_SUC							= 16,		//升级成功
	FT_DATA_ERROR							= 17,
	FT_NO_NUM								= 18,		//今天的捐献次数已达到上限
	FT_NO_BOSS								= 19,		//不是队长
	FT_SCIENCE_UP_GRADE_SUC					= 20,		//[00FF00]恭喜你！科技升级成功[-]
	FT_SCIENCE_UP_GRADE_FAIL				= 21,		//[FF0000]科技升级失败，继续努力[-]
	FT_NO_SCIENCE							= 22,		//没有此科技
	FT_GRADE_FAIL							= 23,		//战队等级不足
	FT_NO_CONTRIB							= 24,		//贡献不足
	FT_SUMMON_SUC							= 25,		//召唤成功
	FT_SUMMON_NO_NUM						= 26,		//召唤次数不足
	FT_SUMMON_NO_BOSS						= 27,		//无召唤BOSS
	FT_SUMMON_NO_FREE						= 28,		//已协助
	FT_SUMMON_REWARD						= 29,		//奖励已领取
	FT_SUMMON_REWARD_SUC					= 30,		//奖励领取成功
	FT_SUMMON_REWARD_MAX					= 31,		//奖励领取次数
	FT_SUMMON_HELP_SUC						= 32,		//助阵成功
	FT_SUMMON_MAX							= 33,		//协助人满
	FT_NO_SUMMON							= 34,		//没有召唤
	FT_NO_BAG_ROOM							= 35,
	FT_NO_SUMMON_NEMBER						= 36,		//不是召唤成员
	FT_SUMMON_WIN							= 37,		//召唤战斗胜利
	FT_SCIENCE_OBJ_OWN						= 38,		//还没拥有此建筑/士兵
	FT_NO_VIP								= 39,		//您不是VIP
	FT_LEAVE_TIME							= 40,		//DynamicPrefabs/UIToast/Toast
	FT_NO_PASS_BOSS							= 41,		//没有通过BOSS！
	FT_SCIENCE_MAX							= 42,		//科技已经达到等级上限
	FT_PREV_NOT_OPEN						= 43,
	FT_SCIENCE_SUC							= FT_SCIENCE_UP_GRADE_SUC,	//科技升级成功 (同一值)
	FT_SCIENCE_LEVEL						= 45,
	FT_SUMMON_LEAVE_SUC						= 46,
	FT_SUMMON_BOSS_DEAD						= 47,
}

/// <summary>
/// 战队召唤奖励资源
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FightTeamSummonRes
{
	public int								iResType0;					//资源类型
	public int								iResNum0;					//数量
	public int								iResType1;					//资源类型
	public int								iResNum1;					//数量
	public int								iResType2;					//资源类型
	public int								iResNum2;					//数量
	public int								iResType3;					//资源类型
	public int								iResNum3;					//数量
}
