/*
 * Fills a player profile panel from a PVPUserInfo. Init writes the name with a VIP tag, level,
 * team, rank title, attack and defence, and lights the enchant stars. It also places equipped
 * items into slots matched by slot GameObject name, loads the occupation's idle animation, and
 * sets the power numbers and HP/MP bars. The static SetHeraldryEffectType overloads combine the
 * skill types of up to six equipped items into one effect flag and play its looping animation on a
 * given sprite; one overload gathers those items from the local player's data for an army ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewPlayerBaseInfo : MonoBehaviour
{
    public UISprite mAniMaster;
    public UISprite mFlagEffect;
    public UILabel mLabelName;
    public UILabel mLabelLevel;
    public UILabel mLabelClan;
    public UILabel mLabelRank;
    public UILabel mLabelAttack;
    public UILabel mLabelDefence;
    public UISlider mSliderHp;
    public UISlider mSliderMp;
    public EquipSlot[] mSlotEquip;
    public Number mNumPower;
    public Number numTotalPower;
    public UISprite[] mSpriteEnchantStar;

    private static AssetBundleLoader.DelegateAtlas wi;

    public static bool mIsMove = false;
    public static GameObject mGo = null;

    void Start()
    {

    }

    void Update()
    {

    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="userInfo"></param>
    public void Init(ref PVPUserInfo userInfo)
    {
        //职业
        G_ClassStatus gClass = new G_ClassStatus();
        ScriptInfo.GetClassStatus(userInfo.iOccupation, ref gClass);

        //玩家名称
        mLabelName.text = (userInfo.iVIPLevel > 0 ? ("[FFFF00][VIP" + userInfo.iVIPLevel + "][-]") : string.Empty) + ChatInput.BytesToString(userInfo.cUserName);

        //等级
        mLabelLevel.text = userInfo.iGrade.ToString();

        // Cleared first so a reused panel shows no stale team when the new user has none or an
        // empty team name.
        mLabelClan.text = string.Empty;
        //战队
        if (userInfo.cFightTeam != null)
        {
            string clanname = ChatInput.BytesToString(userInfo.cFightTeam);
            if (!string.IsNullOrEmpty(clanname))
            {
                mLabelClan.text = "< " + clanname + " >";
            }
        }
        
        //称号
        G_RankStatus gRank = new G_RankStatus();
        ScriptInfo.GetRankStatus(userInfo.iRank, ref gRank);
        mLabelRank.text = Converter.Bytes2String(gRank.strName);

        //攻击
        mLabelAttack.text = "攻击：[692A00]" + userInfo.iAttack.ToString() + "[-]";
        //防御
        mLabelDefence.text = "防御：[692A00]" + userInfo.iDefence.ToString() + "[-]";

        //装备强化

        int cEnchantStar = 0;
        // Scans 18 enchant entries. Each entry with iIDX 3 and grade 0 or more lights the next
        // star in order, so mSpriteEnchantStar needs at least as many entries as matches. Stars
        // not lit here keep their previous sprite.
        for (int i = 0; i < 18; i++)
        {
            if (userInfo.enchantData[i].iIDX == 3 && userInfo.enchantData[i].iGrade >= 0)
            {
                mSpriteEnchantStar[cEnchantStar].spriteName = "win_xingxing1";
                cEnchantStar++;
            }
        }

        // Each of the 6 slots is cleared, then receives the first of the 6 equipped items whose
        // iIndex equals the number in the slot's GameObject name, with the item's equipment info
        // stored in ExtraData. A name that does not parse counts as 0.
        for (int i = 0; i < 6; i++)
        {
            mSlotEquip[i].RemoveObj(null);
            for (int j = 0; j < 6; j++)
            {
                int slotIdx = 0;
                int.TryParse(mSlotEquip[i].gameObject.name, out slotIdx);
                if (slotIdx == userInfo.EquipedItemData[j].iIndex)
                {
                    mSlotEquip[i].itemIndex = 0;
                    mSlotEquip[i].AddObj(userInfo.EquipedItemData[j], null);
                    mSlotEquip[i].Obj.ExtraData = userInfo.EquipmentInfo[j];
                    break;
                }
            }

        }

        // Occupation 0 or below falls back to 1. For example, occupation 3 loads
        // "DynamicPrefabs/BattleUnit/Masters/3/ma3".
        int master_id = userInfo.iOccupation > 0 ? userInfo.iOccupation : 1;
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + master_id + "/ma" + master_id, mAniMaster, delegate(UIAtlas atlas, UISprite sp)
        {
            if (sp)
            {
                // Frames named "daiji_*" play in a loop at 4 fps. The animation component is added
                // only when missing, so repeated Init calls reuse it.
                sp.spriteName = "daiji_1";
                mAniMaster.MakePixelPerfect();
                UISpriteAnimationEx spAni = sp.gameObject.GetComponent<UISpriteAnimationEx>();
                if (spAni == null)
                    spAni = sp.gameObject.AddComponent<UISpriteAnimationEx>();
                spAni.mFPS = 4;
                spAni.m_bIsLoop = true;
                spAni.namePrefix = "daiji_";
            }
        });
        SetHeraldryEffectType(mFlagEffect, userInfo.EquipedElmData);
        //战斗力
        mNumPower.SetValue(userInfo.iFightingPower.ToString());

        numTotalPower.SetValue(userInfo.iAllFightingPower.ToString());

        mSliderHp.sliderValue = 1f;
        // The HP bar is always full, with max HP as its text. The MP bar shows iMaxMP out of 100:
        // 40 gives 0.4 and "40/100".
        mSliderMp.sliderValue = userInfo.iMaxMP / 100.0f;
        mSliderHp.GetComponentInChildren<UILabel>().text = userInfo.iMaxHP.ToString();
        mSliderMp.GetComponentInChildren<UILabel>().text = userInfo.iMaxMP.ToString() + "/100";
    }

    public void SetItem(CMD_G_ItemData item,CMD_G_EquipData equip, int iSlot)
    {
        // item is a copy of a value type (it is unboxed from ValueType elsewhere), so clearing
        // iIndex affects only this copy. The slot is filled only when it exists and the item ID is
        // nonzero.
        item.iIndex = 0;
        if (null != mSlotEquip[iSlot] && item.iID != 0)
        {
            mSlotEquip[iSlot].AddObj(item, null);
        }
    }

    public static void SetHeraldryEffectType(UISprite sp, CMD_G_ItemData[] equipedElmData)
    {
        if (equipedElmData == null)
            return;
        
        //类型统计
        BattleUnit.HeraldryEffectType tempEffectType = BattleUnit.HeraldryEffectType.Null;
        // Checks the first min(6, length) items. Equip skill 1 adds Dark, 2 adds Light, and other
        // skills add nothing, so one of each gives Dark|Light. Items whose base is not found are
        // skipped.
        for (int j = 0, cnt = 6 > equipedElmData.Length ? equipedElmData.Length : 6; j < cnt; j++)
        {
            G_ItemBase itemBase = new G_ItemBase();
            if (ScriptInfo.GetItemBase(equipedElmData[j].iID, ref itemBase))
                switch (itemBase.iEquipSkill)
                {
                    case 1: //黑暗
                        tempEffectType |= BattleUnit.HeraldryEffectType.Dark;
                        break;
                    case 2: //神圣
                        tempEffectType |= BattleUnit.HeraldryEffectType.Light;
                        break;
                        
                }
        }

        // The atlas is cleared first, so the sprite shows nothing when no effect applies.
        sp.atlas = null;
        
        //播放
        if (BattleUnit.mHeraldryDeadEffect.ContainsKey(tempEffectType))
        {
            // Plays only when the combined flag is a key of mHeraldryDeadEffect. The atlas name
            // comes from mHeraldryEffect, and frames "sk_*" loop at 10 fps.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/SkillEffects/sk_" + BattleUnit.mHeraldryEffect[tempEffectType], sp, delegate(UIAtlas atlas, UISprite s)
              {

                  if (s)
                  {
                      s.MakePixelPerfect();
                      UISpriteAnimationEx spAni = s.gameObject.GetComponent<UISpriteAnimationEx>();
                      if (spAni == null)
                          spAni = s.gameObject.AddComponent<UISpriteAnimationEx>();
                      spAni.namePrefix = "sk_";
                      spAni.mFPS = 10;
                      spAni.m_bIsLoop = true;
                  }
              });
        }
    }

    public static void SetHeraldryEffectType(UISprite sp, int armyID)
    {
        // Looks up slots 1 to 6 of armyID, encoded through EncodeElmIndex, in dictionary 22 of the
        // local player's data.
        Dictionary<long, ValueType> tempDictElm = PlayerData.MyData.GetDict(22);
        CMD_G_ItemData[] equipedElmData = new CMD_G_ItemData[6];
        int k = 0;
        for (int j = 0; j < 6; j++)
        {
            ValueType valueType;
            // Found items are packed to the front and unfound positions keep the default value.
            // For example, items only in slots 2 and 5 fill entries 0 and 1.
            if (tempDictElm.TryGetValue(ElmWndPower.EncodeElmIndex(armyID, j + 1), out valueType))
                equipedElmData[k++] = (CMD_G_ItemData)valueType;
        }
        
        SetHeraldryEffectType(sp, equipedElmData);
    }
}
