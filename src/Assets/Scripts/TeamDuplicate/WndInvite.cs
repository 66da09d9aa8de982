/*
 * Invite window listing online friends or clan members to invite into a team room. Start requests
 * a social status refresh and saves the list's starting position and clip range. UpdateDisplay
 * with no argument preloads the row prefab, then runs ListInit. ListInit clears old rows, restores
 * the saved values, and adds one row per online member, ordered by WndSocial.SortPinYin.
 * UpdateDisplay with a user id marks that row's first button as invited and disables it. The tab
 * buttons route to ButtonChangeType, and the auto-match tab sends a match request and closes the
 * window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WndInvite : WndBase
{
	public GameObject mUserList;
	public GameObject[] mButtonsUp;

	private Vector3 mUserListPos;
	private Vector4 mUserListClipRange;

	public SocialType mType = SocialType.InviteFriendFighting;

	public static int mRoomID;
	public static int mSceneID;
	public static int mDifficulty;

	private Dictionary<uint, InviteList> mInviteList = new Dictionary<uint, InviteList>();
	private readonly string[] mButtonUpSpriteName = {"bt_cheng", "bt_huang"};

	void Awake()
	{
		GuideArrow.Pause();
	}

	void Start()
	{
		SocialData.SendUpdateStatus();
		// These are saved so that every rebuild can scroll the list back to its starting state.
		mUserListPos = mUserList.transform.localPosition;
		mUserListClipRange = mUserList.GetComponent<UIPanel>().clipRange;
		InterfaceInit();
	}

	void Update()
	{
	}

	private void InterfaceInit()
	{
		foreach (GameObject buttonUp in mButtonsUp)
		{
			GlobalMethod.RegistObjectMessage(buttonUp, this.gameObject, "ButtonChangeType");
		}
	}

	private IEnumerator ListInit()
	{
		// Yields once, so the rebuild happens on a later frame.
		yield return 1;

		mInviteList.Clear();
		UserList.mSelectUserList = null;

		GlobalMethod.DestroyChildren(mUserList.transform);
		mUserList.transform.localPosition = mUserListPos;
		mUserList.GetComponent<UIPanel>().clipRange = mUserListClipRange;

		//属性初始化
		Dictionary<uint, CMD_G_FriendData> mList = new Dictionary<uint, CMD_G_FriendData>();
		// Types other than the two invite tabs leave the list empty.
		switch (mType)
		{
			case SocialType.InviteFriendFighting:
				mList = SocialData.mFriends;
				break;
			case SocialType.InviteTeamFighting:
				mList = SocialData.mClan;
				break;
		}

		Dictionary<uint, string>[] sortByStatus = new Dictionary<uint, string>[2]
		{
			new Dictionary<uint, string>(), new Dictionary<uint, string>()
		};
		foreach (var cmd in mList)
		{
			// iF_Status indexes a two-entry array, so only 0 or 1 fit, and only bucket 1 gets
			// rows.
			sortByStatus[cmd.Value.iF_Status].Add(cmd.Key, ChatInput.BytesToString(cmd.Value.cF_NickName));
		}

		int i = 0;
		List<uint> mOnline = WndSocial.SortPinYin(sortByStatus[1]);
		foreach (uint id in mOnline)
		{
			// Rows are added in callbacks. i counts rows as each callback runs and spaces them 48
			// apart: the first at y -25, the second at -73.
			AssetBundleLoader.AddChild(mUserList, "DynamicPrefabs/TeamDuplicate/InviteList", null, (GameObject go) =>
			{
				go.name = mList[id].dwF_UID.ToString();
				InviteList e = go.GetComponent<InviteList>();
				e.Create(mType, mList[id], true);
				go.transform.localPosition = new Vector3(233, -25 - i * 48);
				++i;

				mInviteList.Add(id, e);
			});
		}
		// Dragging is enabled only when more than six rows have been counted.
		mUserList.GetComponent<UIDraggablePanel>().enabled = i > 6 ? true : false;
	}

	public override void UpdateDisplay(object obj=null)
	{
		if (obj != null)
		{
			uint dwF_UID = (uint) obj;
			// The row's child named "0" is its invite button. obj must be a uint key already in
			// mInviteList.
			Transform mInvited = mInviteList[dwF_UID].mButtons.transform.FindChild("0");
			mInvited.GetComponentInChildren<UILabel>().text = "已邀请";
			mInvited.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			InterfaceInit();
			AssetBundleLoader.LoadPrefab("DynamicPrefabs/TeamDuplicate/InviteList", (GameObject go) =>
			{
				StartCoroutine(ListInit());
			});
		}
	}

	void ButtonChangeType(GameObject go)
	{
		int type = 0;
		// Tab buttons are named by SocialType value, and clicking the current tab does nothing.
		int.TryParse(go.name, out type);
		if ((int) mType == type)
			return;
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		mType = (SocialType) type;

		if (mType == SocialType.InviteAuto)
		{
			// A room with three members is full, so the window closes without matching.
			if (TeamDuplicateData.mTeamRoomData.GetTeamUserNum() >= 3)
			{
				Destroy(gameObject);
				Toast.Show("房间人数已满，无法自动匹配");
				return;
			}

			CMD_G_TeamDuplicateAutoMatch request = new CMD_G_TeamDuplicateAutoMatch();
			request.dwUserID = PlayerInfo.m_dwGameID;

			byte[] data = Converter.Struct2Bytes<CMD_G_TeamDuplicateAutoMatch>(request);
			HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_AUTOMATCH);
			Destroy(gameObject);
		}
		else
		{
			//按钮状态更新
			foreach (GameObject mButtonUp in mButtonsUp)
			{
				// Every tab first gets the unselected sprite, and then the clicked tab gets the
				// selected one.
				mButtonUp.transform.FindChild("Background").GetComponent<UISprite>().spriteName = mButtonUpSpriteName[0];
			}
			go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = mButtonUpSpriteName[1];


			// The friends tab only requests a status refresh. The clan tab redraws directly, but
			// only when GetClanData returns true.
			if (mType == SocialType.InviteFriendFighting)
			{
				SocialData.SendUpdateStatus();
			}
			else if (mType == SocialType.InviteTeamFighting)
			{
				if (btEntrySocial.GetClanData())
					UpdateDisplay();
			}
		}
	}

	public static void Show(int roomID, int sceneID, int difficulty, GameObject parent = null, AssetBundleLoader.DelegateFinish func = null)
	{
		// With no parent given, the window opens under MasterWnd's object when one exists.
		if (parent == null && MasterWnd.Wnd != null)
			parent = MasterWnd.Wnd.gameObject;

		Create("TeamDuplicate/WndInvite", parent, (GameObject go) =>
		{
			WndInvite wnd = go.GetComponent<WndInvite>();
			// Room, scene and difficulty are stored in static fields shared by every instance, and
			// are set once the window exists.
			mRoomID = roomID;
			mSceneID = sceneID;
			mDifficulty = difficulty;

			if (func != null)
			{
				func(wnd);
			}
		});
	}
}
