/*
 * Drives the game's activities window the way a player would, by clicks and waits, and checks what
 * it shows against the sample game server's replies and against the frames the game sends back.
 * Push queues server frames under the activity main command. Sent waits for the game's requests in
 * the server's Received list. Toasted and Text read the results off the screen. Every test begins
 * with OpenActivities, so each one starts from the town with the activity list already filled.
 */
using System.Linq;
using System.Text;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the activities area, from the main UI's activity button against the sample game server: the activities
// (ActivitiesData) and their rewards, the turntable (TurntableData), the presents and the CD keys.
public class ActivitiesTests : GameTest
{
	const string WND = "ActivitiesMainPanel/";

	/// <summary>
	/// WaitFor first waits for the object to exist, so a label built late is still read rather than
	/// failing at once.
	/// </summary>
	static string Text(string path) { return WaitFor(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Writes the structs' bytes one after another into a single frame body. With no structs, as in
	/// Push&lt;int&gt;(sub), the body is empty and the type argument only satisfies the generic.
	/// </summary>
	static void Push<T>(CMD_GAME sub, params T[] st)
	{
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, (uint)sub, st.SelectMany(s => Converter.StructToBytes(s)).ToArray());
	}

	/// <summary>
	/// Takes the last matching frame, so after a second draw the newer request is the one returned.
	/// If RunUntil gives up, the assertion names the missing sub.
	/// </summary>
	static Frame Sent(CMD_GAME sub)
	{
		Frame frame = null;
		Assert.True(RunUntil(() =>
		{
			lock (StandInServers.Game.Received) { frame = StandInServers.Game.Received.LastOrDefault(f => f.Main == (uint)CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY && f.Sub == (uint)sub); }
			return frame != null;
		}), "not sent: " + sub);
		return frame;
	}

	/// <summary>
	/// Matches any Toast on screen, not only the newest, so an earlier toast with the same text
	/// also passes.
	/// </summary>
	static bool Toasted(string text)
	{
		return RunUntil(() => Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text == text), 900);
	}

	/// <summary>
	/// Entry 1003 is the last of the three activities the tests use, so waiting for it means the
	/// whole list is built before any click.
	/// </summary>
	static void OpenActivities()
	{
		EnterTown();
		Click("MainUI/btnActivity");
		WaitFor(WND + "goList/1003");
	}

	[Fact]
	public void ActivitiesFromTheServerShowTheirStateAndRewards()
	{
		OpenActivities();
		Assert.Equal(new[] { 2, 3, 22 }, new[] { 1001, 1002, 1003 }.Select(id => ActivitiesData.GetByID(id).GetActivityType()));
		Assert.Equal(new[] { "每日登录\n[00FF00]可领取[-]", "讨伐怪物\n[FF0000]未完成[-]", "幸运转盘\n[00FF00]可领取[-]" },
			new[] { 1001, 1002, 1003 }.Select(id => Text(WND + "goList/" + id)));
		// the first is shown: description, state, progress, time left, rewards (100 gold, 10 diamonds)
		Assert.Equal("每日登录\n每天登录游戏即可领取奖励", Text(WND + "lbDesc"));
		Assert.Equal("进度：0/1  剩余次数：1", Text(WND + "lbProgress"));
		// The pattern takes exactly 01:00:00 or any 00:5x:xx, so up to ten minutes of countdown
		// may pass before the label is read.
		Assert.Matches("^剩余时间：(01:00:00|00:5\\d:\\d\\d)$", Text(WND + "lbTime"));
		Assert.Equal(new[] { "100", "10" }, GameObject.Find(WND + "goReward").GetComponentsInChildren<CRes>().Select(r => r.lbCnt.text));

		Click(WND + "goList/1002");
		Assert.Equal("[FF0000]未完成[-]", Text(WND + "lbStatus"));
		Assert.Equal("进度：0/10  剩余次数：10", Text(WND + "lbProgress"));
		Assert.Equal("500", GameObject.Find(WND + "goReward").GetComponentInChildren<CRes>().lbCnt.text);
		Assert.Equal("it_2001", GameObject.Find(WND + "goReward").GetComponentInChildren<Item>().spIcon.spriteName);
	}

	[Fact]
	public void ClaimingPaysTheRewardAndTheServerRefusesOrDeletes()
	{
		OpenActivities();
		Click(WND + "btnGet");
		// The claim names the activity shown first, 1001.
		Assert.Equal(1001, Sent(CMD_GAME.SUB_G_ACTIVE_REWARD_REQUEST).As<CMD_G_ActiveEventRewardRequest>().iActiveID);
		Assert.True(RunUntil(() => Text(WND + "lbStatus") == "[7F7F7F]已领取[-]"));
		// 1100 and 60 are the balances after the shown reward of 100 gold and 10 diamonds has been
		// added.
		Assert.Equal("1100", Text("MainUI/m_lbGold"));
		Assert.Equal("60", Text("MainUI/m_lbDiamond"));
		// A second claim on the already claimed 1001 gets only a toast.
		Click(WND + "btnGet");
		Assert.True(Toasted("点你妹啊，我的红包早被你抢走了！"));

		// These failure subs carry an empty body; the toast depends on the sub code alone.
		Push<int>(CMD_GAME.SUB_G_ACTIVE_BAG_FULL);
		Assert.True(Toasted("背包已满，请先清理背包"));
		Push<int>(CMD_GAME.SUB_G_ACTIVE_NO_DIAMOND);
		Assert.True(Toasted("您的钻石不足，请充值"));

		// the server deletes activities: they leave the window; with none left the button says so
		Push(CMD_GAME.SUB_G_ACTIVE_DEL, new CMD_G_ActiveEventRewardUpdate { iActiveID = 1002 });
		Assert.True(RunUntil(() => GameObject.Find(WND + "goList/1002") == null));
		// Two structs in one frame delete two activities at once.
		Push(CMD_GAME.SUB_G_ACTIVE_DEL, new CMD_G_ActiveEventRewardUpdate { iActiveID = 1001 }, new CMD_G_ActiveEventRewardUpdate { iActiveID = 1003 });
		Assert.True(RunUntil(() => Text(WND + "lbDesc") == "暂时没有活动"));
		Assert.False(ActivitiesData.HasActivity());
		Click(WND + "btnExit");
		Click("MainUI/btnActivity");
		Assert.True(Toasted("暂时没有活动"));
	}

	[Fact]
	public void TurntableDrawsAtTheTablesCostAndBroadcasts()
	{
		OpenActivities();
		Click(WND + "goList/1003");
		Click(WND + "btnGet");
		const string LOTTERY = "TurntablePanel/lottery/";
		// The trailing space is part of the label's text.
		Assert.Equal("花费：金币x100 ", Text(LOTTERY + "lbCost"));
		Assert.Equal("剩余次数：3", Text(LOTTERY + "lbLeft"));
		Click(LOTTERY + "btnDraw");
		Assert.Equal(1, Sent(CMD_GAME.SUB_G_TURNTABLE_DRAW).As<CMD_G_TurntableDrawRequest>().iTurntableID);
		// the wheel stops on the server's reward (index 2: 20 diamonds); the next draw costs 100 + 50
		Assert.True(Toasted("恭喜获得 钻石x20"));
		LotteryActivitiesPanel lottery = WaitFor("TurntablePanel/lottery").GetComponent<LotteryActivitiesPanel>();
		// Finds the point 150 units out along the pointer's direction, where z of 0 points up
		// along +y; for example z of 90 gives angle π/2 and to = (-150, 0, 0). The label nearest
		// that point counts as the one the wheel stopped on.
		float angle = lottery.trPointer.localEulerAngles.z * Mathf.PI / 180;
		Vector3 to = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0) * 150;
		Assert.Equal("钻石x20", lottery.GetComponentsInChildren<UILabel>().OrderBy(l => (l.transform.localPosition - to).magnitude).First().text);
		// 150 is the first cost of 100 plus 50, and 2 is the 3 draws less the one just used.
		Assert.Equal("花费：金币x150 ", Text(LOTTERY + "lbCost"));
		Assert.Equal("剩余次数：2", Text(LOTTERY + "lbLeft"));
		Assert.Equal("900", Text("MainUI/m_lbGold"));
		Assert.Contains("领主", Text("TurntablePanel/lbBroadcast"));
		Assert.Equal(MasterData.MasterStatus.STAT_TOWN, MasterData.Status);

		// another player's reward shows at once
		Push(CMD_GAME.SUB_G_TURNTABLE_BROADCAST, new CMD_G_TurntableBroadcast { cNickName = Encoding.UTF8.GetBytes("路人甲").Concat(new byte[29]).ToArray(), reward = new G_NomalValue { iType = 2, iID = 3001, iCount = 1 } });
		Assert.True(RunUntil(() => Text("TurntablePanel/lbBroadcast").Contains("路人甲")));

		// the gold table used up, the diamond table draws: 20 diamonds, then 30
		Push(CMD_GAME.SUB_G_TURNTABLE_UPDATE, new CMD_G_TurntableInfo { iTurntableID = 1, iOpen = 1, iCount = 3, reward = new G_NomalValue[ExportFile.TURNTABLE_ITEM_COUNT] });
		Assert.True(RunUntil(() => TurntableData.FindActiveTurnTable().GetTurntableType() == 2));
		Click(LOTTERY + "btnDraw");
		// Sent sits inside RunUntil because until the new request arrives, the last draw frame is
		// still the one for table 1.
		Assert.True(RunUntil(() => Sent(CMD_GAME.SUB_G_TURNTABLE_DRAW).As<CMD_G_TurntableDrawRequest>().iTurntableID == 2));
		Assert.True(RunUntil(() => Text(LOTTERY + "lbCost") == "花费：钻石x30"));

		Push<int>(CMD_GAME.SUB_G_TURNTABLE_NO_DIAMOND);
		Assert.True(Toasted("您的钻石不足，请充值！"));
		Push<int>(CMD_GAME.SUB_G_TURNTABLE_NO_GOLD);
		Assert.True(Toasted("您的金币不足，请去淘金！"));
		Push<int>(CMD_GAME.SUB_G_TURNTABLE_NO_TIMES);
		Assert.True(Toasted("您的次数已用完！"));
	}

	[Fact]
	public void PresentsAreAppliedForAndCdKeysSent()
	{
		OpenActivities();
		Click(WND + "btnPresent");
		const string PRESENTS = "CompensationPanel/";
		Assert.Equal("新手礼包：体力药水和红宝石", Text(PRESENTS + "lbDesc"));
		Assert.Equal("[FFFFFF]体力药水[-]x3\n[00FF00]红宝石[-]x1\n", Text(PRESENTS + "lbItems"));
		Assert.Equal("1/2", Text(PRESENTS + "lbPage"));
		Click(PRESENTS + "btnGet");
		// Applying for the shown present sends its index, 1.
		Assert.Equal(1, Sent(CMD_GAME.SUB_G_ACTIVE_PRESENT).As<CMD_G_Present>().iIndex);
		Assert.True(Toasted("奖励领取成功!"));
		Assert.True(RunUntil(() => Text(PRESENTS + "lbItems") == "[FFFFFF]体力药水[-]x3 [7F7F7F](已领取)[-]\n[00FF00]红宝石[-]x1 [7F7F7F](已领取)[-]\n"));
		// Once claimed, the button's normal sprite changes to bt_hui.
		Assert.Equal("bt_hui", GameObject.Find(PRESENTS + "btnGet").GetComponent<UIImageButton>().normalSprite);

		Click(PRESENTS + "btnKey");
		Assert.True(Toasted("请输入CDKEY！"));
		Type(PRESENTS + "inputKey", "ABCD-1234");
		Click(PRESENTS + "btnKey");
		// The fixed-size cCDKEY field is passed through Converter.RealTrim before it is compared
		// with the typed key.
		Assert.Equal("ABCD-1234", Converter.RealTrim(Sent(CMD_GAME.SUB_G_CDKEY_REWARD).As<CMD_G_CDKEYReward>().cCDKEY));
		Assert.True(Toasted("无效的CDKEY！,请确认输入正确！"));
	}
}
