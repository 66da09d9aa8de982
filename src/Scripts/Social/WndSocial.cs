/*
 * Drives several social and team-dungeon UI behaviours that read shared static data and answer
 * user actions by sending network requests. Each request fills a command struct, turns it into
 * bytes with Converter.Struct2Bytes and passes it to HandleGameNetMessage with a main and sub
 * command code. WndMasterInfo is a single player-info popup tracked through the static mGo, with
 * two tab views. WndSocial draws friend, request, team and blacklist rows from SocialData, placing
 * online players first and then sorting by name. Room refresh timing, room sorting and
 * team-dungeon state are held in static fields, so every instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class WndMasterInfo : SocialWnd
{
    /// <summary>
    /// Z offset given to the popup's local position on both creation paths; Show then moves its
    /// tween target a further -3 on z.
    /// </summary>
    private const float zOff = -20;

	public ViewPlayerBaseInfo ViewBase;
	public ViewPlayerFlagInfo ViewFlag;
	/// <summary>
	/// 两个子页面的切换开关，用checkbox实现，名字就是一行代码
	/// </summary>
	public UICheckbox[] ckSwitch;

	/// <summary>
	/// Static flag shared by all instances: SendMessage stores its flag argument here and
	/// OnButtonExit clears it.
	/// </summary>
	public static bool mIsMove;

	/// <summary>
	/// The one live popup. Create does nothing while this is set, and Show re-initialises it
	/// instead of building another.
	/// </summary>
	public static GameObject mGo = null;
	
	void Start()
	{
        // The sub panel is created only when Unit.goTemp holds no object yet.
        if (Unit.goTemp == null)
            Unit.CreateSubPanel(gameObject);
	}
	
	void Update()
	{
		
	}

	/// <summary>
	/// 切换激活的标签
	/// </summary>
	/// <param name="bActive"></param>
	void OnActivate(bool bActive)
	{
        // Only activation is handled. The first checked tab decides which view stays visible; a
        // tab named neither ckBase nor ckFlag hides both, and with no tab checked both views keep
        // their current state.
        if (bActive)
        {
            foreach (var ck in ckSwitch)
            {
                if (ck.isChecked)
                {
                    ViewBase.gameObject.SetActive(ck.name == "ckBase");
                    ViewFlag.gameObject.SetActive(ck.name == "ckFlag");
                    break;
                }
            }
        }
	}

	public void Init(PVPUserInfo userInfo)
	{
		// Both views are activated before their Init calls; OnActivate then hides whichever one
		// the checked tab does not name.
		ViewBase.gameObject.SetActive(true);
		ViewFlag.gameObject.SetActive(true);

        // PVPUserInfo is a value type, since new PVPUserInfo() is its default parameter. With ref,
        // any change ViewBase makes to this local copy is seen by ViewFlag.
        ViewBase.Init(ref userInfo);
        ViewFlag.Init(ref userInfo);

		OnActivate(true);
	}

    /// <summary>
    /// Unlike Show, this does not re-initialise an existing popup. With no parent given, it tries
    /// MasterWnd2, then MasterWnd, then WndBase; if none exists it returns without creating
    /// anything, and onAdded is not called.
    /// </summary>
    public static void Create(PVPUserInfo userInfo = new PVPUserInfo(), GameObject parent = null, AssetBundleLoader.DelegateAdded onAdded = null)
    {
        if (mGo == null)
        {
            if (parent == null)
            {
                if (MasterWnd2.InstanceEx != null)
                    parent = MasterWnd2.InstanceEx.gameObject;
                else if (MasterWnd.Wnd != null)
                    parent = MasterWnd.Wnd.gameObject;
                else if (WndBase.wnd != null)
                    parent = WndBase.wnd.gameObject;
                else
                    return;
            }
            // mGo is set, the popup is positioned and Init runs, all before onAdded, so the caller
            // receives a popup that is already filled.
            CreateFixed("Social/WndMasterInfo", parent, userInfo, (go) =>
            {
                mGo = go;
                go.transform.localPosition = new Vector3(0, 0, zOff);
                mGo.GetComponent<WndMasterInfo>().Init(userInfo);
                if (onAdded != null)
                    onAdded(go);
            });
        }
    }

	public static void Show(float offset_x = 0, PVPUserInfo data = new PVPUserInfo())
	{
        if (mGo == null)
        {
			Create("Social/WndMasterInfo", true, offset_x, (go) =>
			{
				mGo = go;
                mGo.transform.localPosition = new Vector3(0, 0, zOff);
                // The z offset is applied before the tween's from is read, so the tween starts at
                // the shifted position.
                TweenPosition tp = mGo.GetComponent<TweenPosition>();
                mGo.GetComponent<WndMasterInfo>().Init(data);
                if (tp)
                {
                    tp.from = mGo.transform.localPosition;
                    tp.to += new Vector3(0, 0, -3);
                }
			});
		}
		else
		{
			mGo.GetComponent<WndMasterInfo>().Init(data);
		}
	}

	/// <summary>
	/// Asks the server for another player's info, sending this player's game id and the target id.
	/// mIsMove is stored after the request goes out.
	/// </summary>
	public static void SendMessage(UInt32 userID, Boolean flag = false)
	{
        CMD_G_ANOTHER_ARG Anotherdata = new CMD_G_ANOTHER_ARG();
		Anotherdata.dwUserID = PlayerInfo.m_dwGameID;
		
		Anotherdata.dwAnotherID = userID;
        Byte[] data = Converter.Struct2Bytes(Anotherdata);
		HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_ANOTHER_INFO);
		mIsMove = flag;
	}

	/// <summary>
	/// mIsMove is cleared before the base exit runs; the tip is hidden afterwards.
	/// </summary>
	public override void OnButtonExit(GameObject go)
	{
		mIsMove = false;
		base.OnButtonExit(go);
		BaseTip.Hide();
	}
}

public class WndSocial : SocialWnd
{
	public GameObject mUserList;
	/// <summary>
	/// Bottom-button slots by type: 0–1 Friend, 2–3 FriendRequest, 4 Team, 5 BlackList.
	/// </summary>
	public GameObject[] mButtonsDown = new GameObject[6];
	/// <summary>
	/// Tab buttons indexed by (int)SocialType. ButtonChangeType parses each tab's name as that same
	/// integer.
	/// </summary>
	public GameObject[] mButtonsUp = new GameObject[4];

	private Vector3 mUserListPos;
	private Vector4 mUserListClipRange;

	public SocialType mType;

	/// <summary>
	/// Handler method names registered on the bottom buttons; each list's order matches the slot
	/// order used in InterfaceInit.
	/// </summary>
	private Dictionary<SocialType, List<string>> mTypeButtonsDown = new Dictionary<SocialType, List<string>>
	{
        { SocialType.Friend, new List<string> {"ButtonPush", "ButtonFind"}},
        { SocialType.FriendRequest, new List<string> {"ButtonAcceptAll", "ButtonRefuseAll"}},
        { SocialType.Team, new List<string> {"ButtonTeamChat"}},
        { SocialType.BlackList, new List<string> {"ButtonAddBackList" }}
    };
	/// <summary>
	/// Index 0 is the sprite for a normal tab and index 1 is the sprite for the selected tab.
	/// </summary>
	private readonly string[] mButtonUpSpriteName = { "bt_biaoqian2", "bt_biaoqian1" };
	/// <summary>
	/// Pool of row objects reused across refreshes; rows that are not needed are hidden, not
	/// destroyed.
	/// </summary>
	private List<UserList> liUser = new List<UserList>();

	/// <summary>
	/// Set once the friend online-status request has been sent; after that, opening the Friend tab
	/// redraws directly without asking again.
	/// </summary>
	private bool linkFriend = false;
	void Start()
	{
		Unit.CreateSubPanel(gameObject);
		mUserListPos = mUserList.transform.localPosition;
		mUserListClipRange = mUserList.GetComponent<UIPanel>().clipRange;
	}
	void Update()
	{
	}

    public static void Create(SocialType type)
	{
		Create("Social/WndSocial", true, 0, (go) =>
        {
            go.GetComponent<WndSocial>().InterfaceInit(type);
        });
	}

	public void InterfaceInit(SocialType type)
	{
		mType = type;
		// All bottom buttons are hidden first, so only the current type's buttons end up visible.
		foreach (GameObject obj in mButtonsDown)
		{
			obj.SetActive(false);
		}
		int i = 0;
		if (mTypeButtonsDown.ContainsKey(mType))
		{
			switch (mType)
			{ 
				case SocialType.Friend:
					foreach (string btName in mTypeButtonsDown[mType])
					{
						mButtonsDown[i].SetActive(true);
						GlobalMethod.RegistObjectMessage(mButtonsDown[i], gameObject, btName, UIButtonMessage.Trigger.OnClick, true);
						++i;
					}
					if (linkFriend)
						UpdateDisplay();
					else
                    {
						// With friends present, the first time the tab opens it sends
						// SUB_G_FRIEND_LINE with friend id 0 and a blank 32-byte name, and makes
						// no UpdateDisplay call on that path. With no friends, the empty list is
						// drawn at once.
						if (SocialData.mFriends.Count > 0)
						{
							CMD_G_Friend_ARG data = new CMD_G_Friend_ARG();
							data.dwUserID = PlayerInfo.m_dwGameID;
							data.dwF_UID = 0;
							data.cF_NickName = new byte[32];
							Byte[] netData = Converter.Struct2Bytes(data);
							HandleGameNetMessage.SendNetData(netData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LINE);
							linkFriend = true;
						}
						else
							UpdateDisplay();
					}
					break;
				case SocialType.FriendRequest:
					foreach (string btName in mTypeButtonsDown[mType])
					{
						// Offset 2 puts the two request buttons in slots 2 and 3.
						mButtonsDown[2 + i].SetActive(true);
						GlobalMethod.RegistObjectMessage(mButtonsDown[2 + i], gameObject, btName, UIButtonMessage.Trigger.OnClick, true);
						++i;
					}
					UpdateDisplay();
					break;
				case SocialType.Team:
					mButtonsDown[4].SetActive(true);
					GlobalMethod.RegistObjectMessage(mButtonsDown[4], gameObject, mTypeButtonsDown[SocialType.Team][0], UIButtonMessage.Trigger.OnClick, true);
					// The team list is drawn only if clan member data is already loaded. Otherwise
					// GetClanData has just requested it and returns false.
					if (btEntrySocial.GetClanData())
						UpdateDisplay();
					break;
				case SocialType.BlackList:
					mButtonsDown[5].SetActive(true);
					GlobalMethod.RegistObjectMessage(mButtonsDown[5], gameObject, mTypeButtonsDown[SocialType.BlackList][0], UIButtonMessage.Trigger.OnClick, true);
					UpdateDisplay();
					break;
				default:
					break;
			}
		}
		// Every tab is reset to the normal sprite and registered, and then the current tab gets
		// the selected sprite. This relies on mButtonsUp being ordered by SocialType value.
		foreach (GameObject obj in mButtonsUp)
		{
			GlobalMethod.RegistObjectMessage(obj, gameObject, "ButtonChangeType", UIButtonMessage.Trigger.OnClick, true);
			obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = mButtonUpSpriteName[0];
		}
		mButtonsUp[(int)mType].transform.FindChild("Background").GetComponent<UISprite>().spriteName = mButtonUpSpriteName[1];
	}

	#region 更新显示
	private void PrepareInit(bool isReset)
	{
        // initDisplay runs in the load callback, so the FriendList prefab that AddChild
        // instantiates is available by then.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/FriendList", (go) =>
        {
            initDisplay(isReset);
        });
	}

	private void initDisplay(bool isReset)
	{
		UserList.mSelectUserList = null;
		// An unlisted type leaves this dictionary empty, so every pooled row ends up hidden.
		Dictionary<uint, CMD_G_FriendData> friendsList = new Dictionary<uint, CMD_G_FriendData>();
		switch (mType)
		{
			case SocialType.Friend:
				friendsList = SocialData.mFriends;
				break;
			case SocialType.BlackList:
				friendsList = SocialData.mBlacklist;
				break;
			case SocialType.FriendRequest:
				friendsList = SocialData.mFriendsRequest;
				break;
			case SocialType.Team:
				friendsList = SocialData.mClan;
				break;
			default:
				break;
		}
		// iF_Status is used directly as the index, so it must be 0 (offline) or 1 (online); any
		// other value throws.
		Dictionary<uint, string>[] onLineDictionary = new Dictionary<uint, string>[2] { new Dictionary<uint,string>(), new Dictionary<uint,string>() };//0下线，1上线
		foreach (KeyValuePair<uint, CMD_G_FriendData> friendData in friendsList)
		{
			onLineDictionary[friendData.Value.iF_Status].Add(friendData.Key, ChatInput.BytesToString(friendData.Value.cF_NickName));
		}
		int index = 0;
		// i runs 1 then 0, so online friends are handled before offline ones, each group ordered
		// by SortPinYin.
		for (int i = 1; i >= 0; --i)
		{
			List<uint> sortList = SortPinYin(onLineDictionary[i]);
			for (int j = 0; j < sortList.Count; j++)
			{
				UserList userList;
				// Pooled rows are reused by position first; a new row is instantiated only when
				// the pool runs out.
				if (index < liUser.Count)
				{
					liUser[index].gameObject.SetActive(true);
					userList = liUser[index];
				}
				else
				{
					userList = AssetBundleLoader.AddChild("DynamicPrefabs/Social/FriendList", mUserList).GetComponent<UserList>();
					liUser.Add(userList);
				}
				uint userID = sortList[j];
				userList.name = friendsList[userID].dwF_UID.ToString();
				userList.Create(mType, friendsList[userID], (friendsList[userID].iF_Status > 0 ? true : false));
				++index;
			}
		}
		// Rows left over from a longer earlier list are hidden.
		for (int i = index; i < liUser.Count; i++)
		{
			liUser[i].gameObject.SetActive(false);
		}
		int activeIndex = 0;
		// Layout follows the order after UserList's own Sort comparison, not the insertion order.
		// Active rows are placed 53 units apart from y = -25, so the third active row sits at y =
		// -25 - 2*53 = -131.
		liUser.Sort();
		for (int i = 0; i < liUser.Count; i++)
		{
			if (liUser[i].gameObject.activeSelf)
				liUser[i].cachedTransform.localPosition = new Vector3(206, -25 - (activeIndex++) * 53, 0);
		}
		// The scroll position is reset only on a full refresh.
		if (isReset)
			mUserList.GetComponent<UIDraggablePanel>().ResetPosition();
	}

	/// <summary>
	/// PrepareInit is called immediately and the coroutine then yields once; the real rebuild
	/// happens later, in the prefab load callback.
	/// </summary>
	IEnumerator InitDisplay(bool isReset = true)
	{
		PrepareInit(isReset);
		yield return 1;
	}

	/// <summary>
	/// A null obj means a full refresh with scroll reset. A boxed SocialType refreshes only if it
	/// matches the current tab, and then keeps the scroll position. Any other object type fails the
	/// cast.
	/// </summary>
	public override void UpdateDisplay(object obj = null)
	{
		bool isReset = true;
		if (obj != null)
		{
			if (mType != (SocialType)obj)
				return;
			else
				isReset = false;
		}
		// Any selected row is toggled off before the rows are rebuilt.
		if (UserList.mSelectUserList)
			UserList.mSelectUserList.Toggle(false); 
		StartCoroutine(InitDisplay(isReset));
	}
	#endregion

	#region 按钮事件
	/// <summary>
	/// 话痨,点赞
	/// </summary>
	void ButtonPush()
	{
		// This window is closed before the push window opens.
		Destroy();
		Create("Social/WndFriendPush");
	}

	/// <summary>
	/// 找基友
	/// </summary>
	void ButtonFind()
	{
		WndFindFriend.Show(SocialType.Friend);
	}

	/// <summary>
	/// 一键接受
	/// </summary>
	void ButtonAcceptAll()
	{
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
		// With no pending requests, a toast is shown and nothing is sent.
		if (SocialData.mFriendsRequest.Count <= 0)
		{
			Toast.Show("当前无好友请求");
			return;
		}
		// Friend id 0 and a blank 32-byte name are sent; the sub command SUB_G_FRIEND_ACCEPT
		// selects the action.
		CMD_G_Friend_ARG data = new CMD_G_Friend_ARG();
		data.dwUserID = PlayerInfo.m_dwGameID;
		data.dwF_UID = 0;
		data.cF_NickName = new byte[32];   
        Byte[] netData = Converter.Struct2Bytes(data);
		HandleGameNetMessage.SendNetData(netData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ACCEPT);
	}

	/// <summary>
	/// 一键拒绝
	/// </summary>
	void ButtonRefuseAll()
	{
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
		if (SocialData.mFriendsRequest.Count <= 0)
		{
			Toast.Show("当前无好友请求");
			return;
		}
		// Same payload as the accept-all request; only the sub command SUB_G_FRIEND_REJECT
		// differs.
		CMD_G_Friend_ARG data = new CMD_G_Friend_ARG();
		data.dwUserID = PlayerInfo.m_dwGameID;
		data.dwF_UID = 0;
		data.cF_NickName = new byte[32];   
        Byte[] netData = Converter.Struct2Bytes(data);
		HandleGameNetMessage.SendNetData(netData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REJECT);
	}

	void ButtonTeamChat()
	{
		// The chat channel is set to team before the chat window is created.
		Destroy();
		MasterChat.SetChatType(ChatChannelType.TEAM);
		MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
	}

    /// <summary>
    /// 黑名单按钮（和“找基友”功能差不多，只是按钮名字换了而已）
    /// </summary>
    void ButtonAddBackList()
    {
        WndFindFriend.Show(SocialType.BlackList);
    }

	/// <summary>
	/// 切换按钮
	/// </summary>
	/// <param name="go"></param>
	void ButtonChangeType(GameObject go)
	{
		// A tab name that is not an integer leaves index at 0, so it maps to SocialType value 0.
		// Choosing the current tab returns with no sound and no rebuild.
		int index = 0;
		int.TryParse(go.name, out index);
		if (mType == (SocialType)index)
			return;
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
		mType = (SocialType)index;
		InterfaceInit(mType);
	}
	#endregion

    #region 静态方法
	/// <summary>
	/// 聊天中显示拼音优先，在系统分类中以第一位排列。
	/// </summary>
	/// <param name="idToNames">传入一个未排序的ID到名称的列表</param>
	/// <returns>返回的是一个按名称排序后的ID列表</returns>
	public static List<uint> SortPinYin(Dictionary<uint, string> idToNames)
	{
		//防止传入的是一个空列表
		if (idToNames.Count <= 0)
			return new List<uint>();
		// IDs are grouped by name, so players who share a name come out next to each other, in
		// dictionary enumeration order.
		Dictionary<string, List<uint>> nameToIDs = new Dictionary<string, List<uint>>();
		foreach (KeyValuePair<uint, string> data in idToNames)
		{
			if (!nameToIDs.ContainsKey(data.Value))
				nameToIDs[data.Value] = new List<uint>();
			nameToIDs[data.Value].Add(data.Key);
		}
		string[] strings = new string[nameToIDs.Count];
		int curIndex = 0;
		foreach (KeyValuePair<string, List<uint>> data in nameToIDs)
		{
			strings[curIndex] = data.Key;
			++curIndex;
		}
		// Names are sorted with a case-sensitive, culture-aware zh-CN comparer; each name's ID
		// group is then appended in that order.
		Array.Sort(strings, StringComparer.Create(CultureInfo.GetCultureInfo("zh-CN"), false));
		List<uint> returnList = new List<uint>();
		foreach (var str in strings)
		{
			returnList.AddRange(nameToIDs[str]);
		}
		return returnList;
	}
    #endregion
}

public class btEntrySocial : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	void OnClick()
	{
		// Pending friend requests open the request tab; otherwise the friend tab opens.
		if (SocialData.mFriendsRequest.Count > 0)
		{
			WndSocial.Create(SocialType.FriendRequest);
		}
		else
		{
			WndSocial.Create(SocialType.Friend);
		}
	}

	public static bool GetClanData()
	{
		// A null MyData returns true without sending anything. Otherwise, when hasData(6) is
		// false, the member list is requested and false tells the caller to wait.
		if (ClanData.MyData != null && ! ClanData.MyData.hasData(6))
		{
			ClanEventSender.Sender.SendClanListMember();
			return false;
		}
		return true;
	}
}

public class InviteList : UserList
{
	/// <summary>
	/// Handler names for each invite type. Create looks these up by type, so a type not listed here
	/// throws KeyNotFoundException.
	/// </summary>
	public Dictionary<SocialType, List<string>> mFuncNames = new Dictionary<SocialType, List<string>>
    {
        { SocialType.FightingRequest, new List<string> { "ButtonInviteFighting"} },
        { SocialType.FightingClanRequest, new List<string> { "ButtonInviteFighting"} },
    };
	/// <summary>
	/// Button labels per type, looked up the same way as mFuncNames.
	/// </summary>
	public Dictionary<SocialType, List<string>> mButtonNames = new Dictionary<SocialType, List<string>>
    {
        { SocialType.FightingRequest, new List<string> {"邀请" }},
        { SocialType.FightingClanRequest, new List<string> {"邀请" }}
    };
	void Start()
	{

	}

	void Update()
	{

	}

	public override void Create(SocialType type, CMD_G_FriendData friendData, bool bLine = true, List<string> funcNameList = null, List<string> buttonNameList = null)
	{
		// The caller's funcNameList and buttonNameList are ignored; this type's own lists are
		// passed to the base instead.
		base.Create(type, friendData,bLine, mFuncNames[type], mButtonNames[type]);
	}

	void ButtonInviteFighting()
	{
		//判断玩家是否在房间中
		if (TeamDuplicateData.mTeamRoomData.UserInRoom(mUserData.dwF_UID))
		{
			Toast.Show("玩家" + ChatMessage.GetUserName(mUserData.dwF_UID) + "已在您的房间里!");
			return;
		}

		CMD_G_TeamDuplicateInvitePlayer invite = new CMD_G_TeamDuplicateInvitePlayer();

		invite.dwUserID = PlayerInfo.m_dwGameID;
		invite.dwFirendID = mUserData.dwF_UID;
		invite.iRoomID = WndInvite.mRoomID;
		invite.iSceneID = WndInvite.mSceneID;
		invite.iDifficulty = WndInvite.mDifficulty;
		// The invite type is this row's SocialType, so room invites and clan invites share one
		// request.
		invite.iType = (int)mType;
		Byte[] data = Converter.Struct2Bytes(invite);
		HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEPLAYER);
	}
}

public class RefreshRoomList : MonoBehaviour
{
	/// <summary>
	/// Seconds between automatic room-list refreshes.
	/// </summary>
	public float mRefreshTime = 10f;//单位：秒
	public float mDelayTiem;
	
	/// <summary>
	/// Static state shared by every instance. Start resets it to NULL, and nothing is sent until
	/// other code sets it to WaitMessage.
	/// </summary>
	public static RefreshRoomState mState;
	void Start()
	{
		mState = RefreshRoomState.NULL;
		mDelayTiem = mRefreshTime;
	}
	
	void Update()
	{
		switch (mState)
		{
			case RefreshRoomState.NULL:
				break;
			case RefreshRoomState.WaitMessage:
				mDelayTiem = mRefreshTime;
				mState = RefreshRoomState.CountTime;
				break;
			case RefreshRoomState.CountTime:
				mDelayTiem -= Time.deltaTime;
				if (mDelayTiem <= 0)
					mState = RefreshRoomState.SendRefresh;
				break;
			case RefreshRoomState.SendRefresh:
				mState = RefreshRoomState.WaitMessage;
				CMD_G_TeamDuplicateEnter data = new CMD_G_TeamDuplicateEnter();
				data.dwUserID = PlayerInfo.m_dwGameID;
                Byte[] netData = Converter.Struct2Bytes(data);
				HandleGameNetMessage.PostNetData(netData, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_UPDATROOM);
				break;
			default:
				break;
		}
	}
}

public class SortRoom : MonoBehaviour
{
	public UIPopupList mLimitList;
	
	/// <summary>
	/// Rooms with 3 or more players get this added to their scene id; a full room in scene 5 gets
	/// key 10005, which keeps it after all rooms that are not full. This holds while scene ids stay
	/// below 10000.
	/// </summary>
	public static int mSortKey = 10000;//优先显示没有满的副本，3人房间满了以后，将其排序键值＋10000
    /// <summary>
    /// -1 means every scene.
    /// </summary>
    public int mSceneID;//选择的副本ID，-1为全部
	private Dictionary<string, int> mNameToIDs = new Dictionary<string, int>();

	void Start()
	{
	}
	
	void Update()
	{
	}

	public void Init()
	{
		// The list is rebuilt with the "全部" entry first and then one entry per scene. A failed
		// script lookup is logged but its name is still added; for duplicate names, the first
		// scene id is kept.
		mLimitList.items.Clear();
		mLimitList.items.Add("全部");

		foreach (KeyValuePair<int, TeamDuplicateSceneData> data in TeamDuplicateData.mScenesInfo)
		{
			G_TeamDuplicate teamValue = new G_TeamDuplicate();
			if (ScriptInfo.GetTeamDuplicate(data.Value.mSceneInfo.iSceneID, 0, ref teamValue) <= 0)
            {
                Debug.LogError("读取脚本失败，id = " + data.Value.mSceneInfo.iSceneID);
            }
			string name = ChatInput.BytesToString(teamValue.cSceneName);
			mLimitList.items.Add(name);
			if (!mNameToIDs.ContainsKey(name))
				mNameToIDs.Add(name, data.Value.mSceneInfo.iSceneID);
		}
		mLimitList.onSelectionChange = OnSelectionChange;
	}

	private void OnSelectionChange(string item)
	{
		// "全部" must match the first item added in Init.
		if (item == "全部")
			mSceneID = -1;
		else
			mSceneID = mNameToIDs[item];
        MasterWnd.UpdateDisplay<WndTeamDuplicate>(mSceneID);
	}

	public static List<CMD_G_TeamDuplicateRoom> SortRoomList(Dictionary<int, CMD_G_TeamDuplicateRoom> data)
	{
		Dictionary<int, CMD_G_TeamDuplicateRoom> infoRooms = data;
		Dictionary<int, List<CMD_G_TeamDuplicateRoom>> dicRooms = new Dictionary<int, List<CMD_G_TeamDuplicateRoom>>();
		foreach (KeyValuePair<int, CMD_G_TeamDuplicateRoom> room in infoRooms)
		{
			// Rooms are grouped by scene and by whether they are full.
			int sortKey = room.Value.iSceneID + (room.Value.iCount < 3 ? 0 : mSortKey);
			if (!dicRooms.ContainsKey(sortKey))
			{
				dicRooms.Add(sortKey, new List<CMD_G_TeamDuplicateRoom>());
			}
			dicRooms[sortKey].Add(room.Value);
		}
		List<int> listRooms = new List<int>();
		foreach (KeyValuePair<int, List<CMD_G_TeamDuplicateRoom>> data2 in dicRooms)
		{
			listRooms.Add(data2.Key);
		}
		// Keys are sorted ascending and then read from the end, so higher scene ids come first
		// within each group. For example, open rooms in scenes 3 and 7 plus a full room in scene 7
		// come out as 7, 3, then 10007.
		listRooms.Sort();
		List<CMD_G_TeamDuplicateRoom> returnRooms = new List<CMD_G_TeamDuplicateRoom>();
		//所有没有满的房间
		for (int i = listRooms.Count - 1; i >= 0; --i)
		{
			if (listRooms[i] >= mSortKey)
				continue;
			// Rooms sharing a key keep dictionary enumeration order.
			foreach (CMD_G_TeamDuplicateRoom room in dicRooms[listRooms[i]])
			{
				returnRooms.Add(room);
			}
		}
		//满了的房间
		for (int i = listRooms.Count - 1; i >= 0; --i)
		{
			if (listRooms[i] < mSortKey)
				continue;
			foreach (CMD_G_TeamDuplicateRoom room in dicRooms[listRooms[i]])
			{
				returnRooms.Add(room);
			}
		}
		return returnRooms;
	}

	public static List<CMD_G_TeamDuplicateRoom> SortByID(Dictionary<int, CMD_G_TeamDuplicateRoom> data, int sceneID)
	{
		// The filtering works on a copy, so the caller's dictionary stays unchanged. Keys are
		// collected first because entries cannot be removed while enumerating.
		Dictionary<int, CMD_G_TeamDuplicateRoom> infoRooms = new Dictionary<int, CMD_G_TeamDuplicateRoom>(data);
		List<int> removeRooms = new List<int>();
		//移除除了指定副本ID外的数据
		foreach (KeyValuePair<int, CMD_G_TeamDuplicateRoom> room in data)
		{
			if(room.Value.iSceneID != sceneID)
				removeRooms.Add(room.Key);
		}
		foreach (int item in removeRooms)
		{
			infoRooms.Remove(item);
		}
		return SortRoomList(infoRooms);
	}
}

public class TeamDuplicateData : MonoBehaviour
{
	public static Dictionary<int, TeamDuplicateSceneData> mScenesInfo = new Dictionary<int, TeamDuplicateSceneData>();
	public static Dictionary<int, CMD_G_TeamDuplicateRoom> mRoomList = new Dictionary<int, CMD_G_TeamDuplicateRoom>();
	public static TeamRoomData mTeamRoomData = new TeamRoomData();

    /// <summary>
    /// 折叠窗口状态
    /// </summary>
	public static TeamRoomEnum mRoomState = TeamRoomEnum.NULL;

    /// <summary>
    /// 自动匹配状态
    /// </summary>
	public static bool mAutoCheck = false;

	/// <summary>
	/// Worked out from which window is open; when both are open, the room list wins.
	/// </summary>
	public static TeamWindowEnum mWindowState
	{
		get
		{
			if(MasterWnd.GetInstance<WndTeamDuplicate>()!=null)
                return TeamWindowEnum.RoomList;
			if(MasterWnd.GetInstance<WndTeamRoom>()!=null)
                return TeamWindowEnum.Room;
            return TeamWindowEnum.NULL;
		}
	}

	/// <summary>
	/// Remaining rewarded runs are fMinVal of value range 1300 minus runs already fought, clamped
	/// at zero: 5 minus 7 gives 0.
	/// </summary>
	public static int mRewardCount
	{
		get
		{
            G_ValueRange valueRange = new G_ValueRange();
            ScriptInfo.GetValueRange(1300, ref valueRange);
			CMD_G_MasterData masterData = TownMain.GetMasterInfo();
			int returnCount = (int)valueRange.fMinVal - masterData.iTeamDuplicateFightingTimes;
			return returnCount >= 0 ? returnCount : 0;
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public static bool IsRoomExit(int id)
	{
		if (mRoomList.ContainsKey(id))
			return true;
		return false;
	}

	public static void CreateRoom(int sceneID, int difficulty)
	{
		CMD_G_TeamDuplicateCreateRoom data = new CMD_G_TeamDuplicateCreateRoom();
		data.dwUserID = PlayerInfo.m_dwGameID;
		data.iSceneID = sceneID;
		data.iDifficulty = difficulty;
        Byte[] netData = Converter.Struct2Bytes(data);
		HandleGameNetMessage.SendNetData(netData, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CREATEROOM);

		// The guide arrow is paused once the create request has been sent.
		GuideArrow.Pause();
	}

	/// <summary>
	/// Scene and room data and both states are reset; mTeamRoomData is left unchanged.
	/// </summary>
	public static void Destroy()
	{
		mScenesInfo.Clear();
		mRoomList.Clear();
		mRoomState = TeamRoomEnum.NULL;
		mAutoCheck = false;
	}
}
