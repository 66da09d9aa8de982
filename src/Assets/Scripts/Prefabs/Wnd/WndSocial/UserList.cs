/*
 * One row of the social friend list. Create fills the name, grade, occupation, power and last-seen
 * labels from a CMD_G_FriendData, all in one of two colours. It then builds action buttons, either
 * from the per-type tables or from lists the caller passes. Each button sends its function name to
 * this object on click, so the strings in mTypeButtons must match the private Button* methods
 * here, most of which send friend events built by mByteFriendData. CompareTo puts online users
 * first, and clicking the row opens PopupButtons for the same type and user.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友列表功能按钮
/// </summary>
public class UserList : Unit
{
    public const string PATH = "DynamicPrefabs/Social/FriendList";
   
    public UILabel mLabelName;

    public UILabel mLabelGrade;

    public UILabel mLabelOccupation;

    public UILabel mLabelPowerValue;

    public UILabel mLabelLeaveTime;

    public GameObject mButtons;
    
    public UISprite mSpriteFrame;

    /// <summary>
    /// 社交类型
    /// </summary>
    public SocialType mType;

    /// <summary>
    /// 用户信息
    /// </summary>
    public CMD_G_FriendData mUserData;

    /// <summary>
    /// Function names per social type. Each is sent as a message to this object, so it must equal a
    /// method name below. Create reads mTypeButtonName only after finding the type here, so both
    /// tables need the same keys and lists of equal length.
    /// </summary>
    protected Dictionary<SocialType, List<string>> mTypeButtons = new Dictionary<SocialType, List<string>>()
    {
        {SocialType.Friend, new List <string> () {"ButtonPrivateChat"}},
        {SocialType.BlackList, new List <string> () {"ButtonBackListDelete"}},
        {SocialType.FriendRequest, new List <string> () {"ButtonFriendAccept", "ButtonFriendReject"}},
        {SocialType.FriendPush, new List <string> () {"ButtonFriendRequest"}},
        {SocialType.NearbyPlayer, new List <string> () {"ButtonPrivateChat"}},
    };

    /// <summary>
    /// Button captions, matched by position to the function names in mTypeButtons. For example,
    /// FriendRequest pairs ButtonFriendAccept with the take text and ButtonFriendReject with the
    /// reject text.
    /// </summary>
    protected Dictionary<SocialType, List<string>> mTypeButtonName = new Dictionary<SocialType, List<string>>()
    {
        {SocialType.Friend, new List <string> () {GameMsgManager.mMsg["MSG_CHAT_PRIVATE"]}},
        {SocialType.BlackList, new List <string> () {GameMsgManager.mMsg["MSG_COMMON_DEL"]}},
        {SocialType.FriendRequest, new List <string> () {GameMsgManager.mMsg["MSG_COMMON_TAKE"], GameMsgManager.mMsg["MSG_COMMON_REJECT"]}},
        {SocialType.FriendPush, new List <string> () {GameMsgManager.mMsg["MSG_COMMON_ADD"]}},
        {SocialType.NearbyPlayer, new List <string> () {GameMsgManager.mMsg["MSG_CHAT_PRIVATE"]}},
    };

    /// <summary>
    /// Two colour prefixes. Create uses index 1 when bLine is true and index 0 otherwise, and
    /// closes every label with "[-]".
    /// </summary>
    private readonly string[] mColor = { GameMsgManager.mMsg["MSG_SOCIAL_COLOR_1"], GameMsgManager.mMsg["MSG_SOCIAL_COLOR_2"] };

    //------------------------------------

    /// <summary>
    /// 用于显示列表顺序, 在线>离线
    /// </summary>
    /// <returns></returns>
    public override int CompareTo(object obj)
    {
        // A negative result sorts this row first. With different statuses the result is the
        // other's status minus this one's, so an online row (status above 0) against an offline
        // one gives a negative value. With equal statuses, two online rows tie at 0, and offline
        // rows compare by last exit time: this 1000 and other 900 gives -100, so the more recent
        // exit comes first. Any object that is not a UserList throws.
        UserList lobj = obj as UserList;
        if(lobj)
        {
            if( (lobj.mUserData.iF_Status) == mUserData.iF_Status)
            {
                if(mUserData.iF_Status > 0)
                    return 0;
                return (int)(lobj.mUserData.iLastExitTime - mUserData.iLastExitTime);
            }

            return (int)lobj.mUserData.iF_Status - (int)mUserData.iF_Status;
        }

        throw new ArgumentException("object is not a UserList");
    }


    // Use this for initialization
    void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="type"></param>
    /// <param name="friendData"></param>
    /// <param name="bLine"></param>
    /// <param name="funcNameList"></param>
    /// <param name="buttonNameList"></param>
    public virtual void Create(SocialType type, CMD_G_FriendData friendData, bool bLine = true, List<string> funcNameList = null, List<string> buttonNameList = null)
    {
        // Type and data are stored first because the button methods and mByteFriendData read them
        // later.
        mType = type;
        mUserData = friendData;
        switch (type)
        {
            case SocialType.Friend: break;
            case SocialType.BlackList: break;
            case SocialType.FriendRequest: break;
        }

        // With bLine true every label gets the MSG_SOCIAL_COLOR_2 prefix; with bLine false it gets
        // MSG_SOCIAL_COLOR_1.
        string strColor = mColor[bLine ? 1 : 0];

        mLabelName.text = strColor + ChatInput.BytesToString(mUserData.cF_NickName) + "[-]";
        mLabelGrade.text = strColor + mUserData.iF_Grade + "[-]";

        //职业名称
        G_ClassStatus classStatus = new G_ClassStatus();
        ScriptInfo.GetClassStatus(mUserData.iF_Occupation, ref classStatus);
        mLabelOccupation.text = strColor + ChatInput.BytesToString(classStatus.strName) + "[-]";

        //战力
        if (mLabelPowerValue != null)
            mLabelPowerValue.text = strColor + mUserData.iF_FightingPower + "[-]";
        
        //离线时间
        string displayText = string.Empty;
        // Friend requests leave the time text empty. Other types show the online text when status
        // is above 0, otherwise a relative time from iLastExitTime.
        if (mType != SocialType.FriendRequest)
        {
            if (friendData.iF_Status > 0)
                displayText = "在线";
            else
                displayText += GlobalMethod.TimeFromNow(friendData.iLastExitTime);
        }

        if (mLabelLeaveTime)
            mLabelLeaveTime.text = strColor + displayText + "[-]";

        //按键信息
        if (funcNameList == null || buttonNameList == null)
        {
            // Both caller lists are needed to replace the defaults. If either is null the type
            // tables are used, and a type without an entry gets no buttons.
            if (mTypeButtons.ContainsKey(mType))
                PrepareButton(mTypeButtons[mType], mTypeButtonName[mType]);
        }
        else
        {
            PrepareButton(funcNameList, buttonNameList);
        }
    }

    private void PrepareButton(List<string> funcNameList, List<string> buttonNameList)
    {
        // ButtonInit runs in the load callback, after the ListButton prefab has loaded, because it
        // may instantiate that same path through AddChild.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/ListButton", go => ButtonInit(funcNameList, buttonNameList));
    }

    private void ButtonInit(List<string> funcNameList, List<string> buttonNameList)
    {
        // Buttons already under mButtons are reused in order, extra ones are instantiated, and
        // leftovers are hidden at the end, so one row can be rebuilt for another type.
        int i = 0;
        float xOffset = 0f;

        // Each button sits at x = xOffset + 70 * i. One button sits at 0; two sit at -10 and 60.
        if (funcNameList.Count > 1)
            xOffset = -10;
        UIImageButton[] buttons = mButtons.GetComponentsInChildren<UIImageButton>();
        foreach (var functionName in funcNameList)
        {
            GameObject goChild;
            if(buttons != null && buttons.Length > i)
            {
                goChild = buttons[i].gameObject;
                goChild.SetActive(true);
            }
            else
            {
                //Load new child
                goChild = AssetBundleLoader.AddChild("DynamicPrefabs/Social/ListButton", mButtons);
            }
            
            goChild.name = i.ToString();
            // buttonNameList is read with the same index, so it must be at least as long as
            // funcNameList.
            goChild.GetComponentInChildren<UILabel>().text = buttonNameList[i];
            goChild.transform.localPosition = new Vector3(xOffset + (70) * i, 0, 0);
            //按键处理
            GlobalMethod.RegistObjectMessage(goChild, base.gameObject, functionName, UIButtonMessage.Trigger.OnClick, true);
            i++;
        }

        //disable exceed button
        if(buttons != null)
        for(int j = i; j < buttons.Length; j++)
        {
            // Buttons past the last used index are hidden. For example, going from two buttons to
            // one hides the second.
            buttons[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 查看按钮
    /// </summary>
    private void ButtonLookUp()
    {
    }

    /// <summary>
    /// 私聊按钮
    /// </summary>
    private void ButtonPrivateChat()
    {
        // Closes the social window, switches chat to private with this user's nickname, then opens
        // the chat window.
        SocialWnd.Destroy();
        MasterChat.SetChatType(ChatChannelType.PRIVATE, ChatInput.BytesToString(mUserData.cF_NickName));
        MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
    }

    /// <summary>
    /// 删除按钮
    /// </summary>
    private void ButtonFriendDelete()
    {
        // Like the other friend-event buttons, this sends the payload from mByteFriendData; only
        // the sub-command differs.
        HandleGameNetMessage.SendNetData(mByteFriendData,
               CMD_GAME.MAIN_G_FRIEND_EVENT,
               CMD_GAME.SUB_G_FRIEND_DELETE);
    }

    private void ButtonBackListAdd()
    {
        HandleGameNetMessage.SendNetData(mByteFriendData,
                CMD_GAME.MAIN_G_FRIEND_EVENT,
                CMD_GAME.SUB_G_FRIEND_BLACK);
    }


    private void ButtonFriendRequest()
    {
        // A friend request goes through SocialData with the UID and raw nickname bytes instead of
        // mByteFriendData.
        SocialData.SendAddFriend(mUserData.dwF_UID, mUserData.cF_NickName);
    }

    /// <summary>
    /// 接受按钮
    /// </summary>
    private void ButtonFriendAccept()
    {
        HandleGameNetMessage.SendNetData(mByteFriendData,
               CMD_GAME.MAIN_G_FRIEND_EVENT,
               CMD_GAME.SUB_G_FRIEND_ACCEPT);
    }

    /// <summary>
    /// 拒绝按钮
    /// </summary>
    private void ButtonFriendReject()
    {
        HandleGameNetMessage.SendNetData(mByteFriendData,
                CMD_GAME.MAIN_G_FRIEND_EVENT,
                CMD_GAME.SUB_G_FRIEND_REJECT);
    }

    /// <summary>
    /// 黑名单删除按钮
    /// </summary>
    private void ButtonBackListDelete()
    {
        HandleGameNetMessage.SendNetData(mByteFriendData,
                CMD_GAME.MAIN_G_FRIEND_EVENT,
                CMD_GAME.SUB_G_FRIEND_BLACK_DELETE);
    }

    private void ButtonInviteFighting()
    {
        // The invite carries the local game ID and this user's UID, with iType sent as given.
        CMD_G_TeamDuplicateInvitePlayer stu = new CMD_G_TeamDuplicateInvitePlayer();
        stu.dwUserID = PlayerInfo.m_dwGameID;
        stu.dwFirendID = mUserData.dwF_UID;
        stu.iType = 22;

        byte[] data = Converter.Struct2Bytes(stu);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEPLAYER);
    }

    /// <summary>
    /// 传送好友数据
    /// </summary>
    byte[] mByteFriendData
    {
        get
        {
            // Built fresh on every read from the current mUserData: the local game ID, the target
            // UID and the nickname copied into a 33-byte buffer, then serialized. Array.Copy
            // throws if the stored nickname is longer than 33 bytes.
            CMD_G_Friend_ARG gFriend = new CMD_G_Friend_ARG();
            gFriend.dwUserID = PlayerInfo.m_dwGameID;
            gFriend.dwF_UID = mUserData.dwF_UID;
            gFriend.cF_NickName = new byte[33];
            Array.Copy(mUserData.cF_NickName, gFriend.cF_NickName, mUserData.cF_NickName.Length);
            byte[] data = Converter.Struct2Bytes(gFriend);
            return data;
        }
    }


    public static UserList mSelectUserList
    {
        // The shared selection lives in Unit.goPressed. Reading it gives null when the pressed
        // unit is not a UserList.
        get { return Unit.goPressed as UserList; }
        set { Unit.goPressed = (value == null) ? null : value; }
    }

    protected void OnClick()
    {
        //连接点选特效
        Toggle(true);
        // Opens the pop-up actions for this row's type and user, anchored to the row's GameObject.
        PopupButtons.Show(mType, mUserData, gameObject);
    }
}
