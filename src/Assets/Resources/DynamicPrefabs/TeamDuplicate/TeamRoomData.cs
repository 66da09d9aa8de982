/*
 * Keeps the client-side model of a three-slot team room and the scene data that goes with it.
 * TeamRoomData answers questions about the latest room snapshot, such as slot lookup, ready
 * toggling, member count and ownership, and clears a slot when someone leaves. Every query expects
 * mRoomInfo to be assigned first.
 */
using UnityEngine;

public class TeamDuplicateSceneData
{
    public CMD_G_TeamDuplicateScene mSceneInfo = new CMD_G_TeamDuplicateScene();
}

public class TeamRoomData
{
    public CMD_G_TeamDuplicateRoomInfo mRoomInfo;

    /// <summary>
    /// Any non-zero room master ID counts as being in a room, because a default room info has a
    /// master ID of 0.
    /// </summary>
    public bool IsInRoom()
    {
        if (mRoomInfo.dwRoomMasterID > 0)
            return true;
        return false;
    }
    /// <summary>
    /// Does a linear search of the three slots and returns 0 to 2. It returns -1, after logging,
    /// when no slot holds the ID.
    /// </summary>
    public int GetPositionOrder(uint userID)
    {
        for (int i = 0; i < 3; i++)
        {
            if (mRoomInfo.UserInfo[i].dwUserID == userID)
                return i;
        }
        Debug.LogError("ID = " + userID + "找不到");
        return -1;
    }
    /// <summary>
    /// Toggles the slot's status rather than setting it. Two ready messages for the same player
    /// therefore end in NOT_READY.
    /// </summary>
    public void SetReady(uint userID)
    {
        int order = GetPositionOrder(userID);
        if (order >= 0)
        {
            ENUM_TeamDuplicate state = (ENUM_TeamDuplicate)mRoomInfo.iStatus[order];
            state = state == ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_READY ? ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_NOT_READY : ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_READY;
            mRoomInfo.iStatus[order] = (int)state;
        }
        else
        {
            Debug.LogError("玩家准备：找不到该玩家 ,id=" + userID);
        }
    }
    /// <summary>
    /// Returns an empty string when the player has no slot, so callers can prefix the result
    /// without a null check.
    /// </summary>
    public string GetUserName(uint userID)
    {
        int order = GetPositionOrder(userID);
        if (order < 0)
            return string.Empty;
        return ChatInput.BytesToString(mRoomInfo.UserInfo[order].cUserName);
    }
    public int GetTeamUserNum()
    {
        int count = 0;
        // A slot with user ID 0 counts as empty.
        for (int i = 0; i < 3; i++)
        {
            if (mRoomInfo.UserInfo[i].dwUserID > 0)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Does nothing when the ID has no slot. Otherwise it resets the slot's user info, status and
    /// fighting time together.
    /// </summary>
    public void ClearUserData(uint userID)
    {
        int order = GetPositionOrder(userID);
        if (order < 0)
            return;
        mRoomInfo.UserInfo[order] = new PVPUserInfo();
        mRoomInfo.iStatus[order] = (int)ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_NOT_READY;
        mRoomInfo.iFightingTime[order] = 0;
    }
    /// <summary>
    /// Counts READY slots and skips the master's slot. Example: master in slot 0 with slots 1 and 2
    /// READY gives 2, which is true. With one slot empty the count is at most 1, which is false.
    /// </summary>
    public bool mIsAllReady
    {
        get
        {
            int count = 0;
            for (int i = 0; i < 3; i++)
            {
                if (mRoomInfo.dwRoomMasterID == mRoomInfo.UserInfo[i].dwUserID)
                    continue;
                if (mRoomInfo.iStatus[i] == (int)ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_READY)
                {
                    count++;
                }
            }
            if (count >= 2)
                return true;
            else
                return false;
        }
    }

    public bool mIsRoomOnwer
    {
        get
        {
            if (mRoomInfo.dwRoomMasterID == PlayerInfo.m_dwGameID)
                return true;
            return false;
        }
    }
    public bool UserInRoom(uint userID)
    {
        if (userID == 0)
            return false;
        for (int i = 0; i < 3; i++)
        {
            if (mRoomInfo.UserInfo[i].dwUserID == userID)
                return true;
        }
        return false;

    }
}
