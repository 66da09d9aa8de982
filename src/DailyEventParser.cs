/*
 * Handles the daily-event message group: sign-in rewards, activity-level rewards, daily quest
 * progress and activity upgrades. Each handler is named after one entry in listSubMessages and
 * decodes its payload bytes with Converter.Bytes2Struct. It then either shows text from a static
 * error table or updates records in PlayerData.MyData keyed by MConst.PtrID values. Success
 * handlers store the changed record back under the same key, pass resource totals to
 * TownMain.SetMasterInfo, and then refresh MasterWnd and ActivityButtonList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyEventParser : EventParser {
    public DailyEventParser() { }

    /// <summary>
    /// Maps sign-in failure codes to display text; a code missing from this table makes the indexer
    /// in SUB_G_SIGN_REWARD_FAIL throw KeyNotFoundException.
    /// </summary>
    static Dictionary<ENUM_SignRewardFail, string> dictErrTxtSignReward = new Dictionary<ENUM_SignRewardFail, string>() {
        { ENUM_SignRewardFail.ESR_DATA_ERROR, "数据错误"},
        { ENUM_SignRewardFail.ESR_NO_SLOT, "背包已满！"},
        { ENUM_SignRewardFail.ESR_RECIEVED, "已经领取过了"},
        { ENUM_SignRewardFail.ESR_EXPIRED, "过期无法领取"},
    };

    /// <summary>
    /// The same kind of lookup for activity-reward failures, read by SUB_G_DAILY_REWARD_FAIL.
    /// </summary>
    static Dictionary<ENUM_ActiveRewardFail, string> dictErrTxtActiveReward = new Dictionary<ENUM_ActiveRewardFail, string>() {
        { ENUM_ActiveRewardFail.EAR_DATA_ERROR, "数据错误"},
        { ENUM_ActiveRewardFail.EAR_NO_SLOT, "背包已满！"},
        { ENUM_ActiveRewardFail.EAR_RECIEVED, "已经领取过了"},
        { ENUM_ActiveRewardFail.EAR_NO_LEVEL, "活跃度等级不够"},
    };

    public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_DAILY_EVENT; } }

    /// <summary>
    /// Builds a new list on every read; each sub-code here matches the name of a handler method
    /// below.
    /// </summary>
    public override List<CMD_GAME> listSubMessages {
        get {
            var list = new List<CMD_GAME>();

            list.Add(CMD_GAME.SUB_G_SIGN_REWARD_FAIL);
            list.Add(CMD_GAME.SUB_G_SIGN_REWARD_SUC);
            list.Add(CMD_GAME.SUB_G_DAILY_REWARD_FAIL);
            list.Add(CMD_GAME.SUB_G_DAILY_REWARD_SUC);
            list.Add(CMD_GAME.SUB_G_DAILY_QUEST_INFO);
            list.Add(CMD_GAME.SUB_G_DAILY_QUEST_FINISH);
            list.Add(CMD_GAME.SUB_G_ACTIVE_UPGRADE_SUC);

            return list;
        }
    }

    void Start() {

    }

    void Update() {

    }

    void SUB_G_SIGN_REWARD_FAIL(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_SignRewardFail>(nm.byteData);
        Toast.Show(dictErrTxtSignReward[info.enFail]);
    }

    void SUB_G_SIGN_REWARD_SUC(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_SignRewardSuc>(nm.byteData);

        // Marks the sign-in reward as claimed in the daily record, then stores the record back
        // under the same key.
        var dailyLogin = PlayerData.MyData.GetData<CMD_G_DailyLogin>((long)MConst.PtrID.DailyStat);
        dailyLogin.bReward = 1;
        PlayerData.MyData[(long)MConst.PtrID.DailyStat] = dailyLogin;

        // Server totals replace the local resource values rather than being added to them;
        // prestige fills iRankXp and talent fills iPotential.
        var master = PlayerData.MyData.GetData<CMD_G_MasterData>((long)MConst.PtrID.UserBase);
        master.iFood = info.iFood;
        master.iGold = info.iGold;
        master.iRankXp = info.iPrestige;
        master.iStamina = info.iStamina;
        master.iPotential = info.iTalent;
        master.iDiamond = info.iDiamond;

        TownMain.SetMasterInfo(master);

        MasterWnd.UpdateDisplay<MasterDaily>(info.nSigned);
        ActivityButtonList.UpdateDisplay();
    }

    void SUB_G_DAILY_REWARD_FAIL(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_ActiveRewardFail>(nm.byteData);
        Toast.Show(dictErrTxtActiveReward[info.enFail]);
    }

    void SUB_G_DAILY_REWARD_SUC(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_ActiveRewardSuc>(nm.byteData);

        // Only the current player's reward is applied; any other user ID is logged and ignored.
        if (info.dwUserID == PlayerInfo.m_dwGameID) {
            var activeData = PlayerData.MyData.GetData<CMD_G_ActiveData>((long)MConst.PtrID.ActiveReward);
            // bReward is indexed from zero while levels start at one, so a level 3 reward sets
            // bReward[2].
            activeData.bReward[info.iLevel - 1] = 1;
            PlayerData.MyData[(long)MConst.PtrID.ActiveReward] = activeData;

            var master = PlayerData.MyData.GetData<CMD_G_MasterData>((long)MConst.PtrID.UserBase);
            master.iFood = info.iFood;
            master.iGold = info.iGold;
            master.iRankXp = info.iPrestige;
            master.iStamina = info.iStamina;
            master.iPotential = info.iTalent;
            TownMain.SetMasterInfo(master);

            MasterWnd.UpdateDisplay<MasterActive>(info.iLevel);
            ActivityButtonList.UpdateDisplay();
        } else {
            Debug.LogError("Wrong User ID!");
        }
    }

    void SUB_G_DAILY_QUEST_INFO(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_DailyQuest>(nm.byteData);

        // When quest 1 reports progress 1, the quest table and the active-reward record are
        // cleared first, so the quest record written below lands in the fresh empty table.
        if (info.iQuestID == 1 && info.iCurrent == 1) {
            PlayerData.MyData[(long)MConst.PtrID.DailyQuest] = new Dictionary<long, ValueType>();
            PlayerData.MyData[(long)MConst.PtrID.ActiveReward] = new CMD_G_ActiveData(5);
            MasterWnd.UpdateDisplay<MasterActive>();
        }

        var questSt = new CMD_G_DailyQuestData() {
            iQuestID = info.iQuestID,
            iCurrent = info.iCurrent,
            iFinish = info.iFinish
        };
        // Quest records are keyed by quest ID, so a repeat message for the same quest overwrites
        // its earlier entry.
        PlayerData.MyData[(long)MConst.PtrID.DailyQuest, questSt.iQuestID] = questSt;
        
        MasterWnd.UpdateDisplay<MasterActive>(questSt);
        
        if (info.iQuestID == 99) {
            MasterWnd.UpdateDisplay<MasterRank>();
        }
    }

    void SUB_G_DAILY_QUEST_FINISH(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_DailyQuestFinish>(nm.byteData);

        // Only the activity points change here; the level and reward flags in the record keep
        // their stored values.
        var activeData = PlayerData.MyData.GetData<CMD_G_ActiveData>((long)MConst.PtrID.ActiveReward);
        activeData.iActive = info.iActive;
        PlayerData.MyData[(long)MConst.PtrID.ActiveReward] = activeData;

        // The window is refreshed only when MasterWnd.Wnd tests true, but the button list and the
        // main layout are refreshed in every case.
        if (MasterWnd.Wnd) {
            MasterWnd.Wnd.UpdateDisplay(activeData);
        }

        ActivityButtonList.UpdateDisplay();
        MainUI.UpdateLayout();
    }

    void SUB_G_ACTIVE_UPGRADE_SUC(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);

        var activeData = PlayerData.MyData.GetData<CMD_G_ActiveData>((long)MConst.PtrID.ActiveReward);
        activeData.iLevel = info.iLevel;
        // iXp from the message becomes the record's activity points, stored alongside the new
        // level.
        activeData.iActive = info.iXp;
        PlayerData.MyData[(long)MConst.PtrID.ActiveReward] = activeData;

        MasterWnd.UpdateDisplay<MasterActive>(info.iLevel);

        // The upgrade toast shows only when MainUI.GetFunc returns true for FUNC.Active.
        if (MainUI.GetFunc(MainUI.FUNC.Active)) {
            Toast.DailyUpgrade(info.iLevel);
        }

        ActivityButtonList.UpdateDisplay();
    }
}
