/*
 * Builds a window that breaks the player character's battle attributes down by source, with one
 * text column per attribute and one row per contributing source. Awake maps attribute ids to their
 * column labels. Start writes a header row and then appends rows for class, level, rank, battle
 * array, each equipment slot (base, enhancement, forge, gems), talents and talent groups. Each row
 * appends one line to the source column and one newline to every attribute column, so columns stay
 * aligned even where a source adds nothing. Show loads the prefab and opens it; a click closes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleStatus : BaseWnd
{
    public UILabel lbSlot;
    public UILabel lbHPP;
    public UILabel lbHP, lbMP, lbAttack, lbDefence;
    public UILabel lbStr, lbAgi, lbInt, lbSpr;
    public UILabel lbHit, lbDodge, lbCrit, lbRes;
    public UILabel lbDmgInc, lbDmgDec;
    /// <summary>
    /// Attribute id to column label; equipment, forge and gem attribute ids are resolved through
    /// this map when adding their values.
    /// </summary>
    private Dictionary<int, UILabel> lbList = new Dictionary<int, UILabel>();
    void Awake()
    {
        // Id 0 stores no label, so TryGetValue for an empty status slot yields null and is
        // skipped; the row loops skip the AttrType.Null key before touching Value.
        lbList.Add(0, null);
        lbList.Add(14, lbHPP);
        lbList.Add(13, lbHP); lbList.Add(15, lbMP); lbList.Add(16, lbAttack); lbList.Add(17, lbDefence);
        lbList.Add(18, lbStr); lbList.Add(19, lbAgi); lbList.Add(20, lbInt); lbList.Add(21, lbSpr);
        lbList.Add(22, lbHit); lbList.Add(23, lbDodge); lbList.Add(24, lbCrit); lbList.Add(25, lbRes);
        lbList.Add(26, lbDmgInc); lbList.Add(27, lbDmgDec);
    }

    /// <summary>
    /// Row alignment depends on every source appending exactly one "\n" to each non-null label
    /// before writing its values; a label a source leaves untouched simply shows a blank cell on
    /// that row.
    /// </summary>
    void Start()
    {
        // Header row: the source column gets its caption and each attribute column gets its name
        // from GWord.dictAttrType, wrapped in NGUI colour markup.
        lbSlot.text = "来源\n";
        foreach (KeyValuePair<int, UILabel> pair in lbList)
        {
            if (pair.Key == (int)AttrType.Null) continue;
            pair.Value.text = "[00FF00]" + GWord.dictAttrType[pair.Key] + "[-]\n";
        }

        G_ClassStatus cs = new G_ClassStatus();
        // Class row: base stats looked up by the character's occupation.
        ScriptInfo.GetClassStatus(TownMain.MasterInfo.iOccupation, ref cs);
        lbSlot.text += "\n" + Converter.RealTrim(ref cs.strName);
        foreach (KeyValuePair<int, UILabel> pair in lbList)
        {
            if (pair.Key == (int)AttrType.Null) continue;
            pair.Value.text += "\n";
        }
        lbStr.text += cs.iStrength;
        lbAgi.text += cs.iAgility;
        lbInt.text += cs.iIntellect;
        lbSpr.text += cs.iSpirit;
        lbMP.text += cs.iMana;
        // Rates are shown in thousandths, e.g. fHitRate 0.05 gives 50; the int cast truncates
        // toward zero.
        lbHit.text += (int)(cs.fHitRate * 1000);
        lbDodge.text += (int)(cs.fDodgeRate * 1000);
        lbCrit.text += (int)(cs.fCritRate * 1000);
        lbRes.text += (int)(cs.fResilient * 1000);

        G_GradeStatus gs = new G_GradeStatus();
        // Level row: stats looked up by occupation and current grade together.
        ScriptInfo.GetGradeStatus(TownMain.MasterInfo.iOccupation, TownMain.MasterInfo.iGrade, ref gs);
        lbSlot.text += "\nLv " + TownMain.MasterInfo.iGrade;
        foreach (KeyValuePair<int, UILabel> pair in lbList)
        {
            if (pair.Key == (int)AttrType.Null) continue;
            pair.Value.text += "\n";
        }
        lbHP.text += gs.iHealth;
        lbAttack.text += gs.iAttack;
        lbDefence.text += gs.iDefence;
        lbStr.text += gs.iStrength;
        lbAgi.text += gs.iAgility;
        lbInt.text += gs.iIntellect;
        lbSpr.text += gs.iSpirit;

        G_RankStatus rs = new G_RankStatus();
        // Rank row; unlike the class row it also fills health percent, health, attack, defence and
        // both damage percents.
        ScriptInfo.GetRankStatus(TownMain.MasterInfo.iRank, ref rs);
        lbSlot.text += "\n" + Converter.RealTrim(ref rs.strName);
        foreach (KeyValuePair<int, UILabel> pair in lbList)
        {
            if (pair.Key == (int)AttrType.Null) continue;
            pair.Value.text += "\n";
        }
        lbStr.text += rs.iStrength;
        lbAgi.text += rs.iAgility;
        lbInt.text += rs.iIntellect;
        lbSpr.text += rs.iSpirit;
        // Percents are shown in hundredths, e.g. fHealthPercent 0.15 gives 15.
        lbHPP.text += (int)(rs.fHealthPercent * 100);
        lbHP.text += rs.iHealth;
        lbMP.text += rs.iMana;
        lbAttack.text += rs.iAttack;
        lbDefence.text += rs.iDefence;
        lbHit.text += (int)(rs.fHitRate * 1000);
        lbDodge.text += (int)(rs.fDodgeRate * 1000);
        lbCrit.text += (int)(rs.fCritRate * 1000);
        lbRes.text += (int)(rs.fResilient * 1000);
        lbDmgInc.text += (int)(rs.fDmgIncPercent * 100);
        lbDmgDec.text += (int)(rs.fDmgDecPercent * 100);

        // Battle array row is added only when data table 9 exists; its entries map an array index
        // (key) to an occupation (value).
        if (PlayerData.MyData.hasData(9))
        {
            G_BattleArray array = new G_BattleArray();
            int index = 1; //阵法数据可能会被删除;
            Dictionary<long, System.ValueType> dict = PlayerData.MyData[9] as Dictionary<long, System.ValueType>;
            foreach (KeyValuePair<long, System.ValueType> pair in dict)
                if ((int)pair.Value == TownMain.MasterInfo.iOccupation)
                {
                    // First entry whose value equals the occupation wins; with no match the index
                    // stays at 1.
                    index = (int)pair.Key;
                    break;
                }
            ScriptInfo.G_GetBattleArray(index, ref array);
            lbSlot.text += "\n" + ArraySlot.ArrayIndexMap[index];
            foreach (KeyValuePair<int, UILabel> pair in lbList)
            {
                if (pair.Key == (int)AttrType.Null) continue;
                pair.Value.text += "\n";
            }
            lbStr.text += array.iStrengthIncrease;
            lbAgi.text += array.iDexterityIncrease;
            lbInt.text += array.iIntelligenceIncrease;
            lbSpr.text += array.iSpiritIncrease;
            lbHit.text += (int)(array.fAimIncrease * 1000);
            lbDodge.text += (int)(array.fDodgeIncrease * 1000);
            lbCrit.text += (int)(array.fCriticalHitIncrease * 1000);
            lbRes.text += (int)(array.fConstitutionIncrease * 1000);
            lbDmgInc.text += (int)(array.fDamageIncrease * 100);
            lbDmgDec.text += (int)(array.fAbsorbDamageIncrease * 100);
        }

        G_Equipment equip = new G_Equipment();
        CMD_G_ItemData itemData = new CMD_G_ItemData();
        CMD_G_EquipData eqData = new CMD_G_EquipData();
        // Equipment slots 11 through 16 each get a heading row even when nothing is equipped.
        for (int index = 11; index < 17; ++index)
        {
            lbSlot.text += "\nE:[" + GWord.dictEquipType[index] + "]";
            foreach (KeyValuePair<int, UILabel> pair in lbList)
            {
                if (pair.Key == (int)AttrType.Null) continue;
                pair.Value.text += "\n";
            }
            itemData = PlayerData.MyData.GetData<CMD_G_ItemData>(3, (long)index);
            // iIndex 0 means the slot is empty, so its remaining rows are skipped.
            if (itemData.iIndex == 0) continue;
            ScriptInfo.GetEquipment(itemData.iID, ref equip);
            UILabel lb;
            // Each equipment has two base status entries; TryGetValue plus the null check skips
            // ids with no column, including 0.
            for (int i = 0; i < 2; ++i)
            {
                lbList.TryGetValue(equip.Status[i].iSID, out lb);
                if (lb != null)
                    lb.text += MakeAttrValue(equip.Status[i].iSID, equip.Status[i].fValue);
            }
            // Per-item upgrade data is looked up by the item's key; key 0 means none exists, so
            // the enhancement, forge and gem rows are not written.
            eqData = PlayerData.MyData.GetData<CMD_G_EquipData>(7, (long)itemData.key);
            if (eqData.key == 0) continue;
            // Enhancement row appears only for level above 0; each stat adds fIncValue times
            // level, e.g. 4 at level 3 adds 12 for an attribute with multiplier 1.
            if (eqData.iLevel > 0)
            {
                lbSlot.text += "\n+" + eqData.iLevel;
                foreach (KeyValuePair<int, UILabel> pair in lbList)
                {
                    if (pair.Key == (int)AttrType.Null) continue;
                    pair.Value.text += "\n";
                }
                for (int i = 0; i < 2; ++i)
                {
                    if (equip.Status[i].iSID == 0) continue;
                    lbList[equip.Status[i].iSID].text += MakeAttrValue(equip.Status[i].iSID, equip.Status[i].fIncValue * eqData.iLevel);
                }
            }
            // Forge row is always written once upgrade data exists, even if both forge entries are
            // empty.
            lbSlot.text += "\n洗练";
            foreach (KeyValuePair<int, UILabel> pair in lbList)
            {
                if (pair.Key == (int)AttrType.Null) continue;
                pair.Value.text += "\n";
            }
            for (int i = 0; i < 2; ++i)
            {
                if (eqData.Forge[i].iAID != 0)
                    lbList[eqData.Forge[i].iAID].text += MakeAttrValue(eqData.Forge[i].iAID, eqData.Forge[i].fValue);
            }
            lbSlot.text += "\n宝石";
            foreach (KeyValuePair<int, UILabel> pair in lbList)
            {
                if (pair.Key == (int)AttrType.Null) continue;
                pair.Value.text += "\n";
            }
            // Only the first nSlot gem entries are read; gem id 0 is an empty socket.
            for (int i = 0; i < eqData.nSlot; ++i)
            {
                if (eqData.Gem[i] != 0)
                {
                    G_ItemGem itemGem = new G_ItemGem();
                    if (ScriptInfo.GetItemGem(eqData.Gem[i], ref itemGem))
                        foreach (tagAttr item in itemGem.Attr)
                            if (item.iAID != 0 && lbList.ContainsKey(item.iAID))
                                lbList[item.iAID].text += MakeAttrValue(item.iAID, item.fValue);
                }
                    
            }
          
        }

        // Table 4 holds the learned talents; its keys are talent ids.
        Dictionary<long, System.ValueType> dictTalent = PlayerData.MyData.GetDict(4);
        List<G_TalentStatus> statusList = new List<G_TalentStatus>();
        foreach (long key in dictTalent.Keys)
        {
            int id = (int)key;
            // The list is reused across talents, so it is cleared before each lookup fills it.
            statusList.Clear();
            ScriptInfo.GetTalentStatus(id, statusList);
            foreach (G_TalentStatus status in statusList)
            {
                // Target 0 means the status applies to every occupation; any other target must
                // equal the character's occupation.
                if (status.iTargetID != 0 && status.iTargetID != TownMain.MasterInfo.iOccupation) continue;
                // The foreach variable is read-only and cannot be passed by ref, so RealTrim gets
                // a copy.
                G_TalentStatus tem = status;
                lbSlot.text += "\n" + Converter.RealTrim(ref tem.strName) + "[" + tem.iTalentID + "]" + "->" + status.iTargetID;
                foreach (KeyValuePair<int, UILabel> pair in lbList)
                {
                    if (pair.Key == (int)AttrType.Null) continue;
                    pair.Value.text += "\n";
                }
                lbStr.text += status.iStrength;
                lbAgi.text += status.iAgility;
                lbInt.text += status.iIntellect;
                lbSpr.text += status.iSpirit;
                lbHPP.text += (int)(status.fHealthPercent * 100);
                lbHP.text += status.iHealth;
                lbMP.text += status.iMana;
                lbAttack.text += status.iAttack;
                lbDefence.text += status.iDefence;
                lbHit.text += (int)(status.fHitRate * 1000);
                lbDodge.text += (int)(status.fDodgeRate * 1000);
                lbCrit.text += (int)(status.fCritRate * 1000);
                lbRes.text += (int)(status.fResilient * 1000);
                lbDmgInc.text += (int)(status.fDmgIncPercent * 100);
                lbDmgDec.text += (int)(status.fDmgDecPercent * 100);
            }
        }

        // GetTalentGroupList fills up to the array's 10 slots and returns how many group ids are
        // valid.
        int[] groups = new int[10];
        int groupNum = ScriptInfo.GetTalentGroupList(ref groups);
        for (int i = 0; i < groupNum; ++i)
        {
            List<G_TalentGroup> statusGroup = new List<G_TalentGroup>();
            ScriptInfo.GetTalentGroup(groups[i], statusGroup);
            // A group counts only when the talent named by its first entry's iPrevID is among the
            // learned talents.
            if (!dictTalent.ContainsKey(statusGroup[0].iPrevID)) continue;
            foreach (G_TalentGroup group in statusGroup)
            {
                // Same occupation filter as the talent rows: target 0 or a matching occupation.
                if (group.iTargetID != 0 && group.iTargetID != TownMain.MasterInfo.iOccupation) continue;
                G_TalentGroup tem = group;
                lbSlot.text += "\n" + Converter.RealTrim(ref tem.strName) + "[" + tem.iGroupID + "]" + "->" + tem.iTargetID;
                foreach (KeyValuePair<int, UILabel> pair in lbList)
                {
                    if (pair.Key == (int)AttrType.Null) continue;
                    pair.Value.text += "\n";
                }
                lbStr.text += group.iStrength;
                lbAgi.text += group.iAgility;
                lbInt.text += group.iIntellect;
                lbSpr.text += group.iSpirit;
                lbHPP.text += (int)(group.fHealthPercent * 100);
                lbHP.text += group.iHealth;
                lbMP.text += group.iMana;
                lbAttack.text += group.iAttack;
                lbDefence.text += group.iDefence;
                lbHit.text += (int)(group.fHitRate * 1000);
                lbDodge.text += (int)(group.fDodgeRate * 1000);
                lbCrit.text += (int)(group.fCritRate * 1000);
                lbRes.text += (int)(group.fResilient * 1000);
                lbDmgInc.text += (int)(group.fDmgIncPercent * 100);
                lbDmgDec.text += (int)(group.fDmgDecPercent * 100);
            }
        }
    }
    void Update()
    {
    }
    /// <summary>
    /// Clicking the window closes it.
    /// </summary>
    void OnClick()
    {
        OnClose();
    }

    /// <summary>
    /// Converts a raw attribute value to the integer shown in its column, using the same scaling
    /// Start applies to class, rank and talent values.
    /// </summary>
    public static int MakeAttrValue(int iAID, float fValue)
    {
        int multi = 1;

        switch (iAID)
        {
            case (int)AttrType.HitRate:
            case (int)AttrType.DodgeRate:
            case (int)AttrType.CritRate:
            case (int)AttrType.Resilient:
                // Rate attributes in thousandths, e.g. crit 0.125 gives 125.
                multi = 1000;
                break;
            // Id 14 is the key of the health-percent column, so it scales like the damage
            // percents, e.g. 0.2 gives 20.
            case 14:
            case (int)AttrType.DmgIncPercent:
            case (int)AttrType.DmgDecPercent:
                multi = 100;
                break;
            case (int)AttrType.Null:
                // No attribute contributes nothing.
                return 0;
            default:
                break;
        }

        // Other attributes are flat values, only truncated to int.
        return (int)(fValue * multi);
    }
    public static void Show()
    {
        // Instantiates the window prefab under the message-box panel and calls OnOpen on its
        // BattleStatus component once the object is created.
        AssetBundleLoader.AddChild(GameObject.Find("Anchor/PanelUI 2 MessageBox"), "DynamicPrefabs/WindowPrefab/BattleStatus", 0,
            (GameObject go) =>
            {
                go.GetComponent<BattleStatus>().OnOpen();
            }
        );
    }
}
