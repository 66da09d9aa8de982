using System.Runtime.InteropServices;

/// <summary>
/// Battle Flag Upgrade
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BattleFlagUpgrade
{
	public uint								dwUserID;					//玩家ID
	public int								iType;						//类型
}

/// <summary>
/// Battle Flag Upgrade Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BattleFlagUpgradeFail
{
	public ENUM_UseItemFail					enFail;
}

/// <summary>
/// Battle Flag Upgrade Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BattleFlagUpgradeSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iType;						//类型
	public int								iFlagLevel;
}

/// <summary>
/// 一键吞噬元素
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EatAllElm
{
	public uint								dwUserID;					//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[]							arrayLock;					//锁定(不吞噬)的元素
}

/// <summary>
/// Eat Elm
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EatElm
{
	public int								iIdxDst;
	public int								iIdxSrc;
}

/// <summary>
/// Eat Elm Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EatElmFail
{
	public ENUM_UseItemFail					enFail;
}

/// <summary>
/// 吞噬元素成功
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EatElmSuc
{
	public uint								dwUserID;					//玩家ID
	public uint								key;						//物品键值
	public int								iLevel;						//等级
	public int								iExp;						//经验
	public int								nCrit;						//暴击倍数
	public ENUM_UseItemFail					enRet;						//结果
}

/// <summary>
/// 批量吞噬元素
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EatSomeElm
{
	public uint								dwUserID;					//玩家ID
	public int								iIdxSrc;					//吞噬者
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
	public int[]							arrayDst;					//被吞噬的元素
}

/// <summary>
/// Equip Elm
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipElm
{
	public int								iSlotFrom;
	public int								iSlotTo;
	public int								iType;						//类型
}

/// <summary>
/// Equip Elm Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipElmFail
{
	public ENUM_UseItemFail					enFail;
}

/// <summary>
/// 元素纹章属性推送
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_GetElmAttr
{
	public uint								dwUserID;					//玩家ID
	public uint								key;						//物品键值
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public float[]							attrs;						//属性系数
}

/// <summary>
/// Inc Bag Slot
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_IncBagSlot
{
	public uint								dwUserID;					//玩家ID
	public int								iCount;						//数量
}

/// <summary>
/// Sort Bag
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SortBag
{
	public uint								dwUserID;					//玩家ID
}

/// <summary>
/// Battle Flag
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BattleFlag
{
	public int								iLevel;						//等级
	public int								iType;						//类型
}

/// <summary>
/// Inc Bag Slot Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_IncBagSlotFail
{
	public ENUM_IncBagSlotFail				enFail;
}

/// <summary>
/// Inc Bag Slot Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_IncBagSlotSuc
{
	public int								iDiamond;					//钻石
	public int								nSlot;
}

/// <summary>
/// 元素纹章属性
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ElmAttr
{
	public uint								key;						//物品键值
	public int								iLevel;						//等级
	public int								iExp;						//经验
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public float[]							attrs;						//属性系数
}

/// <summary>
/// 背包扩充失败原因
/// </summary>
public enum ENUM_IncBagSlotFail
{
	EIB_DATA_ERROR							= 1,
	EIB_NO_DIAMOND							= 2,		//钻石不足
	EIB_NO_MORE								= 3,
}
