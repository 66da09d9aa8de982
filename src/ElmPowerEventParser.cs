/*
 * Handles the element-power message group: battle-flag upgrades, feeding and equipping elements,
 * element attributes, item use and element slot purchases. Handlers decode each payload with
 * Converter and check the user ID where the payload carries one. They write records into
 * PlayerData.MyData under element, flag or equipped-slot keys and redraw ElmWndPower through
 * MasterWnd. Failure handlers show error text and redraw the window from the stored equipped-slot
 * table. Two handlers forward their payload to MasterMessage.Parse under the enter-environment
 * main code and then refresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ElmPowerEventParser : EventParser {
    public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_ELEMENT_POWER; } }

    public override List<CMD_GAME> listSubMessages {
        get {
            var list = new List<CMD_GAME>();

            list.Add(CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE_SUC);
            list.Add(CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE_FAIL);
            list.Add(CMD_GAME.SUB_G_EAT_ELM_SUC);
            list.Add(CMD_GAME.SUB_G_EAT_ELM_FAIL);
            list.Add(CMD_GAME.SUB_G_EQUIP_ELM_SUC);
            list.Add(CMD_GAME.SUB_G_EQUIP_ELM_FAIL);

            list.Add(CMD_GAME.SUB_G_ELM_ATTR);
            list.Add(CMD_GAME.SUB_G_ELMPOWER_INFO);
            list.Add(CMD_GAME.SUB_G_ELM_CHANGE);
            list.Add(CMD_GAME.SUB_G_USE_ITEM_SUC);
            
            list.Add(CMD_GAME.SUB_G_INC_ELMSLOT_SUC);
            list.Add(CMD_GAME.SUB_G_INC_ELMSLOT_FAIL);

            return list;
        }
    }

    #region ==== 接收的消息 ====

    void SUB_G_BATTLE_FLAG_UPGRADE_SUC(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_BattleFlagUpgradeSuc>(nm.byteData);
        
        // On a mismatched user ID the error is logged and nothing is stored.
        if (info.dwUserID == PlayerData.MyData.UserID) { 
            // Flags are stored per type, so the new level replaces the previous record for that
            // flag type.
            var battleFlag = new CMD_G_BattleFlag() { iType = info.iType, iLevel = info.iFlagLevel };
            PlayerData.MyData[(long)MConst.PtrID.BattleFlag, info.iType] = battleFlag;
            MasterWnd.UpdateDisplay<ElmWndPower>(battleFlag);
            
            // 提示
            var army = PlayerData.MyData.GetDict((long)MConst.PtrID.Ex_Army_L);
            // Finds the first army unit whose flag type matches the upgraded flag and shows a
            // toast with its name; the break means only one toast appears even when several units
            // share that flag.
            foreach (CMD_G_ArmyInfo info2 in army.Values) {
                if (ElmWndPower.UnitID2FlagID(info2.iArmyID) == battleFlag.iType) {
                    string strUnitName = null;
                    // The unit whose army ID matches the master's occupation uses the master's
                    // name; any other unit takes its name from the script army table.
                    if (info2.iArmyID == TownMain.GetMasterInfo().iOccupation) {
                        strUnitName = TownMain.MasterName;
                    } else {
                        var armyBase = new G_Army();
                        ScriptInfo.GetArmyBase(info2.iArmyID, ref armyBase);
                        strUnitName = Converter.Bytes2String(armyBase.cArmyName);
                    }

                    Toast.Show(string.Format("[00FF00]{0}[-]的战旗等级提升到{1}级", strUnitName, battleFlag.iLevel));
                    break;
                }
            }
        } else {
            Debug.LogError("User ID Error!!");
        }
    }

    void SUB_G_BATTLE_FLAG_UPGRADE_FAIL(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_BattleFlagUpgradeFail>(nm.byteData);
        // Unlike the other failure handlers, this one passes the table and the code to Toast.Error
        // instead of indexing the table itself.
        Toast.Error(GSTR.dictErrorInfo, info.enFail);
    }

    void SUB_G_EAT_ELM_SUC(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_EatElmSuc>(nm.byteData);
        if (info.dwUserID == PlayerData.MyData.UserID) {
            // Level and experience are captured before the record is overwritten, because the
            // result dialog needs the earlier values to show the change.
            var pValueBefore = PlayerData.MyData.GetData<CMD_G_ElmAttr>((long)MConst.PtrID.ElementData_L, info.key);
            var levelBefore = pValueBefore.iLevel;
            var expBefore = pValueBefore.iExp;

            var elmData = pValueBefore;
            elmData.iLevel = info.iLevel;
            elmData.iExp = info.iExp;
            PlayerData.MyData[(long)MConst.PtrID.ElementData_L, elmData.key] = elmData;

            MasterWnd.UpdateDisplay<ElmWndPower>(elmData);
            DlgElmEatResult.Create(Unit.goTemp, info.key, levelBefore, expBefore, info.nCrit, info.enRet);
        }
    }

    void SUB_G_EAT_ELM_FAIL(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_EatElmFail>(nm.byteData);
        Toast.Show(GSTR.dictErrorInfo[info.enFail]);
        // Redraws from the stored equipped-slot table, so the window shows the stored state after
        // the rejected request.
        MasterWnd.UpdateDisplay<ElmWndPower>(PlayerData.MyData.GetDict((long)MConst.PtrID.EquippedElmnt_S));
    }

    void SUB_G_EQUIP_ELM_SUC(CMD_Net_Mes nm) {
        // Equip success is parsed in the same way as an element change, so the message is handled
        // there.
        SUB_G_ELM_CHANGE(nm);
    }

    void SUB_G_EQUIP_ELM_FAIL(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_EquipElmFail>(nm.byteData);
        Toast.Show(GSTR.dictErrorInfo[info.enFail]);
        MasterWnd.UpdateDisplay<ElmWndPower>(PlayerData.MyData.GetDict((long)MConst.PtrID.EquippedElmnt_S));
    }

    void SUB_G_ELM_ATTR(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_GetElmAttr>(nm.byteData);
        if (info.dwUserID == PlayerData.MyData.UserID) {
            // A newly received element starts at level 1 with the server's attributes; iExp keeps
            // its default value.
            var elmData = new CMD_G_ElmAttr() { key = info.key, iLevel = 1, attrs = info.attrs };
            PlayerData.MyData[(long)MConst.PtrID.ElementData_L, elmData.key] = elmData;
            MasterWnd.UpdateDisplay<ElmWndPower>(elmData);
        }
    }

    void SUB_G_ELMPOWER_INFO(CMD_Net_Mes nm) {
        // Parsing is handed to MasterMessage.Parse under the enter-environment main code, and the
        // window then redraws from the equipped-slot table.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELMPOWER_INFO, nm);
        MasterWnd.UpdateDisplay<ElmWndPower>(PlayerData.MyData.GetDict((long)MConst.PtrID.EquippedElmnt_S));
    }

    void SUB_G_ELM_CHANGE(CMD_Net_Mes nm) {
        var arrEleItemData = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData);
        foreach (var eleData in arrEleItemData) {
            // An entry with ID 0 or count 0 marks an emptied slot and clears that index: {iIndex
            // 3, iID 0} nulls slot 3, while {iIndex 3, iID 12, iCount 1} stores the item there.
            if (eleData.iID == 0 || eleData.iCount == 0) {
                PlayerData.MyData[(long)MConst.PtrID.EquippedElmnt_S, eleData.iIndex] = null;
            } else {
                PlayerData.MyData[(long)MConst.PtrID.EquippedElmnt_S, eleData.iIndex] = eleData;
            }
        }

        MasterWnd.UpdateDisplay<ElmWndPower>(arrEleItemData);
    }
    
    void SUB_G_USE_ITEM_SUC(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_UseItemSuc>(nm.byteData);

        var itemData = new CMD_G_ItemData() { key = info.key, iIndex = info.iIndex, iID = info.iItemID, iCount = info.iCount };

        // The count is read before and after the write, so the chat tip reports the gain: a count
        // of 2 before and 5 after gives a tip of 3.
        int countBefore = ElmWndPower.GetElmCount(itemData.iID);
        
        PlayerData.MyData[(long)MConst.PtrID.EquippedElmnt_S, itemData.iIndex] = itemData;

        int countAfter = ElmWndPower.GetElmCount(itemData.iID);

        MasterWnd.UpdateDisplay<ElmWndPower>(itemData);
        ChatMessage.UserTipsItemReceive(itemData.iID, countAfter - countBefore);
    }
    
    void SUB_G_INC_ELMSLOT_SUC(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_IncBagSlotSuc>(nm.byteData);

        var oldData = PlayerData.MyData.GetData<CMD_G_MasterData>((long)MConst.PtrID.UserBase);
        oldData.iElmSlot = info.nSlot;
        oldData.iDiamond = info.iDiamond;
        TownMain.SetMasterInfo(oldData);

        // Only the slot count and the diamond total change, and the window update is passed null
        // rather than a record.
        MasterWnd.UpdateDisplay<ElmWndPower>(null);
    }

    void SUB_G_INC_ELMSLOT_FAIL(CMD_Net_Mes nm) {
        var info = Converter.Bytes2Struct<CMD_G_IncBagSlotFail>(nm.byteData);
        MessageBox.Show(MessageBox.MB.OK, GSTR.ErrTxtIncBagSlot[info.enFail]);
    }

    #endregion
}
