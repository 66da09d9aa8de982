using System.Collections.Generic;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Jobs of the team area: the team-dungeon hall, rooms, invites and the team map, against the sample reply script.
public class TeamTests : GameTest
{
	readonly ITestOutputHelper m_out;
	public TeamTests(ITestOutputHelper o) { m_out = o; }

	// The team-dungeon hall, opened as the town's entry button does.
	static WndTeamDuplicate OpenHall(bool bRefuseInvite = true)
	{
		ChatTests.EnterTownOnFreePort();
		Click("MainUI/btnTeamDuplicate");
		Assert.True(RunUntil(() => TeamDuplicateData.mRoomList.Count > 0));
		if (bRefuseInvite) { Click("MessageBox/btnCancel"); }	// the sample server's friend invites on entering the hall
		Engine.Step(2);
		return MasterWnd.GetInstance<WndTeamDuplicate>();
	}

	static string[] Rooms(WndTeamDuplicate wnd)
	{
		return wnd.mGoRoomList.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<TeamRoomList>().mLabelName.text).ToArray();
	}

	static int Sent(CMD_GAME sub)
	{
		lock (StandInServers.Game.Received) { return StandInServers.Game.Received.Count(f => f.Sub == (uint)sub); }
	}

	static Frame Last(CMD_GAME sub)
	{
		lock (StandInServers.Game.Received) { return StandInServers.Game.Received.Last(f => f.Sub == (uint)sub); }
	}

	static void Push(CMD_GAME main, CMD_GAME sub, object data)
	{
		StandInServers.Game.Push((uint)main, (uint)sub, Converter.StructToBytes(data));
	}

	static string ToastText()
	{
		Toast t = Object.FindObjectOfType<Toast>();
		return t == null ? null : t.lbText.text;
	}

	[Fact]
	public void HallListsTheScenesRoomsSortedAndFindsARoom()
	{
		WndTeamDuplicate wnd = OpenHall();
		// open rooms first (by scene, the later scene first), full rooms last
		Assert.Equal(new[] { "[692A00]NO.101  [692A00]哥布林营地[-][-]", "[692A00]NO.102  [692A00]哥布林营地[-][-]", "[692A00]NO.103  [692A00]亡灵墓穴[-][-]" }, Rooms(wnd));
		Assert.Equal("5/5", wnd.mLabelRewardNum.text);
		Assert.Equal(new[] { "全部", "哥布林营地", "亡灵墓穴", "巨龙巢穴" }, wnd.mSortRoom.mLimitList.items);

		// only the rooms of the chosen scene
		wnd.mSortRoom.mLimitList.selection = "亡灵墓穴";
		Engine.Step(3);
		Assert.Equal(new[] { "[692A00]NO.103  [692A00]亡灵墓穴[-][-]" }, Rooms(wnd));

		// the room number typed in the find field: a room that is not there, a full room, then one that is
		wnd.OnSubmit("999");
		wnd.mButtonFind.SendMessage("OnClick");
		Assert.Equal("房间号不存在", ToastText());
		wnd.OnSubmit("abc");
		Assert.Equal(string.Empty, wnd.mInputFind.text);
		wnd.OnSubmit("101");
		wnd.mButtonFind.SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		Assert.Equal(101, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_ADDROOM).As<CMD_G_TeamDuplicateAddRoom>().iRoomID);
	}

	static string[] Slots(WndTeamRoom room)
	{
		return room.mUserInfoList.Select(slot => slot.Obj == null ? "-" : slot.mLabelName.text + (slot.mGoStatus.activeSelf ? " " + slot.mGoStatus.transform.Find("Label").GetComponent<UILabel>().text : "")).ToArray();
	}

	[Fact]
	public void CreateJoinQuickJoinAndLeaveRooms()
	{
		WndTeamDuplicate hall = OpenHall();
		// create: the team map lists the scenes; clicking one creates a room of it
		hall.mButtonCreate.SendMessage("OnClick");
		Engine.Step(3);
		WndTeamMap map = Object.FindObjectOfType<WndTeamMap>();
		Assert.Equal("今日剩余奖励次数：5/5", map.mLabelNum.text);
		Assert.Equal(new[] { "0", "1", "2" }, map.mGoSceneList.transform.Cast<Transform>().Select(t => t.name).ToArray());
		map.mGoSceneList.transform.Find("0").SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		CMD_G_TeamDuplicateCreateRoom create = Last(CMD_GAME.SUB_G_TEAMDUPLICATE_CREATEROOM).As<CMD_G_TeamDuplicateCreateRoom>();
		Assert.Equal(10001u, create.dwUserID);
		Engine.Step(2);
		WndTeamRoom room = MasterWnd.GetInstance<WndTeamRoom>();
		Assert.Equal(new[] { "[FFECAC]领主[-] 房主", "-", "-" }, Slots(room));
		Assert.Equal("开始战斗", room.mButtonBattle.GetComponentInChildren<UILabel>().text);
		Assert.Equal("NO.201  [692A00]哥布林营地[-]", room.mRoomInfo.mLabelName.text);

		// leave: back in the hall
		room.mButtonExitRoom.SendMessage("OnClick");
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

	[Fact]
	public void InTheRoomMoveReadyStartAndKick()
	{
		WndTeamRoom room = CreateRoom();
		room.mButtonBattle.SendMessage("OnClick");
		Assert.Equal("至少3个人才能开始战斗", ToastText());

		// the invite window's auto match fills the room with two ready members
		room.mButtonInvite.SendMessage("OnClick");
		Engine.Step(2);
		Object.FindObjectOfType<WndInvite>().mButtonsUp.First(b => b.name == "10").SendMessage("OnClick");
		Assert.True(RunUntil(() => room.mUserInfoList[2].Obj != null));
		Assert.Equal(new[] { "[FFECAC]领主[-] 房主", "[FFECAC]路人甲[-] 准备", "[FFECAC]路人乙[-] 准备" }, Slots(room));

		// drag the second member onto the first member's slot: the server answers the new order
		TeamUserSlot src = room.mUserInfoList[2], dst = room.mUserInfoList[1];
		src.SendMessage("OnLongpress");
		UICamera.lastHit = new RaycastHit { collider = dst.GetComponent<Collider>() };
		src.SendMessage("OnPress", false);
		Assert.True(RunUntil(() => Sent(CMD_GAME.SUB_G_TEAMDUPLICATE_POS) == 1 && room.mUserInfoList[1].mLabelName.text == "[FFECAC]路人乙[-]"));
		Assert.Equal(new uint[] { 10001, 10003, 10002 }, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_POS).As<CMD_G_TeamDuplicatePos>().dwUserPos);
		Assert.Equal(new[] { "[FFECAC]领主[-] 房主", "[FFECAC]路人乙[-] 准备", "[FFECAC]路人甲[-] 准备" }, Slots(room));

		// all ready: the owner starts; the server refuses for a member's stamina
		room.mButtonBattle.SendMessage("OnClick");
		Assert.True(RunUntil(() => ToastText() == "玩家路人乙体力不足"));
		Assert.Equal(201, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_BEGIN).As<CMD_G_TeamDuplicateBegin>().iRoomID);

		// kick from the member's popup (the sample server answers every leave request as my own leaving: here it
		// answers that the member left)
		StandInServers.Game.Script.Replies[((uint)CMD_GAME.MAIN_G_TEAM_DUPLICATE, (uint)CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE)] = new List<ReplyScript.Message> {
			new ReplyScript.Message { Main = (uint)CMD_GAME.MAIN_G_TEAM_DUPLICATE, Sub = (uint)CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO,
				Data = Converter.StructToBytes(new CMD_G_TeamDuplicateLeave { dwUserID = 10001, dwDstID = 10002 }) } };
		room.mUserInfoList[2].SendMessage("OnClick");
		Click("PopupButtons/3");
		Assert.True(RunUntil(() => room.mUserInfoList[2].Obj == null));
		Assert.Equal(10002u, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE).As<CMD_G_TeamDuplicateLeave>().dwDstID);
		Assert.Equal(new[] { "[FFECAC]领主[-] 房主", "[FFECAC]路人乙[-] 准备", "-" }, Slots(room));
	}

	[Fact]
	public void AMemberGetsReady()
	{
		WndTeamDuplicate hall = OpenHall();
		hall.mGoRoomList.transform.GetChild(0).SendMessage("OnClick");
		Assert.True(RunUntil(() => MasterWnd.GetInstance<WndTeamRoom>() != null));
		Engine.Step(2);
		WndTeamRoom room = MasterWnd.GetInstance<WndTeamRoom>();
		room.mButtonBattle.SendMessage("OnClick");
		Assert.True(RunUntil(() => room.mButtonBattle.GetComponentInChildren<UILabel>().text == "取消准备"));
		Assert.Equal(new[] { "[FFECAC]路人甲[-] 房主", "[FFECAC]领主[-] 准备", "-" }, Slots(room));
		Assert.Equal(101, Last(CMD_GAME.SUB_G_TEAMDUPLICATE_READY).As<CMD_G_TeamDuplicateReady>().iRoomID);
	}
}
