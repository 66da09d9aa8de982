using System.Runtime.InteropServices;

/// <summary>
/// Pet Born Over
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetBornOver
{
	public int								iIndex;						//位置
}

/// <summary>
/// Pet Born Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetBornRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iEggID;
	public int								iType;						//类型
}

/// <summary>
/// Pet Born Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetBornSuc
{
	public int								iDiamod;					//钻石
	public int								iGold;						//金币
	public int								iIndex;						//位置
}

/// <summary>
/// Pet Fight
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetFight
{
	public int								iIndex1;
	public int								iIndex2;
}

/// <summary>
/// Pet Grow Over
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetGrowOver
{
	public int								iIndex;						//位置
	public int								iQualify;
}

/// <summary>
/// Pet Hunger Over
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetHungerOver
{
	public int								iDiamod;					//钻石
	public int								iFood;						//粮食
	public int								iGrade;						//等级
	public int								iHunger;					//饱食度
	public int								iIndex;						//位置
	public int								iXp;						//经验
}

/// <summary>
/// Pet Hunger Refresh
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetHungerRefresh
{
	public int								iDiamod;					//钻石
	public int								iHunger;					//饱食度
	public int								iIndex;						//位置
}

/// <summary>
/// Pet Hunger Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetHungerRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iIndex;						//位置
	public int								iType;						//类型
}

/// <summary>
/// Pet Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetInfo
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cName;
	public int								iFight;
	public int								iGrade;						//等级
	public int								iIndex;						//位置
	public int								iLastTime;
	public int								iPetID;
	public int								iStatus;					//状态
	public int								iXp;						//经验
}

/// <summary>
/// Pet Reborn
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetReborn
{
	public uint								dwUserID;					//玩家ID
	public int								iIndex;						//位置
	public int								iStoneID;
}

/// <summary>
/// Pet Release
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRelease
{
	public int								iGold;						//金币
	public int								iIndex;						//位置
}

/// <summary>
/// Pet Rename
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRename
{
	public int								iIndex;						//位置
}

/// <summary>
/// Pet Rename Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRenameRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iIndex;						//宠物位置
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							iName;						//新名字
}

/// <summary>
/// Pet Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iIndex;						//位置
}

/// <summary>
/// Pet Train Over
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetTrainOver
{
	public int								iCivil;						//文明度
	public int								iCivilGrade;
	public int								iDiamod;					//钻石
	public int								iGold;						//金币
	public int								iGrade;						//等级
	public int								iIndex;						//位置
	public int								iWorker;					//工人
	public int								iXp;						//经验
}

/// <summary>
/// Pet Train Request
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetTrainRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iIndex;						//位置
	public int								iTrainType;
}

/// <summary>
/// Pet Train Speed Diamod
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetTrainSpeedDiamod
{
	public int								iIndex;						//位置
	public int								iNeedDiamod;
}

/// <summary>
/// Pet Train Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PetTrainSuc
{
	public int								iFood;						//粮食
	public int								iIndex;						//位置
	public int								iWorker;					//工人
}
