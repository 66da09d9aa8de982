using System;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the town area: entering the town, the lord's data and windows, against the sample game server.
public class TownTests : GameTest
{
	const string UI = "/Anchor/PanelUI/MainUI/";

	/// <summary>
	/// Reads the first label under the path. It throws if nothing is found at that path.
	/// </summary>
	static string Text(string path) { return GameObject.Find(path).GetComponentInChildren<UILabel>().text; }

	// Logs in and enters the town (GameTest), then waits for the main UI's start.
	static void InTown()
	{
		EnterTown();
		WaitFor(UI + "m_lbName");
		// One more step lets the main UI's start fill its labels.
		Engine.Step();
	}

	[Fact]
	public void EnteringShowsTheLordAndTheFunctionsHisGradeOpens()
	{
		InTown();
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal("领主", Text(UI + "m_lbName"));
		Assert.Equal("5", Text(UI + "m_numGrade"));
		Assert.Equal("1000", Text(UI + "m_lbGold"));
		Assert.Equal("50", Text(UI + "m_lbDiamond"));
		Assert.Equal("500", Text(UI + "m_lbFood"));
		Assert.Equal("80/100", Text(UI + "sldStamina"));
		Assert.Equal(0.5f, MainUI.Singleton.sldExp.sliderValue);
		// the skill opens at grade 3, the clan at 5, the battle array at 6
		Assert.True(MainUI.Singleton.btnSkill.gameObject.activeSelf);
		Assert.True(MainUI.Singleton.btnClan.gameObject.activeSelf);
		Assert.False(MainUI.Singleton.btnArray.gameObject.activeSelf);
		// the UI root's AutoScale fits the root's height to the 960x640 screen at the design width 800
		Assert.Equal(533, GameObject.Find("/UI Root (2D)").GetComponent<UIRoot>().manualHeight);
		// iBottom is minus half the height: 533 / 2 gives 266 in integer division.
		Assert.Equal(-266, AutoScale.iBottom);
		// the leaderboard: a blank window (no script or data for it), its exit closes it
		Click(UI + "btnLeaderBoard");
		Click("/Anchor/PanelUI 1 Window/WndLeaderboard/btnExit");
		Assert.True(RunUntil(() => GameObject.Find("/Anchor/PanelUI 1 Window/WndLeaderboard") == null));
	}

	[Fact]
	public void BagListsItemsByTabSortsShowsTipsAndMovesByDrag()
	{
		InTown();
		Click(UI + "Button - Bag");
		Engine.Step(3);
		const string BAG = "/Anchor/PanelUI 1 Window/WndBag/";
		Func<int, GameObject> cell = i => GameObject.Find(BAG + "pnClip/" + i);
		// Yields null for an empty cell, so an assertion can check that a cell is empty.
		Func<int, string> icon = i => cell(i).GetComponentInChildren<Item>()?.spIcon.spriteName;
		Assert.Equal("it_1001", icon(101));
		Assert.Equal("it_2001", icon(104));
		Assert.Equal("it_1002", GameObject.Find(BAG + "slotEquip/11").GetComponentInChildren<Item>().spIcon.spriteName);

		// the gem tab shows the gem only
		Click(BAG + "Tabs/ckGem");
		// Cells with no item of the chosen tab are not created at all.
		Assert.Null(cell(101));
		Assert.Equal("it_3001", icon(106));
		Click(BAG + "Tabs/ckAll");

		// sorting asks the server, which answers with the whole bag packed
		Click(BAG + "btnSort");
		Assert.True(RunUntil(() => icon(102) == "it_2001"));
		Assert.Equal("it_3001", icon(103));
		Assert.Equal("it_7101", icon(104));
		Assert.Equal("tz_01", icon(106));

		// an item's tip
		cell(101).SendMessage("OnClick");
		Assert.Equal("[00FF00]铁剑[-]\n普通的铁剑，攻击+20", GameObject.Find(BAG + "pnUnit/ItemTip").GetComponent<BaseTip>().lbText.text);

		// dragging the sword onto the weapon slot asks to move it; the answer equips it
		GameObject weapon = GameObject.Find(BAG + "slotEquip/15");
		cell(101).SendMessage("OnDrag", Vector2.one);
		UICamera.lastHit.collider = weapon.GetComponent<Collider>();
		// The drop target comes from UICamera.lastHit, which is set just before the release.
		cell(101).SendMessage("OnPress", false);
		Assert.True(RunUntil(() => weapon.GetComponentInChildren<Item>() != null));
		Assert.Equal(1001, weapon.GetComponentInChildren<Item>().Data.iID);
		// The moved item leaves its bag cell empty.
		Assert.Null(icon(101));
	}

	// The server sends a lord event (MAIN_G_MASTER_EVENT_CITY) to the client.
	static void Push<T>(CMD_GAME sub, T st)
	{
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_MASTER_EVENT_CITY, (uint)sub, Converter.StructToBytes(st));
	}

	[Fact]
	public void LordEventsUpdateTheMainUIAndUpgradingShowsWhatOpens()
	{
		InTown();
		Push(CMD_GAME.SUB_G_MASTER_STAMINA_RECOVER, new CMD_G_MasterStamina { dwUserID = 10001, iStamina = 95 });
		Assert.True(RunUntil(() => Text(UI + "sldStamina") == "95/100"));

		Push(CMD_GAME.SUB_G_MASTER_UPGRADE_FAIL, new CMD_G_LevelUpgradeFail { ucf = ENUM_LevelUpgradeFail.LUF_NO_XP });
		// There is no toast before this push, hence the null-conditional access.
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<Toast>()?.lbText.text == "经验值不足"));

		Push(CMD_GAME.SUB_G_MASTER_UPGRADE_SUC, new CMD_G_LevelUpgradeSuc { iLevel = 6, iXp = 20 });
		Assert.True(RunUntil(() => Text(UI + "m_numGrade") == "6"));
		// The upgrade window opens a step after the grade label changes.
		Engine.Step();
		Assert.Equal("6", Text("/WndMasterUpgrade/numGrade"));
		// grade 6 opens the battle array (its button shows at once) and the black market: its dealer comes to the city
		Assert.True(MainUI.Singleton.btnArray.gameObject.activeSelf);
		Click("/PanelGame/City/ProfiteerModel");
		BlackShop black = WaitFor("/Anchor/PanelUI 1 Window/WndBlack").GetComponent<BlackShop>();
		Assert.True(RunUntil(() => black.goGoods.transform.childCount == 2));
		Assert.Equal(new[] { "6301x5", "6403x1" }, black.GetComponentsInChildren<Item>().Select(i => i.Data.iID + "x" + i.Data.iCount));
	}

	[Fact]
	public void ALordPastGradeSixFindsTheDealerWhenHeEntersAgain()
	{
		InTown();
		// the enter data's black market asks for the dealer: at grade 5 he does not come
		Assert.Null(GameObject.Find("/PanelGame/City/ProfiteerModel"));
		// Changing the scripted enter reply makes the next entry report grade 7.
		ReplyScript.Message master = StandInServers.Game.Script.Replies[((uint)CMD_GAME.MAIN_G_ENTER_ENV, 0u)].First(m => m.Sub == (uint)CMD_GAME.SUB_G_MASTER_INFO);
		CMD_G_MasterData data = Converter.Bytes2Struct<CMD_G_MasterData>(master.Data);
		data.iGrade = 7;
		master.Data = Converter.StructToBytes(data);
		Click("MainUI/Button - Setting");
		Click("WndSetting/m_btSwitchAccount");
		// Switching accounts logs in again through the scripted server, which replays the enter
		// data.
		Type("AccountLoginPanel/m_inputPassword", "123456");
		Click("AccountLoginPanel/m_btLogin");
		Click("ServerListPanel/m_goGrid/Server0");
		Click("/PanelGame/City/ProfiteerModel");
		Assert.Equal(7, TownMain.GetMasterInfo().iGrade);
		BlackShop black = WaitFor("/Anchor/PanelUI 1 Window/WndBlack").GetComponent<BlackShop>();
		Assert.True(RunUntil(() => black.goGoods.transform.childCount == 2));
	}

	[Fact]
	public void BattleStatusListsWhereTheLordsAttributesComeFrom()
	{
		InTown();
		Click(UI + "Button - Bag");
		Engine.Step(3);
		// the fighting power sums class, grade, rank, talent, the worn armour (+2, a ruby) and the buffs:
		// ((1350 HP + 100 MP) * 0.2 + 110 + 82 + (21 + 14 + 7 + 10) * 2 + (0.9 + 0.05 * 3) * 1000) * (1 + 0.1 - 0.05)
		Assert.Equal("1717", Text("/Anchor/PanelUI 1 Window/WndBag/numPower"));

		// the bag's detail tab shows where each attribute comes from
		Click("/Anchor/PanelUI 1 Window/WndBag/MasterFrame/Button1");
		Engine.Step();
		BattleStatus status = UnityEngine.Object.FindObjectOfType<BattleStatus>();
		string[] sources = status.lbSlot.text.Split('\n'), str = status.lbStr.text.Split('\n'), def = status.lbDefence.text.Split('\n');
		// C# ranges exclude their end, so 2..8 takes elements 2 to 7.
		Assert.Equal(new[] { "战士", "Lv 5", "士兵", "中军", "E:[衣服]", "+2" }, sources[2..8]);
		Assert.Equal("力量神器[1]->1", sources[sources.Length - 1]);
		Assert.Equal(new[] { "10", "5", "1" }, str[2..5]);
		Assert.Equal("5", str[str.Length - 1]);
		Assert.Equal(new[] { "15", "2" }, def[6..8]);
	}

	[Fact]
	public void BuffsTalentsAndSkillsShowTheirState()
	{
		InTown();
		const string WND = "/Anchor/PanelUI 1 Window/";
		Click(UI + "Button - BuffList");
		Engine.Step(3);
		Assert.Equal("1小时内攻击+10%", Text(WND + "WndBuffList/pnClip/1/lbEffect"));
		Assert.StartsWith("00:59:5", Text(WND + "WndBuffList/pnClip/1/lbTime"));
		Assert.Equal("win_jiantou2", GameObject.Find(WND + "WndBuffList/pnClip/2/spArrow").GetComponent<UISprite>().spriteName);

		// a buff the server adds joins the list and leaves it when it runs out
		Push(CMD_GAME.SUB_G_USE_ITEM_BUFF, new CMD_G_UserItemBuff { iID = 4002, iGroup = 3, leftTime = 2 });
		Assert.True(RunUntil(() => GameObject.Find(WND + "WndBuffList/pnClip/3") != null));
		// Seventy steps outlast the added buff's leftTime of 2 while the longer buffs stay.
		Engine.Step(70);
		Assert.Null(GameObject.Find(WND + "WndBuffList/pnClip/3"));
		Assert.NotNull(GameObject.Find(WND + "WndBuffList/pnClip/2"));

		// artefacts (talents): active, open to activate (its previous one is active), locked
		Click(UI + "Button - Bag");
		Engine.Step(3);
		Click(WND + "WndBag/MasterFrame/Button3");
		Engine.Step(3);
		// An artefact can be activated only when the one before it is active.
		Assert.Equal(new[] { "已激活", "可激活", "未激活" }, new[] { 1, 2, 3 }.Select(i => Text(WND + "WndTalent/pnTalent/" + i + "/lbState")));

		Click(UI + "Button - Skill");
		Engine.Step(3);
		Assert.Equal("sk_2", GameObject.Find(WND + "WndSkill/pnSkill/102/spIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal("冲锋 Lv2 [1]\n旋风斩 Lv1\n", Text(WND + "WndSkill/lbSkills"));
	}

	[Fact]
	public void RewardWindowsPayTheRankSalaryAndPageThePushedRewards()
	{
		InTown();
		const string WND = "/Anchor/PanelUI 1 Window/";
		// a lord without VIP (the sample server makes him one on connecting)
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_VIP_EVENT_CITY, (uint)CMD_GAME.SUB_G_VIP_INFO, Converter.StructToBytes(new CMD_G_VipInfo()));
		Assert.True(RunUntil(() => !VIPData.IsVIP()));
		// the rank salary is not drawn today: the reward button opens it; the salary grows with the grade
		Click(UI + "btnVIP");
		Engine.Step(3);
		Assert.Equal("士兵", Text(WND + "WndRewardRank/lbRankName"));
		Assert.Equal("100", Text(WND + "WndRewardRank/lbSalaryGold"));
		Assert.Equal("50", Text(WND + "WndRewardRank/lbSalaryFood"));
		Assert.Null(GameObject.Find(WND + "WndRewardRank/GOCheck/ckVIP"));
		Click(WND + "WndRewardRank/btnGet");
		// The salary is added to the starting amounts: 1000 + 100 gold and 500 + 50 food.
		Assert.True(RunUntil(() => Text(UI + "m_lbGold") == "1100"));
		Assert.Equal("550", Text(UI + "m_lbFood"));

		// the pushed rewards, a page a slot of presents
		Click(WND + "WndRewardRank/GOCheck/ckPush");
		Engine.Step(3);
		const string PUSH = WND + "WndRewardPush/";
		Assert.Equal("[633100]新手礼包：体力药水和红宝石", Text(PUSH + "m_lbTip"));
		Assert.Equal(new[] { "it_2001", "it_3001" }, GameObject.Find(PUSH + "slotRoot").GetComponentsInChildren<Item>().Select(it => it.spIcon.spriteName));
		// There is no left button on the first page and no right button on the last.
		Assert.Null(GameObject.Find(PUSH + "m_btLeft"));
		Click(PUSH + "m_btRight");
		Engine.Step();
		Assert.Equal("[633100]七日礼包：攻击卷轴", Text(PUSH + "m_lbTip"));
		Assert.Equal(new[] { "it_4001" }, GameObject.Find(PUSH + "slotRoot").GetComponentsInChildren<Item>().Select(it => it.spIcon.spriteName));
		Assert.Null(GameObject.Find(PUSH + "m_btRight"));
		// The page boxes follow the current page.
		Assert.True(GameObject.Find(PUSH + "m_boxControl/2").GetComponent<UICheckbox>().isChecked);
	}

	[Fact]
	public void FailureCodesShowTheirMessagesInTurn()
	{
		InTown();
		Push(CMD_GAME.SUB_G_LEARN_TALENT_FAIL, new CMD_G_LearnTalentFail { enFail = ENUM_LearnTalentFail.ELT_NO_POINT });
		Push(CMD_GAME.SUB_G_SELL_ITEM_FAIL, new CMD_G_SellItemFail { enFail = ENUM_UseItemFail.EUI_NO_EXIST });
		Func<string> toast = () => UnityEngine.Object.FindObjectOfType<Toast>()?.lbText.text;
		Assert.True(RunUntil(() => toast() == "潜能点数不足"));
		// the next one waits until the first has been shown for two seconds
		Engine.Step(30);
		Assert.Equal("潜能点数不足", toast());
		// Up to 60 steps are allowed for the second toast to replace the first.
		Assert.True(RunUntil(() => toast() == "物品不存在", 60));
	}
}
