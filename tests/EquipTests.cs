using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of the equip area: daily activity rewards, equipment design and forging, market, VIP, from the town.
public class EquipTests : GameTest
{
	static void Push(CMD_GAME main, CMD_GAME sub, params object[] st)
	{
		Servers.StandInServers.Game.Push((uint)main, (uint)sub, st.SelectMany(s => Converter.StructToBytes(s)).ToArray());
	}

	static bool Toasted(string text)
	{
		return RunUntil(() => Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text == text), 900);
	}

	[Fact]
	public void MarketListsFillTheMarketDataAndFailuresShowTheirMessage()
	{
		EnterTown();
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_SHOPPING_INFO, new CMD_G_MarketGoodsInfo { iGoodsID = 6202, iMarketType = 1, iNum = 6 });
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO,
			new CMD_G_MarketGoodsInfo { iGoodsID = 6301, iMarketType = 4, iNum = 5 }, new CMD_G_MarketGoodsInfo { iGoodsID = 6403, iMarketType = 5, iNum = 1 });
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_PARSONAL, new CMD_G_MarketPersonalInfo { iGoodsID = 6501, iGoodsCount = 1 });
		// a bought mall item: the mall's stock and the lord's purse
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_RESERVE_UPDATE, new CMD_G_MarketGoodsInfo { iGoodsID = 6501, iMarketType = 2, iNum = 0 });
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_UPDATE_MASTER, new CMD_G_MarketMaster { iGold = 900, iDiamond = 20 });
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().iDiamond == 20));
		Assert.Equal(6, PlayerData.GlobalData.GetData<CMD_G_ItemData>(PlayerData.G_SHOP, 6202).iCount);
		Assert.Equal(10, PlayerData.GlobalData.GetData<CMD_G_ItemData>(PlayerData.G_SHOP, 6201).iCount);	// not sold today: the day's stock
		Assert.Equal(0, PlayerData.GlobalData.GetData<CMD_G_ItemData>(PlayerData.G_MALL, 6501).iCount);
		Assert.Equal(new[] { 6301, 6403 }, PlayerData.MyData.GetDict(PlayerData.BlackShop).Values.Cast<CMD_G_ItemData>().Select(i => i.iID));
		Assert.Equal(1, PlayerData.MyData.GetData<CMD_G_MarketPersonalInfo>(PlayerData.PersonalShop, 6501).iGoodsCount);
		Assert.Equal(900, TownMain.GetMasterInfo().iGold);

		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REQUEST_FAIL, new CMD_G_MarketRequestFail { enFail = MARKET_FAIL.MAEKET_DIAMOD_LACK });
		Assert.True(Toasted("钻石不足"));
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REQUEST_FAIL, new CMD_G_MarketRequestFail { enFail = MARKET_FAIL.MARKET_BAG_FULL });
		Assert.True(Toasted("背包已满！"));
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_DATA_ERROR);
		Assert.True(Toasted("数据错误"));
	}
}
