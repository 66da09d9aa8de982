/*
 * Shows a player's battle flag. Init picks the flag whose type equals the occupation and sets its
 * sprite, level and bonus text. It then prepares six equipment slots at fixed positions and
 * enables as many as the flag level allows. Finally it fills the slots from EquipedElmData, sums
 * each item's attributes, lists them scaled by the flag's slot factor, and computes a fighting
 * power from them. The detail button only shows or hides goDetail with its selection state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ViewPlayerFlagInfo : MonoBehaviour
{
    /// <summary>
    /// Fixed local positions of the six slots; the slot with key i+1 uses entry i.
    /// </summary>
    private static readonly List<Vector3> listSlotV3 = new List<Vector3>() { new Vector3(-110,20), new Vector3(-110, -60), new Vector3(-50, -125), new Vector3(50, -125), new Vector3(110, -60), new Vector3(110, 20) };

    public GameObject goSlots;
    public GameObject goDetail;
    public UISprite spFlag;
    public UILabel lbName;
    public UILabel lbPower;
    public UILabel lbLevel;
    public UILabel lbFlag;
    public UILabel lbStatus;
    public UIImageButton btnDetail;

    /// <summary>
    /// Slots keyed 1 to 6, kept across Init calls so each slot is created once and then reused.
    /// </summary>
    private Dictionary<int, FlagSlot> dictSlots = new Dictionary<int, FlagSlot>();

    private void Start()
    {
        UIEventListener.Get(btnDetail.gameObject).onSelect = OnButtonDetail;
    }

    private void Update()
    {
    }

    private void OnButtonDetail(GameObject go, bool bSelected)
    {
        goDetail.SetActive(bSelected);
    }

    public void Init(ref PVPUserInfo userInfo)
    {
        lbName.text = Converter.Bytes2String(userInfo.cUserName);

        // This default is used when no flag matches the occupation, giving level 0 and the grey
        // first flag sprite.
        CMD_G_BattleFlag g_battle_flag = new CMD_G_BattleFlag();
        foreach (var item in userInfo.BattleFlag)
        {
            if (item.iType == userInfo.iOccupation)
            {
                g_battle_flag = item;
                break;
            }
        }

        G_BattleFlag gBattleFlag = ElmPowerStructs.GetBattleFlag(g_battle_flag.iLevel);

        if (g_battle_flag.iLevel > 0)
        {
            spFlag.color = Color.white;
            spFlag.spriteName = "win_qizhi" + g_battle_flag.iLevel;
        }
        else
        {
            spFlag.color = Color.grey;
            spFlag.spriteName = "win_qizhi1";
        }
        spFlag.MakePixelPerfect();
        lbLevel.text = "LV." + g_battle_flag.iLevel;
        
        // An fSlotFator of 0.15 shows "15%".
        lbFlag.text = string.Format("战旗等级 Lv{0}\n[00FF00](效果增加{1}%)[-]", g_battle_flag.iLevel, gBattleFlag.fSlotFator * 100);

        for (int i = 0; i < listSlotV3.Count; i++)
        {
            FlagSlot itemSlot;
            // A missing slot is created asynchronously; the callback positions it, removes
            // dragging, disables it and registers it under key i+1. Existing slots are only
            // disabled.
            if (!dictSlots.TryGetValue(i + 1, out itemSlot))
            {
                Slot<Item, CMD_G_ItemData>.Create<FlagSlot>(goSlots, "DynamicPrefabs/UIUnit/ElmSlot", delegate (MSlot s)
                {
                    FlagSlot newSlot = s as FlagSlot;
                    newSlot.cachedTransform.localPosition = listSlotV3[i];
                    newSlot.RemoveDrag();
                    newSlot.Enable(false);
                    dictSlots.Add(i + 1, newSlot);
                });
            }
            else
            {
                itemSlot.Enable(false);
            }
        }

        // Slots with a key up to nSlot are enabled; nSlot 3 enables keys 1 to 3.
        foreach (var kv in dictSlots)
            kv.Value.Enable(kv.Key <= gBattleFlag.nSlot);

        //装备栏信息填入
        for (int j = 0; j < dictSlots.Count; j++)
        {
            // Slot j+1 takes item j, and iIndex 0 means empty. The ElmAttrInfo entry with the same
            // key becomes the slot's ExtraData, which the attribute sum below reads.
            CMD_G_ItemData iData = userInfo.EquipedElmData[j];
            FlagSlot slotEquip = dictSlots[j + 1];
            if (iData.iIndex != 0)
            {
                slotEquip.AddObj(iData, null);
                foreach (var kv in userInfo.ElmAttrInfo)
                {
                    if (kv.key == iData.key)
                    {
                        slotEquip.Obj.ExtraData = kv;
                        break;
                    }
                }
            }
            else
            {
                slotEquip.RemoveObj(null);
            }
        }

        Dictionary<int, float> dictAttrs = MasterData.ResetFightingPower();
        foreach (var slot in dictSlots.Values)
        {
            if (slot.Obj)
            {
                CMD_G_ItemData key = slot.Obj.Data;
                G_ElmMarrow eInfo = ElmPowerStructs.GetElmMarrow(key.iID);
                CMD_G_ElmAttr value = (CMD_G_ElmAttr)slot.Obj.ExtraData;
                for (int z = 0; z < eInfo.elmAttr.Length; z++)
                {
                    if (eInfo.elmAttr[z].iAID != 0)
                    {
                        try
                        {
                            // The rolled value is fMin + (fMax - fMin) * roll; 10, 20 and 0.5 give
                            // 15. G_CalcElmAttr then scales it by the item level.
                            float temp2 = eInfo.elmAttr[z].fMin + (eInfo.elmAttr[z].fMax - eInfo.elmAttr[z].fMin) * value.attrs[z];
                            dictAttrs[eInfo.elmAttr[z].iAID] += ElmPowerStructs.G_CalcElmAttr(value.iLevel, temp2);
                        }
                        catch
                        {
                            // Reached when the attribute ID is not a key of dictAttrs or the read
                            // fails; that attribute is skipped.
                            Debug.LogError("Unkown AID:" + eInfo.elmAttr[z].iAID);
                        }
                    }
                }
            }
        }

        StringBuilder sb = new StringBuilder();

        foreach (var item in dictAttrs)
        {
            // Only nonzero attributes are listed, each multiplied by fSlotFator.
            if (item.Key != 0 && item.Value != 0)
            {
                string str = GWord.dictAttrType[item.Key];
                string vstr = EquipmentTip.AttrFormat(item.Key, item.Value * gBattleFlag.fSlotFator, true);
                sb.AppendFormat("{0}      [00FF00]+{1}[-]\n", str, vstr);
            }
        }
        lbStatus.text = sb.ToString();

        // The loop runs over a copy because AddBattleAttrs receives dictAttrs and may write to it,
        // which would break enumeration of the original.
        Dictionary<int, float> dictAttrs2 = new Dictionary<int, float>(dictAttrs);
        foreach (var item in dictAttrs2)
        {
            MasterData.AddBattleAttrs(dictAttrs, item.Key, item.Value * gBattleFlag.fSlotFator);
        }

        lbPower.text = "战斗力：" + MasterData.CalcFlagFightingPower(dictAttrs);
    }
}
