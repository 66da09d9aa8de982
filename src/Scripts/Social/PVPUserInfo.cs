using System.Runtime.InteropServices;

/// <summary>
/// 其他玩家的信息 (查看玩家, 组队房间成员)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct PVPUserInfo
{
	public uint								dwUserID;					//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cUserName;					//玩家昵称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cFightTeam;					//战队名
	public int								iOccupation;				//职业
	public int								iGrade;						//等级
	public int								iRank;						//军衔
	public int								iVIPLevel;					//VIP等级
	public int								iFightingPower;				//领主战斗力
	public int								iAllFightingPower;			//总战斗力
	public int								iAttack;					//攻击
	public int								iDefence;					//防御
	public int								iMaxHP;						//生命
	public int								iMaxMP;						//法力
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_ItemData[]					EquipedItemData;			//装备的道具
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_EquipData[]				EquipmentInfo;				//装备属性
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
	public CMD_G_EnchantData[]				enchantData;				//附魔
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_ItemData[]					EquipedElmData;				//战旗上的纹章
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_ElmAttr[]					ElmAttrInfo;				//纹章属性
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
	public CMD_G_BattleFlag[]				BattleFlag;					//战旗
}
