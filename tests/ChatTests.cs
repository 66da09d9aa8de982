using System.Linq;
using System.Text;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the chat area: chat lines, broadcasts and tips, customer service, against the sample game server.
public class ChatTests : GameTest
{
	const string CHAT = "WndChat/";

	/// <summary>Enters the town against the sample game server on a free port, through the game's own enter
	/// request (the login screens are the login area's), and runs until the main UI is up.</summary>
	internal static void EnterTownOnFreePort()
	{
		// Each test enters a fresh game in the same process, so the chat's and team dungeon's
		// statics are cleared first.
		ChatInput.Destroy();			// what an earlier game of this process left (as a logout clears it)
		TeamDuplicateData.Destroy();
		StandInServers.Start(SampleServe, 0, 0, 0);
		// 10001 is the player's ID; the sent world line carries it as its sender.
		PlayerInfo.m_validate.iUserID = 10001;
		HandleGameNetMessage.Connect("127.0.0.1", StandInServers.Game.Port, EnterGame.SendEnter);
		Assert.True(RunUntil(() => MainUI.Singleton != null));
		Engine.Step(2);
	}

	internal static Frame[] Sent(CMD_GAME sub)
	{
		lock (StandInServers.Game.Received) { return StandInServers.Game.Received.Where(f => f.Sub == (uint)sub).ToArray(); }
	}

	internal static void Push(CMD_GAME main, CMD_GAME sub, params object[] parts)
	{
		// Raw byte arrays go in as they are and everything else through StructToBytes, joined in
		// order into one body.
		StandInServers.Game.Push((uint)main, (uint)sub, parts.SelectMany(p => p is byte[] b ? b : Converter.StructToBytes(p)).ToArray());
	}

	internal static string ToastText()
	{
		Toast t = Object.FindObjectOfType<Toast>();
		return t == null ? null : t.lbText.text;
	}

	static MasterChat OpenChat()
	{
		EnterTownOnFreePort();
		Click("MainUI/Button - Chat");
		Click(CHAT + "btnAll");				// the channels chosen in an earlier game stay chosen
		Click(CHAT + "btnShortWorld");
		return Object.FindObjectOfType<MasterChat>();
	}

	static void Say(string text)
	{
		Type(CHAT + "mInput", text);
		Click(CHAT + "btnSend");
	}

	internal static byte[] Bytes(string text, int size)
	{
		byte[] data = new byte[size];
		// CopyTo throws if the UTF-8 text is longer than size; the bytes after it stay zero.
		Encoding.UTF8.GetBytes(text).CopyTo(data, 0);
		return data;
	}

	static string Text(byte[] data)
	{
		// Drops the zero padding of a fixed field.
		return Encoding.UTF8.GetString(data).TrimEnd('\0');
	}

	[Fact]
	public void TypedLinesGoToTheChosenChannel()
	{
		MasterChat chat = OpenChat();
		// world: illegal words starred, the line shown as mine
		Say("你好傻逼");
		Assert.True(RunUntil(() => Sent(CMD_GAME.SUB_G_WORLD_CHAT).Length == 1));
		CMD_G_WorldChat world = Sent(CMD_GAME.SUB_G_WORLD_CHAT)[0].As<CMD_G_WorldChat>();
		Assert.Equal(10001u, world.dwUserID);
		Assert.Equal("领主", Text(world.cUserNickName));
		Assert.Equal("你好**", Text(world.cChat));
		Assert.Contains("[FFFFFF][世界][FFF600]领主[-]: 你好**[-]", chat.mTextList.textLabel.text);
		// A sent line empties the input.
		Assert.Equal(string.Empty, chat.mInput.GetComponent<UIInput>().text);

		// cut to the limit; an empty line is not sent
		Say(new string('a', 300));
		Assert.True(RunUntil(() => Sent(CMD_GAME.SUB_G_WORLD_CHAT).Length == 2));
		// The body is a 4-byte user ID and a 32-byte name, then the line: 300 'a's are cut to 255
		// bytes after those 36.
		Assert.Equal(255, Sent(CMD_GAME.SUB_G_WORLD_CHAT)[1].Data.Length - 36);
		Say(string.Empty);
		// Gives the empty line time to be sent, had it been, before checking that the count stayed
		// 2.
		Engine.Step(10);
		Assert.Equal(2, Sent(CMD_GAME.SUB_G_WORLD_CHAT).Length);

		// private, to a player the chat knows: the server answers that he is not there
		Click(CHAT + "btnShortPrivate");
		Type(CHAT + "inPrivateName", "路人甲");
		Say("在吗");
		Assert.True(RunUntil(() => ToastText() == "私聊对象不存在或不在线"));
		CMD_G_PrivateChat priv = Sent(CMD_GAME.SUB_G_PRIVATE_CHAT)[0].As<CMD_G_PrivateChat>();
		// 10002 is the ID the chat already holds for 路人甲.
		Assert.Equal(10002u, priv.dwAimID);
		Assert.Equal("路人甲", Text(priv.cAimNickName));
		Assert.Equal("在吗", Text(priv.cChat));
		Assert.Contains("[B404AE][私聊]您对[FFF600]路人甲[-]说: 在吗[-]", chat.mTextList.textLabel.text);

		// the clan channel needs a clan; in one, the line goes to it and a member answers
		Click(CHAT + "btnShortTeam");
		// Without a clan the channel is not switched; only the toast shows.
		Assert.True(RunUntil(() => ToastText() == "你还没有加入战队"));
		Push(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BASE, new CMD_G_FightTeamBase { dwFTID = 501, cFightTeamName = Bytes("晨曦之翼", 32) });
		Assert.True(RunUntil(() => ClanData.MyData != null));
		Click(CHAT + "btnShortTeam");
		Assert.Equal("战队", chat.lbShortCut.text);
		Say("集合");
		// The sample server answers a clan line with a member's line, which comes last.
		Assert.True(RunUntil(() => chat.mTextList.textLabel.text.EndsWith("[187B00][战队][FFF600]路人甲[-]: 今晚打战队副本[-]")));
		Assert.Equal("集合", Text(Sent(CMD_GAME.SUB_G_FIGHTTEAM_CHAT)[0].As<CMD_G_WorldChat>().cChat));
		Assert.Contains("[187B00][战队][FFF600]领主[-]: 集合[-]", chat.mTextList.textLabel.text);

		// under a talk ban nothing is sent
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		// bTalk = 1 is a talk ban, brought in by pushing the master info back.
		master.bTalk = 1;
		Push(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_MASTER_INFO, master);
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().bTalk == 1));
		Say("喂");
		Engine.Step(10);
		// Still the single clan line from before the ban.
		Assert.Single(Sent(CMD_GAME.SUB_G_FIGHTTEAM_CHAT));
		Assert.EndsWith("[692A00][系统]您已经被禁言！[-]", chat.mTextList.textLabel.text);
	}

	[Fact]
	public void ReceivedLinesLandInTheirChannelsAndRemind()
	{
		MasterChat chat = OpenChat();
		Say("大家好");	// the sample server answers with a world, a private and a GM line
		Assert.True(RunUntil(() => chat.mTextList.textLabel.text.Contains("请文明聊天")));
		Click(CHAT + "btnWorld");
		Assert.Equal("[FFFFFF][世界][FFF600]领主[-]: 大家好[-]\n[FFFFFF][世界][FFF600]路人甲[-]: 欢迎新人！[-]\n"
			+ "[FFFFFF][世界][2471C8]GM[-]: [2471C8]请文明聊天[-][-]", chat.mTextList.textLabel.text);
		Click(CHAT + "btnPrivate");
		Assert.Equal("[B404AE][私聊][FFF600]路人甲[-]对您说: 一起打组队副本吗？[-]", chat.mTextList.textLabel.text);
		Click(CHAT + "btnSystem");
		Assert.StartsWith("[692A00][系统]欢迎来到城堡，祝您游戏愉快！[-]\n", chat.mTextList.textLabel.text);
		Assert.DoesNotContain("[世界]", chat.mTextList.textLabel.text);

		// a clan line while another channel is shown: the clan tab's mark
		CMD_G_WorldChat team = new CMD_G_WorldChat { dwUserID = 10002, cUserNickName = Bytes("路人甲", 32), cChat = Bytes("集合", 256) };
		Push(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_FIGHTTEAM_CHAT, team);
		Assert.True(RunUntil(() => chat.remindTeam.goMark.activeSelf));
		// Only the clan tab is marked; the private tab's mark stays off.
		Assert.False(chat.remindPrivate.goMark.activeSelf);

		// a line marks the town's chat button and shows in the town's last lines; opening the window clears the mark
		Click(CHAT + "btnExit");
		Push(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_WORLD_CHAT, team);
		TownChat town = GameObject.Find("MainUI/TownChat").GetComponent<TownChat>();
		Assert.True(RunUntil(() => town.lbChat.text.EndsWith("[FFFFFF][世界][FFF600]路人甲[-]: 集合[-]")));
		GameObject button = GameObject.Find("MainUI/Button - Chat");
		Assert.NotNull(button.transform.Find("_UniqueAnimation"));
		Click("MainUI/Button - Chat");
		Engine.Step(2);
		// Opening the window removes the button's animation child a step later.
		Assert.Null(button.transform.Find("_UniqueAnimation"));
	}

	[Fact]
	public void BroadcastsAndTipsBecomeReadableText()
	{
		EnterTownOnFreePort();
		// the sample server's broadcast on entering, then two more by priority: names, team dungeon, item, VIP, rank
		UILabel notice = GameObject.Find("MainUI/NoticeShow").GetComponent<NoticeShow>().lbNotice;
		Assert.Equal("[FFF600]路人甲[-]上线啦！", notice.text);
		Push(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_GM_MESSAGE, new CMD_G_GMMessage { cGMMes = Bytes("{33}<1:10003:路人乙>{34}<11:3>，{1}<9:2>", 256) });
		// A broadcast body is two ints, 1 and 0, then a 64-byte text.
		Push(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_BROADCAST_CHAT, 1, 0, Bytes("<1:10002:路人甲>{32}<4:1002>{5}<2:1001>", 64));
		Assert.True(RunUntil(() => notice.text.Contains("通过了"), 400));
		// The broadcast, pushed after the GM message, is shown before it.
		Assert.Equal("[FFF600]路人甲[-]经过浴血奋战，通过了组队副本[00FF00]哥布林营地(精英)[-]后，发现了妖魔的宝库，得到了【[00FF00]铁剑[-]】", notice.text);
		Assert.True(RunUntil(() => notice.text.Contains("恭喜"), 400));
		Assert.Equal("[FF0000]恭喜[FFF600]路人乙[-]成为了尊贵的[00FF00]至尊VIP3[-]，获得新称号：[00FF00]队长[-][-]", notice.text);
		// A <1:ID:name> tag in a message records that name's ID.
		Assert.Equal(10003u, ChatMessage.GetUserID("路人乙"));

		// the lord's tips go to the system channel and the town's last lines
		TownChat town = GameObject.Find("MainUI/TownChat").GetComponent<TownChat>();
		Push(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REFRESH_BLACK);
		// 36 × 3600 s is a day and a half left, shown as 2 days.
		Push(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_INFO, new CMD_G_VipInfo { iGrade = 1, iTime = 36 * 3600 });
		Assert.True(RunUntil(() => town.lbChat.text.Contains("vip")));
		Assert.EndsWith("[FF9601][系统]黑市内的物品已刷新[-]\n[FF9601][系统]您的vip1等级还有2天就到期了，[00FF00]点击续费[-]！[-]", town.lbChat.text);
		ChatMessage.UserTipsNewArmy();
		Assert.EndsWith("[FF9601][系统]您的[00FF00]兵营[-]解锁了新兵种，赶快去看看吧！[-]", town.lbChat.text);
		Assert.Equal(ChatChannelType.SYSTEM, ChatInput.wholeChat.Last().type);
	}

	[Fact]
	public void CustomerServiceChecksThePhoneAndSendsTheFeedback()
	{
		EnterTownOnFreePort();
		Click("MainUI/Button - Setting");
		Click("WndSetting/m_btServive");
		ServicePanel panel = WaitFor("ServicePanel").GetComponent<ServicePanel>();
		Click("ServicePanel/m_btSubmit");
		Assert.True(RunUntil(() => ToastText() == "电话号码不能为空！"));
		panel.m_inputTL.text = "12345";
		Click("ServicePanel/m_btSubmit");
		// The checks run in order: an empty phone, then empty content, then a phone that does not
		// look real.
		Assert.True(RunUntil(() => ToastText() == "内容不能为空!"));
		panel.m_inputCTT.text = "城墙升级后没有变化";
		Click("ServicePanel/m_btSubmit");
		Assert.True(RunUntil(() => ToastText() == "这电话号码太假了！"));
		// Until every check passes, no feedback is sent.
		Assert.Empty(Sent(CMD_GAME.SUB_G_CUSTOMER_FEEDBACK));

		panel.m_inputTL.text = "13800138000";
		Click("ServicePanel/m_btSubmit");
		Assert.True(RunUntil(() => GameObject.Find("MessageBox/lbContent") != null));
		Assert.Equal("感谢您对我们的支持！", GameObject.Find("MessageBox/lbContent").GetComponent<UILabel>().text);
		Assert.Null(GameObject.Find("ServicePanel"));
		byte[] data = Sent(CMD_GAME.SUB_G_CUSTOMER_FEEDBACK)[0].Data;
		// The body is the 4-byte user ID, a 16-byte phone field, then the content.
		Assert.Equal(10001, Converter.Bytes2Int(data));
		Assert.Equal("13800138000", Text(data.Skip(4).Take(16).ToArray()));
		Assert.Equal("城墙升级后没有变化", Text(data.Skip(20).ToArray()));
	}
}
