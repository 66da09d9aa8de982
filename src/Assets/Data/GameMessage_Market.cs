using System.Runtime.InteropServices;

/// <summary>
/// Market Master
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketMaster
{
	public int								iGold;						//金币
	public int								iDiamond;					//钻石
}

/// <summary>
/// Market Refresh Black
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketRefreshBlack
{
	public int								iGoodsID1;
	public int								iGoodsID2;
	public int								iGoodsID3;
	public int								iGoodsID4;
	public int								iGoodsID5;
	public int								iGoodsID6;
}

/// <summary>
/// Market Request Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketRequestFail
{
	public MARKET_FAIL						enFail;
}

/// <summary>
/// Market Goods Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketGoodsInfo
{
	public int								iGoodsID;					//商品ID
	public int								iMarketType;				//商店类型
	public int								iNum;						//数量
}

/// <summary>
/// Market Personal Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MarketPersonalInfo
{
	public int								iGoodsCount;
	public int								iGoodsID;					//商品ID
}

/// <summary>
/// 商店购买失败原因
/// </summary>
public enum MARKET_FAIL
{
	MAEKET_DIAMOD_LACK						= 1,		//钻石不足
	MARKET_BAG_FULL							= 2,		//背包已满
}
