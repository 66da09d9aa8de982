/*
 * Team room window for a team duplicate. Room data lives in TeamDuplicateData.mTeamRoomData and is
 * replaced when UpdateDisplay receives a CMD_G_TeamDuplicateRoomInfo. Each refresh redraws the
 * three member slots, the reward label and the buttons, whose roles depend on whether the local
 * player owns the room. The owner's battle button checks member count, readiness and stamina
 * before it sends a begin request, while other members send a ready request. With the auto-start
 * box checked, the owner starts the battle 5 seconds after a full, all-ready room is seen, counted
 * down in Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class WndTeamRoom : MasterWnd
{
    public TeamRoomInfo mRoomInfo;
    public GameObject mButtonExitRoom;
    public GameObject mButtonInvite;
    public GameObject mButtonBattle;
    public UICheckbox mAutoCheck;
    public List<TeamUserSlot> mUserInfoList;
    public UILabel mLabelRewardNum;

    /// <summary>
    /// Auto-start countdown: onStateChange arms it, and Update subtracts frame time from mDelayTime
    /// and calls ButtonBattle once the delay drops below zero.
    /// </summary>
    bool mAutoStart = false;
    float mDelayTime = 0;
    float mAutoTime = 5;

    /// <summary>
    /// Ready flag flipped by SetReady; here it only chooses the label on a non-owner's battle
    /// button.
    /// </summary>
    public bool mIsReady = false;

    /// <summary>
    /// Passes straight through to the checkbox, so setting it changes the checkbox.
    /// </summary>
    public bool mIsCheck
    {
        get { return mAutoCheck.isChecked; }
        set { mAutoCheck.isChecked = value; }
    }

    /// <summary>
    /// Static flag that is set when the window closes through OnButtonExit with a null object and
    /// reset in Start.
    /// </summary>
    public static bool mIsQuickExit = false;
    
    /// <summary>
    /// Keeps onStateChange from running in the UpdateDisplay call that Start makes before the
    /// checkbox is wired.
    /// </summary>
    bool mIsInit=false;

    /// <summary>
    /// Room data is held in shared TeamDuplicateData, so it outlives this window.
    /// </summary>
    public CMD_G_TeamDuplicateRoomInfo mRoomData
    {
        get { return TeamDuplicateData.mTeamRoomData.mRoomInfo; }
        set { TeamDuplicateData.mTeamRoomData.mRoomInfo = value; }
    }

    /// <summary>
    /// True when the room master id equals the local game id.
    /// </summary>
    public bool mIsRoomOnwer
    {
        get
        {
         return mRoomData.dwRoomMasterID == PlayerInfo.m_dwGameID ? true : false;
        }
    }

    /// <summary>
    /// The stored auto-check value is cleared before it is copied into the checkbox, so the box
    /// always starts unchecked; OnDestroy writes it back.
    /// </summary>
    void Start()
    {
        TeamDuplicateData.mAutoCheck = false;
        UpdateDisplay(null);
        mAutoCheck.eventReceiver = gameObject;
        mAutoCheck.functionName = "onStateChange";
        mIsCheck = TeamDuplicateData.mAutoCheck;
        GlobalMethod.RegistObjectMessage(mButtonExitRoom, gameObject, "ButtonExitRoom", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(mButtonInvite, gameObject, "ButtonInvite", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(mButtonBattle, gameObject, "ButtonBattle", UIButtonMessage.Trigger.OnClick, true);
        mIsQuickExit = false;
        mIsInit = true;
        ButtonChat.SetChatWndParen(gameObject);
        GuideArrow.Continue();
    }

    void Update()
    {
        if (mAutoStart)
        {
            mDelayTime -= Time.deltaTime;
            if (mDelayTime < 0)
            {
                mAutoStart = false;
                ButtonBattle();
            }
        }
    }

    /// <summary>
    /// Called by the checkbox and by each refresh. Any call cancels a running countdown. It is
    /// re-armed with the full 5 seconds only when the local player owns the room, auto-start is
    /// checked, at least 3 members are present and all of them are ready.
    /// </summary>
    public void onStateChange()
    {
        mAutoStart = false;
        if (mIsRoomOnwer && mIsCheck && TeamDuplicateData.mTeamRoomData.GetTeamUserNum() >= 3)
        {
            if (TeamDuplicateData.mTeamRoomData.mIsAllReady)
            {
                mDelayTime = mAutoTime;
                mAutoStart = true;
            }
        }
    }

    public override void UpdateDisplay(System.Object obj)
    {
        // A room info argument replaces the room data, a SelectUser argument names a member whose
        // slot is skipped, and any other non-null type ends the call.
        SelectUser roomUser = new SelectUser();
        if (obj != null)
        {
            if (obj is CMD_G_TeamDuplicateRoomInfo)
            {
                mRoomData = (CMD_G_TeamDuplicateRoomInfo)obj;
            }
            else if (obj is SelectUser)
            {
                roomUser = (SelectUser)obj;
            }
            else
                return;
        }        

        if (mIsInit)
            onStateChange();
        
        mRoomInfo.Init(mRoomData.iSceneID, mRoomData.iDifficulty);

        G_ValueRange dIntInfo = new G_ValueRange();
        ScriptInfo.GetValueRange(1300, ref dIntInfo);

        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        int rewardRest = (int)dIntInfo.fMinVal - masterData.iTeamDuplicateFightingTimes;
        mLabelRewardNum.text = "剩余奖励次数：" + (rewardRest > 0 ? rewardRest : 0).ToString();

        int userIndex = 0;
        // Walks the three seats in order; userIndex moves in step with i.
        for (int i = 0; i < 3; ++i)
        {
            mUserInfoList[i].bActivate = mIsRoomOnwer;

            // While the owner handles a selected member and Unit.goTemp is set, that member's slot
            // is left untouched instead of being rebuilt.
            if (Unit.goTemp != null && mIsRoomOnwer && roomUser.userID != 0 && roomUser.userID == mRoomData.UserInfo[userIndex].dwUserID)
            {
                userIndex++;
                continue;
            }
            // A user id of 0 means an empty seat: the slot hides its status and info and drops any
            // object it holds.
            if (mRoomData.UserInfo[userIndex].dwUserID != 0)
            {
                mUserInfoList[i].gameObject.SetActive(true);
                mUserInfoList[i].AddObj(TeamUserInit(mRoomData.UserInfo[userIndex].dwUserID),null);
                mUserInfoList[i].mGoStatus.SetActive(true);
                mUserInfoList[i].mGoUserInfo.SetActive(true);
            }
            else
            {
                mUserInfoList[i].mGoStatus.SetActive(false);
                mUserInfoList[i].mGoUserInfo.SetActive(false);
                if (mUserInfoList[i].Obj != null)
                {
                    mUserInfoList[i].RemoveObj(null);
                }
            }
            // An open popup whose parent is named after this seat index is destroyed when it
            // belongs to this seat's user or the seat is now empty.
            if(PopupButtons.mPopupButtons != null)
            {
                int idx = -1;
                int.TryParse(PopupButtons.mPopupButtons.transform.parent.name, out idx);
                if(idx == userIndex)
                {
                    if(PopupButtons.mUserData.dwF_UID == mRoomData.UserInfo[userIndex].dwUserID || mRoomData.UserInfo[userIndex].dwUserID == 0)
                    {
                        Destroy(PopupButtons.mPopupButtons);
                    }
                }
            }
            userIndex++;
        }
        ButtonInit();
    }

    /// <summary>
    /// Finds the member's seat with GetPositionOrder and copies that seat's fields from the shared
    /// room data; an unknown user gives the default struct.
    /// </summary>
    public static TeamUserStruct TeamUserInit(uint userID)
    {
        int orderIdx = TeamDuplicateData.mTeamRoomData.GetPositionOrder(userID);
        if (orderIdx < 0)
        {
            return default(TeamUserStruct);
        }

        CMD_G_TeamDuplicateRoomInfo roomData = TeamDuplicateData.mTeamRoomData.mRoomInfo;
        TeamUserStruct user = new TeamUserStruct
        {
            dwUserID = roomData.UserInfo[orderIdx].dwUserID,
            cUserName = roomData.UserInfo[orderIdx].cUserName,
            iFightingPower = roomData.UserInfo[orderIdx].iFightingPower,
            iGrade = roomData.UserInfo[orderIdx].iGrade,
            iOccupation = roomData.UserInfo[orderIdx].iOccupation,
            status = roomData.iStatus[orderIdx],
            isRoomOnwer = roomData.UserInfo[orderIdx].dwUserID == roomData.dwRoomMasterID ? true : false,
            EquipedElmData = roomData.UserInfo[orderIdx].EquipedElmData
        };
        return user;
    }

    /// <summary>
    /// The owner gets the start label, the invite button and the auto-check box, and the others get
    /// the ready or cancel label with both hidden; each occupied slot then refreshes its ready
    /// display.
    /// </summary>
    public void ButtonInit()
    {
        UILabel tempLable = mButtonBattle.GetComponentInChildren<UILabel>();
        if (mIsRoomOnwer)
        {
            tempLable.text = "开始战斗";
            mButtonInvite.SetActive(true);
            mAutoCheck.gameObject.SetActive(true);
        }
        else
        {
            if (mIsReady)
                mButtonBattle.GetComponentInChildren<UILabel>().text = "取消准备";                
            else
                mButtonBattle.GetComponentInChildren<UILabel>().text = "准  备";
            mButtonInvite.SetActive(false);
            mAutoCheck.gameObject.SetActive(false);
        }
        foreach (TeamUserSlot roomUser in mUserInfoList)
        {
            if (roomUser.Obj != null)
            {
                if (roomUser.Obj.Data.dwUserID > 0)
                {
                    roomUser.ReadyInit();
                }
            }
        }
    }

    /// <summary>
    /// Always sends the leave request first; only a null go also sets mIsQuickExit and runs the
    /// base exit.
    /// </summary>
    public override void OnButtonExit(GameObject go)
    {
        ButtonExitRoom();
        if (go == null)
        {
            mIsQuickExit = true;
            base.OnButtonExit(go);
        }
    }

    /// <summary>
    /// Clears the local room state before sending; dwDstID is set to the sender's own id.
    /// </summary>
    public static void SendMessageExitRoom()
    {
        TeamDuplicateData.mRoomState = TeamRoomEnum.NULL;

        CMD_G_TeamDuplicateLeave message = new CMD_G_TeamDuplicateLeave();
        message.dwUserID = PlayerInfo.m_dwGameID;
        message.dwDstID = message.dwUserID;
        byte[] dataBuffer = Converter.Struct2Bytes(message);
        HandleGameNetMessage.SendNetData(dataBuffer,
            CMD_GAME.MAIN_G_TEAM_DUPLICATE,
            CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVE);
    }

    /// <summary>
    /// The leave request is sent only when IsInRoom reports membership; the click sound plays
    /// either way.
    /// </summary>
    void ButtonExitRoom()
    {
        if (TeamDuplicateData.mTeamRoomData.IsInRoom())
        {
            SendMessageExitRoom();
        }
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
    }

    void ButtonInvite()
    {
        WndInvite.Show(mRoomData.iRoomID, mRoomData.iSceneID, mRoomData.iDifficulty, gameObject, delegate(object param)
        {
            WndInvite invite = (WndInvite)param;
            invite.transform.localPosition = new Vector3(0, 0, -10);
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
        });
    }

    /// <summary>
    /// Does nothing during battle. With no free package slot, a confirm box is shown that calls
    /// CheckBattle by name; otherwise CheckBattle runs at once.
    /// </summary>
    void ButtonBattle()
    {
        if (MasterData.Status == MasterData.MasterStatus.STAT_BATTLE)
            return;
        int emptyCount = MasterItem.CalcEmptySlot((int)ITEM_TYPE.PACKAGE);
        if (emptyCount <= 0)
        {
            MessageBox.Show(MessageBox.MB.CONFIRM, "您的背包已满，将无法获得奖励物品，是否继续？", gameObject, "CheckBattle");
        }
        else
        {
            CheckBattle();
        }
    }

    void CheckBattle()
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
        if (mIsRoomOnwer)
        {
            if (TeamDuplicateData.mTeamRoomData.GetTeamUserNum() < 3)
            {
                Toast.Show("至少" + 3 + "个人才能开始战斗");
                return;
            }
            if (!TeamDuplicateData.mTeamRoomData.mIsAllReady)
            {
                Toast.Show("队员未准备");
                return;
            }
            G_TeamDuplicate teamDuplicate = new G_TeamDuplicate();
            ScriptInfo.GetTeamDuplicate(mRoomData.iSceneID, mRoomData.iDifficulty, ref teamDuplicate);
            CMD_G_MasterData masterData = TownMain.GetMasterInfo();

            // The cost is added to stamina, so with a stamina of 4 and a cost of -6 the sum is -2
            // and the start is refused.
            if ((masterData.iStamina + teamDuplicate.iCostStamina) < 0)
            {
                Toast.Show("体力不足");
                return;
            }

            CMD_G_TeamDuplicateBegin message = new CMD_G_TeamDuplicateBegin();
            message.dwUserID = PlayerInfo.m_dwGameID;
            message.iRoomID = mRoomData.iRoomID;
            byte[] dataBuffer = Converter.Struct2Bytes(message);
            HandleGameNetMessage.SendNetData(dataBuffer,
                CMD_GAME.MAIN_G_TEAM_DUPLICATE,
                CMD_GAME.SUB_G_TEAMDUPLICATE_BEGIN);
        }
        else
        {
            // A non-owner sends a ready request for this room.
            CMD_G_TeamDuplicateReady message = new CMD_G_TeamDuplicateReady();
            message.dwUserID = PlayerInfo.m_dwGameID;
            message.iRoomID = mRoomData.iRoomID;
            byte[] dataBuffer = Converter.Struct2Bytes(message);
            HandleGameNetMessage.SendNetData(dataBuffer,
                CMD_GAME.MAIN_G_TEAM_DUPLICATE,
                CMD_GAME.SUB_G_TEAMDUPLICATE_READY);
        }
    }

    public void SetReady()
    {
        mIsReady = !mIsReady;
    }

    /// <summary>
    /// Saves the checkbox state into shared data so that the next Start sees it.
    /// </summary>
    protected override void OnDestroy()
    {
        TeamDuplicateData.mAutoCheck = mIsCheck;
        base.OnDestroy();
    }
}
