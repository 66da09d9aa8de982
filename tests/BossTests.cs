/*
 * Plays through the world boss windows, from the activity's opening to the fight, the revival, the
 * ranking and the reward. Each step pushes server frames and checks the labels, toasts and
 * requests that result. Push sends one struct, or an empty body when none is given. Sent counts
 * the requests of a sub under the Received list's lock. Name and User build the fixed-size ranking
 * rows the server would send. OpenBattleWindow builds on OpenBossWindow, so every test starts from
 * an open activity with its ranking already shown.
 */
using System.Collections.Generic;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the world boss area, against the sample game server (samples/serve/boss.json: joining reports the boss at
// 4100000 of 5000000 and the ranking; a challenge is one fight). The server opens the activity when the test says.
public class BossTests : GameTest
{
	static string Label(string path)
	{
		return WaitFor(path).GetComponent<UILabel>().text;
	}

	static string ToastText()
	{
		// FindObjectOfType returns a single toast, and the method gives null when no toast is on
		// screen.
		Toast toast = Object.FindObjectOfType<Toast>();
		return toast == null ? null : toast.lbText.text;
	}

	static void Push(CMD_GAME main, CMD_GAME sub, object st = null)
	{
		StandInServers.Game.Push((uint)main, (uint)sub, st == null ? new byte[0] : Converter.StructToBytes(st));
	}

	/// <summary>
	/// Counts by sub alone and ignores the main command.
	/// </summary>
	static int Sent(CMD_GAME sub)
	{
		lock (StandInServers.Game.Received) { return StandInServers.Game.Received.Count(f => f.Sub == (uint)sub); }
	}

	/// <summary>
	/// Pads the UTF-8 name with zeros to 32 bytes; "雷霆" fills 6 of them. A name longer than 32
	/// bytes makes Array.Copy throw.
	/// </summary>
	static byte[] Name(string strName)
	{
		byte[] c = new byte[32];
		byte[] s = System.Text.Encoding.UTF8.GetBytes(strName);
		System.Array.Copy(s, c, s.Length);
		return c;
	}

	static CMD_G_WorldBossUserInfo User(uint dwUserID, string strName, int iRanking, int iHurt)
	{
		// The percent is hurt over the 5000000 maximum; for example 120000 gives 0.024.
		return new CMD_G_WorldBossUserInfo { dwUserID = dwUserID, cNickName = Name(strName), iRanking = iRanking, iHurtValue = iHurt, fHurtPercent = iHurt / 5000000f };
	}

	// the enchant temple's function panel has the world boss button while there is an activity
	static void OpenBossWindow()
	{
		EnterTown();
		// the activity opens: the boss at 4200000 of 5000000, for 30 minutes
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_OPEN, new CMD_G_BossActive { iAEID = 1, iHPMax = 5000000, iHP = 4200000, iBossGrade = 30, iTime = 1800 });
		// The temple's world boss button exists only while an activity is open, so the test waits
		// for WorldBossData to report it before clicking.
		Assert.True(RunUntil(() => PlayerData.GlobalData[CityGlobalData.E_WorldBoss] is WorldBossData data && data.isActivityOpen));
		Click("108Fumoshendian");
		// The button is named after the enum value written with two digits; a value of 7 gives
		// "07".
		Click("BuildingFunctionPanel/m_btList/" + ((int)E_BuildingFunctionType.eWorldBoss).ToString("00"));
		// The first ranking row appears only once the server's ranking reply has been applied.
		Assert.True(RunUntil(() => GameObject.Find("WndWorldBossInfo/rankingInfo/goUserList/1") != null));
	}

	static void OpenBattleWindow()
	{
		OpenBossWindow();
		Click("WndWorldBossInfo/btEnter");
		// 4100000 comes from the join reply, not the 4200000 that the opening frame carried.
		Assert.True(RunUntil(() => Label("WndWorldBossBattle/hpBar/labelHp") == "4100000/5000000"));
	}

	[Fact]
	public void ActivityOpensAndClosesFromTheServer()
	{
		OpenBossWindow();
		Assert.True(RunUntil(() => Label("MainUI/NoticeShow/lbNotice").Contains("神明已下界，请大家赶紧出击！"), 400));
		Assert.Equal("众神之战进行中", Label("WndWorldBossInfo/labelState"));
		// The opening frame's 1800 seconds is 30:00, so shortly afterwards the label shows 29:xx.
		Assert.StartsWith("剩余时间：29:", Label("WndWorldBossInfo/labelTime"));
		Assert.Equal("4200000/5000000", Label("WndWorldBossInfo/hpBar/labelHp"));
		Assert.Equal("x5", Label("WndWorldBossInfo/hpBar/labelHPBarNum"));

		// closed: the next one starts in 10 minutes, and its boss is at full health
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_CLOSE, new CMD_G_BossActive { iAEID = 2, iHPMax = 5000000, iHP = 5000000, iTime = 600 });
		Assert.True(RunUntil(() => Label("WndWorldBossInfo/labelState") == "众神之战即将开启"));
		// 600 seconds is 10:00, which counts down into 09:xx.
		Assert.StartsWith("距离开启：09:", Label("WndWorldBossInfo/labelTime"));
		Click("WndWorldBossInfo/btEnter");
		// The toast is read without waiting, so it must already exist right after the click.
		Assert.Equal("活动未开启", ToastText());
	}

	[Fact]
	public void JoiningShowsTheHurtThenAChallengeFightsTheBoss()
	{
		OpenBattleWindow();
		Assert.Equal(1, Sent(CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE));
		// the boss lost 100000 since the activity opened: the hurt flies up in three numbers
		HashSet<string> hurts = new HashSet<string>();
		// Gathers label texts across frames until three different ones have been seen; the set
		// keeps the same animation from being counted again on later frames.
		Assert.True(RunUntil(() =>
		{
			foreach (HurtAnimation ani in Object.FindObjectsOfType(typeof(HurtAnimation))) { hurts.Add(ani.hurtValue.GetComponentInChildren<UILabel>().text); }
			return hurts.Count == 3;
		}));
		// Sorting makes the check independent of the order in which the numbers fly up.
		Assert.Equal(new[] { "-20000", "-40000", "-50000" }, hurts.OrderBy(h => h));
		Assert.Equal("x5", Label("WndWorldBossBattle/hpBar/labelHPBarNum"));

		Click("WndWorldBossBattle/btBattle");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Battle"));
		Assert.Equal("熔岩巨神", Label("Unit6/m_LB"));
		// The fight runs under the larger wait limit before its result window appears.
		Assert.True(RunUntil(() => GameObject.Find("WndBossBattleResult/labelHurt") != null, 600));
		Assert.Equal(("30000", "80", "300"), (Label("WndBossBattleResult/labelHurt"), Label("WndBossBattleResult/labelExp"), Label("WndBossBattleResult/labelGold")));

		Click("WndBossBattleResult/BtBackToDuplicate");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Town"));
	}

	[Fact]
	public void EncourageReviveAndRequestErrors()
	{
		OpenBattleWindow();
		Click("WndWorldBossBattle/btEncourage");
		Assert.True(RunUntil(() => ToastText() == "激励成功"));
		Assert.Equal("激励1次：攻击+10%", Label("WndWorldBossBattle/labelEncourage"));
		Click("WndWorldBossBattle/btEncourage");
		// The second click falls in the cooldown and sends nothing, so the count stays at 1.
		Assert.Equal(1, Sent(CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE));
		// the server ends the cooldown; the server counts no more encouragement
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_COOL);
		// The push resets the encouragement timer to zero, and after that a click sends again.
		Assert.True(RunUntil(() => (PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData).encourageTime.GetRemaingTime() == 0));
		Click("WndWorldBossBattle/btEncourage");
		Assert.True(RunUntil(() => Sent(CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE) == 2));

		// a challenge has to wait for revival, or pay to revive
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE_SUC, new CMD_G_WorldBossOtherInfo { iBattleTime = 30, iEncourageCount = 1 });
		Assert.True(RunUntil(() => Label("WndWorldBossBattle/labelRevive").StartsWith("复活倒计时：00:")));
		Click("WndWorldBossBattle/btBattle");
		// While the revive countdown runs, the battle button sends no request.
		Assert.Equal(0, Sent(CMD_GAME.SUB_G_WORLD_BOSS_BATTLE));
		Click("WndWorldBossBattle/btRevive");
		Assert.True(RunUntil(() => Label("WndWorldBossBattle/labelRevive") == "可以挑战"));

		// the boss was beaten: every player's production gets the gods' blessing, shown from its prompt
		Push(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_BUFF, new CMD_G_UserItemBuff { iID = 14101, iGroup = 9, leftTime = 3600 });
		Assert.True(RunUntil(() => (PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData).bBuffer));
		// Called directly to show the blessing prompt that the buff frame leads to.
		GuideConfig.GuideBossBuff(null, false);
		Assert.Equal("经过众多玩家的努力，最终击败BOSS。所有玩家的生产建筑都会受到如下影响。", Label("WndBossEffect/labelInfo"));
		Assert.Equal("[00ff00]生产建筑产量+20%", Label("WndBossEffect/labelEffect"));
		Click("WndBossEffect/buttonConfirm");
		Assert.True(RunUntil(() => GameObject.Find("WndBossEffect") == null));

		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_BATTLE_FAIL, new CMD_G_WorldBossFail { iFailCode = (int)ENUM_WorldBoss_TYPE.BOSS_NO_DIAMOD });
		Assert.True(RunUntil(() => ToastText() == "钻石不足", 600));
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_FAIL, new CMD_G_WorldBossFail { iFailCode = (int)ENUM_WorldBoss_TYPE.BOSS_ENCOURAGE_LIMIT });
		Assert.True(RunUntil(() => ToastText() == "激励已达上限", 600));
	}

	[Fact]
	public void RankingShowsMyRankAndTheDamageList()
	{
		OpenBossWindow();
		// 120000 of 5000000 is 2.40%, and the num_3 digit shows rank 3.
		Assert.Equal("120000", Label("WndWorldBossInfo/rankingInfo/labelMyHurtValue"));
		Assert.Equal("2.40%", Label("WndWorldBossInfo/rankingInfo/labelMyHurtPercent"));
		Assert.Equal("num_3", GameObject.Find("WndWorldBossInfo/rankingInfo/artRanking/Digit0").GetComponent<UISprite>().spriteName);
		// Rank 1 is shown in DD5402; its 400000 hurt is 8.00% of 5000000.
		Assert.Equal(("[DD5402]雷霆", "[DD5402]400000", "[DD5402]8.00%"), (Label("goUserList/1/labelName"), Label("goUserList/1/labelHurtValue"), Label("goUserList/1/labelHurtPercent")));
		Assert.Equal("[0068E9]领主", Label("goUserList/3/labelName"));
		// each rank's reward item
		Assert.Equal(14003, GameObject.Find("goUserList/1/goReward").GetComponentInChildren<WndItemSlot>().Obj.Data.iID);

		// one who has not fought yet, in a longer list
		CMD_G_WorldBossUserInfo[] users = new CMD_G_WorldBossUserInfo[11];
		users[0] = User(10001, "领主", 0, 0);
		// Rank i gets (11 - i) * 20000000 hurt, so rank 1 has 200000000 and rank 10 has 20000000.
		for (int i = 1; i <= 10; i++) { users[i] = User(20000 + (uint)i, "勇士" + i, i, (11 - i) * 20000000); }
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_INFO_UPDATE, new CMD_G_WorldBossInfo { iActivityID = 1, userInfo = users });
		// Rank 0 with no hurt is shown as not having fought.
		Assert.True(RunUntil(() => Label("WndWorldBossInfo/rankingInfo/labelTips") == "我的排名：[FFDF98]       未参战[-]"));
		// 200000000 is shown in units of 万 as 20000万, while rank 10's 20000000 is shown in full.
		Assert.Equal("[DD5402]20000万", Label("goUserList/1/labelHurtValue"));
		Assert.Equal("[FFFFAB]20000000", Label("goUserList/10/labelHurtValue"));
	}

	[Fact]
	public void RewardAfterTheBossDiesIsShownAndTaken()
	{
		OpenBossWindow();
		// The death frame has an empty body; the reward frame follows it.
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_DIE);
		Push(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_REWARD, new CMD_G_WorldBossActiveReward
		{
			dwLastUID = 20001, cLastNickName = Name("雷霆"), iHurtValue = 120000, fHurtPercent = 0.024f,
			reward = new[] { new CMD_G_WorldBossRewardUnit { iType = 1, iPropID = 14003, iPropNum = 2 }, new CMD_G_WorldBossRewardUnit { iType = 1, iPropID = 14001, iPropNum = 5 }, new CMD_G_WorldBossRewardUnit(), new CMD_G_WorldBossRewardUnit(), new CMD_G_WorldBossRewardUnit() },
		});
		// The last strike's name is read from cLastNickName.
		Assert.StartsWith("本次战斗[00FF00]雷霆[-]对Boss造成了最后一击。", Label("WndBossReward/labelLastStraw"));
		Assert.Equal("本次战斗共造成120000点伤害。\n对Boss总输出[00FF00]2.40%[-]\n鉴于你勇敢的战斗你获得了如下奖励：", Label("WndBossReward/labelBattleInfo"));
		// the last strike's reward, then mine
		Assert.Equal(14002, GameObject.Find("WndBossReward/goLastStraw").GetComponentInChildren<WndItemSlot>().Obj.Data.iID);
		WndItemSlot[] slots = GameObject.Find("WndBossReward/goReward").GetComponentsInChildren<WndItemSlot>();
		// Only the two units that were filled in become slots; the three default units show
		// nothing.
		Assert.Equal(new[] { 14003, 14001 }, slots.Select(s => s.Obj.Data.iID));

		// The second slot holds item 14001, and its tip shows the item's name and description.
		slots[1].SendMessage("OnClick");
		Assert.Equal("[FFFFFF]森林药草[-]\n炼药的材料", Object.FindObjectOfType<BaseTip>().lbText.text);

		Click("WndBossReward/btGet");
		Assert.True(RunUntil(() => GameObject.Find("WndBossReward/btGet") == null));
		// Taking the reward sends exactly one request and sets bRewardGet.
		Assert.Equal(1, Sent(CMD_GAME.SUB_G_WORLD_BOSS_REWARD));
		Assert.True((PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData).bRewardGet);
		Click("WndBossReward/btExit");
		Assert.True(RunUntil(() => GameObject.Find("WndBossReward") == null));
	}
}
