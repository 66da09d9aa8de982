/*
 * Context popup of action buttons, shown at the current touch point for a player entry. Show loads
 * the container prefab, replaces any popup already open, places it under the touch and keeps it on
 * screen with LimitPos. Once the button prefab has loaded, Create builds one button per entry for
 * the given SocialType. A clicked button sends its method name as a message to the container,
 * where a Button handler acts on the static mUserData and then destroys the popup. Only one popup
 * is tracked, in the static mPopupButtons, and every handler reads the data from the last Create
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupButtons : MonoBehaviour
{
	public static GameObject mPopupButtons;
	static SocialType mType;
	public static CMD_G_FriendData mUserData;

	/// <summary>
	/// mTypeFunc lists handler method names and mTypeButtonName the matching labels. Create pairs
	/// them by index, so both lists for a type must have the same length and order. A SocialType
	/// missing from either dictionary makes Create throw KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<SocialType, List<string>> mTypeFunc =
		new Dictionary<SocialType, List<string>>() {
            {SocialType.MASTER, new List<string>() {"ButtonLoopUpMove",
													"ButtonFriendDeleteAsk",
													"ButtonBackListAddAsk"}},
            {SocialType.TEAM_MATE, new List<string>() {"ButtonLoopUpMove"}},
            {SocialType.ROOM_MEMBER, new List<string>() {"ButtonLoopUpMove",
														"ButtonBackListDeleteAsk"}},
			{SocialType.INVITING_MEMBER, new List<string>() {"ButtonLoopUpMove"}},
			{SocialType.INVITING_FRIEND, new List<string>() {"ButtonLoopUpMove",
															"ButtonFriendRequest"}},
			{SocialType.CHAT, new List<string>() {"ButtonLookUp",
												  "ButtonFriendRequest",
												  "ButtonBackListAddAsk",
												  "ButtonPrivateChat"}},
			{SocialType.RAID_KP, new List<string>() {"ButtonLookUp",
													"ButtonFriendRequest",
													"ButtonBackListAddAsk",
													"ButtonKickout"}},
			{SocialType.RAID_MEMBER, new List<string>() {"ButtonLookUp",
														"ButtonFriendRequest",
														"ButtonBackListAddAsk"}},
			{SocialType.CLAN, new List<string>() {"ButtonLookUp"}},
			{SocialType.CLAN_APPLICATION, new List<string>() {"ButtonLookUp"}},
        };

	static readonly Dictionary<SocialType, List<string>> mTypeButtonName =
		new Dictionary<SocialType, List<string>>() {
            {SocialType.MASTER, new List<string>() {"查看",
													"删除",
													"黑名单"}},
            {SocialType.TEAM_MATE, new List<string>() {"查看"}},
            {SocialType.ROOM_MEMBER, new List<string>() {"查看",
														"删除"}},
			{SocialType.INVITING_MEMBER, new List<string>() {"查看"}},
			{SocialType.INVITING_FRIEND, new List<string>() {"查看",
															"添加好友"}},
			{SocialType.CHAT, new List<string>() {"查看",
												  "添加好友",
												  "黑名单",
												  "私聊"}},
			{SocialType.RAID_KP, new List<string>() {"查看",
													"添加好友",
													"黑名单",
													"踢出房间"}},
			{SocialType.RAID_MEMBER, new List<string>() {"查看",
														"添加好友",
														"黑名单"}},
			{SocialType.CLAN, new List<string>() {"查看"}},
			{SocialType.CLAN_APPLICATION, new List<string>() {"查看"}},
		};

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public static void Show(SocialType type, CMD_G_FriendData friendData, GameObject parent = null)
	{
		// Without a parent, the popup goes under the object named "PanelUI 2 MessageBox". All work
		// happens in the load callback, so any earlier popup is destroyed there, just before the
		// new one is stored.
		if (parent == null)
		{
			parent = GameObject.Find("PanelUI 2 MessageBox");
		}

		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Social/PopupButtons", null
		, delegate(GameObject go)
		{
			// Unity's overloaded null test also treats an already destroyed popup as null, so a
			// popup that a handler has closed is skipped here.
			if (mPopupButtons != null)
			{
				Destroy(mPopupButtons);
				mPopupButtons = null;
			}

			mPopupButtons = go;

			AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/PopupButton"
			, delegate(GameObject g)
			{
				Create(type, friendData);
			}
			);

			// The touch's screen point goes to world space through the UI camera and then into the
			// parent's local space. The popup sits 3 units to the right of it at z -33.
			Vector3 screen = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0f);
			Vector3 world = UICamera.currentCamera.ScreenToWorldPoint(screen);
			Vector3 local = mPopupButtons.transform.parent.InverseTransformPoint(world);
			mPopupButtons.transform.localPosition = new Vector3(local.x + 3f, local.y, -33f);

			LimitPos(mPopupButtons.transform);
		}
		);
	}

	/// <summary>
	/// Clamps the popup inside a screen rectangle in UIRoot space, with a 20-unit margin. Width is
	/// manualHeight scaled by the screen aspect: manualHeight 640 on a 1136x640 screen gives 1136
	/// by 640, so the edges must stay within x ±548 and y ±300. The transform is parented to the UI
	/// root only while it is measured, then put back under its old parent.
	/// </summary>
	static void LimitPos(Transform tf)
	{
		GameObject UI_Root = GameObject.Find("UI Root (2D)");
		float Screen_Height = UI_Root.GetComponent<UIRoot>().manualHeight;
		float Screen_Width = Screen.width * Screen_Height / Screen.height;

		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(tf);
		Transform parent = tf.parent;
		tf.parent = UI_Root.transform;
		Vector3 loc = tf.localPosition;
		loc.x += b.center.x + b.size.x / 2;

		//Calculation of the four sides
		float east = loc.x + b.center.x - b.size.x / 2;
		float west = loc.x + b.center.x + b.size.x / 2;
		float north = loc.y + b.center.y + b.size.y / 2;
		float south = loc.y + b.center.y - b.size.y / 2;

		//Judgement if out of scope
		float diff = 20f; 
		// east holds the left edge and west the right edge of the bounds. A side past its margin
		// moves loc so that side lies on the margin. When the popup is wider than the allowed
		// area, the west rule runs second and wins; the same holds for south over north.
		if (east <= -Screen_Width / 2 + diff)
		{
			loc.x = -Screen_Width / 2 + b.size.x / 2 - b.center.x + diff;
		}
		if (west >= Screen_Width / 2 - diff)
		{
			loc.x = Screen_Width / 2 - b.size.x / 2 - b.center.x - diff;
		}
		if (north >= Screen_Height / 2 - diff)
		{
			loc.y = Screen_Height / 2 - b.size.y / 2 - b.center.y - diff;
		}
		if (south <= -Screen_Height / 2 + diff)
		{
			loc.y = -Screen_Height / 2 + b.size.y / 2 - b.center.y + diff;
		}

		tf.localPosition = loc;
		tf.parent = parent;
	}

	/// <summary>
	/// Buttons are named "0", "1", … and stacked 40 units apart downward, and each click sends its
	/// mTypeFunc name to mPopupButtons. The Frame sprite is then scaled to the container's widget
	/// bounds plus 10 units and centred on them at z 1. A collider is added over the whole
	/// container.
	/// </summary>
	static void Create(SocialType type, CMD_G_FriendData friendData)
	{
		mType = type;
		mUserData = friendData;

		int i = 0;
		foreach (string func in mTypeFunc[mType])
		{
			GameObject btn = AssetBundleLoader.AddChild("DynamicPrefabs/Social/PopupButton", mPopupButtons);
			btn.name = i.ToString();
			btn.transform.localPosition = new Vector3(0, -40 * i, 0);
			btn.GetComponentInChildren<UILabel>().text = mTypeButtonName[mType][i];
			GlobalMethod.RegistObjectMessage(btn, mPopupButtons, func, UIButtonMessage.Trigger.OnClick, true);

			i++;
		}

		Bounds pos = NGUIMath.CalculateRelativeWidgetBounds(mPopupButtons.transform);
		UISprite frame = mPopupButtons.transform.FindChild("Frame").GetComponent<UISprite>();
		frame.transform.localScale = new Vector3(pos.size.x + 10f, pos.size.y + 10f, 0);
		frame.transform.localPosition = new Vector3(pos.center.x, pos.center.y, 1);

		NGUITools.AddWidgetCollider(mPopupButtons);
	}

	void ButtonLookUp()
	{
		// ButtonLookUp and ButtonLoopUpMove differ only in the bool passed to
		// WndMasterInfo.SendMessage. A dwF_UID of 0 only shows a toast. Every handler destroys the
		// popup at the end, whatever the branch.
		if (mUserData.dwF_UID == 0)
		{
			Toast.Show("查找不到该玩家信息", null, "DynamicPrefabs/UIToast/Toast");
		}
		else
		{
			WndMasterInfo.SendMessage(mUserData.dwF_UID, false);
		}

		Destroy(gameObject);
	}

	void ButtonLoopUpMove()
	{
		if (mUserData.dwF_UID == 0)
		{
			Toast.Show("查找不到该玩家信息", null, "DynamicPrefabs/UIToast/Toast");
		}
		else
		{
			WndMasterInfo.SendMessage(mUserData.dwF_UID, true);
		}

		Destroy(gameObject);
	}

	void ButtonFriendRequest()
	{
		// Sends the friend request at once, without the name and self checks done in
		// SocialData.SendAddFriend.
		HandleGameNetMessage.SendNetData(mByteFriendData
										, CMD_GAME.MAIN_G_FRIEND_EVENT
										, CMD_GAME.SUB_G_FRIEND_REQUEST);

		Destroy(gameObject);
	}

	void ButtonFriendDeleteAsk()
	{
		// The confirm handlers only ask. The title and question are joined with '\0', and the box
		// names a method on SocialMessage.mGo and passes the packed friend data, leaving the
		// actual change to that method.
		MessageBox.Show(MessageBox.MB.CONFIRM
						, "删除好友\0是否要删除好友" + ChatInput.BytesToString(mUserData.cF_NickName) + "?"
						, SocialMessage.mGo
						, "ButtonFriendDelete"
						, mByteFriendData);
		Destroy(gameObject);
	}

	void ButtonBackListAddAsk()
	{
		MessageBox.Show(MessageBox.MB.CONFIRM
						, "加入黑名单\0是否要把用户" + ChatInput.BytesToString(mUserData.cF_NickName) + "加入到黑名单中？"
						, SocialMessage.mGo
						, "ButtonBackListAdd"
						, mByteFriendData);
		Destroy(gameObject);
	}

	void ButtonBackListDeleteAsk()
	{
		MessageBox.Show(MessageBox.MB.CONFIRM
						, "删除黑名单\0是否要将用户" + ChatInput.BytesToString(mUserData.cF_NickName) + "从黑名单中删除?"
						, SocialMessage.mGo
						, "ButtonBackListDelete"
						, mByteFriendData);
		Destroy(gameObject);
	}

	void ButtonPrivateChat()
	{
		// When MasterChat.IsExit is true, only ChatPrivateChange runs. Otherwise the private
		// channel is set to this nickname before WndChat is opened.
		if (MasterChat.IsExit)
		{
			MasterChat.ChatPrivateChange();
		}
		else
		{
			MasterChat.SetChatType(ChatChannelType.PRIVATE, ChatInput.BytesToString(mUserData.cF_NickName));
			MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
		}

		Destroy(gameObject);
	}

	void ButtonKickout()
	{
		// Sends a team-duplicate leave message naming the local game ID as sender and mUserData's
		// ID as target.
		CMD_G_TeamDuplicateLeave m;
		m = new CMD_G_TeamDuplicateLeave();
		m.dwUserID = PlayerInfo.m_dwGameID;
		m.dwDstID = mUserData.dwF_UID;
		byte[] buffer = Converter.Struct2Bytes(m);
		HandleGameNetMessage.SendNetData(buffer, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE);

		Destroy(gameObject);
	}

	/// <summary>
	/// Built anew on each read from the current mUserData. The nickname is copied into a
	/// zero-filled 32-byte field, so a longer cF_NickName makes Array.Copy throw.
	/// </summary>
	byte[] mByteFriendData
	{
		get
		{
			CMD_G_Friend_ARG m_G_Friend_ARG;
			m_G_Friend_ARG = new CMD_G_Friend_ARG();
			m_G_Friend_ARG.dwUserID = PlayerInfo.m_dwGameID;
			m_G_Friend_ARG.dwF_UID = mUserData.dwF_UID;
			m_G_Friend_ARG.cF_NickName = new byte[32];
			Array.Copy(mUserData.cF_NickName, m_G_Friend_ARG.cF_NickName, mUserData.cF_NickName.Length);
			return Converter.Struct2Bytes(m_G_Friend_ARG);
		}
	}
}
