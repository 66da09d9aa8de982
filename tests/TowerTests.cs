/*
 * Drives the town UI through the element tower and the gate's resource spots. Each test enters the
 * town, feeds the client packets through StandInServers.Game.Push, then waits on labels, toasts or
 * client state with RunUntil. Text waits for a label and reads it. Shows and Toasted poll until a
 * label contains a text, or until a toast with exactly that text exists. OpenTower and OpenSpots
 * must come after EnterTown, because they push the grade or clan state that the tower and gate
 * check before they click.
 */
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the element tower (building 106, lord grade 10) and the resource spots (the gate, 105), from the town
// against the sample game server (samples/serve/tower.json).
public class TowerTests : GameTest
{
	/// <summary>
	/// Absolute hierarchy paths of the two town buildings that Click opens; DETAIL and SPOT are the
	/// labels whose text most assertions read.
	/// </summary>
	const string TOWER = "/PanelGame/City/BuildingList/106Yuansuta";
	const string GATE = "/PanelGame/City/BuildingList/105Chuansongmen";
	const string DETAIL = "TowerMainPanel/lbDetail";
	const string SPOT = "ResourceSpotPopup/lbInfo";

	/// <summary>
	/// Waits only for the object to exist, not for any content, so tests call it after a Shows or
	/// Toasted has already synchronised with the server's answer.
	/// </summary>
	static string Text(string path)
	{
		return WaitFor(path).GetComponent<UILabel>().text;
	}

	static bool Shows(string path, string text)
	{
		// The object is looked up again on each poll, so a panel that appears later still passes,
		// and a missing one counts as not yet shown rather than throwing.
		return RunUntil(() => GameObject.Find(path) != null && GameObject.Find(path).GetComponent<UILabel>().text.Contains(text));
	}

	static bool Toasted(string text)
	{
		// The text must match exactly, and any live Toast counts, so an older toast with the same
		// text still on screen would also pass.
		return RunUntil(() => Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text == text));
	}

	static void Push(CMD_GAME main, CMD_GAME sub, object st)
	{
		// The enums are cast to uint because Push takes raw command numbers; the struct goes out
		// as its byte layout, the way a server packet would.
		StandInServers.Game.Push((uint)main, (uint)sub, Converter.StructToBytes(st));
	}

	// the lord reaches grade 10 (as the server pushes it) and opens the tower
	static void OpenTower()
	{
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_UPGRADE_SUC, new CMD_G_LevelUpgradeSuc { iLevel = 10 });
		// Waits for the client to apply grade 10 before clicking; an earlier click would meet the
		// below-grade dialog that the second test checks.
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().iGrade == 10));
		Click(TOWER);
		// The second slot's occupant shows only once the tower's floor data has arrived.
		Assert.True(Shows(DETAIL, "槽2：雷霆"));
	}

	// joins clan 501 (as the server pushes it) and opens the gate's resource spots
	static void OpenSpots()
	{
		Push(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BASE, new CMD_G_FightTeamBase { dwFTID = 501, dwBossUID = 10001 });
		// A non-null ClanData.MyData shows that the clan push was handled, and the spots' clan
		// checks depend on it.
		Assert.True(RunUntil(() => ClanData.MyData != null));
		Click(GATE);
		Assert.True(Shows("ResourceScencePanel/lbSpots", "晨曦之翼"));
	}

	static void OpenSpot(int iSpot)
	{
		// Spot buttons are named by their 1-based spot number.
		Click("ResourceScencePanel/goSpots/" + iSpot);
		WaitFor(SPOT);
	}

	[Fact]
	public void TheTowerShowsRewardsAFriendIsHelpedAndASlotOccupied()
	{
		EnterTown();
		OpenTower();
		Assert.Equal("> 火之据点  [FFC001]可挑战[-]\n  水之据点  [7F7F7F]未开启[-]\n  风之据点(BOSS)  [7F7F7F]未开启[-]\n", Text("TowerMainPanel/lbCheckpoints"));
		// The regex accepts 00:16:3x or 00:16:4x because the clock keeps running before the read;
		// brackets and plus signs in the colour tags are escaped.
		Assert.Matches("^火之据点\n个人奖励：\\[ff7800\\]攻击 \\+20\\[-\\] \n首胜奖励：金币x500 \\[FFFFFF\\]体力药水\\[-\\]x1\n团队奖励：贡献x50\n"
			+ "> 槽1：无人占领\n  槽2：雷霆  剩余00:16:[34]\\d  帮助2/3\n  槽3：\\[7F7F7F\\]未开放\\[-\\]\n", Text(DETAIL));

		// Selecting a slot appends its occupation output and help reward to the detail label.
		Click("TowerMainPanel/goSlots/2");
		Assert.EndsWith("占领01:00:00产出：金币x300\n帮助奖励：食物x100\n", Text(DETAIL));
		Click("TowerMainPanel/btnHelp");
		Assert.True(Shows(DETAIL, "帮助3/3\n"));
		Assert.EndsWith("帮助奖励：食物x100  [00FF00]已帮助[-]\n", Text(DETAIL));

		// occupying the first slot passes the checkpoint: the next opens, and so does the third slot (a stranger's)
		Click("TowerMainPanel/goSlots/1");
		// Occupying sets the slot's clock to a full hour, adds a protection time and clears the
		// helpers to 0/3.
		Click("TowerMainPanel/btnOccupy");
		Assert.True(Shows(DETAIL, "> 槽1：[00FF00]我[-]  剩余01:00:00  保护00:30:00  帮助0/3"));
		Assert.True(Toasted("占领成功！"));
		Assert.Contains("胜利奖励：金币x200", Text(DETAIL));
		Assert.Contains("  槽3：夜枭  剩余00:58:", Text(DETAIL));
		Assert.Contains("  水之据点  [FFC001]可挑战[-]", Text("TowerMainPanel/lbCheckpoints"));
	}

	[Fact]
	public void TowerRulesGradeSlotOpeningProtectionAndTheHelpLimit()
	{
		// below grade 10 the sage turns the lord away
		EnterTown();
		// At the starting grade the tower click opens a guide dialog, and no tower panel.
		Click(TOWER);
		Assert.Equal("您的实力还没达到10级，无法进入此幻境，赶紧提升您的实力吧!", Text("GuideDialog/lbContent"));
		Assert.Null(GameObject.Find("TowerMainPanel"));
		OpenTower();
		Click("TowerMainPanel/goSlots/3");
		Click("TowerMainPanel/btnOccupy");
		// Each refused action below is recognised only by its toast: slot 3 waits for the
		// checkpoint, and slot 3 has no friend to help.
		Assert.True(Toasted("通过火之据点后开放"));
		Click("TowerMainPanel/btnHelp");
		Assert.True(Toasted("只能帮助好友占领的槽"));
		Click("TowerMainPanel/goSlots/4");
		Click("TowerMainPanel/btnOccupy");
		Assert.True(Toasted("此槽未开放"));
		// The next checkpoint is still locked; btnLeft returns to the first so the slot clicks
		// below act on it.
		Click("TowerMainPanel/btnRight");
		Click("TowerMainPanel/btnOccupy");
		Assert.True(Toasted("据点尚未开启"));
		Click("TowerMainPanel/btnLeft");

		// helped once; a slot that three others helped is full
		Click("TowerMainPanel/goSlots/2");
		Click("TowerMainPanel/btnHelp");
		Assert.True(Shows(DETAIL, "帮助3/3\n"));
		Click("TowerMainPanel/btnHelp");
		Assert.True(Toasted("你已帮助过雷霆"));
		// Rewrites the slot held by the same occupant as goSlots/2 with three helper ids and zero
		// padding, none of them the lord's, so his helped mark goes and the count is full.
		CMD_G_ElementFloor floor = new CMD_G_ElementFloor { iSlotID = 1 };
		floor.slotInfo.userInfo = new ElemTowerUserInfo { dwUser = 20002, cNickName = BaseDlg.ToBytes("雷霆", 32) };
		floor.slotInfo.iLeftTime = 1000;
		floor.slotInfo.iHelpFriend = new uint[] { 20003, 20004, 20006, 0, 0 };
		Push(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR, floor);
		Assert.True(Shows(DETAIL, "帮助奖励：食物x100\n"));
		Click("TowerMainPanel/btnHelp");
		Assert.True(Toasted("帮助次数已满"));

		// occupied: not again; the stranger in the third slot is still protected; a lost challenge
		Click("TowerMainPanel/goSlots/1");
		Click("TowerMainPanel/btnOccupy");
		Assert.True(Shows(DETAIL, "> 槽1：[00FF00]我[-]"));
		Click("TowerMainPanel/btnOccupy");
		Assert.True(Toasted("你已占领此槽"));
		Click("TowerMainPanel/goSlots/3");
		Click("TowerMainPanel/btnOccupy");
		Assert.True(Toasted("占领者在保护中，不能挑战"));
		// The lose packet has no body, so it is pushed as an empty byte array instead of through
		// Push.
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_ELEMENT_TOWER, (uint)CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE, new byte[0]);
		Assert.True(Toasted("挑战失败，占领据点失败！"));
	}

	[Fact]
	public void ResourceSpotsAreOccupiedAndHarvestedFromTheGate()
	{
		EnterTown();
		OpenSpots();
		// The clock parts are given as ranges because the countdowns run between the server's data
		// and the read.
		Assert.Matches("^金矿  \\[FF0000\\]落日军团\\[-\\]  产出中 金币x800/15000 下次00:0[45]:\\d\\d  保护00:1[45]:\\d\\d  战斗01:[23]\\d:\\d\\d  出战1\n"
			+ "铜矿  怪物占领  空闲  出战0\n粮仓  \\[00FF00\\]晨曦之翼\\[-\\]  产出中 食物x1200/18000 下次", Text("ResourceScencePanel/lbSpots"));

		OpenSpot(2);
		Assert.Equal("铜矿\n占领：怪物\n空闲\n每次产出：750\n出战：\n抢夺消耗食物：50", Text(SPOT));
		Click("ResourceSpotPopup/btnOccupy");
		Assert.True(Toasted("成功占领铜矿"));
		// Once the lord's clan holds it, the copper mine shows 900 per output instead of 750, and
		// a protection clock.
		Assert.StartsWith("铜矿\n占领：[00FF00]晨曦之翼[-]\n空闲\n每次产出：900\n保护：00:", Text(SPOT));
		Assert.Contains("出战：[FF0000]无人出战[-]\n", Text(SPOT));
		Click("ResourceSpotPopup/btnExit");

		OpenSpot(3);
		Assert.Equal("win_ziyuan2", GameObject.Find("ResourceSpotPopup/spIcon").GetComponent<UISprite>().spriteName);
		Assert.Contains("出战：领主(1800) \n", Text(SPOT));
		Click("ResourceSpotPopup/btnHarvest");
		Assert.True(Toasted("获得 食物x1200"));
		// The 1200 harvested food on top of the starting 500 gives 1700.
		Assert.True(RunUntil(() => MainUI.Singleton.m_lbFood.text == "1700"));
		Assert.Contains("产出中：食物x0/18000", Text(SPOT));
		// the gate shows that a spot of the lord's clan is idle
		Assert.Equal("bt_kongxian", WaitFor("PanelUI Building/105Chuansongmen/Head/BuildingHeadState/m_spIcon").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void ResourceSpotRulesPushesAndInputBlockedWhileARequestIsOut()
	{
		EnterTown();
		// Without a clan the gate still opens, but occupying is refused.
		Click(GATE);
		Click("ResourceScencePanel/goSpots/2");
		Click("ResourceSpotPopup/btnOccupy");
		Assert.True(Toasted("请先加入战队"));
		Click("ResourceScencePanel/btnExit");
		Assert.True(RunUntil(() => GameObject.Find("ResourceScencePanel") == null));

		OpenSpots();
		OpenSpot(1);
		Click("ResourceSpotPopup/btnOccupy");
		Assert.True(Toasted("资源点在保护中，不能抢夺"));
		Click("ResourceSpotPopup/btnHarvest");
		Assert.True(Toasted("只能收获本战队的资源点"));
		CMD_G_ResSpotApply spot1 = new CMD_G_ResSpotApply { iScenceID = 1, iSpotID = 1 };
		// The protection timeout names scene 1, spot 1; the popup already open drops its
		// protection line without being reopened.
		Push(CMD_GAME.MAIN_G_RES_SPOT, CMD_GAME.SUB_G_RES_SPOT_PROTECT_TIMEOUT, spot1);
		Assert.True(RunUntil(() => !Text(SPOT).Contains("保护")));
		Click("ResourceSpotPopup/btnExit");

		// while the occupy request is out, neither the exit nor a click outside closes the popup
		OpenSpot(2);
		// The three clicks reach their objects in the same frame with no step between them, so the
		// exit and the mark land while the occupy request is unanswered.
		foreach (string path in new string[] { "btnOccupy", "btnExit", "_Mark" })
		{
			GameObject.Find("ResourceSpotPopup/" + path).SendMessage("OnClick");
		}
		// After one step the answer has come in, and the popup is still open.
		Engine.Step();
		Assert.NotNull(GameObject.Find("ResourceSpotPopup"));
		Assert.True(Toasted("成功占领铜矿"));
		Click("ResourceSpotPopup/_Mark");
		Assert.True(RunUntil(() => GameObject.Find("ResourceSpotPopup") == null));

		// the lord's own spot: not to be grabbed; harvested once; then lost to another clan
		OpenSpot(3);
		Click("ResourceSpotPopup/btnOccupy");
		Assert.True(Toasted("已是本战队的资源点"));
		Click("ResourceSpotPopup/btnHarvest");
		// The first harvest empties the granary's stock; the second finds nothing left.
		Assert.True(Shows(SPOT, "食物x0/"));
		Click("ResourceSpotPopup/btnHarvest");
		Assert.True(Toasted("没有可收获的资源"));
		// The change reason marks a loss to another player's clan, here team 502, whose name is a
		// 32-byte field.
		CMD_G_ResSpotOccupyChange change = new CMD_G_ResSpotOccupyChange { iScenceID = 1, iSpotID = 3, iChangeReaSon = ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_PLAYER };
		change.teamInfo = new ResFightTeamInfo { dwTeamID = 502, cName = BaseDlg.ToBytes("落日军团", 32) };
		Push(CMD_GAME.MAIN_G_RES_SPOT, CMD_GAME.SUB_G_RES_SPOT_OCCUPY_CHANGE, change);
		Assert.True(Toasted("粮仓被[FF0000]落日军团[-]夺取"));
		// The open popup switches to the new owner at once, with its state idle.
		Assert.StartsWith("粮仓\n占领：[FF0000]落日军团[-]\n空闲\n", Text(SPOT));
	}
}
