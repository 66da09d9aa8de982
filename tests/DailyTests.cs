using System;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Steps of the town's jobs shared by the daily and equip tests: the game server's pushes, the requests it received,
// windows and toasts.
public abstract class AreaTest : GameTest
{
	/// <summary>
	/// Path prefix of the window layer under which Window&lt;T&gt; looks.
	/// </summary>
	protected const string W = "Anchor/PanelUI 1 Window/";

	protected static void Push(CMD_GAME main, CMD_GAME sub, params object[] st)
	{
		// Struct payloads are packed back to back in argument order. With no struct the push has
		// an empty payload.
		StandInServers.Game.Push((uint)main, (uint)sub, st.SelectMany(s => Converter.StructToBytes(s)).ToArray());
	}

	static Frame[] Frames(CMD_GAME main, CMD_GAME sub)
	{
		// The list is locked while it is filtered, and the matches are copied so the caller reads
		// them outside the lock.
		lock (StandInServers.Game.Received) { return StandInServers.Game.Received.Where(f => f.Main == (uint)main && f.Sub == (uint)sub).ToArray(); }
	}

	/// <summary>The ints of the last request (main, sub) that the game server received.</summary>
	protected static int[] Sent(CMD_GAME main, CMD_GAME sub)
	{
		// Fails with the sub's name if no such request ever arrives.
		Assert.True(RunUntil(() => Frames(main, sub).Length > 0), "no request " + sub);
		byte[] data = Frames(main, sub).Last().Data;
		// The payload is read as 4-byte ints, and any trailing bytes are dropped. An 8-byte
		// payload gives two ints, such as { 10001, 0 }.
		return Enumerable.Range(0, data.Length / 4).Select(i => BitConverter.ToInt32(data, i * 4)).ToArray();
	}

	protected static bool NotSent(CMD_GAME main, CMD_GAME sub)
	{
		// The condition never holds, so the game runs the whole limit of 10 before the check.
		RunUntil(() => false, 10);
		return Frames(main, sub).Length == 0;
	}

	protected static bool Toasted(string text)
	{
		// Unlike the clan tests, the toast must match exactly, and the wait is longer.
		return RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text == text), 900);
	}

	protected static T Window<T>(string name) where T : Component
	{
		return WaitFor(W + name).GetComponent<T>();
	}
}

// Jobs of the daily area: daily events, sign-in, guide prompts, story and tasks, from the town.
public class DailyTests : AreaTest
{
	[Fact]
	public void DailyEventsUpdateThePlayerAndShowTheirToasts()
	{
		EnterTown();
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_QUEST_INFO, new CMD_G_DailyQuest { iQuestID = 2, iCurrent = 2, iFinish = 2 });
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_QUEST_FINISH, new CMD_G_DailyQuestFinish { iActive = 60 });
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_ACTIVE_UPGRADE_SUC, new CMD_G_LevelUpgradeSuc { iLevel = 3, iXp = 60 });
		Assert.True(Toasted("活跃度达到 [00FF00]3[-] 级"));
		Assert.Equal(2, PlayerData.MyData.GetData<CMD_G_DailyQuestData>(PlayerData.DAILY, 2).iCurrent);
		CMD_G_ActiveData active = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
		Assert.Equal(3, active.iLevel);
		Assert.Equal(60, active.iActive);

		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_SIGN_REWARD_FAIL, new CMD_G_SignRewardFail { enFail = ENUM_SignRewardFail.ESR_EXPIRED });
		Assert.True(Toasted("过期无法领取"));
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_REWARD_FAIL, new CMD_G_ActiveRewardFail { enFail = ENUM_ActiveRewardFail.EAR_NO_LEVEL });
		Assert.True(Toasted("活跃度等级不够"));
	}

	[Fact]
	public void SignInClaimsTodaysEntryOnly()
	{
		EnterTown();
		Click("Anchor/PanelUI/MainUI/Button - Daily");
		SignInEntry[] entries = Window<MasterDaily>("WndDaily").goEntries.GetComponentsInChildren<SignInEntry>();
		Assert.Equal(5, entries.Length);
		Assert.Equal(SignInEntry.STAT.Valid, entries[0].Stat);
		Assert.Equal("bt_lv", entries[0].btnSignIn.target.spriteName);
		Assert.Equal(SignInEntry.STAT.Invalid, entries[1].Stat);
		RunUntil(() => false, 2);	// the entries' Start

		// An entry that is not today's is refused on the client without a request.
		entries[1].btnSignIn.SendMessage("OnClick");
		Assert.True(Toasted("只能领取今天的奖励"));
		entries[0].btnSignIn.SendMessage("OnClick");
		// The sign-in request carries the user ID and the entry's index.
		Assert.Equal(new[] { 10001, 0 }, Sent(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_SIGN_REWARD_REQUEST));
		Assert.True(RunUntil(() => entries[0].Stat == SignInEntry.STAT.Received));
		Assert.Equal("已领取", entries[0].goMark.GetComponentInChildren<UILabel>().text);
		Assert.False(entries[0].btnSignIn.gameObject.activeSelf);
		Assert.Equal("1500", GameObject.Find("Anchor/PanelUI/MainUI/m_lbGold").GetComponent<UILabel>().text);
		// the answer carries the lord's amounts after the reward: his food and rank xp stay
		Assert.Equal(new[] { 500, 30 }, new[] { TownMain.GetMasterInfo().iFood, TownMain.GetMasterInfo().iRankXp });
		// then the activity's level 2 (the README's order): its answer carries the amounts after both
		Click(W + "WndDaily/GOCheck/Button1");
		Window<MasterActive>("WndActive").btnGets[1].SendMessage("OnClick");
		Assert.True(RunUntil(() => GameObject.Find("Anchor/PanelUI/MainUI/m_lbGold").GetComponent<UILabel>().text == "1800"));
		Assert.Equal(new[] { 700, 90 }, new[] { TownMain.GetMasterInfo().iFood, TownMain.GetMasterInfo().iStamina });
	}

	[Fact]
	public void RelicChestsShowTheirKindToggleAndOpenForTheChallengers()
	{
		EnterTown();
		// a clan whose boss 20002 summoned and the lord helped fight; 20002 opened the first chest
		Push(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BASE, new CMD_G_FightTeamBase { dwFTID = 501 });
		Push(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO,
			new CMD_G_FightTeamHelpSummonInfo { dwUserID = 20002, iBossIndex = 1, dwHelpSummonID = new uint[] { 20002, 10001, 0 } });
		Push(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM, new FightTeamSummonItem { dwUserID = 20002, iChestIndex = 0, iItemID = 6201, iCount = 1 });
		Assert.True(RunUntil(() => ClanData.MyData != null && ClanData.MyData.hasData(ClanData.Key.BOSS_ITEM)));
		// the boss is dead: back in the town from the fight, the relic chests open
		Push(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_FIGHTING_INFO);
		Assert.True(RunUntil(() => MasterWnd.lastWindow == "WndClanRelicReward"));
		Loading.LoadLevel("Town");
		RelicRewardEntry[] chests = Window<ClanRelicReward>("WndClanRelicReward").pnChest.GetComponentsInChildren<RelicRewardEntry>();
		// Twelve chests: six normal, then six VIP, so index 7 is a VIP chest.
		Assert.Equal(6, chests.Count(c => c.type == RelicRewardEntry.TYPE.Normal));
		Assert.Equal(6, chests.Count(c => c.type == RelicRewardEntry.TYPE.VIP));
		chests[1].Toggle(true);
		chests[7].Toggle(true);
		// The sprite name gives the kind (1 for normal, 2 for VIP), and its last digit is 2 when
		// toggled on and 1 when off.
		Assert.Equal("win_baoxiang1_2", chests[1].Back.spriteName);
		Assert.Equal("win_baoxiang2_2", chests[7].Back.spriteName);
		chests[7].Toggle(false);
		Assert.Equal("win_baoxiang2_1", chests[7].Back.spriteName);

		chests[0].SendMessage("OnClick");
		// Chest 0 is the one opened by 20002.
		Assert.True(Toasted("这个宝箱已经被打开了！"));
		chests[7].SendMessage("OnClick");	// the lord is a VIP
		// The chest is sent by its index among all twelve, after the clan and the lord.
		Assert.Equal(new[] { 501, 10001, 7, 1 }, Sent(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD));
	}

	static GuidePrompt[] Prompts()
	{
		return GameObject.Find("Anchor/PanelUI/PROMPTLIST").GetComponentsInChildren<GuidePrompt>();
	}

	static GuidePrompt Prompt(string caption)
	{
		GuidePrompt gp = null;
		// The caption ends the label before the closing colour tag. Any count is placed in front
		// of it, so the match is by suffix.
		Assert.True(RunUntil(() => (gp = Prompts().FirstOrDefault(p => p.lbTip.text.EndsWith(caption + "[-]"))) != null), "no prompt " + caption);
		return gp;
	}

	[Fact]
	public void GuidePromptsAppearStackAndGoAway()
	{
		// Clears prompts left by earlier tests, so the count below covers only this one.
		GuidePrompt.RemoveAll();
		EnterTown();
		// entering the town: a talent to learn and a higher rank
		GuidePrompt talent = Prompt(GuidePrompt.CaptionLearnTalent);
		Prompt(GuidePrompt.CaptionUpgradeRank);
		// two new pieces of equipment stack on one prompt
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_SUC, new CMD_G_UseItemSuc { iIndex = 111, iItemID = 6401, iCount = 1 });
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_SUC, new CMD_G_UseItemSuc { iIndex = 112, iItemID = 6402, iCount = 1 });
		GuidePrompt equip = Prompt(GuidePrompt.CaptionNewEquip);
		Assert.True(RunUntil(() => equip.lbTip.text == "[ffdd24]2[-]  [fff2c5]新装备！[-]"));
		// one below another
		RunUntil(() => false, 20);
		int nPrompts = Prompts().Length;
		Assert.Equal(nPrompts, Prompts().Select(p => p.transform.localPosition.y).Distinct().Count());

		// a click guides to its target (the talent window) and takes the prompt away
		talent.SendMessage("OnClick");
		Assert.NotNull(WaitFor(W + "WndTalent"));
		// A destroyed Unity object compares equal to null.
		Assert.True(RunUntil(() => talent == null));
		Assert.Equal(nPrompts - 1, Prompts().Length);
	}

	[Fact]
	public void StoryDialogsPlayWhenTheirConditionsAreMet()
	{
		EnterTown();
		// dungeon 1-1's battle stories play in the dungeon's fight (DungeonTests); 1-2 has none
		GuideStory.FinishBattle(0, 1, (int)BattleState.eVictory);
		Assert.False(RunUntil(() => GameObject.Find(W + "GuideDialog") != null, 10));

		// task 1003, given for task 1002's reward, starts with a story that ends pointing at the new task
		Click("Anchor/PanelUI/MainUI/goTask/LEFT/TASKS/m_grid/01002");
		Click(W + "TaskPanel/btnReward");
		GuideDialog dlg = Window<GuideDialog>("GuideDialog");
		Assert.Equal("恭喜领主大人完成了任务！", dlg.lbContent.text);
		dlg.SendMessage("OnClick");
		Assert.Equal("领主", dlg.lbName.text);
		dlg.SendMessage("OnClick");
		dlg.SendMessage("OnClick");
		Assert.NotNull(WaitFor("Anchor/PanelUI/MainUI/goTask/LEFT/TASKS/m_grid/1003/GuideArrow"));
	}

	[Fact]
	public void LocalTaskMessagesGuideToWhereTheTaskIsDone()
	{
		EnterTown();
		TaskLocalMsg.SendLocalMsg(E_TaskMsgType.eFightSkill, new LocalTaskFight());
		Assert.NotNull(WaitFor("Anchor/PanelUI/MainUI/Button - Skill/GuideArrow"));
		TaskLocalMsg.SendLocalMsg(E_TaskMsgType.eMasterUpgrade, new LocalTaskUpgrade());
		Assert.StartsWith("[00FF00]完成任务、升级建筑", WaitFor("MessageBox").GetComponent<MessageBox>().lbContent.text);
	}

	[Fact]
	public void TasksLoadProgressFinishAndGuide()
	{
		EnterTown();
		const string Grid = "Anchor/PanelUI/MainUI/goTask/LEFT/TASKS/m_grid/";
		// task 1001 in progress, 1002 finished (marked, sorted first)
		TaskItem task = WaitFor(Grid + "1001").GetComponent<TaskItem>();
		Assert.Equal("rw_01", task.m_spIcon.spriteName);
		Assert.Equal("4010_1", WaitFor(Grid + "01002").GetComponent<TaskItem>().m_spNew.spriteName);
		// Finished tasks sit above unfinished ones.
		Assert.True(GameObject.Find(Grid + "01002").transform.localPosition.y > task.transform.localPosition.y);

		// the task window guides to the sub-task not done yet: use an item (the bag button)
		task.SendMessage("OnClick");
		TaskPanel panel = Window<TaskPanel>("TaskPanel");
		Assert.Equal("初到城堡", panel.lbName.text);
		// One line per sub-task. The reward button stays hidden until every sub-task is done.
		Assert.Equal("1/1\n0/1\n", panel.lbProgress.text);
		Assert.False(panel.btnReward.activeSelf);
		panel.btnGo.SendMessage("OnClick");
		Assert.NotNull(WaitFor("Anchor/PanelUI/MainUI/Button - Bag/GuideArrow"));
		Assert.True(RunUntil(() => panel == null));

		// its last sub-task done: marked and toasted
		Push(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_UPDATE, new CMD_G_TaskUpdate { iTaskID = 1001, iSubID = 10012, iDoneTime = 1 });
		Assert.True(Toasted("任务完成: 初到城堡"));
		// Finishing renames the row with the leading 0.
		Assert.Equal("01001", task.name);

		// a finished task's reward removes it
		Click(Grid + "01002");
		Click(W + "TaskPanel/btnReward");
		// The reward request carries only the task ID.
		Assert.Equal(new[] { 1002 }, Sent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_REWARD));
		Assert.True(RunUntil(() => GameObject.Find(Grid + "01002") == null));
		Assert.False(TASKS.m_taskData.ContainsKey(1002));
		Assert.NotNull(WaitFor(Grid + "1003"));
	}
}
