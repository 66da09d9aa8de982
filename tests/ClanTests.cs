/*
 * Tests that drive the clan windows in the running game through clicks and typing, then read
 * labels and toasts by scene path. Clan state such as ClanData.MyData and the master info lives in
 * shared statics, so each test starts by entering the town, and CreateClan first. Server pushes
 * are fed straight into the game's message handler by Receive, which bypasses the network. After
 * every action the tests wait for the result by polling with RunUntil, WaitFor or Toasted, because
 * the answers arrive over later frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of the clan area, from the town against the sample game server: seeking, joining and creating a clan,
// invitations, the clan's views (info, management, science, crusade, event log) and the server's pushes.
public class ClanTests : GameTest
{
	// The main UI's clan button: the clan's info when in a clan, else the recruit list
	static void OpenClan()
	{
		Click("MainUI/btnClan");
		// ClanData.MyData is read when the button is clicked, so the window it waits for depends
		// on whether a clan was already held before that click.
		WaitFor(ClanData.MyData != null ? "WndClanInfo" : "WndClanRecruit");
	}

	// A tab of the open clan window (seek windows: recruit, list, invitations; view windows: info, science, crusade,
	// management, event log)
	static void OpenTab(string strWnd)
	{
		string[] seek = { "WndClanRecruit", "WndClanList", "WndClanInvite" };
		string[] view = { "WndClanInfo", "WndClanScience", "WndClanCrusade", "WndClanManage", "WndClanEventLog" };
		// Each name is looked up in the seek list first. For example, "WndClanInvite" gives i = 2
		// and the path "/ClanFrame/Button2", while "WndClanScience" gives i = -1 and then view
		// index 1, so the path is "/ClanViewFrame/Button1".
		int i = Array.IndexOf(seek, strWnd);
		// The button path starts from the name of the clan window that is open now, so OpenTab can
		// only be called after OpenClan or another tab has opened one.
		Click(MasterWnd.Wnd.name + (i >= 0 ? "/ClanFrame/Button" + i : "/ClanViewFrame/Button" + Array.IndexOf(view, strWnd)));
		WaitFor(strWnd);
	}

	static string Text(string path)
	{
		return WaitFor(path).GetComponent<UILabel>().text;
	}

	static bool Toasted(string text)
	{
		// Every Toast object is searched, because several can be on screen at once. The check uses
		// Contains, so colour tags or other text around the message still match.
		return RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text.Contains(text)));
	}

	// A message from the game server, as the network object hands it on
	static void Receive(CMD_GAME sub, object st)
	{
		// A null st sends an empty body with dwDataSize 0. This is for pushes that carry no
		// struct.
		byte[] data = st == null ? new byte[0] : Converter.StructToBytes(st);
		// The main id is always MAIN_G_FIGHTTEAM_EVENT, so only the sub id chooses which clan
		// handler runs.
		HandleGameNetMessage.HInstance.Dispatch(new CMD_Net_Mes { dwMainID = (uint)CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, dwSubID = (uint)sub, dwDataSize = (uint)data.Length, byteData = data });
		// One engine step lets any handler work that runs on the next frame finish before the
		// caller asserts.
		Engine.Step();
	}

	static void CreateClan()
	{
		EnterTown();
		OpenClan();
		OpenTab("WndClanList");
		Type("WndClanList/inCreate", "晨曦之翼");
		Click("WndClanList/btnCreate");
		// Waits for three things: the clan data, its REQ_LIST entry and the info row of member
		// 20003. The tests that build on CreateClan click and read that list at once.
		Assert.True(RunUntil(() => ClanData.MyData != null && ClanData.MyData.hasData(ClanData.Key.REQ_LIST) && GameObject.Find("WndClanInfo/pnClip/20003") != null));
	}

	[Fact]
	public void WithoutAClanSeekJoinOrCreate()
	{
		EnterTown();
		OpenClan();
		WaitFor("WndClanRecruit/pnClip/503");
		OpenTab("WndClanList");
		WaitFor("WndClanList/pnClip/501");
		Assert.Null(GameObject.Find("WndClanList/pnClip/502"));		// full: not offered
		Type("WndClanList/inSeek", "星辰");
		Click("WndClanList/btnSeek");
		// The search for "星辰" leaves clan 501 out of the list, while clan 503 stays there to be
		// joined.
		Assert.True(RunUntil(() => GameObject.Find("WndClanList/pnClip/501") == null));
		Click("WndClanList/pnClip/503/btnJoin");
		Assert.True(Toasted("申请已发送"));
		Assert.Equal("已申请", Text("WndClanList/pnClip/503/btnJoin/Label"));
		Type("WndClanList/inCreate", "晨曦之翼");
		Click("WndClanList/btnCreate");
		Assert.Equal("晨曦之翼", Text("WndClanInfo/lbName"));
	}

	[Fact]
	public void CreateAndJoinFailuresShowTheirMessages()
	{
		EnterTown();
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_CREATE_FAIL, new CMD_G_FightTeam_RetCode { iCode = (int)ENUM_FightTeamFail.FT_HAS_EXIST });
		Assert.True(Toasted("战队已存在"));
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_REQUEST_FAIL, new CMD_G_FightTeam_RetCode { iCode = (int)ENUM_FightTeamFail.FT_FULL });
		Assert.True(Toasted("战队已满员"));
		// leaving a clan gives a cooldown before creating or joining another, shown in hours, minutes, seconds
		PlayerData.MyData[PlayerData.Key.COOLDOWN, (int)GSTR.LeaveTime.LEAVE_FIGHT_TEAM] = new CMD_G_CooldownData { leftTime = GlobalMethod.CalcTotalSeconds(DateTime.Now) + 3725 };
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_FAIL, new CMD_G_FightTeam_RetCode { iCode = (int)ENUM_FightTeamFail.FT_LEAVE_TIME });
		Assert.True(Toasted("剩余冷却时间：1小时2分"));
	}

	[Fact]
	public void InvitationsRefuseOrAccept()
	{
		EnterTown();
		OpenClan();
		OpenTab("WndClanInvite");
		Assert.Contains("雷霆", Text("WndClanInvite/pnClip/501/lbLeader"));
		Click("WndClanInvite/pnClip/501/btnRefuse");
		Assert.True(RunUntil(() => GameObject.Find("WndClanInvite/pnClip/501") == null));
		// an invitation pushed by the server asks at once
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_INVITE, new CMD_G_FightTeamInfo { dwFTID = 501, cFightTeamName = BaseDlg.ToBytes("晨曦之翼", 32), cMember = new[] { new CMD_MemberName { cName = BaseDlg.ToBytes("雷霆", 32) }, new CMD_MemberName(), new CMD_MemberName(), new CMD_MemberName() } });
		Assert.Contains("雷霆", Text("MessageBox/lbContent"));
		Click("MessageBox/btnOK");
		Assert.True(Toasted("你加入了战队[00FF00]晨曦之翼"));
		// After accepting, the clan base that the client holds names user 20002 as leader.
		Assert.Equal(20002u, ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE).dwBossUID);
	}

	[Fact]
	public void InfoShowsTheClanDonateUpgradeAndQuit()
	{
		CreateClan();
		// At clan grade 1 the cap is 5 members, and the new clan shows 3 of them.
		Assert.Equal("[692A00]成员: [-][0E7300]3/5[-]", Text("WndClanInfo/lbMember"));
		Assert.Equal("新的战队，欢迎加入", Text("WndClanInfo/lbAnnounce"));
		Click("WndClanInfo/btnDonate");
		Type("ClanDlgDonate/inFood", "100");
		Click("ClanDlgDonate/btnFood");
		Assert.True(Toasted("捐献成功"));
		// The donation of 100 raises the clan's resource to 1100, and the next line checks that
		// the lord's food has gone down to 400.
		Assert.Equal("[692A00]资源: [-][0E7300]1100[-]", Text("WndClanInfo/lbFood"));
		Assert.Equal(400, TownMain.GetMasterInfo().iFood);
		Click("WndClanInfo/btnUpGrade");
		Click("WndClanInfo/pnDialog/ClanDlgFightTeamUpgrade/btnUpgrade");
		Assert.True(Toasted("道具不足"));
		// the leader cannot quit
		Click("WndClanInfo/btnQuitClan");
		// This dialog opens without any request being sent, because the player created the clan
		// and so is its leader.
		Assert.Equal("队长不能退出战队。", Text("MessageBox/lbContent"));
	}

	[Fact]
	public void AMemberQuits()
	{
		EnterTown();
		OpenClan();
		OpenTab("WndClanInvite");
		Click("WndClanInvite/pnClip/501/btnAccept");
		Assert.True(RunUntil(() => GameObject.Find("WndClanInfo/pnClip/20002") != null));
		Click("WndClanInfo/btnQuitClan");
		Click("MessageBox/btnOK");
		Assert.True(Toasted("你退出了战队"));
		Assert.Null(ClanData.MyData);
	}

	[Fact]
	public void ManagementInviteRecruitRequestsAnnounceFireTransfer()
	{
		CreateClan();
		OpenTab("WndClanManage");
		Click("WndClanManage/btnInvite");
		Click("WndClanManage/pnDialog/ClanDlgInvite/pnList/20005/OnButtonInvite");
		Assert.True(Toasted("已成功发出邀请"));
		Assert.Contains("已邀请", Text("WndClanManage/pnDialog/ClanDlgInvite/pnList/20005/lbText"));
		Click("WndClanManage/btnRecruit");
		Click("WndClanManage/pnDialog/ClanDlgRecruit/btnOK");
		Assert.True(Toasted("发布招募成功!"));
		// Posting the recruit notice costs diamonds, which leaves 40.
		Assert.Equal(40, TownMain.GetMasterInfo().iDiamond);
		Click("WndClanManage/btnRequests");
		Click("WndClanManage/pnDialog/ClanDlgRequest/pnList/20004/OnButtonAgree");
		Assert.True(Toasted("新的战队成员[00FF00]风行者"));
		Assert.True(RunUntil(() => GameObject.Find("WndClanManage/pnDialog/ClanDlgRequest/pnList/20004") == null));
		Click("WndClanManage/btnAnnounce");
		Type("WndClanManage/pnDialog/ClanDlgAnnounce/inAnnounce", "每晚八点集合");
		Click("WndClanManage/pnDialog/ClanDlgAnnounce/btnOK");
		Assert.True(Toasted("设置成功"));
		Click("WndClanManage/pnClip/20003");
		Click("UIFloatMenu/OnMenuFire");
		Click("MessageBox/btnOK");
		// The name comes between colour tags, so the exact text is compared as it appears.
		Assert.True(Toasted("[00FF00]月影[-]离开了战队"));
		Click("WndClanManage/pnClip/20002");
		Click("UIFloatMenu/OnMenuTransfer");
		Click("MessageBox/btnOK");
		Assert.True(Toasted("[00FF00]雷霆[-]成为了战队队长"));
		// After the transfer, the player's own game id is no longer the leader of the held clan.
		Assert.False(ClanData.MyData.IsClanLeader(PlayerInfo.m_dwGameID));
	}

	[Fact]
	public void TheLeaderDismissesTheClan()
	{
		CreateClan();
		OpenTab("WndClanManage");
		Click("WndClanManage/btnDismiss");
		Click("MessageBox/btnOK");
		Assert.True(Toasted("已经解散了"));
		Assert.Null(ClanData.MyData);
		Assert.Null(GameObject.Find("WndClanManage"));
	}

	[Fact]
	public void ScienceListsTheBlessingsAndUpgradesOne()
	{
		CreateClan();
		OpenTab("WndClanScience");
		Assert.Equal("领主力量祝福", Text("WndClanScience/pnSci/1/bless/lbName"));
		Assert.Equal("Lv.0", Text("WndClanScience/pnSci/1/lbLevel"));
		Click("WndClanScience/pnSci/1");
		Click("ClanDlgBless/btnUpgrade");
		Assert.True(RunUntil(() => Text("WndClanScience/pnSci/1/lbLevel") == "Lv.1"));
		Assert.True(Toasted("恭喜你！科技升级成功"));
		Assert.Contains("10", Text("WndClanScience/lbDonate"));		// the contribution it cost
	}

	[Fact]
	public void CrusadeLineUpIsSavedAndReset()
	{
		CreateClan();
		OpenTab("WndClanCrusade");
		Click("WndClanCrusade/pnClip/20003");
		Assert.Equal("月影", Text("WndClanCrusade/slotCrusade/1/lbName"));
		Click("WndClanCrusade/btnSave");
		Assert.True(Toasted("出战设置成功"));
		// Slot 0 of the line-up is the leader, so the first member picked goes into slot 1 of
		// dwElite.
		Assert.Equal(20003u, ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE).dwElite[1]);
		// With 月影 in the line-up the power is 2700. After the reset it drops to the leader's 1200,
		// so 月影 adds 1500.
		Assert.Equal("[692A00]出阵战斗力: [-][0E7300]2700[-]", Text("WndClanCrusade/lbPower"));
		// reset takes all but the leader out
		Click("WndClanCrusade/btnReset");
		// Reset clears slot 1 to an empty name, and the next click of the same member fills it
		// again.
		Assert.Equal("", Text("WndClanCrusade/slotCrusade/1/lbName"));
		Assert.Equal("领主", Text("WndClanCrusade/slotCrusade/0/lbName"));
		Assert.Equal("[692A00]出阵战斗力: [-][0E7300]1200[-]", Text("WndClanCrusade/lbPower"));
		Click("WndClanCrusade/pnClip/20003");
		Assert.Equal("月影", Text("WndClanCrusade/slotCrusade/1/lbName"));
	}

	[Fact]
	public void EventLogIsFilteredByType()
	{
		CreateClan();
		OpenTab("WndClanEventLog");
		// the battles (with their report) first, then the other events
		Assert.Equal("战队在资源点击退了来犯之敌", Text("WndClanEventLog/pnClip/1/lbDesc"));
		// By default only the battle rows are listed, so the row of the other kind is missing
		// until its checkbox is ticked.
		Assert.Null(GameObject.Find("WndClanEventLog/pnClip/0"));
		Click("WndClanEventLog/cks/ckOtherEvent");
		Assert.Equal("雷霆加入了战队", Text("WndClanEventLog/pnClip/0/lbDesc"));
		Assert.Null(GameObject.Find("WndClanEventLog/pnClip/1"));
	}

	[Fact]
	public void ServerPushesUpdateTheClanAndItsView()
	{
		CreateClan();
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD, new CMD_G_FightTeamMember { dwFTID = 501, dwUserID = 20009, cNickName = BaseDlg.ToBytes("新人", 32), iGrade = 5 });
		Assert.Equal("[692A00]成员: [-][0E7300]4/5[-]", Text("WndClanInfo/lbMember"));
		WaitFor("WndClanInfo/pnClip/20009");
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_LINE, new CMD_G_FightTeam_Line { dwUserID = 20003, iLine = 1 });
		Assert.Equal("[692A00]在线[-]", Text("WndClanInfo/pnClip/20003/lbStatus"));
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_DEL, new CMD_G_FightTeam_Browse { dwUserID = 20009 });
		Assert.Equal("[692A00]成员: [-][0E7300]3/5[-]", Text("WndClanInfo/lbMember"));
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC, new CMD_G_FightTeam_Announce_Suc { cAnnounce = BaseDlg.ToBytes("新宣言", ExportFile.DESCR_LENEX) });
		Assert.Equal("新宣言", Text("WndClanInfo/lbAnnounce"));
		// The clan base that is already held is taken with its grade raised to 2 and sent back as
		// the upgrade push. At grade 2 the member cap shows 10.
		CMD_G_FightTeamBase up = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
		up.iGrade = 2;
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE, up);
		Assert.Equal("[692A00]成员: [-][0E7300]3/10[-]", Text("WndClanInfo/lbMember"));
		Assert.True(Toasted("你的战队升到了2级"));
		// another member summons the clan boss
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO, new CMD_G_FightTeamHelpSummonInfo { dwUserID = 20002, iBossIndex = 1, dwHelpSummonID = new uint[3] });
		Assert.True(Toasted("战队BOSS已经被召唤"));
		Assert.Equal(20002u, ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(ClanData.Key.BOSS_INFO).dwUserID);
		// a helper's failure shows the server's reason
		Receive(CMD_GAME.SUB_G_FIGHTTEAM_HELP_SUMMON_INFO, new CMD_G_FightTeamHelpSummonInfo { dwUserID = 20003, iErrorID = (int)ENUM_FightTeamFail.FT_SUMMON_MAX, dwHelpSummonID = new uint[] { 20002, 0, 0 } });
		Assert.True(Toasted("协助人满"));
	}
}
