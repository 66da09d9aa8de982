using System.Runtime.InteropServices;

/// <summary>
/// ANOTHER ARG
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ANOTHER_ARG
{
	public uint								dwAnotherID;
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Friend Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FriendData
{
	public long								iLastExitTime;				//最后离线时间
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cF_NickName;				//好友昵称
	public uint								dwF_UID;					//好友ID
	public uint								dwUserID;					//玩家ID
	public int								iF_FightingPower;			//好友战斗力
	public int								iF_Grade;					//好友等级
	public int								iF_Occupation;				//好友职业
	public int								iF_Status;					//在线状态
}

/// <summary>
/// Friend Data Line
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_FriendDataLine
{
	public uint								dwF_UID;					//好友ID
	public int								iF_FightingPower;			//好友战斗力
	public int								iF_Grade;					//好友等级
	public int								iF_Status;					//在线状态
}

/// <summary>
/// Friend ARG
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Friend_ARG
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cF_NickName;				//好友昵称
	public uint								dwF_UID;					//好友ID
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Friend Push
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Friend_Push
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Friend RSP
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Friend_RSP
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cF_NickName;				//好友昵称
	public uint								dwF_UID;					//好友ID
	public int								iResult;
}

/// <summary>
/// 玩家详细信息(查看玩家, 组队房间)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct PVPUserInfo
{
	public uint								dwUserID;					//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cUserName;					//昵称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeam;					//战队名称
	public int								iOccupation;				//职业
	public int								iGrade;						//等级
	public int								iRank;						//军衔
	public int								iVIPLevel;					//VIP等级
	public int								iFightingPower;				//战斗力
	public int								iAllFightingPower;			//总战斗力
	public int								iAttack;					//攻击
	public int								iDefence;					//防御
	public int								iMaxHP;						//最大HP
	public int								iMaxMP;						//最大MP
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_ItemData[]					EquipedItemData;			//装备栏道具
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_EquipData[]				EquipmentInfo;				//装备信息
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
	public CMD_G_EnchantData[]				enchantData;				//附魔
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
	public CMD_G_BattleFlag[]				BattleFlag;					//战旗
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_ItemData[]					EquipedElmData;				//装备的元素纹章
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_ElmAttr[]					ElmAttrInfo;				//纹章属性
}
