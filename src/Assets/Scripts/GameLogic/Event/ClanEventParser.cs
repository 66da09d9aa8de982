/*
 * Turns fight-team server messages into client state and UI updates. Each handler decodes the byte
 * payload of a CMD_Net_Mes into protocol structs with Converter, writes them into shared caches,
 * and then refreshes the windows, toasts or dialogs that show them. Lists seen while browsing
 * other teams (recruit adverts, browse results, invitations) live in ClanData.GlobalData. The
 * player's own team (base record, members, applicants, event log, boss state) lives in
 * ClanData.MyData, while gold, diamonds and science levels go into PlayerData.MyData.
 * ClanData.MyData is created by the base-record handler and discarded on quit, fire or disband, so
 * most own-team handlers depend on a base message having arrived first; cached entries are boxed
 * structs, so each edit reads a copy, changes it and writes it back under its key.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;

/// <summary>
/// Claims the sub-commands in listSubMessages under MainMessage. The handler methods below carry
/// the same names as those sub-commands, and each takes the raw CMD_Net_Mes.
/// </summary>
public class ClanEventParser : EventParser {
	
	public override CMD_GAME MainMessage {
		get {
            return CMD_GAME.MAIN_G_FIGHTTEAM_EVENT;
		}
	}
	
	/// <summary>
	/// Built fresh on every get, so a caller that changes the returned list affects only its own
	/// copy.
	/// </summary>
	public override List<CMD_GAME> listSubMessages {
		get {
			List<CMD_GAME> ret = new List<CMD_GAME>();
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKRECRUIT);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_LIST);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE_LIST);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_BASE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_PLAY_LIST);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQ_LIST);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SEARCH);

            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_CREATE_SUC);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_CREATE_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQUEST_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQUEST_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_REJECT_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_AGREE_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_AGREE_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_QUIT_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_ELITE_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_ELITE_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISBAND_S);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKFIGHT_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT_SURE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE_SUC);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE_RETURN);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_SUC);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_RETURN);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_FAIL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_TOWER_MAXCPID);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_HELP_SUMMON_INFO);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_INFO);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_CLEAR);



            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_AGREE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISBAND);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_DEL);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQUEST);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_GUARD);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_REF);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_LINE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_ELITE);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_FIGHTING_INFO);
            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE);

            ret.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_INVIT);
            return ret;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Replaces the cached recruit-advert list with the decoded array, keyed by team id. Entries
	/// whose dwFTID is 0 are skipped, and a null decode still stores and shows an empty dictionary.
	/// A team id appearing twice makes Dictionary.Add throw before the cache is written.
	/// </summary>
	void SUB_G_FIGHTTEAM_LOOKRECRUIT(CMD_Net_Mes nm)
	{
        CMD_G_FightTeamRecruit[] CGCs = Converter.Bytes2Structs<CMD_G_FightTeamRecruit>(nm.byteData);
        Dictionary<long, ValueType> dic = new Dictionary<long, ValueType>();
		if(CGCs != null)
		{
            foreach (CMD_G_FightTeamRecruit CGC in CGCs)
			{
                if (CGC.dwFTID != 0)
				{
                    dic.Add(CGC.dwFTID, CGC);
				}
			}
		}
        ClanData.GlobalData[ClanData.Key.RECRUIT_LIST] = dic;
        MasterWnd.UpdateDisplay<ClanSeekRecruit>(dic);
    }

    /// <summary>
    /// Rebuilds the team browse list (INFO). The previous INFO cache is read first so that a
    /// nonzero iIcon mark, set when the player applied to that team in SUB_G_FIGHTTEAM_REQUEST_S,
    /// survives the refresh. For example, an old entry 42 with iIcon 1 and a new entry 42 with
    /// iIcon 0 is stored with iIcon 1. Duplicate team ids are logged and the first one is kept
    /// instead of throwing.
    /// </summary>
    void SUB_G_FIGHTTEAM_LIST(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInfo[] CGCs = Converter.Bytes2Structs<CMD_G_FightTeamInfo>(nm.byteData);
        Dictionary<long, ValueType> dic = new Dictionary<long, ValueType>();
        Dictionary<long, ValueType> Req = ClanData.GlobalData.GetDict(ClanData.Key.INFO);

        if (CGCs != null)
        {
            foreach (CMD_G_FightTeamInfo it in CGCs)
            {
                // The foreach variable is read-only, so a copy is needed before iIcon can be
                // patched.
                var item = it;
                if (item.dwFTID != 0)
                {
                    if (Req.ContainsKey(item.dwFTID))
                    {
                        CMD_G_FightTeamInfo request = (CMD_G_FightTeamInfo)Req[item.dwFTID];
                        if (Req != null && request.iIcon != 0)
                        {
                            item.iIcon = request.iIcon;
                        }
                    }
                    if (!dic.ContainsKey(item.dwFTID))
                        dic.Add(item.dwFTID, item);
                    else
                        Debug.LogError("[CLAN] The same FTID: " + item.dwFTID);
                }
            }
        }
        ClanData.GlobalData[ClanData.Key.INFO] = dic;
        MasterWnd.UpdateDisplay<ClanSeekList>(dic);
    }

    /// <summary>
    /// Same shape as the recruit list, but for invitations the player has received. Like the other
    /// invite and applicant handlers here, it calls MainUI.UpdateLayout before redrawing the
    /// invitation window.
    /// </summary>
    void SUB_G_FIGHTTEAM_INVITE_LIST(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInfo[] CGCs = Converter.Bytes2Structs<CMD_G_FightTeamInfo>(nm.byteData);
        Dictionary<long, ValueType> dic = new Dictionary<long, ValueType>();
        if (CGCs != null)
        {
            foreach (CMD_G_FightTeamInfo CGC in CGCs)
            {
                if (CGC.dwFTID != 0)
                {
                    dic.Add(CGC.dwFTID, CGC);
                } 
            }
        }
        ClanData.GlobalData[ClanData.Key.INVITE_LIST] = dic;
        MainUI.UpdateLayout();
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(dic);
    }

    /// <summary>
    /// iCode is taken as the player's new gold total. It overwrites iGold on a copy of the master
    /// record, which TownMain.SetMasterInfo then applies.
    /// </summary>
    void SUB_G_FIGHTTEAM_CREATE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.Key.MASTER);
        master.iGold = CGC.iCode;
        TownMain.SetMasterInfo(master);
    }

    /// <summary>
    /// Shows why a team action failed; SUB_G_FIGHTTEAM_REQUEST_FAIL and SUB_G_FIGHTTEAM_ACCEPT_FAIL
    /// reuse this path. Only FT_LEAVE_TIME gets extra text: the remaining leave cooldown appended
    /// to its message.
    /// </summary>
    void SUB_G_FIGHTTEAM_CREATE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        if (CGC.iCode == (int)ENUM_FightTeamFail.FT_LEAVE_TIME)
        {
            CMD_G_CooldownData cd = PlayerData.MyData.GetData<CMD_G_CooldownData>((int)PlayerData.Key.COOLDOWN, (int)GSTR.LeaveTime.LEAVE_FIGHT_TEAM);
            // Remaining seconds are the cooldown's leftTime minus the current time in total
            // seconds, so leftTime is compared as an end time on the same scale as
            // GlobalMethod.CalcTotalSeconds.
            long time = (cd.leftTime - GlobalMethod.CalcTotalSeconds(DateTime.Now));
            StringBuilder tiemStr = new StringBuilder();
            // Worked example: 3725 seconds gives 1 hour and leaves 125, which gives 2 minutes and
            // leaves 5, so the text reads hours, minutes, then 5 seconds. Both tests are strict,
            // so exactly 3600 skips the hour part and prints 60 minutes and 0 seconds.
            if (time > 3600)
            {
                tiemStr.AppendFormat("{0}小时", time / 3600);
                time %= 3600;
            }
            if (time > 60)
            {
                tiemStr.AppendFormat("{0}分", time / 60);
                time %= 60;
            }
            tiemStr.AppendFormat("{0}秒", time);
            Toast.Show(GSTR.dictClanErrorTxt[ENUM_FightTeamFail.FT_LEAVE_TIME] + tiemStr.ToString(), null, "DynamicPrefabs/UIToast/Toast");
        }
        else
        {
            // Every other code goes through Toast.Error with the shared clan error-text table.
            Toast.Error<ENUM_FightTeamFail>(GSTR.dictClanErrorTxt, (ENUM_FightTeamFail)CGC.iCode);
        }
    }

    /// <summary>
    /// Marks a team the player has just applied to. The reply's dwUserID is used as the lookup key
    /// in both team-keyed caches. On a hit, iIcon is set to 1 and the copy is written back under
    /// its dwFTID. The recruit window is redrawn with the whole list, the browse window only with
    /// the changed entry, and a sent-confirmation toast follows in every case.
    /// </summary>
    void SUB_G_FIGHTTEAM_REQUEST_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        Dictionary<long, ValueType> recList = ClanData.GlobalData.GetDict(ClanData.Key.RECRUIT_LIST);
        Dictionary<long, ValueType> infoList = ClanData.GlobalData.GetDict(ClanData.Key.INFO);

        if (recList.ContainsKey(CGC.dwUserID))
        {
            CMD_G_FightTeamRecruit temp = (CMD_G_FightTeamRecruit)recList[CGC.dwUserID];
            temp.iIcon = 1;
            recList[temp.dwFTID] = temp;
            MasterWnd.UpdateDisplay<ClanSeekRecruit>(recList);
        }
        if (infoList.ContainsKey(CGC.dwUserID))
        {
            CMD_G_FightTeamInfo temp = (CMD_G_FightTeamInfo)infoList[CGC.dwUserID];
            temp.iIcon = 1;
            infoList[temp.dwFTID] = temp;
            MasterWnd.UpdateDisplay<ClanSeekList>(temp);
        }
        Toast.Show("申请已发送", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// A failed application shares the create-failure path, including the cooldown countdown text
    /// for FT_LEAVE_TIME.
    /// </summary>
    void SUB_G_FIGHTTEAM_REQUEST_FAIL(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_CREATE_FAIL(nm);
    }

    /// <summary>
    /// SUB_G_FIGHTTEAM_BASE decodes the same payload as a base record and creates ClanData.MyData
    /// if needed, so the team name read next comes from that freshly stored record. The pending
    /// invitation list is then nulled because the player now belongs to a team.
    /// </summary>
    void SUB_G_FIGHTTEAM_ACCEPT_S(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_BASE(nm);
        CMD_G_FightTeamBase inst = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        Toast.Show("你加入了战队[00FF00]" + Converter.Bytes2String(inst.cFightTeamName) + "[-]", null, "DynamicPrefabs/UIToast/Toast");
        ClanData.GlobalData[ClanData.Key.INVITE_LIST] = null;
        MainUI.UpdateLayout();
    }

    void SUB_G_FIGHTTEAM_ACCEPT_FAIL(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_CREATE_FAIL(nm);
    }

    /// <summary>
    /// Clears the invitation stored under the reply's dwUserID by assigning null through the
    /// two-key indexer, then redraws with whatever the invite list now holds.
    /// </summary>
    void SUB_G_FIGHTTEAM_REJECT_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        ClanData.GlobalData[ClanData.Key.INVITE_LIST, CGC.dwUserID] = null;
        MainUI.UpdateLayout();
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(ClanData.GlobalData.GetDict(ClanData.Key.INVITE_LIST));
    }

    /// <summary>
    /// An empty payload means the search found nothing. Otherwise INFO is replaced by a one-entry
    /// dictionary, so the earlier browse list and its iIcon marks leave the cache.
    /// </summary>
    void SUB_G_FIGHTTEAM_SEARCH(CMD_Net_Mes nm)
    {
        if (nm.byteData.Length > 0)
        {
            CMD_G_FightTeamInfo info = Converter.Bytes2Struct<CMD_G_FightTeamInfo>(nm.byteData);
            Dictionary<long, ValueType> dict = new Dictionary<long, ValueType>();
            dict.Add(info.dwFTID, info);
            ClanData.GlobalData[ClanData.Key.INFO] = dict;
            MasterWnd.UpdateDisplay<ClanSeekList>(dict);
        }
        else
        {
            Toast.Show("没有找到战队!", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    //神坛科技信息
    private void SUB_G_FIGHTTEAM_SCIENCE_INFO(CMD_Net_Mes nm)
    {
        // Forwards the message unchanged to MasterMessage.Parse under MAIN_G_ENTER_ENV, so the
        // science info is handled there and not in this class.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_INFO, nm);
    }

    //战队数据清空
    private void SUB_G_FIGHTTEAM_CLEAR(CMD_Net_Mes nm)
    {
        // Only the three boss-related keys are nulled; the base record and members stay. Nothing
        // happens when the player has no team.
        if (ClanData.MyData != null)
        {
            ClanData.MyData[ClanData.Key.BOSS_INFO] = null;
            ClanData.MyData[ClanData.Key.BOSS_RES] = null;
            ClanData.MyData[ClanData.Key.BOSS_ITEM] = null;
        }
    }

    /// <summary>
    /// Stores the team's base record. The first one after having no team creates ClanData.MyData
    /// for that dwFTID, which most own-team handlers below need. If a clan window is open, a new
    /// info window is created; otherwise the member list is requested once, when it is not cached
    /// yet. The door building state is refreshed in either case.
    /// </summary>
    void SUB_G_FIGHTTEAM_BASE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase CGC = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        if (ClanData.MyData == null)
        {
            ClanData.MyData = new ClanData(CGC.dwFTID, false, 600f);
        }
        // The whole record is replaced, so locally patched fields such as elite slots, nMember or
        // the description take the server's values again.
        ClanData.MyData[ClanData.Key.BASE] = CGC;
        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.CreateNew("WndClanInfo");
        }
        else if (!ClanData.MyData.hasData(ClanData.Key.MEMBER))
        {
            ClanEventSender.Sender.SendClanListMember();
        }
        BuildingModel.SDoorUpdateState();
    }

    /// <summary>
    /// Builds the member dictionary keyed by dwUserID and skips zero ids. The team id used for
    /// storage comes from the first real member and goes through ClanData.GetInstance, not MyData.
    /// If every entry has dwUserID 0, clanID stays 0 and an empty dictionary is stored under
    /// GetInstance(0). A null or empty array stores nothing, but the windows are still refreshed
    /// with the empty dictionary.
    /// </summary>
    void SUB_G_FIGHTTEAM_MEMBER(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember[] CGCs = Converter.Bytes2Structs<CMD_G_FightTeamMember>(nm.byteData);
        Dictionary<long, ValueType> dic = new Dictionary<long, ValueType>();
        uint clanID = 0;
        if(CGCs!= null && CGCs.Length > 0)
        {
            foreach(CMD_G_FightTeamMember m in CGCs)
            {
                if(m.dwUserID == 0)
                    continue;
                if(clanID == 0)
                    clanID = m.dwFTID;
                Debug.Log("FTMember: " + m.dwFTID + ", " + m.dwUserID + ", " + m.iStatus);
                dic.Add(m.dwUserID, m);
            }
            ClanData.GetInstance(clanID)[ClanData.Key.MEMBER] = dic;
        }
        MasterWnd.UpdateDisplay<ClanViewInfo>(dic);
        MasterWnd.UpdateDisplay<ClanViewManage>(dic);
        WndBase.UpdateDisplay<WndInvite>(null);
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Team);
    }

    /// <summary>
    /// Caches players keyed by dwPlayerID; SUB_G_FIGHTTEAM_INVITE_S looks invitees up here. It
    /// writes through ClanData.MyData, so a team must already exist, and only an open manage window
    /// is redrawn.
    /// </summary>
    void SUB_G_FIGHTTEAM_PLAY_LIST(CMD_Net_Mes nm)
    {
        CMD_G_PlayerData[] CGCs = Converter.Bytes2Structs<CMD_G_PlayerData>(nm.byteData);
        Dictionary<long, ValueType> dic = new Dictionary<long, ValueType>();
        if (CGCs != null)
        {
            foreach (CMD_G_PlayerData data in CGCs)
            {
                if (data.dwPlayerID != 0)
                {
                    dic.Add(data.dwPlayerID, data);
                }
            }
        }
        ClanData.MyData[ClanData.Key.PLAY_LIST] = dic;
        ClanViewManage wnd = MasterWnd.Wnd as ClanViewManage;
        if (wnd)
        {
            wnd.UpdateDialog();
        }
    }

    /// <summary>
    /// Replaces the applicant list, keyed by dwUserID with zero ids skipped. Later single changes
    /// arrive through SUB_G_FIGHTTEAM_REQUEST (add) and the agree and disagree handlers (clear).
    /// </summary>
    void SUB_G_FIGHTTEAM_REQ_LIST(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember[] CGCs = Converter.Bytes2Structs<CMD_G_FightTeamMember>(nm.byteData);
        Dictionary<long, ValueType> dic = new Dictionary<long, ValueType>();
        if (CGCs != null)
        {
            foreach (CMD_G_FightTeamMember data in CGCs)
            {
                if (data.dwUserID != 0)
                {
                    dic.Add(data.dwUserID, data);
                }
            }
        }
        ClanData.MyData[ClanData.Key.REQ_LIST] = dic;
        MainUI.UpdateLayout();
        ClanViewManage wnd = MasterWnd.Wnd as ClanViewManage;
        if (wnd)
        {
            wnd.UpdateDialog();
        }
    }

    /// <summary>
    /// The event log is keyed by array position, not by date. Entries with lDate 0 are skipped but
    /// leave their index unused, so dates at positions 0 and 2 give keys 0 and 2.
    /// SUB_G_FIGHTTEAM_LOOKEVENT later appends under key dic.Count.
    /// </summary>
    void SUB_G_FIGHTTEAM_LOOKEVENT_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamEventLog[] CGCs = Converter.Bytes2Structs<CMD_G_FightTeamEventLog>(nm.byteData);
        Dictionary<long, ValueType> dic = new Dictionary<long, ValueType>();
        if (CGCs != null)
        {
            for (int i = 0; i < CGCs.Length; i++)
            {
                if (CGCs[i].lDate != 0)
                {
                    dic.Add(i, CGCs[i]);
                }
            }
        }
        ClanData.MyData[ClanData.Key.EVENT_LOG] = dic;
        MasterWnd.UpdateDisplay<ClanViewEventLog>(dic);
    }

    /// <summary>
    /// The leader accepted an applicant. Only the applicant's REQ_LIST entry is cleared here; the
    /// member list is not touched.
    /// </summary>
    void SUB_G_FIGHTTEAM_AGREE_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        ClanData.MyData[ClanData.Key.REQ_LIST, CGC.dwUserID] = null;
        MainUI.UpdateLayout();
        ClanViewManage wnd = MasterWnd.Wnd as ClanViewManage;
        if (wnd)
        {
            wnd.UpdateDialog();
        }
        Debug.Log("Clan Agree Player: " + CGC.dwUserID);
    }

    void SUB_G_FIGHTTEAM_AGREE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)CGC.iCode], null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Mirrors the agree handler: the refused applicant is cleared from REQ_LIST, and members stay
    /// as they are.
    /// </summary>
    void SUB_G_FIGHTTEAM_DISAGREE_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        ClanData.MyData[ClanData.Key.REQ_LIST, CGC.dwUserID] = null;
        MainUI.UpdateLayout();
        ClanViewManage wnd = MasterWnd.Wnd as ClanViewManage;
        if (wnd)
        {
            wnd.UpdateDialog();
        }
        Debug.Log("Clan Disagree Player: " + CGC.dwUserID);
    }

    /// <summary>
    /// Copies the announcement bytes into cDescription of a copy of the cached base record and
    /// writes it back. SUB_G_FIGHTTEAM_SET_DESC does the same without the toast.
    /// </summary>
    void SUB_G_FIGHTTEAM_SET_DESC_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Announce_Suc CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Announce_Suc>(nm.byteData);
        CMD_G_FightTeamBase inst = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        inst.cDescription = CGC.cAnnounce;
        ClanData.MyData[ClanData.Key.BASE] = inst;
        Toast.Show("设置成功", null, "DynamicPrefabs/UIToast/Toast");
        MasterWnd.UpdateDisplay<ClanViewInfo>();
    }

    /// <summary>
    /// The base record is read before Clean so that the team name can still be shown after
    /// ClanData.MyData is discarded. Swapping these steps would read from a null instance. The
    /// current window is exited unconditionally, whereas the disband and fire handlers first check
    /// that it is a clan window.
    /// </summary>
    void SUB_G_FIGHTTEAM_QUIT_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase inst = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);

        ClanData.MyData.Clean();
        ClanData.MyData = null;

        MasterWnd.Wnd.OnButtonExit();
        Toast.Show("你退出了战队[00FF00]" + Converter.Bytes2String(inst.cFightTeamName) + "[-]", null, "DynamicPrefabs/UIToast/Toast");
        BuildingModel.SDoorUpdateState();
    }

    /// <summary>
    /// Applies the new elite line-up through SUB_G_FIGHTTEAM_ELITE on the same payload, then
    /// confirms with a toast.
    /// </summary>
    void SUB_G_FIGHTTEAM_ELITE_S(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_ELITE(nm);
        Toast.Show("出战设置成功", null, "DynamicPrefabs/UIToast/Toast");
    }

    void SUB_G_FIGHTTEAM_ELITE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)CGC.iCode], null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Sets the HasInvited status bit on the invited player. The lookup checks the city scene's
    /// player cache first, then the team's PLAY_LIST. If the player is in neither, the method
    /// returns without a toast or redraw.
    /// </summary>
    void SUB_G_FIGHTTEAM_INVITE_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        CMD_G_PlayerData inst;
        inst = new CMD_G_PlayerData();
        if ( //建筑可以直接点到场景里的玩家
            PlayerData.MyData.tryGetData<CMD_G_PlayerData>(PlayerData.Key.CTY_DATA, CGC.dwUserID, out inst))
        {
            // ref hands over the copy's status field so that SetStatus changes it in place; the
            // copy is then written back under its dwPlayerID.
            ClientData.SetStatus((int)ClientData.PlayerStatus.HasInvited, ref inst.iF_Status);
            PlayerData.MyData[PlayerData.Key.CTY_DATA, inst.dwPlayerID] = inst;
        }
        else if (ClanData.MyData.tryGetData<CMD_G_PlayerData>(ClanData.Key.PLAY_LIST, CGC.dwUserID, out inst))
        {
            ClientData.SetStatus((int)ClientData.PlayerStatus.HasInvited, ref inst.iF_Status);
            ClanData.MyData[ClanData.Key.PLAY_LIST, inst.dwPlayerID] = inst;
        }
        else
        {
            return;
        }
        Toast.Show("已成功发出邀请", null, "DynamicPrefabs/UIToast/Toast");
        ClanViewManage wnd = MasterWnd.Wnd as ClanViewManage;
        if (wnd)
        {
            wnd.UpdateDialog();
        }
    }

    void SUB_G_FIGHTTEAM_INVITE_FAIL(CMD_Net_Mes nm)
    {

        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)CGC.iCode], null, "DynamicPrefabs/UIToast/Toast");
    }

    void SUB_G_FIGHTTEAM_CONTRIBUTE_S(CMD_Net_Mes nm)
    {
    }

    void SUB_G_FIGHTTEAM_CONTRIBUTE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)CGC.iCode], null, "DynamicPrefabs/UIToast/Toast");

    }

    /// <summary>
    /// FT_PREV_NOT_OPEN is routed to ClanDlgFightTeamUpgrade.CheckFightTeamBoss(true) instead of a
    /// toast. Any other error id shows its text from the clan error table.
    /// </summary>
    void SUB_G_FIGHTTEAM_UP_GRADE_RETURN(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamUpGradeReturn ret = Converter.Bytes2Struct<CMD_G_FightTeamUpGradeReturn>(nm.byteData);
        if (ret.iErrorID == (int)ENUM_FightTeamFail.FT_PREV_NOT_OPEN)
        {
            ClanDlgFightTeamUpgrade.CheckFightTeamBoss(true);
        }
        else
        {
            Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)ret.iErrorID], null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    /// <summary>
    /// A level-up carries a whole base record, which replaces the cached one;
    /// SUB_G_FIGHTTEAM_UP_GRADE also lands here.
    /// </summary>
    void SUB_G_FIGHTTEAM_UP_GRADE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase ret = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        ClanData.MyData[ClanData.Key.BASE] = ret;
        Toast.Show("你的战队升到了" + ret.iGrade + "级！", null, "DynamicPrefabs/UIToast/Toast");
        MasterWnd.UpdateDisplay<ClanViewInfo>();
    }

    /// <summary>
    /// Has two effects. The contributor's iContribution is set to the reply's value, and on
    /// FT_SCIENCE_SUC the player's entry for that science has its grade raised by one.
    /// </summary>
    void SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamScienceUpGradeSuc CGC = Converter.Bytes2Struct<CMD_G_FightTeamScienceUpGradeSuc>(nm.byteData);
        Dictionary<long, ValueType> dic = ClanData.MyData.GetDict(ClanData.Key.MEMBER);
        CMD_G_FightTeamMember FTMember = ClanData.MyData.GetData<CMD_G_FightTeamMember>(ClanData.Key.MEMBER, CGC.dwUserID);
        FTMember.iContribution = CGC.iContribution;
        // The edited member copy is written back into the dictionary that GetDict returned, under
        // its dwUserID.
        dic[FTMember.dwUserID] = FTMember;
        if (CGC.iScienceStatus == (int)ENUM_FightTeamFail.FT_SCIENCE_SUC)
        {
            NumberScience temp = PlayerData.MyData.GetData<NumberScience>(PlayerData.Key.SCIENCE_LIST, CGC.iScienceID);
            // When the lookup yields iScienceID 0, the id is filled in from the reply, so the
            // raised grade is stored under the reply's science id.
            if (temp.iScienceID == 0)
            {
                temp.iScienceID = CGC.iScienceID;
            }
            temp.iScienceGrade++;
            PlayerData.MyData[PlayerData.Key.SCIENCE_LIST, temp.iScienceID] = temp;
            MasterWnd.UpdateDisplay<ClanViewScience>(temp);
        }
        else if (CGC.iScienceStatus == (int)ENUM_FightTeamFail.FT_SCIENCE_LEVEL)
        {
            MasterWnd.UpdateDisplay<ClanViewScience>();
        }

        // The status is passed to Toast.Error in every branch, success included, so the text tied
        // to FT_SCIENCE_SUC is what the player sees after an upgrade.
        Toast.Error<ENUM_FightTeamFail>(GSTR.dictClanErrorTxt, (ENUM_FightTeamFail)CGC.iScienceStatus);
    }

    void SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_RETURN(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamScienceUpGradeReturn CGC = Converter.Bytes2Struct<CMD_G_FightTeamScienceUpGradeReturn>(nm.byteData);

        Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)CGC.iErrorID], null, "DynamicPrefabs/UIToast/Toast");
    }

    void SUB_G_FIGHTTEAM_TOWER_MAXCPID(CMD_Net_Mes nm)
    {
    }
    void SUB_G_FIGHTTEAM_LOOKFIGHT_FAIL(CMD_Net_Mes nm)
    {
        Toast.Show("没有找到战报", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// iCode is taken as the player's new diamond total after the advert is published, and it is
    /// applied to a copy of the master record.
    /// </summary>
    void SUB_G_FIGHTTEAM_RECRUIT(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.Key.MASTER);
        master.iDiamond = CGC.iCode;
        TownMain.SetMasterInfo(master);
        Toast.Show("发布招募成功!", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Asks the player whether to republish an advert that has not expired. The confirm box is
    /// given ClanEventSender's game object, the SendRecruitmentSure method name and the decoded
    /// recruit struct.
    /// </summary>
    void SUB_G_FIGHTTEAM_RECRUIT_SURE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Recruit CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Recruit>(nm.byteData);
        MessageBox.Show(MessageBox.MB.CONFIRM, "提示\0招募信息仍未过期，需要重新发布吗？\0重新发布\0不发布", ClanEventSender.Sender.gameObject, "SendRecruitmentSure", CGC);
    }

    /// <summary>
    /// Leadership change: the base record is stored on the instance for CGC.dwFTID through
    /// GetInstance, then the view is redrawn and the new leader's name is shown.
    /// SUB_G_FIGHTTEAM_TRANSFER has the same body.
    /// </summary>
    void SUB_G_FIGHTTEAM_TRANSFER_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase CGC = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        ClanData.GetInstance(CGC.dwFTID)[ClanData.Key.BASE] = CGC;
        MasterWnd.UpdateDisplay<ClanWndView>();
        Toast.Show("[00FF00]" + Converter.Bytes2String(CGC.cBossName) + "[-]成为了战队队长", null, "DynamicPrefabs/UIToast/Toast");
    }

    void SUB_G_FIGHTTEAM_MEMBER_FIRE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode CGC = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)CGC.iCode], null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// The order is: leave any clan window, read the base record for the team name, and only then
    /// Clean and null ClanData.MyData and refresh the door state. SUB_G_FIGHTTEAM_DISBAND has the
    /// same body.
    /// </summary>
    void SUB_G_FIGHTTEAM_DISBAND_S(CMD_Net_Mes nm)
    {
        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.Wnd.OnButtonExit();
        }
        CMD_G_FightTeamBase inst = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        Toast.Show("战队[00FF00]" + Converter.Bytes2String(inst.cFightTeamName) + "[-]已经解散了", null, "DynamicPrefabs/UIToast/Toast");

        ClanData.MyData.Clean();
        ClanData.MyData = null;
        BuildingModel.SDoorUpdateState();
    }

    /// <summary>
    /// A nonzero iBossIndex means the boss was summoned, and the reply is stored in BOSS_INFO. The
    /// summoner (dwUserID equal to the local user) opens ClanRelicFight, while other members get a
    /// toast and a clan window refresh. A zero index shows the text for iErrorID instead.
    /// </summary>
    void SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamHelpSummonInfo ret = Converter.Bytes2Struct<CMD_G_FightTeamHelpSummonInfo>(nm.byteData);
        if (ret.iBossIndex != 0)
        {
            ClanData.MyData[ClanData.Key.BOSS_INFO] = ret;
            if (ret.dwUserID == PlayerData.MyData.UserID)
            {
                ClanRelicFight.Create();
            }
            else
            {
                Toast.Show("战队BOSS已经被召唤！", null, "DynamicPrefabs/UIToast/Toast");
                MasterWnd.UpdateDisplay<ClanWndBase>(ret);
            }
        }
        else
        {
            Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)ret.iErrorID], null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    /// <summary>
    /// dwHelpSummonID[0] equal to 0 means the summoning circle is gone. BOSS_INFO is nulled, and an
    /// open fight window is closed. Otherwise the reply updates the circle.
    /// </summary>
    void SUB_G_FIGHTTEAM_HELP_SUMMON_INFO(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamHelpSummonInfo ret = Converter.Bytes2Struct<CMD_G_FightTeamHelpSummonInfo>(nm.byteData);
        ClanRelicFight wnd = MasterWnd.Wnd as ClanRelicFight;
        if (ret.dwHelpSummonID[0] == 0)
        {
            ClanData.MyData[ClanData.Key.BOSS_INFO] = null;
            if (wnd)
            {
                MasterWnd.CloseCurWnd();
            }
            Toast.Show("召唤法阵解散了", null, "DynamicPrefabs/UIToast/Toast");
        }
        else
        {
            ENUM_FightTeamFail FTFail = (ENUM_FightTeamFail)ret.iErrorID;
            // The original failure code is saved in FTFail before iErrorID is overwritten with the
            // CLAN_RELIC string index. The stored BOSS_INFO therefore carries that index, while
            // the branches below still test the original code.
            ret.iErrorID = (int)GSTR.StringIndex.CLAN_RELIC;
            if (ret.iBossIndex != 0)
            {
                ClanData.MyData[ClanData.Key.BOSS_INFO] = ret;
            }
            // The local user leaving with FT_SUMMON_LEAVE_SUC only gets a toast. For example,
            // another member leaving with FT_SUMMON_LEAVE_SUC and iBossIndex 3 falls to the next
            // branch and just redraws an open fight window.
            if (FTFail == ENUM_FightTeamFail.FT_SUMMON_LEAVE_SUC && ret.dwUserID == PlayerData.MyData.UserID)
            {
                Toast.Show("您离开了召唤法阵", null, "DynamicPrefabs/UIToast/Toast");
            }
            else if (ret.iBossIndex != 0)
            {
                if (wnd)
                {
                    wnd.UpdateDisplay(ret);
                }
                else if (ret.dwUserID == PlayerData.MyData.UserID)
                {
                    ClanRelicFight.Create();
                }
            }
            else
            {
                Toast.Show(GSTR.dictClanErrorTxt[FTFail], null, "DynamicPrefabs/UIToast/Toast");
            }
        }
    }

    void SUB_G_FIGHTTEAM_SUMMON_REWARD_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamSummonRewardFail CGC = Converter.Bytes2Struct<CMD_G_FightTeamSummonRewardFail>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[(ENUM_FightTeamFail)CGC.iErrorID], null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Only a reward for the local user is applied. The other members' reward messages are just
    /// logged.
    /// </summary>
    void SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamSummonRewardInfo CGC = Converter.Bytes2Struct<CMD_G_FightTeamSummonRewardInfo>(nm.byteData);
        Debug.Log("ClanBoss Reward: " + CGC.dwUserID + "->" + CGC.iChestIndex);
        if (CGC.dwUserID == PlayerData.MyData.UserID)
        {
            CMD_G_MasterData tempMaster = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.Key.MASTER);

            // Each of the four resource slots is passed through TownMain.SetDataByType against a
            // copy of the master record. Its result replaces the slot's amount in the reply before
            // that amount is tallied and shown.
            CGC.Res.iResNum0 = TownMain.SetDataByType(CGC.Res.iResType0, CGC.Res.iResNum0, ref tempMaster);
            CGC.Res.iResNum1 = TownMain.SetDataByType(CGC.Res.iResType1, CGC.Res.iResNum1, ref tempMaster);
            CGC.Res.iResNum2 = TownMain.SetDataByType(CGC.Res.iResType2, CGC.Res.iResNum2, ref tempMaster);
            CGC.Res.iResNum3 = TownMain.SetDataByType(CGC.Res.iResType3, CGC.Res.iResNum3, ref tempMaster);

            TownMain.SetMasterInfo(tempMaster);

            // The amounts are summed per resource type into the dictionary from
            // MasterData.ResetPlayerRes, so two slots of the same type add up. For example, types
            // 5 and 5 with amounts 10 and 4 put 14 into BOSS_RES under type 5, and types left at 0
            // are not written.
            Dictionary<int, int> result = MasterData.ResetPlayerRes();
            result[CGC.Res.iResType0] += CGC.Res.iResNum0;
            result[CGC.Res.iResType1] += CGC.Res.iResNum1;
            result[CGC.Res.iResType2] += CGC.Res.iResNum2;
            result[CGC.Res.iResType3] += CGC.Res.iResNum3;
            foreach (KeyValuePair<int, int> pair in result)
            {
                if (pair.Value != 0)
                {
                    int temp = ClanData.MyData.GetData<int>(ClanData.Key.BOSS_RES, pair.Key);
                    ClanData.MyData[ClanData.Key.BOSS_RES, pair.Key] = temp + pair.Value;
                    Debug.Log("BOSS RES:" + GWord.dictResType[pair.Key] + ":" + pair.Value);
                }
            }

            MasterWnd.UpdateDisplay<ClanRelicReward>(CGC);
        }

    }

    /// <summary>
    /// Stores each decoded chest item in BOSS_ITEM under its iChestIndex, then redraws the reward
    /// window with the whole array. An empty or null payload changes nothing.
    /// </summary>
    void SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM(CMD_Net_Mes nm)
    {
        FightTeamSummonItem[] CGCs = Converter.Bytes2Structs<FightTeamSummonItem>(nm.byteData);
        if (CGCs != null && CGCs.Length > 0)
        {
            foreach (FightTeamSummonItem CGC in CGCs)
            {
                ClanData.MyData[ClanData.Key.BOSS_ITEM, CGC.iChestIndex] = CGC;
                Debug.Log("BOSS ITEM: " + CGC.dwUserID + ", " + CGC.iChestIndex + ", " +
                    CGC.iItemID + "," + CGC.iCount);
            }
            MasterWnd.UpdateDisplay<ClanRelicReward>(CGCs);
        }
    }


    /// <summary>
    /// Handles an invitation from another team. It is appended to INVITE_LIST only when that list
    /// is cached, and a team id already present makes Add throw.
    /// </summary>
    void SUB_G_FIGHTTEAM_INVITE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInfo CGC = Converter.Bytes2Struct<CMD_G_FightTeamInfo>(nm.byteData);
        Dictionary<long, ValueType> dic = ClanData.GlobalData[ClanData.Key.INVITE_LIST] as Dictionary<long, ValueType>;
        if (dic != null)
            dic.Add(CGC.dwFTID, CGC);
        MainUI.UpdateLayout();
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(dic);

        // The confirm box is skipped when the popup already on screen has the same title that
        // begins this box's text, so a burst of invitations yields a single prompt. The inviter's
        // name is taken from cMember[0].
        var message = PopupWnd.Instance as MessageBox;
        if (!message || message.Title != "战队邀请")
        {
            MessageBox.Show(MessageBox.MB.CONFIRM, "战队邀请\0[00ff00]" + Converter.Bytes2String(CGC.cMember[0].cName) + "[-]邀请你加入[FFEEAC]" + Converter.Bytes2String(CGC.cFightTeamName) + "[-]战队\0加入\0拒绝", ClanEventSender.Sender.gameObject, "SendServedClan", (
                new CMD_G_FightTeam_Served()
                {
                    dwUserID = PlayerInfo.m_dwGameID,
                    dwFTID = CGC.dwFTID
                }));
        }
    }

    /// <summary>
    /// The player's application was accepted. SUB_G_FIGHTTEAM_BASE stores the payload as the new
    /// base record. Then the iIcon applied-mark is cleared on every cached recruit and browse
    /// entry, by building new dictionaries because the stored values are boxed copies.
    /// </summary>
    void SUB_G_FIGHTTEAM_AGREE(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_BASE(nm);
        Dictionary<long, ValueType> dic = ClanData.GlobalData.GetDict(ClanData.Key.RECRUIT_LIST);
        Dictionary<long, ValueType> dic1 = new Dictionary<long, ValueType>();
        foreach (CMD_G_FightTeamRecruit item in dic.Values)
        {
            var rec = item;
            rec.iIcon = 0;
            dic1.Add(rec.dwFTID, rec);
        }
        ClanData.GlobalData[ClanData.Key.RECRUIT_LIST] = dic1;
        dic = ClanData.GlobalData.GetDict(ClanData.Key.INFO);
        dic1 = new Dictionary<long, ValueType>();
        foreach (CMD_G_FightTeamInfo item in dic.Values)
        {
            var rec = item;
            rec.iIcon = 0;
            dic1.Add(rec.dwFTID, rec);
        }
        ClanData.GlobalData[ClanData.Key.INFO] = dic1;
    }

    /// <summary>
    /// Only tells the player that an application was refused; no cache is changed.
    /// </summary>
    void SUB_G_FIGHTTEAM_DISAGREE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember_Disagree CGC = Converter.Bytes2Struct<CMD_G_FightTeamMember_Disagree>(nm.byteData);
        Toast.Show("你的加入战队[00FF00]" + Converter.Bytes2String(CGC.cFightTeamName) + "[-]的申请被拒绝了", null, "DynamicPrefabs/UIToast/Toast");
    }

    void SUB_G_FIGHTTEAM_TRANSFER(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase CGC = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        ClanData.GetInstance(CGC.dwFTID)[ClanData.Key.BASE] = CGC;
        MasterWnd.UpdateDisplay<ClanWndView>();
        Toast.Show("[00FF00]" + Converter.Bytes2String(CGC.cBossName) + "[-]成为了战队队长", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// The early return for a known member keeps nMember from being raised twice for the same user.
    /// nMember is still raised when MEMBER is not cached, although the new member itself is then
    /// not stored.
    /// </summary>
    void SUB_G_FIGHTTEAM_MEMBER_ADD(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember member = Converter.Bytes2Struct<CMD_G_FightTeamMember>(nm.byteData);

        if (ClanData.MyData.hasData(ClanData.Key.MEMBER, member.dwUserID))
        {
            return;
        }
        CMD_G_FightTeamBase baseInfo = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        ++baseInfo.nMember;
        ClanData.MyData[ClanData.Key.BASE] = baseInfo;
        Dictionary<long, ValueType> dict = ClanData.MyData.GetDict(ClanData.Key.MEMBER);
        if (dict != null)
        {
            dict.Add(member.dwUserID, member);
        }
        MasterWnd.UpdateDisplay<ClanWndView>(dict);
        Toast.Show("新的战队成员[00FF00]" + Converter.Bytes2String(member.cNickName) + "[-]", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Lowers nMember and sets to 0 only the first elite slot holding the departing id, then writes
    /// the base record back.
    /// </summary>
    void SUB_G_FIGHTTEAM_MEMBER_DEL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse MemberID = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        CMD_G_FightTeamBase baseInfo = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        --baseInfo.nMember;
        for (int i = 0; i < baseInfo.dwElite.Length; ++i)
        {
            if (baseInfo.dwElite[i] == MemberID.dwUserID)
            {
                baseInfo.dwElite[i] = 0;
                break;
            }
        }
        ClanData.MyData[ClanData.Key.BASE] = baseInfo;
        // The member is read before the entry is cleared so that the name can be shown. A read
        // that yields dwUserID 0 skips the toast.
        CMD_G_FightTeamMember member = ClanData.MyData.GetData<CMD_G_FightTeamMember>(ClanData.Key.MEMBER, MemberID.dwUserID);
        ClanData.MyData[ClanData.Key.MEMBER, MemberID.dwUserID] = null;
        MasterWnd.UpdateDisplay<ClanWndView>(ClanData.MyData.GetDict(ClanData.Key.MEMBER));
        if (member.dwUserID != 0)
            Toast.Show("[00FF00]" + Converter.Bytes2String(member.cNickName) + "[-]离开了战队", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Appends an incoming application to REQ_LIST when that list is cached; a repeated dwUserID
    /// makes Add throw.
    /// </summary>
    void SUB_G_FIGHTTEAM_REQUEST(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember CGC = Converter.Bytes2Struct<CMD_G_FightTeamMember>(nm.byteData);
        Dictionary<long, ValueType> dic = ClanData.MyData[ClanData.Key.REQ_LIST] as Dictionary<long, ValueType>;
        if (dic != null)
            dic.Add(CGC.dwUserID, CGC);
        MainUI.UpdateLayout();
        ClanViewManage wnd = MasterWnd.Wnd as ClanViewManage;
        if (wnd)
        {
            wnd.UpdateDialog();
        }
    }

    /// <summary>
    /// The player was removed from the team. As in the quit handler, the base record is read before
    /// Clean and null so that the team name survives, and only a clan window is exited.
    /// </summary>
    void SUB_G_FIGHTTEAM_MEMBER_FIRE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase CGC = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);

        ClanData.MyData.Clean();
        ClanData.MyData = null;

        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.Wnd.OnButtonExit();
        }
        Toast.Show("你离开了战队[00FF00]" + Converter.Bytes2String(CGC.cFightTeamName) + "[-]", null, "DynamicPrefabs/UIToast/Toast");
        BuildingModel.SDoorUpdateState();
    }

    void SUB_G_FIGHTTEAM_ACCEPT(CMD_Net_Mes nm)
    {
    }

    /// <summary>
    /// Reconciles a donation reply with the cached team base and member records.
    /// </summary>
    void SUB_G_FIGHTTEAM_CONTRIBUTE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_DonateRet CGC = Converter.Bytes2Struct<CMD_G_FightTeam_DonateRet>(nm.byteData);
        CMD_G_FightTeamBase TeamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        // The deltas are computed against the cached totals before those totals are overwritten.
        // For example, a cached iResource of 100 and a reply of 150 give nRes 50, and these deltas
        // drive the toast below.
        int nRes = CGC.iResource - TeamBase.iResource;
        int nItem = CGC.iItemRes - TeamBase.iItemCount;

        TeamBase.iResource = CGC.iResource;
        TeamBase.iItemCount = CGC.iItemRes;

        ClanData.MyData[ClanData.Key.BASE] = TeamBase;

        Dictionary<long, ValueType> dic = ClanData.MyData.GetDict(ClanData.Key.MEMBER);
        // The contributor must already be in MEMBER, since the plain indexer throws on a missing
        // key.
        CMD_G_FightTeamMember beforeMem = (CMD_G_FightTeamMember)dic[CGC.dwPlay];
        // iContribution is replaced by the reply's value, and iContributeGross grows by the same
        // delta, so going from 30 to 45 adds 15 to the gross.
        int nCont = CGC.iContribution - beforeMem.iContribution;
        beforeMem.iContribution = CGC.iContribution;
        beforeMem.iContributeGross += nCont;
        dic[beforeMem.dwUserID] = beforeMem;

        // Only the donor's own food and diamond totals are updated from the reply.
        if (CGC.dwPlay == PlayerData.MyData.UserID)
        {
            CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.Key.MASTER);
            master.iFood = CGC.iFood;
            master.iDiamond = CGC.iDiamond;
            TownMain.SetMasterInfo(master);
        }

        MasterWnd.UpdateDisplay<ClanViewInfo>(dic);
        ClanViewInfo wnd = MasterWnd.Wnd as ClanViewInfo;
        if (wnd)
        {
            wnd.UpdateDialog();
        }
        // The toast is assembled from parameter pieces. Each positive delta adds an icon and a
        // "+n" text, so a donation that changed nothing shows only the success text.
        if (CGC.dwPlay == PlayerData.MyData.UserID)
        {
            List<string> text = new List<string>();
            text.Add(Toast.MakeParam("string", new string[] { "捐献成功" }));
            if (nRes > 0)
            {
                text.Add(Toast.MakeParam("icon", new string[] { "Atlas/UI/UICommon", CRes.dictIconName[44], "0", "35" }));
                text.Add(Toast.MakeParam("string", new string[] { "[0eff00]+" + nRes + "[-]" }));
            }
            if (nItem > 0)
            {
                text.Add(Toast.MakeParam("icon", new string[] { "Atlas/UI/UICommon", CRes.dictIconName[45], "0", "35" }));
                text.Add(Toast.MakeParam("string", new string[] { "[0eff00]+" + nItem + "[-]" }));
            }
            if (nCont > 0)
            {
                text.Add(Toast.MakeParam("icon", new string[] { "Atlas/UI/UICommon", CRes.dictIconName[43], "0", "35" }));
                text.Add(Toast.MakeParam("string", new string[] { "[0eff00]+" + nCont + "[-]" }));
            }

            Toast.Show(Toast.JoinParam(text), null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    /// <summary>
    /// Appends one event under key dic.Count when the log is cached. A nonzero iReport triggers
    /// GuidePrompt.PromptSpotEvent with the new count, or 0 when the log is not loaded.
    /// </summary>
    void SUB_G_FIGHTTEAM_LOOKEVENT(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamEventLog CGC = Converter.Bytes2Struct<CMD_G_FightTeamEventLog>(nm.byteData);
        var dic = ClanData.MyData[ClanData.Key.EVENT_LOG] as Dictionary<long, ValueType>;
        if (dic != null)
        {
            dic.Add(dic.Count, CGC);
        }
        MasterWnd.UpdateDisplay<ClanViewEventLog>(dic);
        if (CGC.iReport != 0)
        {
            GuidePrompt.PromptSpotEvent(dic == null ? 0 : dic.Count);
        }
    }

    void SUB_G_FIGHTTEAM_SET_DESC(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Announce_Suc CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Announce_Suc>(nm.byteData);
        CMD_G_FightTeamBase inst = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        inst.cDescription = CGC.cAnnounce;
        ClanData.MyData[ClanData.Key.BASE] = inst;
        MasterWnd.UpdateDisplay<ClanViewInfo>();
    }

    /// <summary>
    /// Rebuilds MEMBER with the IsOnDoorGuard bit set for each member whose id appears in the
    /// payload and cleared for everyone else. For example, members 1, 2 and 3 with payload [2]
    /// leave only member 2 flagged.
    /// </summary>
    void SUB_G_FIGHTTEAM_GUARD(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse[] CGCs = Converter.Bytes2Structs<CMD_G_FightTeam_Browse>(nm.byteData);

        Dictionary<long, ValueType> member = ClanData.MyData.GetDict(ClanData.Key.MEMBER);
        Dictionary<long, ValueType> members = new Dictionary<long, ValueType>();
        foreach (CMD_G_FightTeamMember mem in member.Values)
        {
            bool hasBackdoor = false;
            foreach (CMD_G_FightTeam_Browse item in CGCs)
            {
                if (item.dwUserID == mem.dwUserID)
                {
                    var tempMem = mem;
                    ClientData.SetStatus((int)ClientData.ClanStatus.IsOnDoorGuard, ref tempMem.iStatus);
                    members.Add(tempMem.dwUserID, tempMem);
                    hasBackdoor = true;
                    break;
                }
            }
            if (!hasBackdoor)
            {
                var tempMem = mem;
                ClientData.UnsetStatus((int)ClientData.ClanStatus.IsOnDoorGuard, ref tempMem.iStatus);
                members.Add(tempMem.dwUserID, tempMem);
            }
        }
        ClanData.MyData[ClanData.Key.MEMBER] = members;
        MasterWnd.UpdateDisplay<ClanViewInfo>(members);
        MasterWnd.UpdateDisplay<ClanViewManage>(members);
    }

    /// <summary>
    /// Refreshes grade and fighting power for one cached member; ids not in MEMBER are ignored.
    /// </summary>
    void SUB_G_FIGHTTEAM_MEMBER_REF(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMemberRef CGC = Converter.Bytes2Struct<CMD_G_FightTeamMemberRef>(nm.byteData);
        Dictionary<long, ValueType> member = ClanData.MyData.GetDict(ClanData.Key.MEMBER);
        ValueType value;
        if (member.TryGetValue(CGC.dwUserID, out value))
        {
            CMD_G_FightTeamMember temp = (CMD_G_FightTeamMember)value;
            temp.iGrade = CGC.iGrade;
            temp.iFightingPower = CGC.iFightingPower;
            member[temp.dwUserID] = temp;
            MasterWnd.UpdateDisplay<ClanViewInfo>(member);
            MasterWnd.UpdateDisplay<ClanViewManage>(member);
        }
    }

    /// <summary>
    /// Tolerates a missing ClanData.MyData. iLine 1 sets the Online bit; any other value clears it
    /// and stamps iLastExitTime with the current total seconds. Either way a line is posted to team
    /// chat.
    /// </summary>
    void SUB_G_FIGHTTEAM_MEMBER_LINE(CMD_Net_Mes nm)
    {
        if (ClanData.MyData != null)
        {
            CMD_G_FightTeam_Line CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Line>(nm.byteData);
            Dictionary<long, ValueType> member = ClanData.MyData.GetDict(ClanData.Key.MEMBER);
            ValueType value;
            if (member.TryGetValue(CGC.dwUserID, out value))
            {
                CMD_G_FightTeamMember temp = (CMD_G_FightTeamMember)value;
                if (CGC.iLine == 1)
                {
                    ClientData.SetStatus((int)ClientData.TeamStatus.Online, ref temp.iStatus);
                    ChatMessage.SetStringToTeam(ChatInput.BytesToString(temp.cNickName), CGC.dwUserID, "上线了!", true);
                }
                else
                {
                    ClientData.UnsetStatus((int)ClientData.TeamStatus.Online, ref temp.iStatus);
                    ChatMessage.SetStringToTeam(ChatInput.BytesToString(temp.cNickName), CGC.dwUserID, "下线了!", true);
                    temp.iLastExitTime = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                }
                member[temp.dwUserID] = temp;
                Debug.Log("Clan Member Line: " + CGC.iLine + "; ID=" + temp.dwUserID + "; Stat: " + temp.iStatus);
                MasterWnd.UpdateDisplay<ClanViewInfo>(member);
                MasterWnd.UpdateDisplay<ClanViewManage>(member);
            }
        }
    }

    /// <summary>
    /// Copies the elite slots from the payload into the base record of team dwFTID, found through
    /// GetInstance. The loop runs over dwElite.Length, so dwPlayerID must have at least that many
    /// entries.
    /// </summary>
    void SUB_G_FIGHTTEAM_ELITE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Crusade CGC = Converter.Bytes2Struct<CMD_G_FightTeam_Crusade>(nm.byteData);
        ClanData BG = ClanData.GetInstance(CGC.dwFTID);

        CMD_G_FightTeamBase TeamBase = BG.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        for (int i = 0; i < TeamBase.dwElite.Length; ++i)
        {
            TeamBase.dwElite[i] = CGC.dwPlayerID[i];
        }
        BG[ClanData.Key.BASE] = TeamBase;
        MasterWnd.UpdateDisplay<ClanWndBase>();
    }

    /// <summary>
    /// The team was disbanded: any clan window is exited, the name is read from the base record,
    /// then ClanData.MyData is cleaned and nulled and the door state refreshed.
    /// </summary>
    void SUB_G_FIGHTTEAM_DISBAND(CMD_Net_Mes nm)
    {
        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.Wnd.OnButtonExit();
        }
        CMD_G_FightTeamBase inst = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
        Toast.Show("战队[00FF00]" + Converter.Bytes2String(inst.cFightTeamName) + "[-]已经解散了", null, "DynamicPrefabs/UIToast/Toast");

        ClanData.MyData.Clean();
        ClanData.MyData = null;
        BuildingModel.SDoorUpdateState();
    }

    /// <summary>
    /// The payload is not read. The stored boss info is marked with FT_SUMMON_BOSS_DEAD and written
    /// back, and MasterWnd.lastWindow is set to the reward window's name.
    /// </summary>
    void SUB_G_FIGHTTEAM_SUMMON_FIGHTING_INFO(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamHelpSummonInfo ret = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(ClanData.Key.BOSS_INFO);
        ret.iErrorID = (int)ENUM_FightTeamFail.FT_SUMMON_BOSS_DEAD;
        ClanData.MyData[ClanData.Key.BOSS_INFO] = ret;
        MasterWnd.lastWindow = "WndClanRelicReward";
    }

    /// <summary>
    /// Routes to SUB_G_FIGHTTEAM_UP_GRADE_SUC, including its level-up toast.
    /// </summary>
    void SUB_G_FIGHTTEAM_UP_GRADE(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_UP_GRADE_SUC(nm);
    }

    /// <summary>
    /// Offers the assist-summon prompt only to members other than the sender, and not while a
    /// ClanRelicFight window is open. Confirming calls SendSummomHelp on MasterMessage's game
    /// object.
    /// </summary>
    void SUB_G_FIGHTTEAM_SUMMON_INVIT(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInvit ret = Converter.Bytes2Struct<CMD_G_FightTeamInvit>(nm.byteData);
        if (ret.dwUserID != PlayerData.MyData.UserID && !(MasterWnd.Wnd is ClanRelicFight))
        {
            MessageBox.Show(MessageBox.MB.CONFIRM, "协助召唤\0战队队长邀请您协助召唤战队BOSS\0协助", MasterMessage.Instance.gameObject, "SendSummomHelp");
        }
    }
}
