/*
 * Team duplicate lobby window. On start it wires the create, find and quick-join buttons, clears
 * the cached room list and sends an enter request to the server. Each UpdateDisplay runs
 * InterfaceInit as a coroutine, which refreshes the reward count and lays out room entries from
 * TeamDuplicateData.mRoomList. Room entries are pooled in mTeamRoomList and reused on later
 * refreshes, and surplus entries are hidden. Text typed in the find field is parsed into
 * mFindRoomId when the field loses focus. ButtonFind checks that id against the cached list before
 * it sends a join request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class WndTeamDuplicate : MasterWnd
{
    /// <summary>
    /// Grid shape of one scroll page: 3 columns by 2 rows, so 6 rooms per page.
    /// </summary>
    const int mRoomCols = 3;
    const int mRoomRows = 2;
    public Number mNumberReward;
    public UILabel mLabelRewardNum;
    public TeamUserInfo mTeamUserInfo;
    public GameObject mButtonCreate;
    public GameObject mButtonFind;
    public GameObject mButtonQuickJoin;
    public SortRoom mSortRoom;
    public UIInput mInputFind;
    public GameObject mGoRoomList;
    public UIPanel mPanelClip;

    UISwitchablePanel mSwitchablPanel;

    /// <summary>
    /// Pooled room entries keyed by slot index times SortRoom.mSortKey; entries are reused and
    /// never removed, so the count only grows.
    /// </summary>
    Dictionary<int, TeamRoomList> mTeamRoomList = new Dictionary<int, TeamRoomList>();

    /// <summary>
    /// Raised while the find field has focus, so the text can be submitted once when focus leaves.
    /// </summary>
    bool isCheck = false;
    int mFindRoomId;

    void Start()
    {
        mSwitchablPanel = mPanelClip.GetComponent<UISwitchablePanel>();
        mSwitchablPanel.onSwitchFinished = null;
        mSortRoom.Init();
        GlobalMethod.RegistObjectMessage(mButtonCreate, gameObject, "ButtonCreate", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(mButtonFind, gameObject, "ButtonFind", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(mButtonQuickJoin, gameObject, "ButtonQuickJoin", UIButtonMessage.Trigger.OnClick, true);

        TeamDuplicateData.mRoomList.Clear();

        CMD_G_TeamDuplicateEnter message = new CMD_G_TeamDuplicateEnter();
        message.dwUserID = PlayerInfo.m_dwGameID;
        byte[] dataBuffer = Converter.Struct2Bytes(message);
        HandleGameNetMessage.SendNetData(dataBuffer,
            CMD_GAME.MAIN_G_TEAM_DUPLICATE,
            CMD_GAME.SUB_G_TEAMDUPLICATE_ENTER);
    }

    /// <summary>
    /// On the first frame after the find field loses focus, its text is passed to OnSubmit once.
    /// </summary>
    void Update()
    {
        if (mInputFind.selected)
        {
            isCheck = true;
            return;
        }
        if (!isCheck)
            return;
        isCheck = false;
        OnSubmit(mInputFind.label.text);
    }

    /// <summary>
    /// Places the room at index idx. Each page of 6 is shifted right by one page width (offsetX + 3
    /// room widths + offsetY), the column is idx % 3 and the row is (idx % 6) / 3, and half of the
    /// bounds is added to centre the widget. Example: idx 7 with a width of 100 gives page 1, a
    /// page width of 7 + 300 + 8 = 315 and column 1, so x = 7 + 315 + 100 + 50 = 472, in row 0.
    /// </summary>
    void AsignSlot(TeamRoomList room,int idx)
    {
        UnityEngine.Bounds minBounds = NGUIMath.CalculateRelativeWidgetBounds(room.transform);
        float offsetX = 7;
        float offsetY = 8;
        float roomWidth = minBounds.size.x;
        // Rows are spaced 15 units taller than the measured widget height.
        float roomHeight = minBounds.size.y+15;

        int scrollLine = idx/6;
        float scrollWidth = offsetX + roomWidth * mRoomCols + offsetY;
        float scrollPosX = scrollLine * scrollWidth;

        room.transform.localPosition = new Vector3(offsetX + scrollPosX + (idx % mRoomCols) * roomWidth + (minBounds.size.x/2), -(idx % (mRoomRows*mRoomCols) / mRoomCols) * roomHeight - (minBounds.size.y/2), room.transform.localPosition.z);
    }


    protected IEnumerator InterfaceInit()
    {
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        mTeamUserInfo.Init(masterData.cNickName, masterData.iOccupation, masterData.iGrade, MasterData.CalcMasterFightingPower());
        mSortRoom.Init();

        G_ValueRange dIntInfo = new G_ValueRange();
        ScriptInfo.GetValueRange(1300, ref dIntInfo);
        // The value is fMinVal minus iTeamDuplicateFightingTimes, clamped at 0 for display; for
        // example, fMinVal 5 with 7 fights shows "0/5".
        int rewardRest = (int)dIntInfo.fMinVal - masterData.iTeamDuplicateFightingTimes;
        mLabelRewardNum.text = (rewardRest>0?rewardRest:0).ToString() + "/" + (int)dIntInfo.fMinVal;
        mNumberReward.SetValue((rewardRest > 0 ? rewardRest : 0).ToString());

        // Waits one frame before the room list is built.
        yield return 1;

        List<CMD_G_TeamDuplicateRoom> sortedList;
        // A negative mSceneID sorts all rooms with SortRoomList; otherwise SortByID is used with
        // the chosen scene.
        if (mSortRoom.mSceneID < 0)
        {
            sortedList = SortRoom.SortRoomList(TeamDuplicateData.mRoomList);
        }
        else
        {
            sortedList = SortRoom.SortByID(TeamDuplicateData.mRoomList, mSortRoom.mSceneID);
        }
        
        // Counts the pooled entries still free for reuse; new entries are instantiated only when
        // it reaches zero. After the loop, any positive remainder is the number of leftover
        // entries to hide.
        int remalderCount = mTeamRoomList.Count;
        int count=0;

        TeamRoomList.CreatePrefab(delegate(GameObject go)
        {
            foreach (CMD_G_TeamDuplicateRoom roomData in sortedList)
            {
                if (remalderCount <= 0)
                {
                    // A new entry is linked to the switchable panel and stored under the next free
                    // key, Count times mSortKey.
                    TeamRoomList.Create(mGoRoomList, roomData, delegate(GameObject param)
                    {
                        TeamRoomList room = param.GetComponent<TeamRoomList>();
        
                        room.gameObject.GetComponent<UISwitchPanelContants>().switchablePanel = mSwitchablPanel;
                        mTeamRoomList[mTeamRoomList.Count * SortRoom.mSortKey] = room;
                        AsignSlot(room, count);
                    });
                }
                else
                {
                    // Reuses the existing entry: it is reinitialised with the new room data, shown
                    // and repositioned.
                    TeamRoomList room = mTeamRoomList[count * SortRoom.mSortKey];
                    room.init(roomData);
                    room.gameObject.SetActive(true);
                    AsignSlot(room, count);
                }
                
                count++;
                remalderCount--;
                mSwitchablPanel.ResetPosition();
            }

            // Hides the pooled entries beyond the number of rooms in this refresh.
            for (int i = 0; i < remalderCount; ++i)
            {
                mTeamRoomList[(count + i) * SortRoom.mSortKey].gameObject.SetActive(false);
            }
        });
    }


    public override void UpdateDisplay(System.Object obj)
    {
        StartCoroutine(InterfaceInit());
    }

    /// <summary>
    /// Marks the state as creating and opens the map panel as a child, pushed to z -33 so that it
    /// sits in front.
    /// </summary>
    void ButtonCreate()
    {
        TeamDuplicateData.mRoomState = TeamRoomEnum.CREATE;
        WndBase.Create("TeamDuplicate/PanelTeamMap", gameObject,
            delegate(GameObject go)
            {
                go.transform.localPosition = new Vector3(0, 0, -33);
            });
    }

    /// <summary>
    /// Marks the state as joining and asks the server for a fast match; the client picks no room.
    /// </summary>
    void ButtonQuickJoin()
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
        TeamDuplicateData.mRoomState = TeamRoomEnum.JOIN;

        CMD_G_TeamDuplicateFastAddRoom message = new CMD_G_TeamDuplicateFastAddRoom();
        message.dwUserID = PlayerInfo.m_dwGameID;
        byte[] dataBuffer = Converter.Struct2Bytes(message);
        HandleGameNetMessage.SendNetData(dataBuffer,
            CMD_GAME.MAIN_G_TEAM_DUPLICATE,
            CMD_GAME.SUB_G_TEAMDUPLICATE_FASTADDROOM);
    }

    /// <summary>
    /// A failed parse leaves 0, and any id of 0 or less clears the field. Otherwise the field is
    /// rewritten with the parsed number, so "007" becomes "7".
    /// </summary>
    public void OnSubmit(string text)
    {
        int.TryParse(text,out mFindRoomId);
        mInputFind.text = mFindRoomId.ToString();
        if (mFindRoomId <= 0)
        {
            mInputFind.text = string.Empty;
        }
    }

    void ButtonFind()
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
        // Rejects ids that are not in the cached list and rooms that already hold 3 or more
        // players, each with a toast.
        if (!TeamDuplicateData.IsRoomExit(mFindRoomId))
        {
            Toast.Show("房间号不存在");
            return;
        }
        if (TeamDuplicateData.mRoomList[mFindRoomId].iCount >= 3)
        {
            Toast.Show("房间人数已满");
            return;
        }

        TeamDuplicateData.mRoomState = TeamRoomEnum.JOIN;

        CMD_G_TeamDuplicateAddRoom message = new CMD_G_TeamDuplicateAddRoom();
        message.dwUserID = PlayerInfo.m_dwGameID;
        // The room id sent is read back from the cached entry, which is looked up with mFindRoomId
        // as the key.
        message.iRoomID = TeamDuplicateData.mRoomList[mFindRoomId].iRoomID;
        byte[] dataBuffer = Converter.Struct2Bytes(message);
        HandleGameNetMessage.SendNetData(dataBuffer,
            CMD_GAME.MAIN_G_TEAM_DUPLICATE,
            CMD_GAME.SUB_G_TEAMDUPLICATE_ADDROOM);
    }
}
