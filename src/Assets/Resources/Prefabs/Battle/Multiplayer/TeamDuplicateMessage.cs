/*
 * Dispatches team-dungeon server messages to handlers that update the shared TeamDuplicateData,
 * open or refresh windows, and show toasts. Start registers every (main, sub) pair in a dictionary
 * keyed by both IDs, and HandleNetMsg looks each incoming message up in it. Static fields carry
 * invite, reopen and battle state between windows and scene loads; OnDestroy resets all of them
 * except mIsBattle. An accepted invite can pass through several steps: RespondInvite may leave the
 * current room or load Town first, and LeaveInfo joins the invited room once the leave is
 * confirmed.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class TeamDuplicateMessage : GameMsgHandler
{
    /// <summary>
    /// Holds the last invite received from another player. MessageBoxInvite, RespondInvite and
    /// LeaveInfo read its room, scene and difficulty.
    /// </summary>
    public static CMD_G_TeamDuplicateInvitePlayer mInvitePlayer = new CMD_G_TeamDuplicateInvitePlayer();
    /// <summary>
    /// MessageBoxInvite sets this to 2, RespondInvite to 3 when Town must load first, and join or
    /// refuse sets it to 0. LeaveInfo joins the invited room only at 2.
    /// </summary>
    public static int mInviteState = 0;
    //邀请 0没有邀请消息 1有邀请消息并且匹配界面未打开 2有邀请消息并且匹配界面被重新打开 3有邀请消息并且匹配界面也没有关闭
    public static int mReopen = 0;//组队窗口被重新打开 1 未打开 2 重新打开 3 组队匹配被重新打开
    //游戏对象
    public static GameObject mGo = null;
    /// <summary>
    /// Set when another player removed this player from the room. RoomListInfo shows the kicked
    /// message once the room list has arrived, then clears the flag.
    /// </summary>
    bool mIsMessageBox = false;
    //是否进入战斗
    public static bool mIsBattle = false;
    /// <summary>
    /// Key is main ID shifted left 32 bits plus sub ID. Example: main 5 and sub 3 give 5 × 2^32 +
    /// 3.
    /// </summary>
    Dictionary<long, ReceiveMsg> MesParser = new Dictionary<long, ReceiveMsg>();
    delegate void ReceiveMsg(CMD_Net_Mes nm);

    /// <summary>
    /// mGo must be set before any invite box appears, because MessageBoxInvite uses it as the
    /// callback target.
    /// </summary>
    void Start()
    {
        mGo = gameObject;
        RegisterMsg();
    }

    void Update()
    {
    }
    void OnDestroy()
    {
        mGo = null;
        mReopen = 0;
        mInviteState = 0;
        mInvitePlayer = new CMD_G_TeamDuplicateInvitePlayer();
    }
    void RegisterMsg()
    {
        // Unregisters old entries first, since Dictionary.Add throws on a key already present.
        ClearMessage();
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CREATEINFO, RoomCreateInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ROOMINFO, RoomInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ADDINFO, AddInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_POSINFO, PostionInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_READY, ReadyInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_BEGININFO, BeginInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_CHANGEINFO, RoomChangeInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEINFO, InviteInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_REFUSE, InviteRefuse);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO, LeaveInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_ROOMLIST, RoomListInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_UPDATROOMINFO, RefreshRoomInfo);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_DATAERROR, DataError);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_AUTOMATCH, AutoMatch);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_FIGHTINGTIMES, FightingTimesUpdate);
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TEAMDUPLICATE_FIGHTING, FightingInfo);
        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TEAMDUPLICATE_REWARD, FightingReward);
        Regist(CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_AUTOMATCHFAIL, AutoMatchFail);
    }
    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        // Must match the key HandleNetMsg builds, or registered handlers are never found.
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }
    void ClearMessage()
    {
        foreach (var item in MesParser)
        {
            // Reverses the Regist packing: the high 32 bits give main and the low 32 bits give
            // sub.
            long main = item.Key >> 32;
            long sub = item.Key & 0xffffffff;
            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        long key = ((long)netData.dwMainID << 32) + netData.dwSubID;
        // Messages with no registered handler are dropped silently.
        if (MesParser.ContainsKey(key))
            MesParser[key](netData);
    }

    /// <summary>
    /// Reports room creation results. Codes other than NOFREE and FAIL show no toast.
    /// </summary>
    void RoomCreateInfo(CMD_Net_Mes nm)
    {

        CMD_G_TeamDuplicateCreateInfo createInfo = Converter.Bytes2Struct<CMD_G_TeamDuplicateCreateInfo>(nm.byteData);
        Debug.LogError("创建房间失败，错误码=" + (ENUM_TeamDuplicate)createInfo.iCreateInfo);
        if ((ENUM_TeamDuplicate)createInfo.iCreateInfo == ENUM_TeamDuplicate.TEAMDUPLICATE_CREATE_NOFREE)
        {
            Toast.Show("已创建房间");
        }
        if ((ENUM_TeamDuplicate)createInfo.iCreateInfo == ENUM_TeamDuplicate.TEAMDUPLICATE_CREATE_FAIL)
        {
            Toast.Show("创建房间失败");
        }
    }
    /// <summary>
    /// Runs after a new room snapshot. If the player whose card is being dragged
    /// (TeamUserSlot.mSrcID) is no longer in the room, it resets that slot's display, destroys the
    /// dragged object and clears the drag state to 0 and -1.
    /// </summary>
    void SelectUserDelect()
    {
        if (!TeamDuplicateData.mTeamRoomData.UserInRoom(TeamUserSlot.mSrcID))
        {
            Debug.LogError(Unit.goTemp);
            if (Unit.goTemp != null)
            {
                TeamUser go = Unit.goTemp.GetComponentInChildren<TeamUser>();
                if (go != null)
                {
                    WndTeamRoom wnd = MasterWnd.GetInstance<WndTeamRoom>();
                    if (wnd != null)
                    {
                        wnd.mUserInfoList[TeamUserSlot.selectID].Reset();
                        wnd.mUserInfoList[TeamUserSlot.selectID].RemoveObj();
                    }
                    GameObject.Destroy(go.gameObject);
                }
                TeamUserSlot.mSrcID = 0;
                TeamUserSlot.selectID = -1;
            }
        }
    }
    /// <summary>
    /// Replaces the stored room snapshot and then chooses how to show it from mRoomState. CREATE
    /// and JOIN open the room window, POSITION refreshes it, and every other state refreshes with
    /// the selection, unless a battle is running.
    /// </summary>
    void RoomInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateRoomInfo info = Converter.Bytes2Struct<CMD_G_TeamDuplicateRoomInfo>(nm.byteData);

        TeamDuplicateData.mTeamRoomData.mRoomInfo = info;

        // Captured before SelectUserDelect resets mSrcID, so the refresh still carries the ID
        // selected before cleanup.
        SelectUser selectData = new SelectUser();
        selectData.userID = TeamUserSlot.mSrcID;
        Debug.Log(TeamUserSlot.mSrcID + ",,," + TeamUserSlot.selectID);
        SelectUserDelect();

        Debug.LogError(TeamDuplicateData.mRoomState);
        switch (TeamDuplicateData.mRoomState)
        {
            case TeamRoomEnum.CREATE:
            case TeamRoomEnum.JOIN:
                MasterWnd.Create("TeamDuplicate/WndTeamRoom");
                break;


            case TeamRoomEnum.POSITION:
                MasterWnd.UpdateDisplay<WndTeamRoom>();
                break;
            default:
                // When this player's own action caused the update while the map window is open,
                // the map window is closed first.
                if (WndBase.GetInstance<WndTeamMap>() != null && info.dwUserID == PlayerInfo.m_dwGameID)
                {
                    WndBase.wnd.OnButtonExit();
                }
                if (!mIsBattle)
                {
                    MasterWnd.UpdateDisplay<WndTeamRoom>(selectData);
                }
                break;


        }
        // The spinner is hidden and the state reset only when this player caused the update, so
        // other players' changes leave a pending own request alone.
        if (info.dwUserID == PlayerInfo.m_dwGameID)
        {
            DestroyNetIcon();
            TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;
        }
    }
    /// <summary>
    /// Resets the room state before reporting, so a failed join does not make a later room info
    /// open the room window.
    /// </summary>
    void AddInfo(CMD_Net_Mes nm)
    {
        TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;
        CMD_G_TeamDuplicateAddInfo addInfo = Converter.Bytes2Struct<CMD_G_TeamDuplicateAddInfo>(nm.byteData);
        Debug.LogError("加入房间错误，错误码=" + (ENUM_TeamDuplicate)addInfo.iAddInfo);
        if ((ENUM_TeamDuplicate)addInfo.iAddInfo == ENUM_TeamDuplicate.TEAMDUPLICATE_ADD_NOFREE)
        {
            Toast.Show("已在房间");
            return;
        }
        if ((ENUM_TeamDuplicate)addInfo.iAddInfo == ENUM_TeamDuplicate.TEAMDUPLICATE_FASTADD_NOFREE)
        {
            Toast.Show("搜索不到合适的房间，加入失败");
            return;
        }
        Toast.Show("加入房间失败");
    }
    /// <summary>
    /// Clears the POSITION state for the same reason. Only CHANGEPOS_FAIL shows a toast.
    /// </summary>
    void PostionInfo(CMD_Net_Mes nm)
    {
        TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;
        CMD_G_TeamDuplicatePosInfo posInfo = Converter.Bytes2Struct<CMD_G_TeamDuplicatePosInfo>(nm.byteData);
        Debug.LogError("阵位调整出错， 错误码=" + posInfo.iChangeInfo);
        switch ((ENUM_TeamDuplicate)posInfo.iChangeInfo)
        {
            case ENUM_TeamDuplicate.TEAMDUPLICATE_CHANGEPOS_FAIL:
                Toast.Show("换阵位失败");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Ready messages cover every member. This player's own message also hides the spinner and
    /// resets the room window's ready button before the shared data is toggled.
    /// </summary>
    void ReadyInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateReady readyInfo = Converter.Bytes2Struct<CMD_G_TeamDuplicateReady>(nm.byteData);
        if (readyInfo.dwUserID == PlayerInfo.m_dwGameID)
        {
            DestroyNetIcon();
            MasterWnd.GetInstance<WndTeamRoom>().SetReady();
            MasterWnd.GetInstance<WndTeamRoom>().ButtonInit();
        }

        // The toggle must happen before the slot display is redrawn, because SetReady on the slot
        // reads the updated status.
        TeamDuplicateData.mTeamRoomData.SetReady(readyInfo.dwUserID);
        int order = TeamDuplicateData.mTeamRoomData.GetPositionOrder(readyInfo.dwUserID);
        MasterWnd.GetInstance<WndTeamRoom>().mUserInfoList[order].SetReady(order);
        MasterWnd.GetInstance<WndTeamRoom>().onStateChange();
        // Skips ReadyInit for a player whose card is being dragged, so the dragged object keeps
        // its current look.
        if (Unit.goTemp != null)
        {
            TeamUser go = Unit.goTemp.GetComponentInChildren<TeamUser>();
            if (go != null && go.Data.dwUserID == readyInfo.dwUserID)
            {
                return;
            }
        }
        MasterWnd.GetInstance<WndTeamRoom>().mUserInfoList[order].ReadyInit();
    }
    /// <summary>
    /// Reports why a start request failed. The player prefix is empty when this player is the one
    /// affected, and unknown codes show nothing.
    /// </summary>
    void BeginInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateBeginInfo beginInfo = Converter.Bytes2Struct<CMD_G_TeamDuplicateBeginInfo>(nm.byteData);
        string player = string.Empty;
        if (beginInfo.dwDstID != PlayerInfo.m_dwGameID)
        {
            player = "玩家" + TeamDuplicateData.mTeamRoomData.GetUserName(beginInfo.dwDstID);
        }
        Debug.LogError(beginInfo.dwDstID + "------");
        switch ((ENUM_TeamDuplicate)beginInfo.iBeginInfo)
        {
            case ENUM_TeamDuplicate.TEAMDUPLICATE_BEGIN_SCENE:
                Toast.Show(player + "场景未开启");
                break;
            case ENUM_TeamDuplicate.TEAMDUPLICATE_BEGIN_STAMINA:
                Toast.Show(player + "体力不足");
                break;
            case ENUM_TeamDuplicate.TEAMDUPLICATE_BEGIN_STATUS:
                Toast.Show(player + "未准备");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The name prefix is added only when the affected player is someone else.
    /// </summary>
    void RoomChangeInfo(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateChangeInfo changeInfo = Converter.Bytes2Struct<CMD_G_TeamDuplicateChangeInfo>(nm.byteData);
        string player = string.Empty;
        if (changeInfo.dwDstUserID != PlayerInfo.m_dwGameID)
        {
            player = "玩家" + TeamDuplicateData.mTeamRoomData.GetUserName(changeInfo.dwDstUserID);
        }
        Toast.Show(player + "尚未开启该地图");
    }
    /// <summary>
    /// Handles two kinds of message. When dwUserID is this player, it is the result of an invite
    /// this player sent. Otherwise it is an incoming invite from another player.
    /// </summary>
    void InviteInfo(CMD_Net_Mes nm)
    {
        // Invites are dropped entirely while the team dungeon feature is unavailable to the
        // player.
        if (!MainUI.GetFunc(MainUI.FUNC.TeamDuplicate)) //未开放功能
            return;
        CMD_G_TeamDuplicateInvitePlayer invitePlayer = Converter.Bytes2Struct<CMD_G_TeamDuplicateInvitePlayer>(nm.byteData);

        if (invitePlayer.dwUserID == PlayerInfo.m_dwGameID)
        {
            switch ((ENUM_TeamDuplicate)invitePlayer.iType)
            {
                case ENUM_TeamDuplicate.TEAMDUPLICATE_INVAIT_SUC:
                    DestroyNetIcon();
                    WndBase.UpdateDisplay<WndInvite>(invitePlayer.dwFirendID);
                    break;
                case ENUM_TeamDuplicate.TEAMDUPLICATE_INVAIT_FAIL:
                    DestroyNetIcon();
                    Toast.Show("邀请失败");
                    break;
                default:
                    break;
            }
        }
        else
        {
            //邀请
            mInviteState = 1;
            // Stored even during battle or while the room window is open, so the invite can be
            // shown later through the public MessageBoxInvite.
            mInvitePlayer = invitePlayer;
            //战斗中
            if (mIsBattle)
                return;
            // The box is shown right away only when neither the room window nor ClanRelicFight is
            // open.
            if (MasterWnd.GetInstance<WndTeamRoom>() == null && MasterWnd.GetInstance<ClanRelicFight>() == null)
            {
                MessageBoxInvite();
            }
        }
    }
    /// <summary>
    /// Looks up the scene name by scene ID and difficulty, and passes RespondInvite and
    /// RefuseInvite on mGo as the confirm and cancel callbacks.
    /// </summary>
    public static void MessageBoxInvite()
    {
        mInviteState = 2;
        string nickName = ChatMessage.GetUserName(mInvitePlayer.dwUserID);
        G_TeamDuplicate teamDuplicate = new G_TeamDuplicate();
        ScriptInfo.GetTeamDuplicate(mInvitePlayer.iSceneID, mInvitePlayer.iDifficulty, ref teamDuplicate);
        MessageBox.Show(MessageBox.MB.F_CONFIRM, nickName + "邀请您打" + ChatInput.BytesToString(teamDuplicate.cSceneName) + "副本",
                                             mGo, "RespondInvite", null, mGo, "RefuseInvite", null);
    }
    /// <summary>
    /// Outside the room window, accepting joins right away when the next level is Town. Otherwise
    /// it loads Town and leaves mInviteState at 3. Inside a room, it only sends an exit; LeaveInfo
    /// sees mInviteState 2 and joins the invited room.
    /// </summary>
    void RespondInvite()
    {

        if (TeamDuplicateData.mWindowState != TeamWindowEnum.Room)
        {
            if (Loading.NextLevelName == "Town")
            {
                SocialWnd.Destroy();
                if (WndBase.wnd != null)
                    WndBase.wnd.OnButtonExit();
                TeamRoomList.SendAddRoomMessage(mInvitePlayer.iRoomID);
                mInviteState = 0;
            }
            else
            {
                mInviteState = 3;
                Loading.LoadLevel("Town");
            }
        }
        else
        {
            WndTeamRoom.SendMessageExitRoom();
        }
    }
    void RefuseInvite()
    {
        mInviteState = 0;
    }
    void InviteRefuse(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateRefuse refuse = Converter.Bytes2Struct<CMD_G_TeamDuplicateRefuse>(nm.byteData);
        Toast.Show(ChatMessage.GetUserName(refuse.dwUserID) + "拒绝了您的副本邀请");
    }
    //离开房间操作
    void LeaveInfo(CMD_Net_Mes nm)
    {
        // dwUserID is the player who acted and dwDstID is the player removed. A leave this player
        // started with the quick-exit flag set ends after the spinner is hidden and the flag is
        // cleared.
        CMD_G_TeamDuplicateLeave leave = Converter.Bytes2Struct<CMD_G_TeamDuplicateLeave>(nm.byteData);
        if (leave.dwUserID == PlayerInfo.m_dwGameID)
        {
            //发送消息菊花
            DestroyNetIcon();
            if (WndTeamRoom.mIsQuickExit)
            {
                WndTeamRoom.mIsQuickExit = false;
                return;
            }
        }


        // When this player is the one removed, the room data is replaced with an empty snapshot so
        // IsInRoom turns false.
        if (leave.dwDstID == PlayerInfo.m_dwGameID)
        {
            if (MasterWnd.GetInstance<WndTeamRoom>() != null)
            {
                TeamDuplicateData.mTeamRoomData = new TeamRoomData();
                TeamDuplicateData.mTeamRoomData.mRoomInfo = new CMD_G_TeamDuplicateRoomInfo();
                // A pending accepted invite is joined as soon as the room list window opens.
                if (mInviteState == 2)
                {
                    MasterWnd.Create("TeamDuplicate/WndTeamDuplicate");
                    TeamRoomList.SendAddRoomMessage(mInvitePlayer.iRoomID);
                    mInviteState = 0;
                }
                else
                {
                    // The window is opened first, and the kicked box waits for the room list in
                    // RoomListInfo.
                    MasterWnd.Create("TeamDuplicate/WndTeamDuplicate");
                    if (leave.dwUserID != PlayerInfo.m_dwGameID)
                    {
                        mIsMessageBox = true;
                    }
                }
            }
            else if (leave.dwUserID != PlayerInfo.m_dwGameID)
            {
                // The room window is not open, so mReopen is set to 2 along with the kicked flag.
                mIsMessageBox = true;
                mReopen = 2;
            }
        }
        else
        {
            // Another member left, so only that slot is cleared and the room window is refreshed.
            TeamDuplicateData.mTeamRoomData.ClearUserData(leave.dwDstID);
            MasterWnd.UpdateDisplay<WndTeamRoom>();
        }

    }
    /// <summary>
    /// Parses the list before showing the kicked box, so the box appears over the refreshed list.
    /// </summary>
    void RoomListInfo(CMD_Net_Mes nm)
    {
        RefreshRoomList.mState = RefreshRoomState.CountTime;
        RefreshRoomInfo(nm);
        if (mIsMessageBox)
        {
            mIsMessageBox = false;
            MessageBox.Show(MessageBox.MB.OK, "您已被踢出房间");
        }
    }

    /// <summary>
    /// Layout is a CMD_G_TeamDuplicateEnterRoom header, then iSceneLen bytes of scene structs, then
    /// iRoomLen bytes of room structs. Each dictionary is cleared and rebuilt; when an ID appears
    /// twice, the later entry wins.
    /// </summary>
    void RefreshRoomInfo(CMD_Net_Mes nm)
    {
        // A message shorter than the header is logged and ignored.
        int len1 = Marshal.SizeOf(typeof(CMD_G_TeamDuplicateEnterRoom));
        if (nm.byteData == null || nm.byteData.Length < len1)
        {
            Debug.LogError("消息长度不一致");
            return;
        }
        // The header is copied into unmanaged memory because Marshal.PtrToStructure reads from a
        // pointer. The buffer is freed right after.
        IntPtr curr1 = Marshal.AllocHGlobal(len1);

        Marshal.Copy(nm.byteData, 0, curr1, len1);
        CMD_G_TeamDuplicateEnterRoom enterRoom = (CMD_G_TeamDuplicateEnterRoom)Marshal.PtrToStructure(curr1, typeof(CMD_G_TeamDuplicateEnterRoom));
        Marshal.FreeHGlobal(curr1);
        CMD_G_TeamDuplicateScene[] scenes = UnpackDataToStructs<CMD_G_TeamDuplicateScene>(nm.byteData, len1, enterRoom.iSceneLen);
        // A bad scene block returns before the room list is touched, so the old rooms stay in
        // place.
        if (scenes == null)
            return;

        TeamDuplicateData.mScenesInfo.Clear();
        foreach (var info in scenes)
        {
            TeamDuplicateSceneData sceneData = new TeamDuplicateSceneData();

            sceneData.mSceneInfo = info;
            if (!TeamDuplicateData.mScenesInfo.ContainsKey(info.iSceneID))
            {
                TeamDuplicateData.mScenesInfo.Add(info.iSceneID, sceneData);
            }
            else
            {
                TeamDuplicateData.mScenesInfo[info.iSceneID] = sceneData;
            }
        }

        // The room block starts right after the scene block, at header size plus iSceneLen.
        CMD_G_TeamDuplicateRoom[] roomInfos = UnpackDataToStructs<CMD_G_TeamDuplicateRoom>(nm.byteData, len1 + enterRoom.iSceneLen, enterRoom.iRoomLen);
        if (roomInfos == null)
            return;
        TeamDuplicateData.mRoomList.Clear();
        foreach (var info in roomInfos)
        {
            if (!TeamDuplicateData.mRoomList.ContainsKey(info.iRoomID))
            {
                TeamDuplicateData.mRoomList.Add(info.iRoomID, info);
            }
            else
            {
                TeamDuplicateData.mRoomList[info.iRoomID] = info;
            }
        }
        // The window refreshes only when both blocks were parsed.
        MasterWnd.UpdateDisplay<WndTeamDuplicate>();
    }

    /// <summary>
    /// 将byte[]转为一个结构体数组，前面已经读取过的byte会被跳过
    /// </summary>
    /// <typeparam name="T">结构体类型</typeparam>
    /// <param name="data">原始数据</param>
    /// <param name="offset">读取的起始位置</param>
    /// <param name="len">希望读出的数组总长度（单位byte）</param>
    /// <returns></returns>
    public static T[] UnpackDataToStructs<T>(byte[] data, int offset, int len) where T : struct
    {
        // Struct size comes from the marshalled layout, so the wire format must match it byte for
        // byte.
        int structSize = Marshal.SizeOf(typeof(T));
        // The sum is done in long so a large offset plus len cannot overflow past the check. A len
        // of 0 passes and gives an empty array.
        if (data == null || offset < 0 || len < 0 || (long)offset + len > data.Length)
        {
            Debug.LogError("消息长度不一致");
            return null;
        }
        // Example: with 12-byte structs, a len of 36 gives 3 structs, while 30 is rejected as a
        // partial struct.
        if (len % structSize != 0)
        {
            Debug.LogError("消息长度不一致");
            return null;
        }
        T[] results = new T[len / structSize];
        for (int i = 0; i < len / structSize; i++)
        {
            // Each struct gets its own unmanaged buffer, which is freed before the next one is
            // read.
            IntPtr curr1 = Marshal.AllocHGlobal(structSize);

            Marshal.Copy(data, offset + i * structSize, curr1, structSize);

            results[i] = (T)Marshal.PtrToStructure(curr1, typeof(T));
            Marshal.FreeHGlobal(curr1);

        }
        return results;
    }
    void DataError(CMD_Net_Mes nm)
    {
        Toast.Show("数据错误");
    }
    /// <summary>
    /// Registered so its message is consumed, but it has no effect.
    /// </summary>
    void AutoMatch(CMD_Net_Mes nm)
    {
    }
    void AutoMatchFail(CMD_Net_Mes nm)
    {
        Toast.Show("匹配不到合适的玩家");
    }
    /// <summary>
    /// Copies the server's count into the master data by read, modify and write, because
    /// GetMasterInfo hands back a value that must be stored again.
    /// </summary>
    void FightingTimesUpdate(CMD_Net_Mes nm)
    {
        CMD_G_TeamDuplicateUpdata updateInfo = Converter.Bytes2Struct<CMD_G_TeamDuplicateUpdata>(nm.byteData);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        masterInfo.iTeamDuplicateFightingTimes = updateInfo.iFightingTimes;
        TownMain.SetMasterInfo(masterInfo);
    }
    /// <summary>
    /// Marks the battle as running so later invites and room refreshes wait, passes the data to the
    /// battle, and sets mReopen to 1 before loading.
    /// </summary>
    void FightingInfo(CMD_Net_Mes nm)
    {
        mIsBattle = true;
        BattleMultiplayer.SetTeamPVE(nm);
        mReopen = 1;
        DuplicateMessage.LoadBattle();
        // The fighting-times count is raised locally only when m_iFinalWinner equals 2.
        if (BattleMain.m_iFinalWinner == 2)
        {
            CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
            masterInfo.iTeamDuplicateFightingTimes++;
            TownMain.SetMasterInfo(masterInfo);
        }
    }
    void FightingReward(CMD_Net_Mes nm)
    {
        BattleMultiplayer.SetTeamReward(nm);
    }
    /// <summary>
    /// Hides the network wait indicator shown while a request is pending.
    /// </summary>
    void DestroyNetIcon()
    {
        NetWaiting.Hide();
    }





}
