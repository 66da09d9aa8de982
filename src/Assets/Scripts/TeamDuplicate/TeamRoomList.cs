/*
 * Builds one row in the list of joinable team rooms. Create loads the row prefab under a parent,
 * and init fills its labels from the room record through the shared scene setup in TeamScene. A
 * click checks, in order, that the scene is unlocked, that the difficulty is unlocked, the
 * player's grade and stamina, and stops with a toast at the first check that fails. If reward
 * count remains, the join request is sent at once. Otherwise a confirm box calls AddRoom by name,
 * which sends the same request.
 */
using UnityEngine;
using System;

public class TeamRoomList : TeamScene
{
	private CMD_G_TeamDuplicateRoom mRoomData;
	public UILabel mLabelPeopleNum;

	void Start()
	{
	}

	void Update()
	{
	}

	public void init(CMD_G_TeamDuplicateRoom roomData)
	{
		mRoomData = roomData;
		// Init must run first, because base Init sets mLabelName to the scene name, and the next
		// line wraps that text with the room number.
		Init(mRoomData.iSceneID, mRoomData.iDifficulty);
		mLabelName.text = "[692A00]NO." + mRoomData.iRoomID + "  " + mLabelName.text + "[-]";
		// Capacity is shown as a fixed 3, so iCount 2 renders as "2/3".
		mLabelPeopleNum.text = "[FFEEAC]" + mRoomData.iCount + "/" + 3 + "[-]";
	}

	/// <summary>
	/// 点击加入队伍
	/// </summary>
	void OnClick()
	{
		if (TeamDuplicateData.mScenesInfo.ContainsKey(mRoomData.iSceneID) == false)
		{
			Toast.Show("该场景您尚未开启");
			return;
		}

		// The player's per-difficulty entry is indexed by the room's difficulty, and a value of
		// zero or below counts as locked.
		if (TeamDuplicateData.mScenesInfo[mRoomData.iSceneID].mSceneInfo.iDifficulty[mRoomData.iDifficulty] <= 0)
		{
			Toast.Show("该场景难度您尚未开启");
			return;
		}

		CMD_G_MasterData masterData = TownMain.GetMasterInfo();
		if (masterData.iGrade < mTeamDuplicate.iOpenGrade)
		{
			Toast.Show("等级不足");
			return;
		}
		// The cost is added to current stamina, and the join is refused only when the sum is below
		// zero, e.g. stamina 5 with cost -6 gives -1.
		if (masterData.iStamina + mTeamDuplicate.iCostStamina < 0)
		{
			Toast.Show("体力不足");
			return;
		}

		if (TeamDuplicateData.mRewardCount > 0)
		{
			SendAddRoomMessage(mRoomData.iRoomID);
		}
		else
		{
			string content = "奖励次数不足，无法获得奖励，是否进入？";
			// "AddRoom" is the method name the confirm box invokes on this gameObject when the
			// player accepts.
			MessageBox.Show(MessageBox.MB.CONFIRM, content, gameObject, "AddRoom");
		}
	}

	public static void CreatePrefab(AssetBundleLoader.DelegateAdded finish = null)
	{
		string name = "DynamicPrefabs/TeamDuplicate/TeamRoomList";
		AssetBundleLoader.LoadPrefab(name, finish);
	}

	/// <summary>
	/// The prefab loads asynchronously, so init and finish both run inside the callback once the
	/// child exists.
	/// </summary>
	public static void Create(GameObject parent, CMD_G_TeamDuplicateRoom roomData = new CMD_G_TeamDuplicateRoom(), AssetBundleLoader.DelegateAdded finish = null)
	{
		string roomListPath = "DynamicPrefabs/TeamDuplicate/TeamRoomList";
		AssetBundleLoader.AddChild(parent, roomListPath, null, (GameObject go) =>
		{
			TeamRoomList trl = go.GetComponent<TeamRoomList>();
			trl.init(roomData);

			if (finish != null)
			{
				finish(go);
			}
		});
	}

	#region SendMessage

	void AddRoom()
	{
		SendAddRoomMessage(mRoomData.iRoomID);
	}

	public static void SendAddRoomMessage(int roomID)
	{
		// The room state is set to JOIN before the request goes out.
		TeamDuplicateData.mRoomState = TeamRoomEnum.JOIN;
		CMD_G_TeamDuplicateAddRoom _struct = new CMD_G_TeamDuplicateAddRoom();
		_struct.dwUserID = PlayerInfo.m_dwGameID;
		_struct.iRoomID = roomID;
		byte[] data = Converter.Struct2Bytes<CMD_G_TeamDuplicateAddRoom>(_struct);
		HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ADDROOM);
	}

	#endregion

}
