using System.IO;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the dungeon area, from the town's dungeon button against the sample game server (samples/serve/dungeon.json:
// world 1 reached, its first checkpoint cleared with 3 stars and the second open; every fight is the same report).
public class DungeonTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so these statics are reset before every one.
	/// </summary>
	public DungeonTests()
	{
		// the dungeon's state of an earlier login, as logging out clears it
		DuplicateScenario.Destroy();
		DuplicateWorldMap.Destroy();
		BattleMultiplayer.ClearData();
	}

	static string Label(string path)
	{
		return WaitFor(path).GetComponent<UILabel>().text;
	}

	static string ToastText()
	{
		// Reads only the first toast found, and gives null when there is none.
		Toast toast = Object.FindObjectOfType<Toast>();
		return toast == null ? null : toast.lbText.text;
	}

	static Frame[] Sent(CMD_GAME sub)
	{
		// Matches on the sub alone, whatever the main ID.
		lock (StandInServers.Game.Received) { return StandInServers.Game.Received.Where(f => f.Sub == (uint)sub).ToArray(); }
	}

	static void SetStamina(int iStamina)
	{
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_MASTER_EVENT_CITY, (uint)CMD_GAME.SUB_G_MASTER_STAMINA_RECOVER,
			Converter.StructToBytes(new CMD_G_MasterStamina { dwUserID = 10001, iStamina = iStamina }));
		// The push is applied later, so the new stamina is awaited before anything depends on it.
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().iStamina == iStamina));
	}

	// the town's dungeon button opens the checkpoint map of the last world, with the selected checkpoint's info
	static void OpenDungeon()
	{
		EnterTown();
		Click("btnDungeon");
		WaitFor("WndEnemyInfo");
	}

	[Fact]
	public void WorldMapOpensTheWorldsReachedAndEntersThem()
	{
		OpenDungeon();
		Click("PanelScenario/buttonWorldMap");
		GameObject open = WaitFor("WorldScene/0"), locked = GameObject.Find("WorldScene/1");
		Assert.True(open.GetComponent<BoxCollider>().enabled);
		Assert.Equal(Color.white, open.transform.Find("Background").GetComponent<UISprite>().color);
		// A world not reached takes no clicks and is shown in gray.
		Assert.False(locked.GetComponent<BoxCollider>().enabled);
		Assert.Equal(Color.gray, locked.transform.Find("Background").GetComponent<UISprite>().color);

		Click("WorldScene/0");
		Assert.True(RunUntil(() => GameObject.Find("PanelWorldMap") == null));
		Assert.Equal("幽暗森林 1-5级", Label("PanelScenario/labelSceneName"));
	}

	[Fact]
	public void ScenarioShowsCheckpointsByProgressWithDifficultyDropsAndPaging()
	{
		OpenDungeon();
		// cleared, open, not reached
		Transform map = GameObject.Find("EnemyMap").transform;
		Assert.True(map.Find("0/spEnemy").gameObject.activeSelf);
		Assert.True(map.Find("1/spEnemy").gameObject.activeSelf);
		Assert.False(map.Find("2/spEnemy").gameObject.activeSelf);
		// 3 of the world's 12 stars, all from the first checkpoint.
		Assert.Equal("3/12", Label("PanelScenario/reward/labelStar"));
		Assert.Equal("33%", Label("PanelScenario/mLabelPercent"));

		// a cleared checkpoint with an elite difficulty opens on it; drops below weight 100 are not listed
		Assert.Equal("森林入口·精英", Label("WndEnemyInfo/labelName"));
		Assert.Equal("0/3", Label("WndEnemyInfo/labelStar"));
		Assert.Null(GameObject.Find("WndEnemyInfo/btRaid"));
		Assert.Equal(new[] { "14002" }, GameObject.Find("dropList").GetComponentsInChildren<DropSlot>().Select(s => s.name));
		// a slot drags the list it is in
		Assert.Same(GameObject.Find("dropList").GetComponent<UIDraggablePanel>(), GameObject.Find("dropList/14002").GetComponent<UIDragPanelContents>().draggablePanel);

		Click("changeDifficulty/Normal");
		// One step lets the difficulty switch refill the info window.
		Engine.Step();
		Assert.Equal("森林入口", Label("WndEnemyInfo/labelName"));
		Assert.Equal("体力：5  食物：10", Label("WndEnemyInfo/labelCost"));
		Assert.Equal("3/3", Label("WndEnemyInfo/labelStar"));
		Assert.NotNull(GameObject.Find("WndEnemyInfo/btRaid"));
		Assert.Equal(new[] { "[FFFFFF]森林药草[-]", "[00FF00]火焰宝石[-]" }, GameObject.Find("dropList").GetComponentsInChildren<DropSlot>().Select(s => s.transform.Find("Label").GetComponent<UILabel>().text));

		Click("EnemyMap/1");
		Assert.True(RunUntil(() => Label("WndEnemyInfo/labelName") == "迷雾小径"));

		// the next world is not reached yet
		Click("ChangeScene/rightButton");
		Assert.Equal("请先通关当前场景副本", ToastText());
	}

	[Fact]
	public void DropTypesOfATeamSceneListTheirItems()
	{
		EnterTown();
		Click("MainUI/btnTeamDuplicate");
		Click("MessageBox/btnCancel");
		Click("WndTeamDuplicate/mButtonCreate");
		Click("PanelTeamMap/mGoSceneList/0");
		// the room's scene drops gems and materials (G_SceneReward): a button each, in that order
		GameObject gems = WaitFor("mDropList/mGoItemType/5");
		// The drop type buttons come after the first two, in the scene's reward order.
		Assert.Equal(new[] { "5", "0" }, Object.FindObjectOfType<DropType>().mGoItemType.Skip(2).Select(go => go.name));
		gems.SendMessage("OnClick");
		Assert.Equal(new[] { "[00FF00]火焰宝石[-]" }, WaitFor("WndTeamRoom/DropList/mGoItem").GetComponentsInChildren<DropSlot>().Select(d => d.transform.Find("Label").GetComponent<UILabel>().text));
		Object.FindObjectOfType<DropType>().mGoItemType[3].SendMessage("OnClick");
		Assert.True(RunUntil(() => GameObject.Find("WndTeamRoom/DropList/mGoItem/14001") != null));
		Engine.Step();		// the old list goes at the frame's end
		Assert.Null(GameObject.Find("WndTeamRoom/DropList/mGoItem/14002"));
	}

	[Fact]
	public void CheckpointFightPlaysTheBattleThenReturnsToTheScenario()
	{
		OpenDungeon();
		Click("WndEnemyInfo/btFight");
		// the story of checkpoint 1-1 plays before its battle (story/Chapter-1.bytes)
		Assert.Equal("敌人就在前面，准备战斗！", Label("GuideDialog/lbContent"));
		// The story plays in the town, before the battle scene loads.
		Assert.Equal("Town", Application.loadedLevelName);
		Click("GuideDialog");
		Assert.True(RunUntil(() => Object.FindObjectOfType<LoadingBattle>() != null));
		Assert.True(RunUntil(() => Application.loadedLevelName == "Battle"));
		// the loading animation goes once the units are in
		Assert.True(RunUntil(() => Object.FindObjectOfType<LoadingBattle>() == null));
		CMD_G_RequestReward request = Sent(CMD_GAME.SUB_G_ENTER_SCENE).Single().As<CMD_G_RequestReward>();
		// World and scene are zero-based. Difficulty 1 is the elite one, and the raids below send
		// 0 for normal.
		Assert.Equal((10001u, 0, 0, 1), (request.dwUserID, request.iWorldID, request.iSceneID, request.iDifficulty));

		Assert.Equal("森林狼", Label("Unit6/m_LB"));
		Assert.True(RunUntil(() => GameObject.Find("BattleResult/Result") != null, 600));
		Assert.Equal("战斗胜利", Label("BattleResult/Result"));
		// and its victory story, which points at task 1001 (in progress)
		Assert.Equal("大人凯旋归来，任务就要完成了！", Label("GuideDialog/lbContent"));
		Click("GuideDialog");
		Assert.NotNull(WaitFor("TaskPanel"));
		// the lord's skill was cast with the energy gained; the enemies died, the lord lost 120 of 1000
		Assert.NotNull(GameObject.Find("m_goSkillSet/SkillIconFx"));
		Assert.Null(GameObject.Find("Unit6/HpBar"));
		Assert.Null(GameObject.Find("Unit7/HpBar"));
		// Losing 120 of 1000 leaves 880/1000 = 0.88 on the bar.
		Assert.InRange(GameObject.Find("Unit1/HpBar").GetComponent<UISlider>().sliderValue, 0.87f, 0.89f);

		// a replay may be skipped to its result at once
		Click("BtReplayBattle");
		Assert.True(RunUntil(() => GameObject.Find("BattleResult") == null));
		Click("BtBackToTown");
		Assert.Equal("战斗胜利", Label("BattleResult/Result"));
		Assert.Null(GameObject.Find("GuideDialog"));

		// the map comes back over the battle scene (its exit loads the town), the lord out of the battle
		Click("BtBackToDuplicate");
		// The elite clear raises the world's stars from 3 to 5.
		Assert.True(RunUntil(() => GameObject.Find("PanelScenario/reward/labelStar") != null && Label("PanelScenario/reward/labelStar") == "5/12"));
		Assert.True(RunUntil(() => MasterData.Status == MasterData.MasterStatus.STAT_TOWN));
		// its exit loads the town, where the guide prompts show again
		Click("PanelScenario/buttonExit");
		Assert.True(RunUntil(() => GameObject.Find("PROMPTLIST") != null && GameObject.Find("PROMPTLIST").GetComponentInChildren<GuidePrompt>() != null));
	}

	[Fact]
	public void EnteringACheckpointNeedsStaminaAndShowsTheServersRefusal()
	{
		OpenDungeon();
		Click("EnemyMap/1");
		SetStamina(3);
		Click("WndEnemyInfo/btFight");
		Assert.Equal("体力不足", ToastText());
		// Too little stamina stops the fight on the client, so no request reaches the server.
		Assert.Empty(Sent(CMD_GAME.SUB_G_ENTER_SCENE));

		SetStamina(80);
		// From here on, entering the scene is answered with error code 1 instead of the report.
		StandInServers.Game.Script.Replies[((uint)CMD_GAME.MAIN_G_DUPLICATE_EVENT, (uint)CMD_GAME.SUB_G_ENTER_SCENE)] = new System.Collections.Generic.List<ReplyScript.Message>
		{
			new ReplyScript.Message { Main = (uint)CMD_GAME.MAIN_G_DUPLICATE_EVENT, Sub = (uint)CMD_GAME.SUB_G_SCENE_ERROR, Data = Converter.StructToBytes(new CMD_G_FightingError { iErrorCode = 1 }) },
		};
		Click("WndEnemyInfo/btFight");
		Assert.True(RunUntil(() => ToastText() == "关卡尚未开启", 600));
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal(MasterData.MasterStatus.STAT_TOWN, MasterData.Status);
	}

	[Fact]
	public void RaidsReplayAClearedCheckpointForTheChosenTimes()
	{
		OpenDungeon();
		Click("changeDifficulty/Normal");
		Click("WndEnemyInfo/btRaid");
		Click("WndTrusteeship/btAdd");
		Assert.Equal("2", Label("WndTrusteeship/labelNum"));
		// Two raids at 5 stamina each need 10, so 8 is refused.
		SetStamina(8);
		Click("WndTrusteeship/btStart");
		Assert.Equal("体力不足", ToastText());
		SetStamina(80);

		Click("WndTrusteeship/btStart");
		// The counter shows the raid in progress over the total.
		Assert.Equal("1/2", Label("WndTrusteeship/labelNum"));
		Assert.StartsWith("剩余时间：00:", Label("WndTrusteeship/labelTime"));
		Assert.True(RunUntil(() => DuplicateData.mTrusteeship.mState == TrusteeshipState.STOP, 900));
		Assert.Equal("扫荡完成\n第1次：经验+30 金币+100 [FFFFFF]森林药草[-]x1\n第2次：经验+30 金币+100 [FFFFFF]森林药草[-]x1\n", Label("WndTrusteeship/labelReward"));
		CMD_G_RequestReward request = Sent(CMD_GAME.SUB_G_REQUEST_REWARD).Last().As<CMD_G_RequestReward>();
		// One reward request per raid, each for world 0, scene 0 and normal difficulty.
		Assert.Equal((2, 0, 0, 0), (Sent(CMD_GAME.SUB_G_REQUEST_REWARD).Length, request.iWorldID, request.iSceneID, request.iDifficulty));

		// stopped before the first raid ends
		Click("WndTrusteeship/btStart");
		Click("WndTrusteeship/btStop");
		Assert.StartsWith("扫荡已中止", Label("WndTrusteeship/labelReward"));

		// closed while raiding, the raid goes on and the window comes back with the dungeon; cancel ends it
		Click("WndTrusteeship/btStart");
		Click("WndTrusteeship/btnExit");
		// Closing the window does not stop the raid.
		Assert.Equal(TrusteeshipState.PLAYING, DuplicateData.mTrusteeship.mState);
		Click("PanelScenario/buttonExit");
		Assert.True(RunUntil(() => GameObject.Find("PanelScenario") == null));
		Click("btnDungeon");
		Assert.Equal("1/2", Label("WndTrusteeship/labelNum"));
		Click("WndTrusteeship/btCancel");
		Assert.Equal(TrusteeshipState.NULL, DuplicateData.mTrusteeship.mState);
		Assert.True(RunUntil(() => GameObject.Find("WndTrusteeship") == null));
	}

	[Fact]
	public void FightingEventsSetTheFightDataAndTheLocalScriptIsPlayedWithoutOne()
	{
		EnterTown();
		// the team boss fight that the server starts, with the sample's report
		byte[] report = StandInServers.Game.Script.Replies[((uint)CMD_GAME.MAIN_G_DUPLICATE_EVENT, (uint)CMD_GAME.SUB_G_ENTER_SCENE)][0].Data;
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_FIGHTING_EVENT, (uint)CMD_GAME.SUB_G_FT_SUMMON_BOSS, report);
		Assert.True(RunUntil(() => Application.loadedLevelName == "Battle"));
		Assert.Equal(BattleMain.BattleType.TeamBossPVE, BattleMain.m_BattleType);
		Assert.Equal("树精", Label("Unit7/m_LB"));
		Assert.True(RunUntil(() => GameObject.Find("BattleResult/Result") != null, 600));

		// without a report the battle plays the script shipped in BattleSceneIni, copied to the data folder
		BattleMultiplayer.ClearData();
		Click("BtReplayBattle");
		Assert.True(RunUntil(() => BattleMain.m_BattleType == BattleMain.BattleType.Replay));
		Assert.True(RunUntil(() => GameObject.Find("BattleResult/Result") != null, 600));
		// The shipped script holds 6 fight records. The report pushed below holds 4.
		Assert.Equal(6, BattleMultiplayer.m_FightData.Length);
		string file = Path.Combine(Application.persistentDataPath, "config_bs", "battle_script.bytes");
		Assert.Equal(File.ReadAllBytes(Path.Combine(Engine.ResourcesPath, "BattleSceneIni", "battle_script.bytes")), File.ReadAllBytes(file));
		// written back LZMA-packed, it reads the same
		BattleScript script = Object.FindObjectOfType<BattleScript>();
		script.SendMessage("SaveScriptsLZMA");
		script.LoadScript();
		// The right side has five monster slots, and the empty ones are 0.
		Assert.Equal(new[] { 201, 202, 0, 0, 0 }, script.m_RightUnits.iMonsterID);
		Assert.Equal(BattleMultiplayer.m_FightData.Select(s => s.iReduceHP[0]), script.m_FightSave.Select(s => s.iReduceHP[0]));

		// the lord's own fight
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_FIGHTING_EVENT, (uint)CMD_GAME.SUB_G_FIGHTING_MASTER, report);
		Assert.True(RunUntil(() => BattleMultiplayer.m_FightData.Length == 4));
		Assert.Equal(MasterData.MasterStatus.STAT_BATTLE, MasterData.Status);
	}
}
