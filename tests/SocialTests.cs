using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of the social area, from the town against the sample game server: the friends window's lists, finding a
// friend, requests, deleting and the black list (asking first), looking a player up and talking to him privately.
public class SocialTests : GameTest
{
	/// <summary>
	/// Path prefix of the friends window.
	/// </summary>
	const string WND = "WndSocial/";

	// Enters the town (a new game: what an earlier game of this process left is gone) and opens the friends window;
	// with requests waiting it opens on them, TAB (0 friends, 3 black list) switches
	static void OpenFriends(int tab = -1)
	{
		SocialData.Destroy();
		SocialWnd.Destroy();
		EnterTown();
		Click("MainUI/btnFriend");
		WaitFor("WndSocial");
		// Tab buttons are named by their index.
		if (tab >= 0) { Click(WND + "mButtonsUp/" + tab); }
		// Two frames for the list to be built.
		Engine.Step(2);
	}

	// The list's active rows, top first
	static string[] Rows()
	{
		// Highest y first, so the top row comes first; rows are named by user id.
		return GameObject.Find(WND + "mUserList").GetComponentsInChildren<UserList>().OrderByDescending(u => u.transform.localPosition.y).Select(u => u.name).ToArray();
	}

	static string Text(string path)
	{
		return WaitFor(path).GetComponent<UILabel>().text;
	}

	static bool Toasted(string text)
	{
		// Any toast matches, since several may be up at once.
		return RunUntil(() => Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text == text));
	}

	static CMD_G_Friend_ARG LastSent(CMD_GAME sub)
	{
		// Waits for at least one sent message, then takes the latest.
		Assert.True(RunUntil(() => ChatTests.Sent(sub).Length > 0));
		return ChatTests.Sent(sub).Last().As<CMD_G_Friend_ARG>();
	}

	static CMD_G_FriendData Friend(uint uid, string name)
	{
		// dwUserID is the lord's id, 10001; names go in 32-byte fields.
		return new CMD_G_FriendData { dwUserID = 10001, dwF_UID = uid, cF_NickName = ChatTests.Bytes(name, 32), iF_Grade = 11, iF_Occupation = 1, iF_Status = 1 };
	}

	// A row's popup (PopupButtons) button I, and the box's answer
	static void Popup(string row, int i, string asked = null)
	{
		Click(WND + "mUserList/" + row);
		Click("PopupButtons/" + i);
		// Without ASKED no box is expected.
		if (asked == null) { return; }
		Assert.Equal(asked, Text("MessageBox/lbContent"));
		Click("MessageBox/btnOK");
	}

	[Fact]
	public void FriendsWindowListsEachTabOnlineFirst()
	{
		OpenFriends();
		// a request waits (the friend button's count): the window opens on the requests
		Assert.Equal("1", GameObject.Find("MainUI/btnFriend/lbTip").GetComponent<UILabel>().text);
		// Only the requester's row is listed.
		Assert.Equal(new[] { "20004" }, Rows());
		Assert.Equal("bt_biaoqian1", GameObject.Find(WND + "mButtonsUp/1/Background").GetComponent<UISprite>().spriteName);

		// friends: their online state asked again; online first, then the last to leave
		Click(WND + "mButtonsUp/0");
		// Waits for the online answer to reorder the list.
		Assert.True(RunUntil(() => Rows().Length == 3 && Rows()[1] == "20008"));
		Assert.Equal(new[] { "20002", "20008", "20003" }, Rows());
		Assert.Equal(10001u, LastSent(CMD_GAME.SUB_G_FRIEND_LINE).dwUserID);
		// Online rows are drawn in [692A00], offline ones in [808080].
		Assert.Equal("[692A00]在线[-]", Text(WND + "mUserList/20002/mLabelLeaveTime"));
		Assert.Equal("[692A00]21[-]", Text(WND + "mUserList/20002/mLabelGrade"));
		Assert.Equal("[808080]<1分钟[-]", Text(WND + "mUserList/20008/mLabelLeaveTime"));
		Assert.Equal("[808080]弓箭手[-]", Text(WND + "mUserList/20003/mLabelOccupation"));
		Assert.Equal("[808080]>7天[-]", Text(WND + "mUserList/20003/mLabelLeaveTime"));
		Assert.Equal("私聊", Text(WND + "mUserList/20002/mButtons/0/Label"));

		Click(WND + "mButtonsUp/3");
		Assert.Equal(new[] { "20007" }, Rows());
		// The black list tab shows button 5 and drops button 0.
		Assert.True(GameObject.Find(WND + "mButtonsDown/5").activeSelf);
		Assert.Null(GameObject.Find(WND + "mButtonsDown/0"));
	}

	[Fact]
	public void FindAFriendByNameOrFromTheRecommended()
	{
		OpenFriends(0);
		Click(WND + "mButtonsDown/1");
		Assert.Equal("添加好友", Text("WndFindFriend/mLabelTitle"));
		Type("WndFindFriend/mInput", "铁壁");
		Click("WndFindFriend/mButtonLeft");
		Assert.True(Toasted("铁壁:好友请求成功"));
		CMD_G_Friend_ARG sent = LastSent(CMD_GAME.SUB_G_FRIEND_REQUEST);
		Assert.Equal("铁壁", Converter.Bytes2String(sent.cF_NickName));
		// Found by name, so no user id is sent: 0.
		Assert.Equal(0u, sent.dwF_UID);
		Assert.Null(GameObject.Find("WndFindFriend"));

		// the recommended players: one asked from his row, the sent one leaves the list
		Click(WND + "mButtonsDown/0");
		Assert.True(RunUntil(() => GameObject.Find("WndFriendPush/mUserList/20006") != null));
		// The request goes from 20005's own row button.
		Click("WndFriendPush/mUserList/20005/mButtons/0");
		Assert.True(RunUntil(() => GameObject.Find("WndFriendPush/mUserList/20005") == null));
		Assert.Equal(20005u, LastSent(CMD_GAME.SUB_G_FRIEND_REQUEST).dwF_UID);
		Assert.NotNull(GameObject.Find("WndFriendPush/mUserList/20006"));
	}

	[Fact]
	public void RequestsAreAcceptedOrRefusedAndPushedOnesAppear()
	{
		OpenFriends();
		ChatTests.Push(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST, Friend(20005, "铁壁"));
		Assert.True(RunUntil(() => Rows().Length == 2));
		Assert.Equal("2", GameObject.Find("MainUI/btnFriend/lbTip").GetComponent<UILabel>().text);

		// one accepted: the server's answer makes him a friend
		Click(WND + "mUserList/20004/mButtons/0");
		Assert.True(RunUntil(() => SocialData.mFriends.ContainsKey(20004)));
		Assert.Equal(20004u, LastSent(CMD_GAME.SUB_G_FRIEND_ACCEPT).dwF_UID);
		Assert.Equal(new[] { "20005" }, Rows());

		// all refused
		Click(WND + "mButtonsDown/3");
		Assert.True(RunUntil(() => Rows().Length == 0));
		// A uid of 0 refuses them all.
		Assert.Equal(0u, LastSent(CMD_GAME.SUB_G_FRIEND_REJECT).dwF_UID);
		// The count label is gone at zero.
		Assert.Null(GameObject.Find("MainUI/btnFriend/lbTip"));
		// two asking under one name are both listed
		ChatTests.Push(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST, Friend(20005, "铁壁"));
		ChatTests.Push(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST, Friend(20006, "铁壁"));
		Assert.True(RunUntil(() => Rows().Length == 2));
		Click(WND + "mButtonsUp/0");
		// The one accepted earlier is now among the friends.
		Assert.True(RunUntil(() => Rows().Contains("20004")));
	}

	[Fact]
	public void DeleteAndBlackListAskFirst()
	{
		OpenFriends(0);
		Click(WND + "mUserList/20003");
		Click("PopupButtons/1");
		// Cancelled first; the Single check below shows that cancelling sent nothing.
		Click("MessageBox/btnCancel");
		Popup("20003", 1, "是否要删除好友月影?");
		Assert.True(RunUntil(() => !Rows().Contains("20003")));
		Assert.Single(ChatTests.Sent(CMD_GAME.SUB_G_FRIEND_DELETE));
		Assert.Equal(20003u, LastSent(CMD_GAME.SUB_G_FRIEND_DELETE).dwF_UID);

		Popup("20008", 2, "是否要把用户夜枭加入到黑名单中？");
		Assert.True(RunUntil(() => SocialData.mBlacklist.ContainsKey(20008)));
		// Black listing removes him from the friends.
		Assert.False(SocialData.mFriends.ContainsKey(20008));
		Click(WND + "mButtonsUp/3");
		// The newly black listed player is above the one already there.
		Assert.Equal(new[] { "20008", "20007" }, Rows());
		Popup("20007", 1, "是否要将用户黑影从黑名单中删除?");
		Assert.True(RunUntil(() => Rows().Length == 1));
		Assert.Equal(20007u, LastSent(CMD_GAME.SUB_G_FRIEND_BLACK_DELETE).dwF_UID);
	}

	[Fact]
	public void LookUpAPlayerAndTalkToHimPrivately()
	{
		OpenFriends(0);
		Popup("20002", 0);
		const string INFO = "WndMasterInfo/";
		Assert.Equal("[FFFF00][VIP1][-]雷霆", Text(INFO + "ViewBase/mLabelName"));
		Assert.Equal(20002u, ChatTests.Sent(CMD_GAME.SUB_G_MASTER_ANOTHER_INFO)[0].As<CMD_G_ANOTHER_ARG>().dwAnotherID);
		Assert.Equal("< 晨曦之翼 >", Text(INFO + "ViewBase/mLabelClan"));
		Assert.Equal("队长", Text(INFO + "ViewBase/mLabelRank"));
		Assert.Equal("it_1001", GameObject.Find(INFO + "ViewBase/mSlotEquip/15/Item/spIcon").GetComponent<UISprite>().spriteName);
		// Slot 12 has no item.
		Assert.Null(GameObject.Find(INFO + "ViewBase/mSlotEquip/12/Item"));
		// The flag view is built only on switching to it.
		Assert.Null(GameObject.Find(INFO + "ViewFlag"));

		// his flag: level 2 (four of six slots), two elements and what they add
		Click(INFO + "ckSwitch/ckFlag");
		Assert.Null(GameObject.Find(INFO + "ViewBase"));
		Assert.Equal("LV.2", Text(INFO + "ViewFlag/lbLevel"));
		Assert.Equal("生命      [00FF00]+20[-]\n攻击      [00FF00]+3[-]\n", Text(INFO + "ViewFlag/lbStatus"));
		Assert.Equal(new[] { "it_9001", "it_9002" }, GameObject.Find(INFO + "ViewFlag/goSlots").GetComponentsInChildren<Item>().Select(i => i.spIcon.spriteName).ToArray());

		// the friend's private chat button: the chat window, on the private channel to him
		Click(WND + "mUserList/20002/mButtons/0");
		Assert.Equal("雷霆", WaitFor("WndChat/inPrivateName").GetComponent<UIInput>().text);
		Assert.Equal("私聊", Text("WndChat/lbShortCut"));
		Assert.Null(GameObject.Find("WndSocial"));
	}

	[Fact]
	public void RequestsAndBlackListKeepTheirRules()
	{
		OpenFriends(0);
		// not sent: a friend already, oneself, nothing to accept or refuse
		Click(WND + "mButtonsDown/1");
		Type("WndFindFriend/mInput", "雷霆");
		Click("WndFindFriend/mButtonLeft");
		Assert.True(Toasted("雷霆已经是您的好友"));
		Click(WND + "mButtonsDown/1");
		Type("WndFindFriend/mInput", "领主");
		Click("WndFindFriend/mButtonLeft");
		Assert.True(Toasted("不能添加自己为好友"));
		Click(WND + "mButtonsUp/1");
		Click(WND + "mUserList/20004/mButtons/1");
		// The row's refusal empties the list, so refuse-all has nothing left.
		Assert.True(RunUntil(() => Rows().Length == 0));
		Click(WND + "mButtonsDown/2");
		Assert.True(Toasted("当前无好友请求"));
		Click(WND + "mButtonsUp/3");
		Click(WND + "mButtonsDown/5");
		Assert.Equal("添加黑名单", Text("WndFindFriend/mLabelTitle"));
		Type("WndFindFriend/mInput", "黑影");
		Click("WndFindFriend/mButtonLeft");
		Assert.True(Toasted("黑影已经在您的黑名单中"));
		// None of the locally refused actions reached the server.
		Assert.Empty(ChatTests.Sent(CMD_GAME.SUB_G_FRIEND_REQUEST));
		Assert.Empty(ChatTests.Sent(CMD_GAME.SUB_G_FRIEND_BLACK));
		Assert.Empty(ChatTests.Sent(CMD_GAME.SUB_G_FRIEND_ACCEPT));

		// the server's refusals: the friend limits, not found, the black list full
		ChatTests.Push(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST_S, new CMD_G_Friend_RSP { dwF_UID = 20005, cF_NickName = ChatTests.Bytes("铁壁", 32), iResult = 1 });
		Assert.True(Toasted("铁壁好友请求失败,已达好友上限"));
		ChatTests.Push(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST_S, new CMD_G_Friend_RSP { dwF_UID = 20005, cF_NickName = ChatTests.Bytes("铁壁", 32), iResult = 2 });
		Assert.True(Toasted("铁壁好友请求失败,对方已达好友上限"));
		ChatTests.Push(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_NO_FOUND, new CMD_G_Friend_ARG { dwF_UID = 20009, cF_NickName = ChatTests.Bytes("路人丙", 32) });
		Assert.True(Toasted("用户不存在"));
		// This refusal has no body.
		ChatTests.Push(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_LIMIT);
		Assert.True(Toasted("黑名单已满"));
	}
}
