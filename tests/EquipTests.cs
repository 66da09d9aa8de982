/*
 * Drives the equip area end to end from the town, through daily activity rewards, design, forging,
 * VIP and the market. Each test clicks a UI path, lets frames run with RunUntil until a window has
 * filled, then checks its labels, sprites and lists, and checks the frames the client sent with
 * Sent or NotSent. Server replies are injected with Push, and the test waits again before
 * asserting because the UI only catches up on later frames. The Names and Goods helpers flatten a
 * window's children into string arrays so list contents can be compared whole. Every test starts
 * with EnterTown and keeps no state of its own.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of the equip area: daily activity rewards, equipment design and forging, market, VIP, from the town.
public class EquipTests : AreaTest
{
	[Fact]
	public void ActivityPageShowsTheLevelQuestsAndRewardsAndClaimsAReachedOne()
	{
		EnterTown();
		Click("Anchor/PanelUI/MainUI/Button - Daily");
		Click(W + "WndDaily/GOCheck/Button1");
		MasterActive wnd = Window<MasterActive>("WndActive");
		// The quest entries are not read until RunUntil reports three children under pnClip, so
		// the asserts below run against a filled list.
		Assert.True(RunUntil(() => wnd.pnClip.transform.childCount == 3));
		Assert.Equal("45/100", wnd.lbActive.text);
		// The quest entry is found by its child name "2", not by its position.
		Assert.Equal("1/2", wnd.pnClip.transform.Find("2").GetComponent<QuestEntry>().lbProgress.text);
		// level 2's reward: food, gold, stamina and an iron ore
		Assert.Equal(4, wnd.goLevels[1].GetComponentsInChildren<IconEntry>().Length);
		// level 1 claimed, level 2 reached, level 3 not reached: not offered
		Assert.True(wnd.goMarks[0].activeSelf);
		// The three states use three different signs: a claimed level hides its button, a reached
		// level gets the bt_lv sprite, and an unreached one gets bt_hui with its collider turned
		// off so it cannot be clicked.
		Assert.False(wnd.btnGets[0].gameObject.activeSelf);
		Assert.Equal("bt_lv", wnd.btnGets[1].target.spriteName);
		Assert.Equal("bt_hui", wnd.btnGets[2].target.spriteName);
		Assert.False(wnd.btnGets[2].GetComponent<BoxCollider>().enabled);

		// SendMessage calls the button's OnClick handler directly instead of going through a Click
		// path.
		wnd.btnGets[1].SendMessage("OnClick");
		// The second button (index 1) asks for level 2, so the request carries the 1-based level
		// after 10001.
		Assert.Equal(new[] { 10001, 2 }, Sent(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_REWARD_REQUEST));
		Assert.True(RunUntil(() => wnd.goMarks[1].activeSelf));
		Assert.False(wnd.btnGets[1].gameObject.activeSelf);
	}

	/// <summary>
	/// The tab number is appended to "Button", so OpenSmithy(2) clicks SmithyFrame/Button2.
	/// </summary>
	static void OpenSmithy(int iTab)
	{
		Click("PanelGame/City/Blacksmith");
		Click(W + "WndSmithing/SmithyFrame/Button" + iTab);
	}

	/// <summary>
	/// Only active children count, and names are sorted as strings so the order of the children
	/// does not matter; for example "101", "11" and "127" sort in that order.
	/// </summary>
	static string[] Names(Component list)
	{
		return list.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).OrderBy(n => n).ToArray();
	}

	[Fact]
	public void DesignsFromTheBagShowTheirMaterialsAndDesigningUsesTheDesign()
	{
		EnterTown();
		OpenSmithy(2);
		EquipDesignWnd wnd = Window<EquipDesignWnd>("WndDesign");
		// the lord's designs (not the mage's staff) and chips
		Assert.True(RunUntil(() => Names(wnd.pnDesion).Length == 2));
		Assert.Equal(new[] { "6101", "6102" }, Names(wnd.pnDesion));
		Assert.Equal(new[] { "6301" }, Names(wnd.pnChip));

		Click(W + "WndDesign/pnDesion/6102");
		// The mark shows only when a material is short: "2/1" (2 held, 1 needed) has no mark,
		// while "1/3" does.
		Assert.Equal("2/1", wnd.slotMaterials[0].lbCount.text);
		Assert.False(wnd.slotMaterials[0].goMark.activeSelf);
		Assert.Equal("1/3", wnd.slotMaterials[1].lbCount.text);
		Assert.True(wnd.slotMaterials[1].goMark.activeSelf);
		Assert.Equal("300", wnd.ivGold.lbValue.text);
		Click(W + "WndDesign/btnDesign");
		// With a material short, designing stops at a message box, and no use-item request goes
		// out.
		Assert.Equal("[FFFFFF]木材[-] 还差[FF0000]2[-]", WaitFor("MessageBox").GetComponent<MessageBox>().lbContent.text);
		Assert.True(NotSent(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_REQUEST));
		Click("MessageBox/btnOK");

		Click(W + "WndDesign/pnDesion/6101");
		Click(W + "WndDesign/btnDesign");
		// The request carries the design id after 121. Once it is answered, the design leaves the
		// list, 6401 enters the bag, and the count of 6201 drops to zero.
		Assert.Equal(new[] { 10001, 121, 6101 }, Sent(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_REQUEST));
		Assert.True(RunUntil(() => Names(wnd.pnDesion).Length == 1));
		Assert.True(RunUntil(() => MasterItem.GetItemCount(6401) == 1));
		Assert.Equal(0, MasterItem.GetItemCount(6201));
	}

	[Fact]
	public void ForgingListsTheEquipmentAndLeavingDropsTheUnsavedResult()
	{
		EnterTown();
		OpenSmithy(3);
		MasterForge wnd = Window<MasterForge>("WndForge");
		Assert.True(RunUntil(() => Names(wnd.pnChip).Length == 3));
		Assert.Equal(new[] { "101", "11", "127" }, Names(wnd.pnChip));
		Click(W + "WndForge/pnChip/127");
		// Before any result is confirmed, lbForge is empty and only the temporary label shows the
		// pending attributes.
		Assert.Equal("", wnd.lbForge.text);
		Assert.Equal("攻击 +12\n力量 +8\n", wnd.lbTempForge.text);

		// the result replaces the sword's attributes
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_FORGE_EQUIP_SUC, new CMD_G_ForgeEquipSuc { key = 7001, confirmFlag = ENUM_ForgeEquipConfirm.EFEC_REPLACE,
			Forge = new[] { new CMD_G_Forge { iAID = 16, fValue = 12 }, new CMD_G_Forge { iAID = 18, fValue = 8 } } });
		// A REPLACE result moves the attribute lines into lbForge and clears the temporary label.
		Assert.True(RunUntil(() => wnd.lbForge.text == "攻击 +12\n力量 +8\n"));
		Assert.Equal("", wnd.lbTempForge.text);
		// health percent reads in hundredths, as the lord's detail tab shows it
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_FORGE_EQUIP_SUC, new CMD_G_ForgeEquipSuc { key = 7001, confirmFlag = ENUM_ForgeEquipConfirm.EFEC_REPLACE,
			Forge = new[] { new CMD_G_Forge { iAID = 14, fValue = 0.05f }, new CMD_G_Forge() } });
		// 0.05 is shown as +5, and the default second entry adds no line at all, so only one line
		// remains.
		Assert.True(RunUntil(() => wnd.lbForge.text == "生命 +5\n"));
		// a new result not replaced: leaving asks, and confirming drops it
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_FORGE_EQUIP_SUC, new CMD_G_ForgeEquipSuc { key = 7001, confirmFlag = ENUM_ForgeEquipConfirm.EFEC_TEMP_SUCCESS,
			Forge = new[] { new CMD_G_Forge { iAID = 17, fValue = 5 }, new CMD_G_Forge() } });
		// A TEMP_SUCCESS result fills only the temporary label and leaves lbForge as it was.
		Assert.True(RunUntil(() => wnd.lbTempForge.text == "防御 +5\n"));
		Click(W + "WndForge/btnExit");
		Assert.StartsWith("[FF0000]装备洗练的属性并没有替换", WaitFor("MessageBox").GetComponent<MessageBox>().lbContent.text);
		Click("MessageBox/btnOK");
		// Confirming the exit sends a cancel for key 7001. After that, the temporary forge data is
		// gone and the window is destroyed, which Unity's equality reports as null.
		Assert.Equal(new[] { 10001, 7001, (int)ENUM_ForgeEquipConfirm.EFEC_CANCLE }, Sent(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_FORGE_EQUIP_CONFIRM));
		Assert.True(RunUntil(() => !PlayerData.MyData.hasData(CLT_DataIndex.MASTER_TEMPFORGE)));
		Assert.True(wnd == null);
	}

	[Fact]
	public void VipShowsGradeTimeAndPrivilegesRenewsAndBuysThroughCharging()
	{
		EnterTown();
		Click("Anchor/PanelUI/MainUI/btnVIP");
		Click(W + "WndRewardVIP/btnVipInfo");
		VIPTimePanel wnd = Window<VIPTimePanel>("VIPTimePanel");
		Assert.Contains("[c0c0c0]白银VIP[-]", wnd.m_lbVipName.text);
		// The pattern also accepts 719:50 to 719:59 because the countdown may tick while the test
		// runs.
		Assert.Matches("^(720:00|719:5[0-9])$", wnd.m_cLeftTime.m_lbTime.text);	// 30 days
		Assert.Equal("1. 每日领取白银VIP礼包\n2. 直接查看战斗结果", wnd.m_lbPrivilege.text);
		Assert.Equal(6501, wnd.m_itemSlot.Obj.Data.iID);

		// renew: pick the grade, pay 50 of the lord's 50 diamonds
		Click(W + "VIPTimePanel/m_btRenew");
		Click(W + "VIPCheckPanel/m_btSelect");
		Assert.Equal("续费VIP", Window<VIPPayPanel>("VIPPayPanel").m_lbTitle.text);
		Click(W + "VIPPayPanel/m_btOK");
		// Renewing sends a single value of 1 under sub-command 1211.
		Assert.Equal(new[] { 1 }, Sent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, (CMD_GAME)1211));
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().iDiamond == 0));

		// buy the next grade: 300 diamonds more than the lord has go to the charge window
		Click(W + "VIPTimePanel/btnUpgrade");
		VIPUpgradePanel up = Window<VIPUpgradePanel>("VIPUpgradePanel");
		Assert.Equal("黄金VIP特权:", up.m_lbVipName.text);
		Click(W + "VIPUpgradePanel/m_btOpen");
		Assert.Equal("300", Window<VIPPayPanel>("VIPPayPanel").m_lbPrice.text);
		Click(W + "VIPPayPanel/m_btOK");
		ChargeWnd charge = Window<ChargeWnd>("WndCharge");
		// The received list is read under a lock. Exactly one 1211 frame must exist, so the
		// upgrade the lord cannot afford sent no purchase request and went to charging instead.
		lock (Servers.StandInServers.Game.Received) { Assert.Single(Servers.StandInServers.Game.Received, f => f.Sub == 1211); }
		// charging: the order is paid through the phone's SMS pay, which answers unpaid
		Assert.True(RunUntil(() => charge.pnClip.GetComponentsInChildren<ChargeEntry>().Length == 3));
		charge.pnClip.GetComponentsInChildren<ChargeEntry>()[0].btnBuy.SendMessage("OnClick");
		Click("m_btSMS");
		// The charge is made through the phone call recorded in Phone.Calls, with amount 10 and
		// the order id.
		Assert.True(RunUntil(() => Phone.Calls.Contains("currentActivity.StartSMSPay(10, ORDER0001)")));
		// Thirty frames pass with no payment, so diamonds stay at 0 and the VIP grade stays at 1.
		Engine.Step(30);
		Assert.Equal(0, TownMain.GetMasterInfo().iDiamond);
		Assert.Equal(1, VIPData.GetGrade());
	}

	static string[] Goods(ShopWnd wnd)
	{
		// Each item is shown as id "x" count in child order, unsorted, so comparisons against this
		// array depend on order.
		return wnd.GetComponentsInChildren<Item>().Select(i => i.Data.iID + "x" + i.Data.iCount).ToArray();
	}

	[Fact]
	public void ShopWindowsShowTheMarketListsAndFailuresShowTheirMessage()
	{
		EnterTown();
		// the shop button opens the shop; its tab the mall, less what the lord bought (6501)
		Click("Anchor/PanelUI/MainUI/Button - Shop");
		Click(W + "WndShop/ShopFrame/Button1");
		MasterMall mall = Window<MasterMall>("WndMall");
		Assert.True(RunUntil(() => Goods(mall).Length == 2));
		// 6501 appears with a count of 0, which is the lord's bought item.
		Assert.Equal(new[] { "6501x0", "6101x1" }, Goods(mall));
		Click(W + "WndMall/ShopFrame/Button0");
		MasterShop shop = Window<MasterShop>("WndShop");
		Assert.True(RunUntil(() => Goods(shop).Length == 2));
		Assert.Equal(new[] { "6201x8", "6202x10" }, Goods(shop));

		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_SHOPPING_INFO, new CMD_G_MarketGoodsInfo { iGoodsID = 6202, iMarketType = 1, iNum = 6 });
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO,
			new CMD_G_MarketGoodsInfo { iGoodsID = 6301, iMarketType = 4, iNum = 5 }, new CMD_G_MarketGoodsInfo { iGoodsID = 6403, iMarketType = 5, iNum = 1 });
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_PARSONAL, new CMD_G_MarketPersonalInfo { iGoodsID = 6501, iGoodsCount = 1 });
		// a bought mall item: the mall's stock and the lord's purse
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_RESERVE_UPDATE, new CMD_G_MarketGoodsInfo { iGoodsID = 6501, iMarketType = 2, iNum = 0 });
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_UPDATE_MASTER, new CMD_G_MarketMaster { iGold = 900, iDiamond = 20 });
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().iDiamond == 20));
		// a goods' change shows in the open shop: the pushed list, and 6201 (not sold today) at the day's stock
		Assert.True(RunUntil(() => Goods(shop).SequenceEqual(new[] { "6202x6", "6201x10" })));
		Assert.Equal(0, PlayerData.GlobalData.GetData<CMD_G_ItemData>(PlayerData.G_MALL, 6501).iCount);
		Assert.Equal(new[] { 6301, 6403 }, PlayerData.MyData.GetDict(PlayerData.BlackShop).Values.Cast<CMD_G_ItemData>().Select(i => i.iID));
		Assert.Equal(1, PlayerData.MyData.GetData<CMD_G_MarketPersonalInfo>(PlayerData.PersonalShop, 6501).iGoodsCount);
		Assert.Equal(900, TownMain.GetMasterInfo().iGold);

		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REQUEST_FAIL, new CMD_G_MarketRequestFail { enFail = MARKET_FAIL.MAEKET_DIAMOD_LACK });
		// Each market failure code is shown as its own toast text.
		Assert.True(Toasted("钻石不足"));
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REQUEST_FAIL, new CMD_G_MarketRequestFail { enFail = MARKET_FAIL.MARKET_BAG_FULL });
		Assert.True(Toasted("背包已满！"));
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_DATA_ERROR);
		Assert.True(Toasted("数据错误"));

		// the shop's list, pushed while the mall is open, leaves the mall's goods
		Click(W + "WndShop/ShopFrame/Button1");
		mall = Window<MasterMall>("WndMall");
		Assert.True(RunUntil(() => Goods(mall).Length == 2));
		string[] mallGoods = Goods(mall);
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_SHOPPING_INFO, new CMD_G_MarketGoodsInfo { iGoodsID = 6202, iMarketType = 1, iNum = 3 });
		Assert.True(RunUntil(() => PlayerData.GlobalData.GetData<CMD_G_ItemData>(PlayerData.G_SHOP, 6202).iCount == 3));
		// The mall's goods are captured before the shop push and must match afterwards, so the
		// shop list does not redraw the mall.
		Assert.Equal(mallGoods, Goods(mall));
	}
}
