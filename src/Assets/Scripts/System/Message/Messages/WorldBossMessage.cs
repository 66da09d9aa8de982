/*
 * Handles the world boss event's network traffic on the client. Start registers one parser per
 * main/sub command pair, and HandleNetMsg routes each incoming message to its parser through a
 * packed 64-bit key. The parsers decode payload structs into the shared WorldBossData and MyData
 * entries under CityGlobalData.E_WorldBoss and refresh the boss windows. The static senders post a
 * CMD_G_BossARG that carries only the player's game ID. A close message schedules countdown chat
 * broadcasts through coroutines, and Update polls the shared data each frame to raise the boss
 * prompts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WorldBossMessage : GameMsgHandler
{   

    /// <summary>
    /// Seconds before the next activity start at which the close handler schedules countdown
    /// broadcasts (1800, 300, 60, 20); SCONDE_BROAD also bounds the pre-start window in which
    /// Update shows the boss prompt.
    /// </summary>
    const int FIRST_BROAD                = 30 * 60;
    const int SCONDE_BROAD              = 5 * 60;
    const int THIRD_BROAD               = 1*60;    
    const int FOUR_BROAD                  = 20;    




    //消息解析函数定义
    private delegate void ReceiveMsg(CMD_Net_Mes nm);
    //消息解析函数注册表
    private Dictionary<long, ReceiveMsg> MesParser = new Dictionary<long, ReceiveMsg>();

    /// <summary>
    /// Toast text per fail code for BossRequestError; the indexer there throws KeyNotFoundException
    /// for a code not listed here.
    /// </summary>
    private Dictionary<ENUM_WorldBoss_TYPE, string> errorTips = new Dictionary<ENUM_WorldBoss_TYPE, string>()
    {
        {ENUM_WorldBoss_TYPE.BOSS_ACTIVE_CLOSE, "活动已关闭"},
        {ENUM_WorldBoss_TYPE.BOSS_ENCOURAGE_NO_COOL, "激励冷却中"},
        {ENUM_WorldBoss_TYPE.BOSS_NO_DIAMOD,        "钻石不足"},
        {ENUM_WorldBoss_TYPE.BOSS_NO_PROP,          "缺少道具"},
        {ENUM_WorldBoss_TYPE.BOSS_BATTLE_NO_COOL,   "未复活"},
        {ENUM_WorldBoss_TYPE.BOSS_REWARD_INVALID,   "奖励无效"},
        {ENUM_WorldBoss_TYPE.BOSS_HAS_DIE,          "BOSS已经被击杀"},
        {ENUM_WorldBoss_TYPE.BOSS_BAG_FULL,         "背包已满"},
        {ENUM_WorldBoss_TYPE.BOSS_INI_ERROR,        "配置错误"},
        {ENUM_WorldBoss_TYPE.BOSS_ENCOURAGE_LIMIT,  "激励已达上限"},
    };

 
    void Start()
    {
        RegisterMsg();
    }

    void Update()
    {
        if (CityMain.IsCityInit())
        {
            WorldBossData bdata = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;
            if(bdata != null)
            {
                if(bdata.bActivityExit == true)
                {
                    // Prompts while the boss is alive in an open activity, or when a closed
                    // activity starts within SCONDE_BROAD seconds: with 240 s remaining, 240 - 300
                    // = -60 <= 0, so it shows; with 400 s remaining it does not.
                    if( (bdata.isActivityOpen && !bdata.IsBossDead()) || ( !bdata.isActivityOpen && bdata.startTime.GetRemaingTime() - SCONDE_BROAD <= 0) )
                    {
                        SetBossWndTips();
                       }
                }
                
                if(bdata.bBuffer == true)
                {
                    GuidePrompt.PromptBossBuff();
                }
            }
        }
    }


    /**
* @brief 协议注册
*/
    void RegisterMsg()
    {
        // Unregisters and clears earlier entries first, because Dictionary.Add in Regist throws on
        // an existing key; this lets RegisterMsg run more than once.
        ClearMessage();




        // Open and close are registered under both MAIN_G_ENTER_ENV and MAIN_G_WORLD_BOSS; the
        // main IDs give distinct keys, and the close handler checks dwMainID to tell them apart.
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_OPEN, SUB_G_WORLD_BOSS_ACTIVE_OPEN);
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_CLOSE, SUB_G_WORLD_BOSS_ACTIVE_CLOSE);

        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_INFO_UPDATE, WorldBossInfoUpdate);


        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE_SUC, SUB_G_WORLD_BOSS_JOIN_ACTIVE_SUC);
        // Each failure reply, here and for encourage, battle and reward, goes to BossRequestError,
        // which reads the code from the payload.
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE_FAIL, BossRequestError);

        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_SUC, SUB_G_WORLD_BOSS_ENCOURAGE_SUC);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_FAIL, BossRequestError);


        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_BATTLE_SUC, SUB_G_WORLD_BOSS_BATTLE_SUC);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_BATTLE_FAIL, BossRequestError);


        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_REWARD, SUB_G_WORLD_BOSS_REWARD);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_REWARD_SUC, SUB_G_WORLD_BOSS_REWARD_SUC);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_REWARD_FAIL, BossRequestError);

        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_REVIVE, SUB_G_WORLD_BOSS_REVIVE);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_CURR_INFO, SUB_G_WORLD_BOSS_CURR_INFO);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_COOL, SUB_G_WORLD_BOSS_ENCOURAGE_COOL);

        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_OPEN, SUB_G_WORLD_BOSS_ACTIVE_OPEN);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ACTIVE_CLOSE, SUB_G_WORLD_BOSS_ACTIVE_CLOSE);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_BUFF, SUB_G_WORLD_BOSS_BUFF);
        Regist(CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_DIE, SUB_G_WORLD_BOSS_DIE);


        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_WORLD_BOSS_RECORD, SUB_G_WORLD_BOSS_RECORD);

        Regist(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_WORLD_BOSS_FIGHTINGINFO, SUB_G_WORLD_BOSS_FIGHTINGINFO);


    }

    /// <summary>
    /// Subscribes to the main/sub pair and stores the parser under one packed key, with main in the
    /// upper 32 bits and sub in the lower 32.
    /// </summary>
    private void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        // Example: main 3, sub 5 gives 3 * 2^32 + 5 = 12884901893. HandleNetMsg builds the same
        // key; sub is cast to int here and added as uint there, and the two agree for sub IDs
        // below 2^31.
        MesParser.Add(((long)main << 32) + (int)sub, parser);
    }

    void ClearMessage()
    {
        // Splits each key back into main (shift right by 32) and sub (low 32 bits through the
        // mask) so that both halves of the pair are unsubscribed.
        foreach (var pair in MesParser)
        {
            long main = pair.Key >> 32;
            long sub = pair.Key & 0xffffffff;

            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }


    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Rebuilds the key the same way Regist does from the header IDs; a message with no
        // registered parser is ignored.
        long prefix = ((long)netData.dwMainID << 32) + netData.dwSubID;

        if (MesParser.ContainsKey(prefix))
        {
            MesParser[prefix].Invoke(netData);
        }
    }



    #region   发送协议


    /// <summary>
    /// Sends only the player's game ID; the same sub-command is registered inbound to
    /// SUB_G_WORLD_BOSS_CURR_INFO, which compares the new HP with the stored one.
    /// </summary>
    void SendUpdataCurInfo()
    {
        var send = new CMD_G_BossARG();
        send.dwUserID = PlayerInfo.m_dwGameID;
        byte[] send_byte = Converter.Struct2Bytes<CMD_G_BossARG>(send);
        HandleGameNetMessage.PostNetData(send_byte, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_CURR_INFO);
    }

    #endregion 发送协议

    #region 接受协议



    /// <summary>
    /// Replaces the cached boss info for each activity from the payload array, refreshes the info
    /// window, then sets bBosInfoInit.
    /// </summary>
    private void WorldBossInfoUpdate(CMD_Net_Mes nm)
    {
        CMD_G_WorldBossInfo[] childs;
        childs = Converter.Bytes2Structs<CMD_G_WorldBossInfo>(nm.byteData, 0);
        foreach (var child in childs)
        {
            // Entries are stored per activity ID, so if two entries share an iActivityID only the
            // later one is kept.
            PlayerData.MyData[CityGlobalData.E_WorldBoss, child.iActivityID] = child;
        }
        MasterWnd.UpdateDisplay<WndWorldBossInfo>();
        (PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData).bBosInfoInit = true;
    }









    /// <summary>
    /// Join accepted: seeds the revive countdown, the encourage countdown and the encourage count
    /// from the server, then marks the current activity as joined.
    /// </summary>
    private void SUB_G_WORLD_BOSS_JOIN_ACTIVE_SUC(CMD_Net_Mes nm)
    {
        var info = Converter.Bytes2Struct<CMD_G_WorldBossOtherInfo>(nm.byteData);

        var data = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;

        UnityEngine.Debug.Log("server :" + info.iBattleTime);
        data.reviveTime.SetRemaingTime(info.iBattleTime);
        data.encourageTime.SetRemaingTime(info.iActCoolTime);
        data.iEncourageCount = info.iEncourageCount;
        data.bJoniInit = true;
        // The indexer adds or overwrites the flag for iActivityID, so a repeated join does not
        // throw, unlike Add in SUB_G_WORLD_BOSS_RECORD.
        data.joinStateMap[data.iActivityID] = true;
       
        WndWorldBossBattle wwbw = WndBase.GetInstance<WndWorldBossBattle>();
        
        if (wwbw != null)
        {
            wwbw.InterfaceInit();
        }
    }

    private void BossRequestError(CMD_Net_Mes nm)
    {
        // Returns the client to town status before the toast, so a refused request does not leave
        // the client in battle status.
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
        var child = Converter.Bytes2Struct<CMD_G_WorldBossFail>(nm.byteData);
        Toast.Show(errorTips[(ENUM_WorldBoss_TYPE)child.iFailCode]);
    }

    private void SUB_G_WORLD_BOSS_ENCOURAGE_SUC(CMD_Net_Mes nm)
    {
        var info = Converter.Bytes2Struct<CMD_G_WorldBossEncourageResult>(nm.byteData);
        var bdata = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;
        // Success means the server count exceeds the local one; an equal or lower count shows the
        // failure toast instead.
        if (bdata.iEncourageCount < info.iEncourageCount)
        {
            bdata.iEncourageCount = info.iEncourageCount;
            Toast.Show("激励成功");
            WndWorldBossBattle wwbw = WndBase.GetInstance<WndWorldBossBattle>();
            if (wwbw != null)
            {
                wwbw.CourageValue();
            }
        }
        else
        {
            Toast.Show("激励失败");
        }

        // For encourage type 1, the cooldown is reloaded from the G_BossAct config entry for that
        // type, whichever branch ran above.
        if (info.iEncourageType == 1)
        {
            var temp = new G_BossAct();
            WorldBossStruct.GetBossAct(info.iEncourageType, ref temp);
            bdata.encourageTime.SetRemaingTime(temp.iCoolTime);
        }
    }

    

    private void SUB_G_WORLD_BOSS_REWARD(CMD_Net_Mes nm)
    {
        var bdata = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;

        var info = Converter.Bytes2Struct<CMD_G_WorldBossActiveReward>(nm.byteData);
        bdata.reward = info;
        bdata.bRewardGet = false;
        // During battle, the popup is deferred by setting bPopupRewardWnd instead of being shown;
        // the reward stays stored with bRewardGet false.
        if (MasterData.Status != MasterData.MasterStatus.STAT_BATTLE)
        {
            WndBossReward.Show();
        }
        else
        {
            bdata.bPopupRewardWnd = true;
        }
    }

    private void SUB_G_WORLD_BOSS_REWARD_SUC(CMD_Net_Mes nm)
    {
        var bdata = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;
        bdata.reward = new CMD_G_WorldBossActiveReward();
        bdata.bRewardGet = true;

        // Hides the claim button only when the current popup is a WndBossReward; otherwise the
        // as-cast yields null.
        var wbr = PopupWnd.Instance as WndBossReward;
        if (wbr != null)
        {
            wbr.HideButton();
        }
    }

    private void SUB_G_WORLD_BOSS_REVIVE(CMD_Net_Mes nm)
    {
        var bdata = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;
        bdata.reviveTime.SetRemaingTime(0);
    }

    private void SUB_G_WORLD_BOSS_CURR_INFO(CMD_Net_Mes nm)
    {
        var info = Converter.Bytes2Struct<CMD_G_WorldBossCurrInfo>(nm.byteData);

        var data = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;

        // Damage since the last update is computed before curBossInfo is overwritten: stored HP
        // 1000 and new HP 850 pass 150 to the battle window.
        int hurt = data.curBossInfo.iHP - info.iHP;

        data.curBossInfo = info;

        WndBase.UpdateDisplay<WndWorldBossBattle>(hurt);
    }

    private void SUB_G_WORLD_BOSS_ENCOURAGE_COOL(CMD_Net_Mes nm)
    {
        var data = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;
        data.encourageTime.SetRemaingTime(0);
    }

    private void SUB_G_WORLD_BOSS_ACTIVE_OPEN(CMD_Net_Mes nm)
    {
        // Creates the shared containers first, so the cast below finds a WorldBossData.
        WorldBossMessage.WorldBossDataInit();
        var info = Converter.Bytes2Struct<CMD_G_BossActive>(nm.byteData);

        var data = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;

        data.bActivityExit = true;
        data.isActivityOpen = true;
        data.iActivityID = info.iAEID;
        data.bossHPmax = info.iHPMax;
        data.curBossInfo.iHP = info.iHP;
        data.bossGrade = info.iBossGrade;
        data.sustainedTime.SetRemaingTime(info.iTime);
        Debug.Log("boss max hp ========="+ info.iHPMax+",,curhp = "+info.iHP);
        MasterWnd.UpdateDisplay<WndWorldBossInfo>(info.iTime);
        data.activityStae = WorldBossActivityState.Open;
           
        AddWndEntry();
        // The opening broadcast is skipped when the boss is already dead.
        if (!data.IsBossDead())
        {
            BroadNotice(WorldBossActivityState.Open);
        }
    }

    private void SUB_G_WORLD_BOSS_ACTIVE_CLOSE(CMD_Net_Mes nm)
    {
        WorldBossMessage.WorldBossDataInit();
        var info = Converter.Bytes2Struct<CMD_G_BossActive>(nm.byteData);

        var data = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;

        // Only a change from Open announces the end; further close messages while Waiting stay
        // silent.
        if (data.activityStae == WorldBossActivityState.Open)
        {
            BroadNotice(WorldBossActivityState.Close);
        }
        data.activityStae = WorldBossActivityState.Waiting;
        // Stops every coroutine of this component before scheduling, so countdowns from an earlier
        // close message do not fire twice.
        this.StopAllCoroutines();
        // iTime is the number of seconds until the next start. With iTime 3600 the notices wait
        // 1800, 3300, 3540 and 3580 s; with iTime 1000 the 30-minute wait is negative and nothing
        // is posted.
        this.StartCoroutine(this.WaitTimeBroadNotice(FIRST_BROAD, info.iTime - FIRST_BROAD));
        this.StartCoroutine(this.WaitTimeBroadNotice(SCONDE_BROAD, info.iTime - SCONDE_BROAD));
        this.StartCoroutine(this.WaitTimeBroadNotice(THIRD_BROAD, info.iTime - THIRD_BROAD));
        this.StartCoroutine(this.WaitTimeBroadNotice(FOUR_BROAD, info.iTime - FOUR_BROAD));

         
        if (info.iAEID != 0)
        {
            data.bActivityExit = true;
        }
        data.isActivityOpen = false;
        data.bBosInfoInit = false;
        data.iActivityID = info.iAEID;
        data.bossHPmax = info.iHPMax;
        data.curBossInfo.iHP = info.iHP;
        data.bossGrade = info.iBossGrade;
        data.startTime.SetRemaingTime(info.iTime);

        

        data.ActivityClose();
        UnityEngine.Debug.LogError(info.iAEID);
        AddWndEntry();
        UnityEngine.Debug.LogError("====================== + time =" + info.iTime+".."+info.iAEID);

        // Only a close that arrives on the world boss channel clears the reopen flag and destroys
        // an open battle window.
        if (nm.dwMainID == (uint)CMD_GAME.MAIN_G_WORLD_BOSS)
        {
            data.bReOpenBattleInterface = false;
            if(WndBase.GetInstance<WndWorldBossBattle>() != null)
            {
                WndBase.Destroy();
            }
        }
    }

    private void SUB_G_WORLD_BOSS_BUFF(CMD_Net_Mes nm)
    {
        UnityEngine.Debug.LogError("全服BUFFER");
    }

    /// <summary>
    /// Records the dead boss as HP 0, clears the info-loaded and reopen flags, and destroys any
    /// open battle window.
    /// </summary>
    private void SUB_G_WORLD_BOSS_DIE(CMD_Net_Mes nm)
    {

        var data = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;
        data.curBossInfo.iHP = 0;
        data.bBosInfoInit = false;
        data.bReOpenBattleInterface = false;
        if (WndBase.GetInstance<WndWorldBossBattle>() != null)
        {
            WndBase.Destroy();
        }

    }

    private void SUB_G_WORLD_BOSS_RECORD(CMD_Net_Mes nm)
    {
        // An empty payload changes nothing; otherwise the joined map is rebuilt from scratch with
        // one true entry per listed activity.
        if (nm.dwDataSize > 0)
        {
            WorldBossDataInit();

            var data = PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData;
            data.joinStateMap = new Dictionary<int, bool>();

            Record[] records = Converter.Bytes2Structs<Record>(nm.byteData);
            foreach(var item in records)
            {
                // Add throws ArgumentException if the same activity ID appears twice in one
                // payload.
                data.joinStateMap.Add(item.iActivity, true);
            }
        }
    }

    private void SUB_G_WORLD_BOSS_FIGHTINGINFO(CMD_Net_Mes nm)
    {
        
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        BattleMultiplayer.SetWorldBossPVE(nm);
    }


    private void SUB_G_WORLD_BOSS_BATTLE_SUC(CMD_Net_Mes nm)
    {
        var info = Converter.Bytes2Struct<CMD_G_WorldBossBattleReward>(nm.byteData);

        BattleMain.SetResultData(info);
        // The result view gets the boss's maximum HP from the shared data and its current HP from
        // the reply.
        BattleMain.m_TotalHp = (PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData).bossHPmax;
        BattleMain.m_CurHp = info.iCurHp;
        DuplicateMessage.LoadBattle();
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        G_ValueRange temp;
        temp = new G_ValueRange();
        // After the fight, the revive countdown is set to fMaxVal of value range 4005, truncated
        // to long.
        ScriptInfo.GetValueRange(4005, ref temp);
       (PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData).reviveTime.SetRemaingTime((long)temp.fMaxVal);
    }
    #endregion 接受协议

    #region 封装发送协议

    public static void SendBossInfoUpdate()
    {
        var send = new CMD_G_BossARG();
        send.dwUserID = PlayerInfo.m_dwGameID;
        byte[] send_byte = Converter.Struct2Bytes<CMD_G_BossARG>(send);
        HandleGameNetMessage.SendNetData(send_byte, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_INFO_UPDATE);

    }

    public static void SendExitActivity()
    {
        var send = new CMD_G_BossARG();
        send.dwUserID = PlayerInfo.m_dwGameID;
        byte[] send_byte = Converter.Struct2Bytes<CMD_G_BossARG>(send);
        HandleGameNetMessage.PostNetData(send_byte, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_EXIT_ACTIVE);
    }

    /// <summary>
    /// 加入BOSS战
    /// </summary>
    public static void SendJoinBossBattle()
    {
        var send = new CMD_G_BossARG();
        send.dwUserID = PlayerInfo.m_dwGameID;
        byte[] send_byte = Converter.Struct2Bytes<CMD_G_BossARG>(send);
        HandleGameNetMessage.SendNetData(send_byte, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_JOIN_ACTIVE);
    }

    #endregion 封装发送协议

    void AddWndEntry()
    {
        // The Contains check keeps the function from being added twice, because both the open and
        // close handlers call this.
        if (!BuildingDefine.m_typeDefine[E_BuildingType.附魔神殿].funList.Contains(E_BuildingFunctionType.eWorldBoss))
        {
            BuildingDefine.m_typeDefine[E_BuildingType.附魔神殿].funList.Add(E_BuildingFunctionType.eWorldBoss);
        }
    }


    /// <summary>
    /// 广播活动信息
    /// </summary>
    public void BroadNotice(WorldBossActivityState state,float leftTime =0)
    {
        string txt = string.Empty;
        switch (state)
        {
            case WorldBossActivityState.Open:

                txt = "[ff0000]神明已下界，请大家赶紧出击！[-]";

                break;
            case WorldBossActivityState.Close:
                txt = "[ff0000]众神之战活动已结束[-]";
                break;
            case WorldBossActivityState.Waiting:
                break;
            default:
                break;
        }

        ChatMessage.BroadSystemMsg(txt,1,1);
    }


    Dictionary<int, string> broadNotices = new Dictionary<int, string>()
    {
        { WorldBossMessage.FIRST_BROAD ,""},
    };
    /// <summary>
    /// Waits waitTime seconds, then posts a notice saying leftTime seconds remain before the start;
    /// a negative waitTime ends the coroutine without posting.
    /// </summary>
    IEnumerator WaitTimeBroadNotice(int leftTime, float waitTime)
    {
        Debug.Log(leftTime + "时间。"+waitTime);
        if (BuildingManager.GetBuildingData(108).iBuildingGrade > 0)
        {
            yield return 0;
        }
        if(waitTime < 0)
        {
            yield return 1;
        }
        else
        {
            yield return new WaitForSeconds(waitTime);
            string txt = string.Empty;

            if (leftTime != FOUR_BROAD)
            {
                // Converts seconds to whole minutes, at least 1: 1800 gives 30, 300 gives 5 and 60
                // gives 1. FOUR_BROAD uses the imminent-start text instead.
                int min = leftTime / THIRD_BROAD;
                min = min > 0 ? min : 1;

                txt = "[ff0000]距众神之战开启还有" + min + "分钟，请大家做好准备![-]";
            }
            else
            {
                txt = "[ff0000]众神之战活动即将开启，请大家做好准备！[-]";
            }

            ChatMessage.BroadSystemMsg(txt, 1, 1);
       }
    }

    void SetBossWndTips()
    {
        if (BuildingManager.GetBuildingData(108).iBuildingGrade <= 0)
        {
            return;
        }
        GuidePrompt.PromptBossWnd();
    }

    /// <summary>
    /// Creates the MyData dictionary and the WorldBossData object on first use and keeps existing
    /// ones, so handlers can call this before every cast.
    /// </summary>
    public static void WorldBossDataInit()
    {
        if (PlayerData.MyData[CityGlobalData.E_WorldBoss] == null)
        {
            PlayerData.MyData[CityGlobalData.E_WorldBoss] = new Dictionary<long, ValueType>();
        }

        if (PlayerData.GlobalData[CityGlobalData.E_WorldBoss] == null)
        {
            PlayerData.GlobalData[CityGlobalData.E_WorldBoss] = new WorldBossData();
        }
    }



    struct Record
    {
       public int iActivity;
     }
}
