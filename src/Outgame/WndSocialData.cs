/*
 * Client-side cache of the player's social lists, plus helpers that send friend and blacklist
 * requests to the game server. The four static dictionaries hold friends, pending requests, the
 * blacklist and suggested friends, keyed by uint, and Destroy empties them together. The clan list
 * is not stored but rebuilt from ClanData on each read. The send helpers pack a CMD_G_Friend_ARG
 * with the local game ID, a target ID and a fixed-size nickname buffer, serialise it with
 * Converter.Struct2Bytes and send it under the friend-event main command. Before sending, the
 * duplicate and self checks compare decoded nicknames; only the friend check also tests the ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialData : MonoBehaviour
{
	public static Dictionary<uint, CMD_G_FriendData> mFriends = new Dictionary<uint, CMD_G_FriendData>(); // 好友
	public static Dictionary<uint, CMD_G_FriendData> mFriendsRequest = new Dictionary<uint, CMD_G_FriendData>(); // 邀请
	public static Dictionary<uint, CMD_G_FriendData> mBlacklist = new Dictionary<uint, CMD_G_FriendData>(); // 黑名单
	public static Dictionary<uint, CMD_G_FriendData> mFriendsPush = new Dictionary<uint, CMD_G_FriendData>(); // 好友推荐

	/// <summary>
	/// Builds a new dictionary on every read, so callers get a snapshot and any change to it is not
	/// kept. It is empty when ClanData.MyData is null. The local player is skipped, the online
	/// status is reduced to 1 or 0, and the member's user ID becomes the key.
	/// </summary>
	public static Dictionary<uint, CMD_G_FriendData> mClan // 战队
	{
		get
		{
			Dictionary<uint, CMD_G_FriendData> dicClan = new Dictionary<uint, CMD_G_FriendData>();

			if (ClanData.MyData == null)
				return dicClan;

			Dictionary<long, ValueType> mutualMembers = ClanData.MyData.GetDict(6);
			foreach (CMD_G_FightTeamMember member in mutualMembers.Values)
			{
				if (member.dwUserID == PlayerInfo.m_dwGameID)
					continue;

				CMD_G_FriendData info;
				info = new CMD_G_FriendData();
				info.dwUserID = PlayerInfo.m_dwGameID;
				info.dwF_UID = member.dwUserID;
				info.cF_NickName = member.cNickName;
				info.iF_FightingPower = member.iFightingPower;
				info.iF_Grade = member.iGrade;
				info.iF_Occupation = member.iOccupation;
				info.iF_Status = (ClientData.GetStatus(1, member.iStatus) ? 1 : 0);
				info.iLastExitTime = member.iLastExitTime;

				dicClan.Add(info.dwF_UID, info);
			}

			return dicClan;
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// mClan has no backing store, so it needs no clearing here.
	/// </summary>
	public static void Destroy()
	{
		mFriends.Clear();
		mFriendsRequest.Clear();
		mBlacklist.Clear();
		mFriendsPush.Clear();
	}

	public static void SendUpdateStatus()
	{
		// Sends only when the friend list is non-empty. The target ID is 0 and the 32-byte name is
		// blank, so the message names no friend.
		if (mFriends.Count > 0)
		{
			CMD_G_Friend_ARG m_G_Friend_ARG;
			m_G_Friend_ARG = new CMD_G_Friend_ARG();
			m_G_Friend_ARG.dwUserID = PlayerInfo.m_dwGameID;
			m_G_Friend_ARG.dwF_UID = 0;
			m_G_Friend_ARG.cF_NickName = new byte[32];
			byte[] databuffer = Converter.Struct2Bytes(m_G_Friend_ARG);

			HandleGameNetMessage.SendNetData(databuffer, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LINE);
		}
	}

	public static bool IsFriend(uint userID)
	{
		if (mFriends.ContainsKey(userID))
			return true;

		return false;
	}

	/// <summary>
	/// Linear scan that matches when any friend's decoded nickname equals the decoded name.
	/// </summary>
	public static bool IsFriend(byte[] name)
	{
		foreach (KeyValuePair<uint, CMD_G_FriendData> kvp in mFriends)
		{
			CMD_G_FriendData value = kvp.Value;
			if (ChatInput.BytesToString(value.cF_NickName) == ChatInput.BytesToString(name))
				return true;
		}

		return false;
	}

	public static bool IsBackList(byte[] name)
	{
		foreach (KeyValuePair<uint, CMD_G_FriendData> kvp in mBlacklist)
		{
			CMD_G_FriendData value = kvp.Value;

			if (ChatInput.BytesToString(value.cF_NickName) == ChatInput.BytesToString(name))
				return true;
		}
		return false;
	}

	public static void SendAddFriend(uint userID, byte[] userName)
	{
		// Refuses with a toast when the target is already a friend by name or by ID, or when the
		// name equals the player's own nickname. Otherwise userName is copied into a zero-filled
		// 32-byte field, so it must be at most 32 bytes or Array.Copy throws.
		if (IsFriend(userName) || IsFriend(userID))
		{
			Toast.Show(ChatInput.BytesToString(userName) + "已经是您的好友", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}

		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		if (ChatInput.BytesToString(masterInfo.cNickName) == ChatInput.BytesToString(userName))
		{
			Toast.Show("不能添加自己为好友", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}

		CMD_G_Friend_ARG m_G_Friend_ARG;
		m_G_Friend_ARG = new CMD_G_Friend_ARG();
		m_G_Friend_ARG.dwUserID = PlayerInfo.m_dwGameID;
		m_G_Friend_ARG.dwF_UID = userID;
		m_G_Friend_ARG.cF_NickName = new byte[32];
		if (userName != null)
			Array.Copy(userName, m_G_Friend_ARG.cF_NickName, userName.Length);
		byte[] databuffer = Converter.Struct2Bytes(m_G_Friend_ARG);

		HandleGameNetMessage.SendNetData(databuffer, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST);
	}

	public static void SendAddBackList(uint userID, byte[] userName)
	{
		// The duplicate check looks only at blacklist nicknames, not IDs. The name is copied into
		// a zero-filled 33-byte array, so a longer name makes Array.Copy throw.
		if (IsBackList(userName))
		{
			Toast.Show(ChatInput.BytesToString(userName) + "已经在您的黑名单中", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}

		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		if (ChatInput.BytesToString(masterInfo.cNickName) == ChatInput.BytesToString(userName))
		{
			Toast.Show("不能添加自己为黑名单", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}

		CMD_G_Friend_ARG m_G_Friend_ARG;
		m_G_Friend_ARG = new CMD_G_Friend_ARG();
		m_G_Friend_ARG.dwUserID = PlayerInfo.m_dwGameID;
		m_G_Friend_ARG.dwF_UID = userID;
		m_G_Friend_ARG.cF_NickName = new byte[33];
		if (userName != null)
			Array.Copy(userName, m_G_Friend_ARG.cF_NickName, userName.Length);
		byte[] databuffer = Converter.Struct2Bytes(m_G_Friend_ARG);

		HandleGameNetMessage.SendNetData(databuffer, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK);
	}

	/// <summary>
	/// Turns the seconds since leaveTime (same scale as GlobalMethod.CalcTotalSeconds) into whole
	/// hours elapsed plus one, or into days once that reaches 23 hours. Example: 5 h elapsed gives
	/// div 5 and "6小时"; 50 h gives div 50 and 51 / 24 = 2, so "2天"; 23 h gives 24 / 24 = 1 day.
	/// </summary>
	public static string GetUserLeaveTimeInfo(long leaveTime)
	{
		string str = string.Empty;

		long now = GlobalMethod.CalcTotalSeconds(DateTime.Now);

		long div = (now - leaveTime) / 3600L;
		if (div < 23)
		{
			str = div + 1 + "小时";
		}
		else
		{
			str = (div + 1) / 24 + "天";
		}

		return str;
	}
}
