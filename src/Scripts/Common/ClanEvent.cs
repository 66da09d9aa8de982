/*
 * Builds clan (fight team) requests and sends them to the game server. Each public method either
 * takes a ready request struct or fills one from PlayerInfo, PlayerData and ClanData. It then
 * turns the struct into bytes with Converter.Struct2Bytes and passes them to
 * HandleGameNetMessage.SendNetData. The main code is always MAIN_G_FIGHTTEAM_EVENT, with a
 * different sub code for each action, and most methods then log the request. A few methods also
 * remove the answered entry from a ClanData dictionary and redraw the ClanSeekInvitation window
 * right after sending, without waiting for a reply. Other code reaches the component through the
 * static Sender, which is set when Start runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClanEventSender : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance whose Start has run. It is null before any Start has run, and a
    /// later instance's Start replaces it, so calls made through Sender before then throw a
    /// NullReferenceException.
    /// </summary>
    private static ClanEventSender mSender;
    public static ClanEventSender Sender { get { return mSender; } }
    void Start()
    {
        mSender = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This is the generic path for any request struct: the caller picks only the sub code, and the
    /// main code is fixed to MAIN_G_FIGHTTEAM_EVENT.
    /// </summary>
    public void SendClanMessage<T>(T st, CMD_GAME sub) where T : struct
    {
        byte[] bytes = Converter.Struct2Bytes<T>(st);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, sub);
    }

    /// <summary>
    /// Each action method below repeats the SendClanMessage steps inline with its own fixed sub
    /// code. They differ mainly in the struct type and the log line.
    /// </summary>
    public void SendSeekClan(CMD_G_FightTeam_Seek stSeek)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Seek>(stSeek);

        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SEARCH);
        Debug.Log("Send Req: Seek FightTeam " + stSeek.dwFITD + ", " + Converter.Bytes2String(stSeek.cFightTeamName));
    }

    public void SendJoinClan(CMD_G_FightTeam_ARG stJoin)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_ARG>(stJoin);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_REQUEST);
        Debug.Log("Send Req: Join FightTeam " + stJoin.dwFTID + ", " + Converter.Bytes2String(stJoin.cFightTeamName));
    }

    public void SendServedClan(CMD_G_FightTeam_Served stServed)
    {
        // The accept is sent only while ClanData.MyData is null. Otherwise nothing goes to the
        // server, and a toast tells the player they have already joined a team.
        if (ClanData.MyData == null)
        {
            byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Served>(stServed);
            HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT);
            // The accepted team is removed by its dwFTID from global dictionary 5, and the
            // invitation window is redrawn from the entries that remain. This happens before any
            // server reply arrives.
            Dictionary<long, ValueType> ele = ClanData.GlobalData.GetDict(5);
            ele.Remove(stServed.dwFTID);
            MasterWnd.UpdateDisplay<ClanSeekInvitation>(ele);
            Debug.Log("Send Req: Served FightTeam " + stServed.dwFTID);
        }
        else
        {
            Toast.Show("你已经加入了一个战队", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    public void SendRejectClan(CMD_G_FightTeam_Reject stReject)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Reject>(stReject);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_REJECT);
        // This is the same local cleanup as in SendServedClan: the rejected team's entry leaves
        // dictionary 5 at once. Unlike accepting, there is no check on ClanData.MyData first.
        Dictionary<long, ValueType> ele = ClanData.GlobalData.GetDict(5);
        ele.Remove(stReject.dwFTID);
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(ele);
        Debug.Log("Send Req: Reject FightTeam " + stReject.dwFTID);
    }

    public void SendCreateClan(CMD_G_FightTeam_Create stCreate)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Create>(stCreate);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CREATE);
        Debug.Log("Send Req: Create FightTeam " + Converter.Bytes2String(stCreate.cFightTeamName)
        + ", " + Converter.Bytes2String(stCreate.cDescription));
    }

    public void SendInvitation(CMD_G_FightTeamMember_ARG stInvite)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeamMember_ARG>(stInvite);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_INVITE);
        Debug.Log("Send Req: Invitation " + stInvite.dwPlayerID + ", " + Converter.Bytes2String(stInvite.cNickName));
    }

    public void SendRecruitment(CMD_G_FightTeam_Recruit stRecruit)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Recruit>(stRecruit);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT);
        Debug.Log("Send Req: Recruitment");
    }

    public void SendRecruitmentSure(CMD_G_FightTeam_Recruit stRecruit)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Recruit>(stRecruit);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT_SURE);
        Debug.Log("Send Req: Recruitment Sure");
    }

    public void SendClanEmploy(CMD_G_FightTeam_Employ stEmploy)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Employ>(stEmploy);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_AGREE);
        // ClanData.MyData must be non-null here because its dictionary 9 is read. The entry is
        // removed by dwUserID, while the log line prints dwPlayerID.
        Dictionary<long, ValueType> ele = ClanData.MyData.GetDict(9);
        ele.Remove(stEmploy.dwUserID);
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(ele);
        Debug.Log("Send Req: Clan Employ " + stEmploy.dwPlayerID);
    }

    public void SendClanDisagree(CMD_G_FightTeam_Disagree stDisagree)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Disagree>(stDisagree);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE);
        // This mirrors SendClanEmploy, with the same dictionary 9 removal by dwUserID and the same
        // window refresh. Only the sub code sent is different.
        Dictionary<long, ValueType> ele = ClanData.MyData.GetDict(9);
        ele.Remove(stDisagree.dwUserID);
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(ele);
        Debug.Log("Send Req: Clan Disagree " + stDisagree.dwPlayerID);
    }

    public void SendClanAnnounce(CMD_G_FightTeam_Announce stAnnounce)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Announce>(stAnnounce);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC);
        Debug.Log("Send Req: Clan Announce");
    }

    public void SendClanCrusade(CMD_G_FightTeam_Crusade stCrusade)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Crusade>(stCrusade);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ELITE);
        // The text is built only for the log. Each id is cast to int, so ids {3, 7} give ":3 7 ",
        // and an id above int.MaxValue such as 4294967295 prints as -1.
        string debugMessage = ":";
        foreach (uint id in stCrusade.dwPlayerID)
        {
            int aTmp = (int)id;
            debugMessage += aTmp + " ";
        }
        Debug.Log("Send Req: Clan Crusade " + debugMessage);
    }

    public void SendFireClanMember(CMD_G_FightTeamMember_Fire stFire)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeamMember_Fire>(stFire);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE);
        Debug.Log("Send Req: Fire Member " + stFire.dwPlayerID);
    }

    public void SendDismissClan()
    {
        // The request is built from the current player and clan rather than from a caller's
        // struct, so ClanData.MyData must be non-null when this runs.
        CMD_G_FightTeam_Dismiss stDismiss = new CMD_G_FightTeam_Dismiss()
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Dismiss>(stDismiss);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_DISBAND);
        Debug.Log("Send Req: Clan Dismiss");
    }

    public void SendTransferClan(CMD_G_FightTeamMember_Transfer stTransfer)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeamMember_Transfer>(stTransfer);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER);
        Debug.Log("Send Req: Clan Transfer to " + stTransfer.dwPlayerID);
    }

    public void SendClanDonateFood(CMD_G_FightTeam_Donate stDonate)
    {
        // The three donate methods send the same struct type under the same sub code,
        // SUB_G_FIGHTTEAM_CONTRIBUTE. They differ only in which field the log line prints.
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Donate>(stDonate);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
        Debug.Log("Send Req: Clan Donate " + stDonate.iFood);
    }

    public void SendClanDonateItem(CMD_G_FightTeam_Donate stDonate)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Donate>(stDonate);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
        Debug.Log("Send Req: Clan Donate " + stDonate.iItemNum);
    }

    public void SendClanDonateDiamond(CMD_G_FightTeam_Donate stDonate)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Donate>(stDonate);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
        Debug.Log("Send Req: Clan Donate " + stDonate.iDiamod);
    }

    public void SendClanUpGrade(CMD_G_FightTeam_UpGrade stUpGrade)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_UpGrade>(stUpGrade);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE);
        Debug.Log("Send Req: Clan UpGrade " + stUpGrade.dwFTID);
    }

    public void SendClanBlessUpGrade(CMD_G_FightTeamScienceUpGrade stSciUpGrade)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeamScienceUpGrade>(stSciUpGrade);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE);
        Debug.Log("Send Req: Clan ScienceUpGrade" + stSciUpGrade.dwFTID);
    }

    public void SendQuitClan()
    {
        // Built the same way as in SendDismissClan and with the same need for ClanData.MyData, but
        // sent with the quit sub code.
        CMD_G_FightTeam_Quit stQuit = new CMD_G_FightTeam_Quit()
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Quit>(stQuit);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_QUIT);
        Debug.Log("Send Req: Clan Quit");
    }

    public void SendLookClanFight(CMD_G_FightTeam_Fight stFight)
    {
        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Fight>(stFight);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LOOKFIGHT);
        Debug.Log("Send Req: Clan Fight " + stFight.iReport);
    }

    public void SendClanListRecruit()
    {
        // Browse requests carry only the user id, so the list calls that use them do not read
        // ClanData.
        CMD_G_FightTeam_Browse stListRecruit = new CMD_G_FightTeam_Browse()
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Browse>(stListRecruit);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LOOKRECRUIT);
        Debug.Log("Send Req: Clan Recruit List");
    }

    public void SendClanListRequest()
    {
        CMD_G_FightTeam_Browse stListRequest = new CMD_G_FightTeam_Browse()
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Browse>(stListRequest);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LIST);
        Debug.Log("Send Req: Clan List");
    }

    public void SendClanListInvite()
    {
        CMD_G_FightTeam_Browse stListInvite = new CMD_G_FightTeam_Browse()
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Browse>(stListInvite);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_INVITE_LIST);
        Debug.Log("Send Req: Clan Invite List");
    }

    public void SendClanListMember()
    {
        // The member, event log and resume list requests share this two-field argument. They all
        // read the clan id from ClanData.MyData, which must therefore be set.
        CMD_G_FightTeam_CommonArg stList = new CMD_G_FightTeam_CommonArg()
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_CommonArg>(stList);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER);
        Debug.Log("Send Req: Clan Members UID = " + stList.dwUserID + ", FTID = " + stList.dwFTID);
    }

    public void SendClanListEventLog()
    {
        CMD_G_FightTeam_CommonArg sList = new CMD_G_FightTeam_CommonArg()
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_CommonArg>(sList);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT);
        Debug.Log("Send Req: Clan EventLog");
    }

    public void SendClanListResume()
    {
        CMD_G_FightTeam_CommonArg stList = new CMD_G_FightTeam_CommonArg()
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_CommonArg>(stList);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_REQ_LIST);
        Debug.Log("Send Req: Clan Resume");
    }

    public void SendClanListPlayer()
    {
        CMD_G_FightTeam_Browse stList = new CMD_G_FightTeam_Browse()
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };

        byte[] bytes = Converter.Struct2Bytes<CMD_G_FightTeam_Browse>(stList);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_PLAY_LIST);
        Debug.Log("Send Req: Clan Player");
    }

    public void SendSummomHelp()
    {
        // Nothing is sent while the current window is ClanRelicFight.
        if (MasterWnd.Wnd is ClanRelicFight) return;
        // The call goes through the static Sender rather than through this instance, so it relies
        // on Start having run on some instance. The user id comes from PlayerData.MyData.UserID,
        // whereas the other requests built here use PlayerInfo.m_dwGameID.
        Sender.SendClanMessage(new CMD_G_FightTeamHelpSummon {
            dwFTID = ClanData.MyData.ClanID,
            dwUserID = PlayerData.MyData.UserID,
        }, CMD_GAME.SUB_G_FIGHTTEAM_HELP_SUMMON);
    }
}
