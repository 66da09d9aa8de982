using System;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the city area in the town entered against the sample game server (samples/serve/city.json sends the
// buildings and one city event of each kind on connect and answers the building, region and event award requests):
// buildings, their panels, workers, region locks, city events.
public class CityTests : GameTest
{
	const string CITY = "/PanelGame/City/";
	const string WND = "PanelUI 1 Window/";

	// Enters the game as the server list does (on free ports) and runs until the town is up.
	static void EnterCity()
	{
		StandInServers.Start(SampleServe, 0, 0, 0);
		PlayerInfo.m_validate.iUserID = 10001;
		HandleGameNetMessage.Connect("127.0.0.1", StandInServers.Game.Port, EnterGame.SendEnter);
		// The town counts as up only once the building list is there too, not just the main UI.
		Assert.True(RunUntil(() => MainUI.Singleton != null && GameObject.Find(CITY + "BuildingList") != null));
		Engine.Step(2);
	}

	static void Push<T>(CMD_GAME main, CMD_GAME sub, params T[] data)
	{
		// Each item goes through Struct2Bytes, and the results are joined; Push(…, 3) sends one
		// int.
		StandInServers.Game.Push((uint)main, (uint)sub, data.SelectMany(d => Converter.Struct2Bytes(d)).ToArray());
	}

	// The request (main, sub) that the game server received last, once it is there.
	static T Sent<T>(CMD_GAME main, CMD_GAME sub)
	{
		// The newest matching request; an earlier request of the same kind already satisfies the
		// wait.
		Func<Frame> last = () => StandInServers.Game.Received.ToList().LastOrDefault(f => f.Main == (uint)main && f.Sub == (uint)sub);
		Assert.True(RunUntil(() => last() != null), "not sent: " + sub);
		return last().As<T>();
	}

	static BuildingDataInfo Building(int iID) { return BuildingManager.GetBuildingData(iID); }
	static string Text(string path) { return WaitFor(path).GetComponent<UILabel>().text; }
	static string HeadIcon(string building) { return WaitFor(CITY + "PanelUI Building/" + building + "/Head/BuildingHeadState/m_spIcon").GetComponent<UISprite>().spriteName; }
	static string ToastText() { Toast t = UnityEngine.Object.FindObjectOfType<Toast>(); return t != null ? t.lbText.text : null; }
	/// <summary>
	/// Read anew on each use, so each check sees the latest master data.
	/// </summary>
	static CMD_G_MasterData Master { get { return TownMain.GetMasterInfo(); } }

	[Fact]
	public void BuildingsFromTheServerShowGradeStateTimerAndWorkerEffect()
	{
		EnterCity();
		// the farm produces (40 s left): timer, worker effect, grade; the gold mine can be built; the lord's grade 5
		// is below the barracks' 10, so it shows nothing; the free resource field offers its work
		Assert.Equal(BuildingMainState.eProducting, Building(6).mainState);
		// 40 s left, a few steps ago, reads 00:00:3x.
		Assert.StartsWith("00:00:3", Text(CITY + "PanelUI Building/6Nongtian/Time/TimeSlider/m_lbTime"));
		Assert.NotNull(GameObject.Find(CITY + "BuildingList/6Nongtian/WorkingEffect"));
		// The grade label is padded with two spaces.
		Assert.Equal("  1", Text(CITY + "PanelUI Building/6Nongtian/LV/NameLv/lbGrade"));
		Assert.Equal("bt_kexinjian", HeadIcon("7Taojinchang"));
		Assert.Null(GameObject.Find(CITY + "PanelUI Building/8Bingying/Head/BuildingHeadState"));
		Assert.Null(GameObject.Find(CITY + "PanelUI Building/8Bingying/LV"));
		Assert.Equal("bt_kongxian", HeadIcon("104Ziyuanchang"));

		// an upgrade in progress: its timer over the upgrade's whole time (300 s to LV2)
		Push(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_UPGRADING_BUILDING_INFO, new CMD_G_UpgradeBuildingData { iID = 2, iNeedLastingTime = 90 });
		Assert.True(RunUntil(() => Building(2).mainState == BuildingMainState.eUpGrading));
		Assert.Equal("00:01:30", Text(CITY + "PanelUI Building/2Minju/Time/TimeSlider/m_lbTime"));
		// 90 s left of the 300 s upgrade is 1 − 90/300 = 0.7, compared to 3 decimal places.
		Assert.Equal(0.7f, GameObject.Find(CITY + "PanelUI Building/2Minju/Time/TimeSlider/m_slider").GetComponent<UISlider>().sliderValue, 3);
	}

	[Fact]
	public void ClickingABuildingOpensWhatItsStateOffers()
	{
		EnterCity();
		// a drag from the city's centre to the gate moves the map; the click that ends it opens nothing, the next touch's does
		GameObject city = GameObject.Find("/PanelGame/City");
		UICamera.Drag(city, GameObject.Find(CITY + "BuildingList/105Chuansongmen"));
		// A drag from the centre to the gate leaves the city at (360, 213).
		Assert.Equal(new Vector2(360, 213), (Vector2)city.transform.localPosition);
		Click(CITY + "BuildingList/7Taojinchang");
		Engine.Step(5);
		Assert.Null(GameObject.Find(WND + "CreateBuildingPanel"));
		// A fresh press starts a new touch, so the next click opens the panel.
		city.SendMessage("OnPress", true);
		Click(CITY + "BuildingList/7Taojinchang");
		Assert.Equal("建造时间 00:00:30", Text(WND + "CreateBuildingPanel/m_lbNeedTime"));
		Click(CITY + "BuildingList/1Zhucheng");
		Assert.Equal("主城 LV1", Text(WND + "BuildingFunctionPanel/m_lbNameGrade"));
		// The base's function buttons, in the panel's order.
		Assert.Equal(new[] { "01", "19", "10" }, WaitFor(WND + "BuildingFunctionPanel/m_btList").transform.Cast<Transform>().Select(t => t.name));
		Click(CITY + "BuildingList/6Nongtian");
		Assert.StartsWith("剩余时间 00:00:3", Text(WND + "ProductSpeed/m_lbTime"));

		// the work is done (the server's push): the harvest icon; a click harvests, the award flies up
		Push(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_CAN_HARVEST, new CMD_G_ProductHarvest { iBuildID = 6, iWorker = 2 });
		Assert.True(RunUntil(() => Building(6).mainState == BuildingMainState.eHavest));
		Assert.True(RunUntil(() => GameObject.Find(WND + "ProductSpeed") == null));
		Assert.Equal("icon_shiqu", HeadIcon("6Nongtian"));
		Click(CITY + "BuildingList/6Nongtian");
		Assert.Equal(6, Sent<CMD_G_RequestHavest>(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_APPLY_FINISH).iBuildID);
		Assert.True(RunUntil(() => Building(6).mainState == BuildingMainState.eFree));
		// The harvest brings 60 food, taking it to 560.
		Assert.Equal("+60", Text(CITY + "AwardItem/m_lbNum"));
		Assert.Equal(560, Master.iFood);
		Assert.True(RunUntil(() => BuildingDataInfo.iCiviliGrade == 1));
	}

	[Fact]
	public void UpgradeAndProductRequestsAndTheirAnswersUpdateTheBuilding()
	{
		EnterCity();
		// build the gold mine, then speed it up for diamonds
		Click(CITY + "BuildingList/7Taojinchang");
		Click(WND + "CreateBuildingPanel/m_btBuild");
		Assert.Equal(7, Sent<CMD_G_UpgradeBuild>(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD).iBuildID);
		Assert.True(RunUntil(() => Building(7).mainState == BuildingMainState.eUpGrading));
		// The gold mine's build takes 100 of the 1000 gold.
		Assert.Equal(900, Master.iGold);
		Click(CITY + "BuildingList/7Taojinchang");
		Click(WND + "UpgradeSpeedPanel/m_btSpeed");
		Assert.Equal("消耗10加速", Text("MessageBox/lbContent"));
		Click("MessageBox/btnOK");
		Assert.True(RunUntil(() => Building(7).iBuildingGrade == 1 && Building(7).mainState == BuildingMainState.eFree));
		// The speed-up takes the 10 diamonds its message box names.
		Assert.Equal(40, Master.iDiamond);
		Assert.True(RunUntil(() => ToastText() == "淘金场 升到 [00FF00]1[-] 级"));

		// speed up the farm's work, harvest it, and start another: the product's time is its timer
		Click(CITY + "BuildingList/6Nongtian");
		Click(WND + "ProductSpeed/m_btSpeed");
		Click("MessageBox/btnOK");
		Assert.True(RunUntil(() => Building(6).mainState == BuildingMainState.eHavest));
		Click(CITY + "BuildingList/6Nongtian");
		Assert.True(RunUntil(() => Building(6).mainState == BuildingMainState.eFree));
		Click(CITY + "BuildingList/6Nongtian");
		Click(WND + "BuildingFunctionPanel/m_btList/01");
		Assert.StartsWith("升级到LV2\n开启新的生产模式", Text(WND + "ProductUpgradePanel/m_lbUpgradeGet"));
		Click(CITY + "BuildingList/6Nongtian");
		Click(WND + "BuildingFunctionPanel/m_btList/03");
		Click(WND + "BuildingProductPanel/m_objList/00");
		CMD_G_Product product = Sent<CMD_G_Product>(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT);
		Assert.Equal((6, 1), (product.iBID, product.iType));
		Assert.True(RunUntil(() => Building(6).mainState == BuildingMainState.eProducting));
		// The product's 60 s is the new timer's total.
		Assert.Equal(60, Building(6).GetTotalProductTime());

		// failures show the server's reason
		Push(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_FAIL, new CMD_G_UpgradeBuildingFail { cbfCode = 1 });
		Assert.True(RunUntil(() => ToastText() == "金币不足"));
		Push(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_FAIL, new CMD_G_ProductFail { pf = 2 });
		Assert.True(RunUntil(() => ToastText() == "工人不足"));
	}

	[Fact]
	public void DwellingCivilisationFieldAndOpenCheckPanels()
	{
		EnterCity();
		Click(CITY + "BuildingList/2Minju");
		Assert.Equal("升级到LV2", Text(WND + "DwellingUpgradePanel/m_lbGradeGet"));
		Assert.Equal("+1", Text(WND + "DwellingUpgradePanel/m_PropWorker/m_labelNum"));
		Assert.Equal("+10/每10分钟", Text(WND + "DwellingUpgradePanel/m_PropGet/m_labelNum"));
		Click(WND + "DwellingUpgradePanel/m_btUpgrade");
		Assert.Equal(2, Sent<CMD_G_UpgradeBuild>(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD).iBuildID);

		Click(CITY + "BuildingList/1Zhucheng");
		Click(WND + "BuildingFunctionPanel/m_btList/19");
		Assert.Equal("蛮荒LV 0", Text(WND + "CiviliPanel/m_lbNameGrade"));
		Assert.Equal("0/100", Text(WND + "CiviliPanel/m_lbCiviliProgress"));
		// the base's sacrifice shows the worship state of the enter data and follows the server's count
		Click(CITY + "BuildingList/1Zhucheng");
		Click(WND + "BuildingFunctionPanel/m_btList/10");
		Assert.Equal("神像祭祀  剩余免费次数：3\n", Text(WND + "WndSacrificeMain/WndSacrificeSub/lbInfo"));
		Push(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COUNT_UPDATE, new CMD_G_WorshipCountUpdate { iType = 1, iCount = 2 });
		Assert.True(RunUntil(() => Text(WND + "WndSacrificeMain/WndSacrificeSub/lbInfo") == "神像祭祀  剩余免费次数：2\n"));

		Click(CITY + "BuildingList/104Ziyuanchang");
		Assert.Equal("[FFFFFF]木材[-]", Text(WND + "ResourceFieldPanel/m_productItem/Item1/m_lbName"));
		Click(WND + "ResourceFieldPanel/m_productItem/Item1");
		CMD_G_Product product = Sent<CMD_G_Product>(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT);
		Assert.Equal((104, 5), (product.iBID, product.iType));

		// building what the lord's grade does not open yet shows what it needs, and sends nothing
		int iSent = StandInServers.Game.Received.Count;
		BuildingBuildPanel.Create(8);
		Click(WND + "CreateBuildingPanel/m_btBuild");
		Assert.Equal("需要领主等级[ff0000]10[-]级", Text(WND + "BuildingOpenCheckPanel/m_lbTip"));
		Assert.Equal(iSent, StandInServers.Game.Received.Count);

		// at grade 10 the built barracks offer the soldier advance: a blank window (no script or data for it)
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_UPGRADE_SUC, new CMD_G_LevelUpgradeSuc { iLevel = 10 });
		// Grade 10 first, so the built barracks show their functions.
		Push(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_BUILDING_INFO, new CMD_G_BuildingData { iID = 8, iGrade = 1 });
		Assert.True(RunUntil(() => Building(8).iBuildingGrade == 1));
		Click(CITY + "BuildingList/8Bingying");
		Click(WND + "BuildingFunctionPanel/m_btList/09");
		Click(WND + "WndArmyUpgrade/btnExit");
		Assert.True(RunUntil(() => GameObject.Find(WND + "WndArmyUpgrade") == null));
	}

	[Fact]
	public void DayAndLightFollowTheClockAndTheActivityFaceTheActivities()
	{
		EnterCity();
		// Night runs from 19:00 to 7:59: hour 7 is night and hour 8 is day.
		bool bNight = DateTime.Now.Hour >= 19 || DateTime.Now.Hour <= 7;
		Assert.Equal(bNight, WaitFor("Anchor/PanelUI/CityDayAndLight").GetComponent<CityDayAndLight>().m_objLight.activeSelf);
		// an activity opens (the server's update): the city puts on its activity face
		Push(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_UPDATE, new CMD_G_ActiveEventRewardUpdate { iActiveID = 1001, iTime = 3600, iTimeStatus = 1 });
		Assert.True(RunUntil(() => GameObject.Find(CITY + "CityActivityFace") != null));
	}

	[Fact]
	public void WorkersWalkTheMapToTheBuildingAndBack()
	{
		EnterCity();
		// the path goes from node to adjacent node
		var path = new System.Collections.Generic.List<NodeDataEx>();
		Assert.True(CityMap.FindPath(1, 7, path));
		Assert.Equal(new[] { 1, 7 }, new[] { path.First().iID, path.Last().iID });
		// Each node on the path is in the previous node's adjacency list.
		for (int i = 1; i < path.Count; i++) { Assert.Contains(path[i].iID, path[i - 1].AdjacencyPointID); }

		Click(CITY + "BuildingList/7Taojinchang");
		Click(WND + "CreateBuildingPanel/m_btBuild");
		Worker worker = WaitFor(CITY + "BuildingList/Worker").GetComponent<Worker>();
		Vector3 at = CityMap.AdjustZ(CityMap.GetPositon(7));
		// At most 200 × 30 steps for the worker to come within 2 units of the building.
		for (int i = 0; i < 200 && (worker.transform.localPosition - at).magnitude > 2; i++) { Engine.Step(30); }
		Assert.True((worker.transform.localPosition - at).magnitude <= 2, "the worker did not reach the building");

		// the building is done: the worker goes back and leaves
		Click(CITY + "BuildingList/7Taojinchang");
		Click(WND + "UpgradeSpeedPanel/m_btSpeed");
		Click("MessageBox/btnOK");
		Assert.True(RunUntil(() => Building(7).mainState == BuildingMainState.eFree));
		// Unity's == treats a destroyed object as null, so this turns true once the worker is
		// destroyed.
		Assert.True(worker != null);
		for (int i = 0; i < 200 && worker != null; i++) { Engine.Step(30); }
		Assert.True(worker == null, "the worker did not go back");
	}

	[Fact]
	public void RegionLocksUnlockNextToAnOpenRegionForGoldOrDiamonds()
	{
		EnterCity();
		Click(CITY + "Locks/Lock3");
		Assert.Equal("请先解锁邻接区域", Text("MessageBox/lbContent"));
		Click("MessageBox/btnOK");
		Click(CITY + "Locks/Lock4");
		Assert.Equal("领主等级达到10级开启", Text("MessageBox/lbContent"));
		Click("MessageBox/btnOK");

		Click(CITY + "Locks/Lock2");
		Assert.Equal("200金币", Text("SelectBox/m_lbFirst"));
		Assert.Equal("20钻石", Text("SelectBox/m_lbSecond"));
		Click("SelectBox/m_btFirst");
		CMD_G_RegionUnlock unlock = Sent<CMD_G_RegionUnlock>(CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK);
		// Type 1 is the first choice, paying the 200 gold.
		Assert.Equal((2, 1), (unlock.iRegionID, unlock.iReType));
		Assert.True(RunUntil(() => GameObject.Find(CITY + "Locks/Lock2") == null));
		// 1000 − 200 = 800.
		Assert.Equal(800, Master.iGold);

		// region 3 is next to an open region now; a refused unlock shows why
		Click(CITY + "Locks/Lock3");
		Assert.Equal("500金币", Text("SelectBox/m_lbFirst"));
		Push(CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK_FAIL, new CMD_G_RegionUnlockFail { enFail = 2 });
		// The message box may not exist yet, hence the ?.
		Assert.True(RunUntil(() => GameObject.Find("MessageBox/lbContent")?.GetComponent<UILabel>().text == "区域解锁失败\n钻石不足"));

		// the unlocked regions that the server lists open their locks
		Push(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_REGION_INFO, 3);
		Assert.True(RunUntil(() => GameObject.Find(CITY + "Locks/Lock3") == null));
		Assert.NotNull(GameObject.Find(CITY + "Locks/Lock4"));
	}

	static string[] Prompts() { return GameObject.Find("Anchor/PanelUI/PROMPTLIST").GetComponentsInChildren<GuidePrompt>().Select(p => p.lbTip.text).ToArray(); }
	/// <summary>
	/// The worker event has index 3, the one its timeout removes.
	/// </summary>
	static Worker EventWorker() { return WorkerMain.m_createdWorker.FirstOrDefault(w => w != null && w.iEventID == 3); }

	[Fact]
	public void CityEventsFromTheServerShowInTheCityWithTheirPrompts()
	{
		EnterCity();
		// the dwelling's event (1, a fire), the chest, the worker's and the fight's event, each with its prompt
		Assert.Equal(BuildingMainState.eEvent, Building(15).mainState);
		Assert.Equal("bt_shijian", HeadIcon("15Minju"));
		Assert.NotNull(GameObject.Find(CITY + "PanelUI Building/15Minju/Centor/EffectFire"));
		Assert.Equal(2, WaitFor(CITY + "CityEvent/Treasure").GetComponent<Treasure>().iEventIndex);
		Assert.NotNull(EventWorker());
		Assert.Equal(7, BattleEventManager.m_Events[0]);
		foreach (string caption in new[] { "建筑事件", "宝箱事件", "工人事件", "战斗事件" })
		{
			Assert.True(RunUntil(() => Prompts().Contains("[ffdd24]1[-]  [fff2c5]" + caption + "[-]")), "no prompt " + caption);
		}
	}

	[Fact]
	public void ClickingTheEventBuildingOrTheChestClaimsItsAward()
	{
		EnterCity();
		// The prompts must all be there before the claim, so the count of 4 later means that two
		// went.
		Assert.True(RunUntil(() => Prompts().Length == 6));
		Click(CITY + "BuildingList/15Minju");
		CMD_G_AwardEvent apply = Sent<CMD_G_AwardEvent>(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_EVENT);
		Assert.Equal(((int)ENUM_EventType.EVENT_BUILDING, 1), (apply.et, apply.iIndex));
		Assert.Equal("金币 +200\n食物 +100\n文明度 +5\n", Text(WND + "EventAwardPanel/lbAward"));
		// The event's 200 gold and 100 food on top of 1000 and 500.
		Assert.Equal((1200, 600), (Master.iGold, Master.iFood));
		Assert.Equal(BuildingMainState.eFree, Building(15).mainState);
		Assert.Null(GameObject.Find(CITY + "PanelUI Building/15Minju/Centor/EffectFire"));
		Assert.Equal("+200", Text(CITY + "AwardItem/m_lbNum"));

		Click(WND + "EventAwardPanel/btnOK");
		Click(CITY + "CityEvent/Treasure");
		Assert.Equal((int)ENUM_EventType.EVENT_TREASURE, Sent<CMD_G_AwardEvent>(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_EVENT).et);
		Assert.True(RunUntil(() => Master.iGold == 1400));
		Assert.Null(GameObject.Find(CITY + "CityEvent/Treasure"));
		Assert.True(RunUntil(() => Prompts().Length == 4));
		// The worker's and the fight's events are still left.
		Assert.Equal(2, EventNetMsg.m_EventList.Count);
	}

	[Fact]
	public void EachEventPromptClaimsItsEventWithNoException()
	{
		EnterCity();
		var log = new System.Collections.Generic.List<string>();
		// Log lines are gathered to check that no exception was logged; the finally unhooks the
		// log even when an assert fails.
		Debug.s_onLog = log.Add;
		try
		{
			// the building and the chest are clicked once the city has moved them to the centre
			foreach (string caption in new[] { "建筑事件", "宝箱事件", "工人事件", "战斗事件" })
			{
				// Each claim must remove exactly one event.
				int iLeft = EventNetMsg.m_EventList.Count - 1;
				Assert.True(RunUntil(() => Prompts().Any(t => t.Contains(caption))), "no prompt " + caption);
				GameObject.Find("Anchor/PanelUI/PROMPTLIST").GetComponentsInChildren<GuidePrompt>().First(p => p.lbTip.text.Contains(caption)).SendMessage("OnClick");
				Assert.True(RunUntil(() => EventNetMsg.m_EventList.Count == iLeft && !Prompts().Any(t => t.Contains(caption))), "not claimed: " + caption);
			}
			// The four awards together bring the 1000 gold to 1800.
			Assert.Equal(1800, Master.iGold);
			Assert.Equal(BuildingMainState.eFree, Building(15).mainState);
			Assert.Null(EventWorker());
			Assert.DoesNotContain(log, l => l.StartsWith("[exception]"));
		}
		finally { Debug.s_onLog = null; }
	}

	[Fact]
	public void ATimedOutEventIsRemoved()
	{
		EnterCity();
		Assert.NotNull(EventWorker());
		Push(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_TIMEOUT_EVENT, new CMD_G_Event { et = (int)ENUM_EventType.EVENT_BUILDING, iIndex = 1, iBID = 15 });
		Assert.True(RunUntil(() => Building(15).mainState == BuildingMainState.eFree));
		// Timed out, the building drops its event head state as well.
		Assert.Null(GameObject.Find(CITY + "PanelUI Building/15Minju/Head/BuildingHeadState"));
		Push(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_TIMEOUT_EVENT, new CMD_G_Event { et = (int)ENUM_EventType.EVENT_WORKER, iIndex = 3 });
		Assert.True(RunUntil(() => EventWorker() == null));
		Assert.Equal(2, EventNetMsg.m_EventList.Count);
	}
}
