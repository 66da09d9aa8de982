/// <summary>
/// 市场类型 (CMD_G_MarketGoodsInfo.iMarketType)
/// </summary>
public enum MarketDailyType
{
	NORMAL					= 1,		//商店
	MALL1					= 2,		//商城
	MALL2					= 3,		//商城 (限购)
	RESERVE_BUY				= 4,		//黑市 买
	RESERVE_SALE			= 5,		//黑市 卖
	SUB_G_MARKET_PARSONAL	= 6,		//个人购买
}
