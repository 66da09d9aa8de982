using System.Collections.Generic;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the team area: the team-dungeon hall, rooms, invites and the team map, against the sample reply script.
public class TeamTests : GameTest
{
	// The team-dungeon hall, opened as the town's entry button does.
	static WndTeamDuplicate OpenHall()
	{
		// Every hall test starts from the town; the list is filled only by the server's reply, so
		// the wait below is needed.
		ChatTests.EnterTownOnFreePort();
		Click("MainUI/btnTeamDuplicate");
		Assert.True(RunUntil(() => TeamDuplicateData.mRoomList.Count > 0));
		Click("MessageBox/btnCancel");		// the sample server's friend invites on entering the hall: refused
		// Two steps let the message box close and the hall window settle before it is looked up.
		Engine.Step(2);
		return MasterWnd.GetInstance<WndTeamDuplicate>();
	}

	static string[] Rooms(WndTeamDuplicate wnd)
	{
		// Inactive children are skipped, so rows hidden by the scene filter do not count.
		return wnd.mGoRoomList.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<TeamRoomList>().mLabelName.text).ToArray();
	}

	static Frame Last(CMD_GAME sub)
	{
		// The most recent frame sent with that sub-command, that is, the request the last action
		// made.
		return ChatTests.Sent(sub).Last();
	}

	static string ToastText()
	{
		return ChatTests.ToastText();
	}

	[Fact]
	public void HallListsTheScenesRoomsSortedAndFindsARoom()
	{
		WndTeamDuplicate wnd = OpenHall();
		// open rooms first (by scene, the later scene first), full rooms last
		Assert.Equal(new[] { "[692A00]NO.101  [692A00]哥布林营地[-][-]", "[692A00]NO.102  [692A00]哥布林营地[-][-]", "[692A00]NO.103  [692A00]亡灵墓穴[-][-]" }, Rooms(wnd));
		// The hall shows the remaining reward count out of the daily 5.
		Assert.Equal("5/5", wnd.mLabelRewardNum.text);
		Assert.Equal(new[] { "全部", "哥布林营地", "亡灵墓穴", "巨龙巢穴" }, wnd.mSortRoom.mLimitList.items);

		// only the rooms of the chosen scene
		wnd.mSortRoom.mLimitList.selection = "亡灵墓穴";
		// Three steps let the filter selection reach the room list.
		Engine.Step(3);
		Assert.Equal(new[] { "[692A00]NO.103  [692A00]亡灵墓穴[-][-]" }, Rooms(wnd));

		// the room number typed in the find field: a room that is not there, a full room, then one that is
		wnd.OnSubmit("999");
		// The missing room is checked without waiting, so its toast must already be up when the
		// click returns.
		wnd.mButtonFind.SendMessage("OnClick");
		Assert.Equal("房间号不存在", ToastText());
		wnd.OnSubmit("103");
		wnd.mButtonFind.SendMessage("OnClick");
		Assert.True(RunUntil(() => ToastText() == "房间人数已满"));
		// Non-numeric input is refused and clears the field.
		wnd.OnSubmit("abc");
		Assert.Equal(string.Empty, wnd.mInputFind.text);
		wnd.OnSubmit("101");
		wnd.mButtonFind.SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		// Joining from the find field sends the typed number as the room ID.
		Assert.Equal(101, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_ADDROOM).As<CMD_G_TeamDuplicateAddRoom>().iRoomID);
	}

	static string[] Slots(WndTeamRoom room)
	{
		// "-" marks an empty slot; otherwise the name, followed by the status label when that
		// label is shown.
		return room.mUserInfoList.Select(slot => slot.Obj == null ? "-" : slot.mLabelName.text + (slot.mGoStatus.activeSelf ? " " + slot.mGoStatus.transform.Find("Label").GetComponent<UILabel>().text : "")).ToArray();
	}

	[Fact]
	public void CreateJoinQuickJoinAndLeaveRooms()
	{
		WndTeamDuplicate hall = OpenHall();
		// create: the team map lists the scenes; clicking one creates a room of it
		hall.mButtonCreate.SendMessage("OnClick");
		// The team map is built over the next steps; three are enough for its scene list.
		Engine.Step(3);
		WndTeamMap map = Object.FindObjectOfType<WndTeamMap>();
		Assert.Equal("今日剩余奖励次数：5/5", map.mLabelNum.text);
		// Scene entries are named by their index, and the clicks below find them by that name.
		Assert.Equal(new[] { "0", "1", "2" }, map.mGoSceneList.transform.Cast<Transform>().Select(t => t.name).ToArray());
		map.mGoSceneList.transform.Find("0").SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		CMD_G_TeamDuplicateCreateRoom create = Last(CMD_GAME.SUB_G_TEAMDUPLICATE_CREATEROOM).As<CMD_G_TeamDuplicateCreateRoom>();
		// The create request carries the player's own ID, the same 10001 that leaving sends below.
		Assert.Equal(10001u, create.dwUserID);
		Engine.Step(2);
		WndTeamRoom room = MasterWnd.GetInstance<WndTeamRoom>();
		Assert.Equal(new[] { "[FFECAC]领主[-] 房主", "-", "-" }, Slots(room));
		Assert.Equal("开始战斗", room.mButtonBattle.GetComponentInChildren<UILabel>().text);
		// The sample server numbers the new room 201.
		Assert.Equal("NO.201  [692A00]哥布林营地[-]", room.mRoomInfo.mLabelName.text);

		// leave: back in the hall
		room.mButtonExitRoom.SendMessage("OnClick");
		// Leaving reopens the hall, which refills its list from a new reply, so the test waits for
		// both.
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamDuplicate>() != null && TeamDuplicateData.mRoomList.Count > 0));
		Assert.Equal(10001u, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE).As<CMD_G_TeamDuplicateLeave>().dwDstID);
		Engine.Step(2);
		hall = MasterWnd.GetInstance<WndTeamDuplicate>();

		// quick join: no room to be found
		hall.mButtonQuickJoin.SendMessage("OnClick");
		Assert.True(RunUntil(() => ToastText() == "搜索不到合适的房间，加入失败"));

		// join a room from the list: the owner's slot, then mine, not ready
		hall.mGoRoomList.transform.GetChild(0).SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		Engine.Step(2);
		room = MasterWnd.GetInstance<WndTeamRoom>();
		Assert.Equal(new[] { "[FFECAC]路人甲[-] 房主", "[FFECAC]领主[-]", "-" }, Slots(room));
		// Someone who is not the owner gets the ready label instead of the start label.
		Assert.Equal("准  备", room.mButtonBattle.GetComponentInChildren<UILabel>().text);
	}

	static WndTeamRoom CreateRoom()
	{
		WndTeamDuplicate hall = OpenHall();
		hall.mButtonCreate.SendMessage("OnClick");
		Engine.Step(3);
		Object.FindObjectOfType<WndTeamMap>().mGoSceneList.transform.Find("0").SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		Engine.Step(2);
		return MasterWnd.GetInstance<WndTeamRoom>();
	}

	static void AutoMatch(WndTeamRoom room)
	{
		room.mButtonInvite.SendMessage("OnClick");
		Click("WndInvite/mButtonsUp/10");
		// Auto match is finished only when the third slot holds a member.
		Assert.True(RunUntil(() => room.mUserInfoList[2].Obj != null));
	}

	[Fact]
	public void InTheRoomKickMoveAndStart()
	{
		WndTeamRoom room = CreateRoom();
		// the invite window's auto match fills the room with two ready members
		AutoMatch(room);
		Assert.Equal(new[] { "[FFECAC]领主[-] 房主", "[FFECAC]路人甲[-] 准备", "[FFECAC]路人乙[-] 准备" }, Slots(room));

		// kick from the member's popup (the sample server answers every leave request as my own leaving: here it
		// answers that the member left); then too few to start
		StandInServers.Game.Script.Replies[((uint)CMD_GAME.MAIN_G_TEAM_DUPLICATE, (uint)CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE)] = new List<ReplyScript.Message> {
			new ReplyScript.Message { Main = (uint)CMD_GAME.MAIN_G_TEAM_DUPLICATE, Sub = (uint)CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO,
				Data = Converter.StructToBytes(new CMD_G_TeamDuplicateLeave { dwUserID = 10001, dwDstID = 10003 }) } };
		// Clicking a member's slot opens the popup; its fourth button, PopupButtons/3, kicks.
		room.mUserInfoList[2].SendMessage("OnClick");
		Click("PopupButtons/3");
		Assert.True(RunUntil(() => room.mUserInfoList[2].Obj == null));
		Assert.Equal(10003u, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE).As<CMD_G_TeamDuplicateLeave>().dwDstID);
		// the member's leave told again changes nothing
		List<string> log = new List<string>();
		// Log lines are captured so that an exception raised while handling the repeated leave
		// would fail the test.
		Debug.s_onLog = log.Add;
		ChatTests.Push(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO, new CMD_G_TeamDuplicateLeave { dwUserID = 10001, dwDstID = 10003 });
		RunUntil(() => false, 10);
		// The hook is cleared so later tests do not write into this list.
		Debug.s_onLog = null;
		Assert.DoesNotContain(log, l => l.StartsWith("[exception]"));
		// The repeated leave must not drop the count a second time.
		Assert.Equal(2, TeamDuplicateData.mTeamRoomData.GetTeamUserNum());
		room.mButtonBattle.SendMessage("OnClick");
		Assert.True(RunUntil(() => ToastText() == "至少3个人才能开始战斗"));

		// drag the last member onto the first member's slot: the server answers the new order
		AutoMatch(room);
		TeamUserSlot src = room.mUserInfoList[2], dst = room.mUserInfoList[1];
		// A long press starts the drag. The drop target is read from UICamera.lastHit on release,
		// so the test sets it to the target slot's collider.
		src.SendMessage("OnLongpress");
		UICamera.lastHit = new RaycastHit { collider = dst.GetComponent<Collider>() };
		src.SendMessage("OnPress", false);
		Assert.True(RunUntil(() => room.mUserInfoList[1].mLabelName.text == "[FFECAC]路人乙[-]"));
		// The sent order lists the owner, then the dragged member, then the member who was
		// displaced.
		Assert.Equal(new uint[] { 10001, 10003, 10002 }, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_POS).As<CMD_G_TeamDuplicatePos>().dwUserPos);
		Assert.Equal(new[] { "[FFECAC]领主[-] 房主", "[FFECAC]路人乙[-] 准备", "[FFECAC]路人甲[-] 准备" }, Slots(room));

		// all ready: the owner starts, the server sends the battle
		room.mButtonBattle.SendMessage("OnClick");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Battle"));
		Assert.Equal(201, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_BEGIN).As<CMD_G_TeamDuplicateBegin>().iRoomID);
	}

	[Fact]
	public void AMemberGetsReadyAndIsKicked()
	{
		WndTeamDuplicate hall = OpenHall();
		hall.mGoRoomList.transform.GetChild(0).SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		Engine.Step(2);
		WndTeamRoom room = MasterWnd.GetInstance<WndTeamRoom>();
		room.mButtonBattle.SendMessage("OnClick");
		// The label turns to cancel-ready only after the server confirms the ready.
		Assert.True(RunUntil(() => room.mButtonBattle.GetComponentInChildren<UILabel>().text == "取消准备"));
		Assert.Equal(new[] { "[FFECAC]路人甲[-] 房主", "[FFECAC]领主[-] 准备", "-" }, Slots(room));
		Assert.Equal(101, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_READY).As<CMD_G_TeamDuplicateReady>().iRoomID);

		// the owner's start refused for my stamina; then the owner kicks me: back in the hall, told so
		ChatTests.Push(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_BEGININFO, new CMD_G_TeamDuplicateBeginInfo { dwDstID = 10001, iBeginInfo = (int)ENUM_TeamDuplicate.TEAMDUPLICATE_BEGIN_STAMINA });
		Assert.True(RunUntil(() => ToastText() == "体力不足"));
		ChatTests.Push(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO, new CMD_G_TeamDuplicateLeave { dwUserID = 10002, dwDstID = 10001 });
		Assert.True(RunUntil(() => GameObject.Find("MessageBox/lbContent") != null && GameObject.Find("MessageBox/lbContent").GetComponent<UILabel>().text == "您已被踢出房间"));
		Assert.NotNull(MasterWnd.GetInstance<WndTeamDuplicate>());
	}

	[Fact]
	public void BattleFightingTimesAndTheTeamMapUpdateTheRoom()
	{
		WndTeamRoom room = CreateRoom();
		AutoMatch(room);
		room.mButtonBattle.SendMessage("OnClick");
		// the battle and its reward come in their own messages: wait for both
		Assert.True(RunUntil(() => Application.loadedLevelName == "Battle" && BattleMultiplayer.m_TeamReward != null));
		Assert.Equal(1, TownMain.GetMasterInfo().iTeamDuplicateFightingTimes);	// a won battle
		// its result shows the reward
		Assert.Equal("经验+50 金币+200 [00FF00]火焰宝石[-]x1", WaitFor("BattleResult/Reward").GetComponent<UILabel>().text);
		Click("BattleResult/BtBackToDuplicate");
		// back in the town, the room opens again
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		Engine.Step(2);
		room = MasterWnd.GetInstance<WndTeamRoom>();
		// One won battle takes the count from 5 to 4.
		Assert.Equal("剩余奖励次数：4", room.mLabelRewardNum.text);

		// the server's count of fightings; the owner's team map to change the scene shows it
		ChatTests.Push(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_FIGHTINGTIMES, new CMD_G_TeamDuplicateUpdata { iFightingTimes = 5 });
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().iTeamDuplicateFightingTimes == 5));
		room.mRoomInfo.mButtonScene.SendMessage("OnClick");
		WndTeamMap map = WaitFor("PanelTeamMap").GetComponent<WndTeamMap>();
		// Five fightings leave 5 - 5 = 0 of the daily 5 rewards.
		Assert.Equal("今日剩余奖励次数：0/5", map.mLabelNum.text);
		Engine.Step(2);
		map.mGoSceneList.transform.Find("1").SendMessage("OnClick");
		Assert.True(RunUntil(() => room.mRoomData.iSceneID == 1));
		Engine.Step(2);
		Assert.Equal(1, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_CHANGEROOMINFO).As<CMD_G_TeamDuplicateChangeRoomInfo>().iSceneID);
		Assert.Equal("NO.201  [692A00]亡灵墓穴[-]", room.mRoomInfo.mLabelName.text);
		Assert.Equal("剩余奖励次数：0", room.mLabelRewardNum.text);
		// Choosing a scene closes the map.
		Assert.Null(GameObject.Find("PanelTeamMap"));
	}

	static string[] Invitees()
	{
		return GameObject.Find("WndInvite/mUserList").transform.Cast<Transform>().Select(t => t.GetComponent<InviteList>().mLabelName.text).ToArray();
	}

	[Fact]
	public void InviteFriendsOrClanMembersAndAnswerAnInvite()
	{
		WndTeamRoom room = CreateRoom();
		// the friends online, by the friends tab; inviting one: sent, marked, then he refuses
		room.mButtonInvite.SendMessage("OnClick");
		// Friend rows are named by the friend's ID; the row appears only once the list reply
		// arrives.
		Assert.True(RunUntil(() => GameObject.Find("WndInvite/mUserList/20002") != null));
		Assert.Equal(new[] { "[692A00]雷霆[-]" }, Invitees());
		Click("WndInvite/mUserList/20002/mButtons/0");
		Assert.True(RunUntil(() => ToastText() == "雷霆拒绝了您的副本邀请"));
		CMD_G_TeamDuplicateInvitePlayer invite = Last(CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEPLAYER).As<CMD_G_TeamDuplicateInvitePlayer>();
		Assert.Equal(20002u, invite.dwFirendID);
		Assert.Equal(201, invite.iRoomID);
		Assert.Equal((int)SocialType.InviteFriendFighting, invite.iType);
		// The invite button is relabelled once the invite is sent.
		Assert.Equal("已邀请", GameObject.Find("WndInvite/mUserList/20002/mButtons/0/Label").GetComponent<UILabel>().text);

		// the clan tab lists the clan's members online, once the lord is in a clan
		ChatTests.Push(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BASE, new CMD_G_FightTeamBase { dwFTID = 501, dwBossUID = 20002, cFightTeamName = ChatTests.Bytes("晨曦之翼", 32) });
		Assert.True(RunUntil(() => ClanData.MyData != null));
		Click("WndInvite/mButtonsUp/9");
		Assert.True(RunUntil(() => Invitees().Length > 0));
		Assert.Equal(new[] { "[692A00]雷霆[-]" }, Invitees());

		// invited on entering the hall: accepting joins the inviter's room
		Click("WndInvite/buttonExit");
		room.mButtonExitRoom.SendMessage("OnClick");
		// The sample server sends an invite whenever the hall is entered, so the box is waited for
		// rather than clicked at once.
		Assert.True(RunUntil(() => GameObject.Find("MessageBox/btnOK") != null));
		Assert.Equal("路人甲邀请您打哥布林营地副本", GameObject.Find("MessageBox/lbContent").GetComponent<UILabel>().text);
		Click("MessageBox/btnOK");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null && MasterWnd.GetInstance<WndTeamRoom>().mRoomData.iRoomID == 101));
		Assert.Equal(101, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_ADDROOM).As<CMD_G_TeamDuplicateAddRoom>().iRoomID);
	}
}
