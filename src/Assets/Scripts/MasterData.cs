/*
 * Static helpers over the local player's data store: queries over items and equipment, seeding of
 * shop tables, and the calculation of battle attributes and fighting power. Most methods read
 * dictionaries from PlayerData.MyData through mPlayer, so the player store must exist first, and
 * IsReady reports whether it does. Attribute work follows one pattern: ResetFightingPower builds a
 * zeroed attribute dictionary, Calc...BattleStatus methods add bonuses into it from script tables,
 * and CalcFightingPower or CalcFlagFightingPower reduces the totals to one power number. The
 * aggregate methods chain these adders in fixed orders, and that order changes the result.
 * CalcLackResource checks required resources against the same player data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A MonoBehaviour whose Start and Update do nothing. Every working member is static, so callers
/// use the type directly and share the one static player store rather than any instance state.
/// </summary>
public class MasterData : MonoBehaviour
{
    /// <summary>
    /// Size of the id buffer handed to the script shop-list readers. Each reader returns how many
    /// entries it filled, and only that many are read back.
    /// </summary>
    private const int MAX_SHOP_GOODS = 1000;
    public const int masterData = 1; // PlayerData 中领主数据 (CMD_G_MasterData) 的ID

    public enum MasterStatus
    {
        STAT_TOWN = 0,
        STAT_BATTLE,
        STAT_TURNTABLE,
    };
    /// <summary>
    /// Process-wide state shared by every caller through Status. It starts at STAT_TOWN and changes
    /// only through the setter.
    /// </summary>
    static MasterStatus mStatus = MasterStatus.STAT_TOWN;

    // PlayerData 中的数据位置
    public enum ClassType
    {
        CLASS_ITEM = PlayerData.ITEM,
        CLASS_ACTIVE = PlayerData.ACTIVE,
        CLASS_DAILY_QUEST = PlayerData.DAILY,
        CLASS_FORGE = PlayerData.ForgeTmp,
    };

    // 道具类别 (G_ItemBase.iTID)
    public enum ItemType
    {
        ITEM_TYPE_DESIGN = 1,       // 图纸
        ITEM_TYPE_CHIP = 3,         // 符文碎片
        ITEM_TYPE_EQUIP_CHIP = 5,   // 装备碎片
    };

    // 资源类型 (同 ScriptDefine.ResType)
    public enum ResourceType
    {
        RT_GOLD = (int)ScriptDefine.ResType.RES_GOLD,
        RT_FOOD = (int)ScriptDefine.ResType.RES_FOOD,
        RT_STAMINA = (int)ScriptDefine.ResType.RES_ENERGY,
        RT_TALENT = (int)ScriptDefine.ResType.RES_POWER,
        RT_GLORY = (int)ScriptDefine.ResType.RES_CORPSADD,
    };

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Becomes true once a player store has been installed, for example by InitClientPlayer. Every
    /// method below that reads mPlayer needs this to hold.
    /// </summary>
    public static bool IsReady
    {
        get
        {
            return mPlayer != null;
        }
    }

    //MainMemor player data
    protected static PlayerData mPlayer
    {
        // Reads and writes go straight through to PlayerData.MyData. MasterData keeps no copy of
        // its own, so it sees any store that another class installs.
        get
        {
            return PlayerData.MyData;
        }
        set
        {
            PlayerData.MyData = value;
        }
    }

    /// <summary>
    ///  Master status: Battle or Turntable
    /// </summary>
    public static MasterStatus Status
    {
        get
        {
            return mStatus;
        }
        set
        {
            // Every assignment is logged, including one that sets the same value again.
            mStatus = value;
            Debug.Log("MASTER STAT: " + mStatus);
        }
    }

    /// <summary>
    /// Current equiped skills
    /// </summary>
    /// <returns></returns>
    public static int[] getEquipedSkill()
    {
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_SKILL);

        // Three skill slots. Used holds a 1-based slot number, so Used 1 writes s[0] and Used 3
        // writes s[2]. Skills with Used 0 are skipped, and a slot with no equipped skill stays 0.
        // Used must not exceed 3, or the index falls outside the array.
        int[] s = new int[3];
        foreach (CMD_G_SkillData skill in dict.Values)
        {
            if (skill.Used > 0)
            {
                s[skill.Used - 1] = skill.iID;
            }
        }

        return s;
    }

    /// <summary>
    ///  Initializer of client situation
    /// </summary>
    /// <param name="dwUserID"></param>
    public static void InitClientPlayer(uint dwUserID)
    {
        // Clears the existing player and clan stores first. It then creates the shared global
        // containers under id 0, and last the local player's store under the given user id, which
        // is the step that makes IsReady true.
        PlayerData.CleanAll();
        ClanData.CleanAll();

        PlayerData.GlobalData = new PlayerData(0);
        ClanData.GlobalData = new ClanData(0);

        mPlayer = new PlayerData(dwUserID);
    }

    /// <summary>
    ///  Store normal shop data from script to global dict
    /// </summary>
    public static void InitMarketNormalData()
    {
        int[] ids = new int[MAX_SHOP_GOODS];

        // The script fills the first count entries of ids, and the loop reads only those.
        int count = ScriptInfo.GetMarketNormalList(ref ids);

        for (int i = 0; i < count; ++i)
        {
            G_MarketNormalGoods good = new G_MarketNormalGoods();
            ScriptInfo.GetMarketNormalGood(ids[i], ref good);

            // Only goods not yet in the global normal-shop dictionary are added. Calling this
            // again leaves existing entries as they are.
            if (PlayerData.GlobalData[(int)PlayerData.DataType.DATA_NORMAL_SHOP, good.iGoodsID] == null)
            {
                // Each good is stored as an item record. Its store index marks it as a normal-shop
                // template, iID is the goods id (also the dictionary key), and iCount takes the
                // good's iDayNum.
                CMD_G_ItemData data = new CMD_G_ItemData();
                data.iIndex = (int)E_DATASTORE.DS_TEMPMARKETNORMALGOODS;
                data.iID = good.iGoodsID;
                data.iCount = good.iDayNum;

                PlayerData.GlobalData[(int)PlayerData.DataType.DATA_NORMAL_SHOP, data.iID] = data;
            }
        }
    }

    /// <summary>
    ///  Store mall shop data from script to global dict
    /// </summary>
    public static void InitMarketMallData()
    {
        int[] ids = new int[MAX_SHOP_GOODS];

        // Mirrors InitMarketNormalData for the mall table: same buffer, same skip-if-present rule,
        // and a mall-template store index.
        int count = ScriptInfo.GetMarketMallList(ref ids);

        for (int i = 0; i < count; ++i)
        {
            G_MarketMallGoods good = new G_MarketMallGoods();
            ScriptInfo.GetMarketMallGood(ids[i], ref good);

            if (PlayerData.GlobalData[(int)PlayerData.DataType.DATA_MALL_SHOP, good.iGoodsID] == null)
            {
                CMD_G_ItemData data = new CMD_G_ItemData();
                data.iIndex = (int)E_DATASTORE.DS_TEMPMARKETMALLGOODS;
                data.iID = good.iGoodsID;
                data.iCount = good.iDayNum;

                PlayerData.GlobalData[(int)PlayerData.DataType.DATA_MALL_SHOP, good.iGoodsID] = data;
            }
        }
    }

    /// <summary>
    /// Looks up black-market goods iGoodsID (0 by default) into good. On success it fills itData as
    /// a template record whose count is the good's iOnceNum and returns true. On a failed lookup it
    /// returns false and leaves itData as passed.
    /// </summary>
    public static bool BlackGoodDataToItemData(ref G_MarketBlackGoods good, ref CMD_G_ItemData itData, int iGoodsID = 0)
    {
        if (ScriptInfo.GetMarketBlackGood(iGoodsID, ref good))
        {
            itData.iIndex = (int)E_DATASTORE.DS_TEMPMARKETDEFAULGOODS;
            itData.iID = good.iGoodsID;
            itData.iCount = good.iOnceNum;
            return true;
        }
        return false;
    }

    /// <summary>
    ///  Find item data with goods ID
    /// </summary>
    /// <param name="id">Goods ID</param>
    /// <param name="bBagOnly">If get items only in main bag</param>
    /// <returns></returns>
    public static CMD_G_ItemData ReadItemOfID(int id, bool bBagOnly = true)
    {
        // The result starts as a freshly made record and is returned unchanged when no item
        // matches. Callers must tell a miss from a hit by its contents.
        CMD_G_ItemData itData = new CMD_G_ItemData();
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        foreach (CMD_G_ItemData itemData in dict.Values)
        {
            // With bBagOnly, items whose store index is at or below BAG_MAX are skipped, so only
            // items stored past that index are searched. With false, every item is searched. The
            // first match in dictionary enumeration order wins.
            if (bBagOnly && itemData.iIndex <= (int)ScriptDefine.ItemBagType.BAG_MAX)
            {
                continue;
            }

            if (itemData.iID == id)
            {
                itData = itemData;
                break;
            }
        }

        return itData;
    }

    /// <summary>
    /// Find items with type
    /// </summary>
    /// <param name="type">Type in script</param>
    /// <param name="bBagOnly">If get items only in main bag</param>
    /// <returns></returns>
    public static CMD_G_ItemData ReadItemOfType(int type, bool bBagOnly = true)
    {
        // Same search as ReadItemOfID, except the match is on the script item table's iTID for the
        // item's iID. Items whose table lookup fails never match.
        CMD_G_ItemData itData = new CMD_G_ItemData();
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        foreach (CMD_G_ItemData data in dict.Values)
        {
            if (bBagOnly && data.iIndex <= (int)ScriptDefine.ItemBagType.BAG_MAX)
            {
                continue;
            }

            G_ItemBase itemData = new G_ItemBase();
            if (ScriptInfo.GetItemBase(data.iID, ref itemData) && itemData.iTID == type)
            {
                itData = data;
                break;
            }
        }

        return itData;
    }

    /// <summary>
    ///  Find an empty hole item
    /// </summary>
    /// <returns></returns>
    public static CMD_G_ItemData ReadPunchItem()
    {
        // Returns the first PUNCH-type item that can still take another slot, or a fresh record if
        // there is none.
        CMD_G_ItemData itData = new CMD_G_ItemData();
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        foreach (CMD_G_ItemData data in dict.Values)
        {
            G_ItemBase itemData = new G_ItemBase();
            if (ScriptInfo.GetItemBase(data.iID, ref itemData) && itemData.iTID == (int)ScriptDefine.EquType.PUNCH)
            {
                // An item with no equipment record is accepted as it is. An item whose record
                // already has six or more slots is skipped, and the search continues.
                ValueType value = mPlayer[(int)PlayerData.DataType.DATA_EQUIP, data.key];
                if (value != null)
                {
                    CMD_G_EquipData eqData = (CMD_G_EquipData)value;
                    if (eqData.nSlot >= 6)
                    {
                        continue;
                    }
                }

                itData = data;
                break;
            }
        }
        return itData;
    }

    /// <summary>
    ///  Find an empty socket item
    /// </summary>
    /// <returns></returns>
    public static CMD_G_ItemData ReadEmbedItem()
    {
        // Looks for the first PUNCH-type item whose equipment record has an opened slot, within
        // the first nSlot gem entries, that still holds 0.
        CMD_G_ItemData itData = new CMD_G_ItemData();
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        foreach (CMD_G_ItemData data in dict.Values)
        {
            G_ItemBase itemData = new G_ItemBase();
            if (ScriptInfo.GetItemBase(data.iID, ref itemData) && itemData.iTID == (int)ScriptDefine.EquType.PUNCH)
            {
                CMD_G_EquipData eqData = mPlayer.GetData<CMD_G_EquipData>((int)PlayerData.DataType.DATA_EQUIP, data.key);
                if (eqData.nSlot > 0)
                {
                    for (int i = 0; i < eqData.nSlot; ++i)
                    {
                        if (eqData.Gem[i] == 0)
                        {
                            // Returns from inside the loop at the first free slot. For example,
                            // nSlot 3 with Gem {5, 0, 0, ...} returns at i = 1. Items with nSlot 0
                            // are never returned, and the fresh record comes back when nothing
                            // qualifies.
                            return data;
                        }
                    }
                }
            }
        }
        return itData;
    }

    /// <summary>
    ///  Find if has certain type of items (To find item data, call ReadItemOfType function)
    /// </summary>
    /// <param name="type">Type in script</param>
    /// <returns></returns>
    public static int HasItemOfType(int type, int quality = 1)
    {
        // Returns the store index of the first item whose table type equals type and whose quality
        // is at least quality (default 1). Returns 0 when nothing matches, so the index doubles as
        // the found flag.
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        foreach (CMD_G_ItemData data in dict.Values)
        {
            G_ItemBase itemData = new G_ItemBase();
            if (ScriptInfo.GetItemBase(data.iID, ref itemData) && itemData.iTID == type && itemData.iQuality >= quality)
            {
                return data.iIndex;
            }
        }

        return 0;
    }

    /// <summary>
    ///  Find if has certain type of items (To find item data, call ReadItemOfType function) and the item is in the main bag (exlude equipment items)
    /// </summary>
    /// <param name="type">Type in script</param>
    /// <returns></returns>
    public static int HasItemOfTypeInBag(int type, int quality = 1)
    {
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        foreach (CMD_G_ItemData data in dict.Values)
        {
            G_ItemBase itemData = new G_ItemBase();
            // Unlike HasItemOfType, the index test runs first. Items stored at or below BAG_MAX
            // are dropped before the item table is consulted.
            if (data.iIndex > (int)ScriptDefine.ItemBagType.BAG_MAX && ScriptInfo.GetItemBase(data.iID, ref itemData) && itemData.iTID == type
                && itemData.iQuality >= quality)
            {
                return data.iIndex;
            }
        }

        return 0;
    }

    /// <summary>
    ///  Find if has repair equipment
    /// </summary>
    /// <param name="bHas">If has the equipment wating to be repaired</param>
    /// <returns></returns>
    public static int HasSmithingEquipment(bool bHas)
    {
        // Walks the equipment records. For the first record whose level passes the test, it
        // searches the item dictionary for the item with the same key and returns that item's iID.
        // Equipment without a matching item entry is passed over, and 0 means nothing matched.
        Dictionary<long, ValueType> bag = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        Dictionary<long, ValueType> eqDict = mPlayer.GetDict((int)PlayerData.DataType.DATA_EQUIP);
        foreach (CMD_G_EquipData data in eqDict.Values)
        {
            // bHas true selects levels above 0; bHas false selects level exactly 0.
            bool cond = bHas ? data.iLevel > 0 : data.iLevel == 0;
            if (cond)
            {
                foreach (CMD_G_ItemData equip in bag.Values)
                {
                    if (equip.key == data.key)
                    {
                        return equip.iID;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Find if there is equipment to repair
    /// </summary>
    /// <returns></returns>
    public static bool HasSmithingEquipment()
    {
        // Uses the same level test as the bHas = true case above, but stops at the first hit and
        // does no item lookup.
        Dictionary<long, ValueType> eqDict = mPlayer.GetDict((int)PlayerData.DataType.DATA_EQUIP);
        foreach (CMD_G_EquipData data in eqDict.Values)
        {
            if (data.iLevel > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Find if theres equipment (attack or def) to forge
    /// </summary>
    /// <returns></returns>
    public static bool HasForgeEquipment()
    {
        Dictionary<long, ValueType> eqDict = mPlayer.GetDict((int)PlayerData.DataType.DATA_EQUIP);
        foreach (CMD_G_EquipData data in eqDict.Values)
        {
            // Checks FORGE_MAX forge entries on each record. Any entry with a non-zero attribute
            // id is enough to return true.
            for (int i = 0; i < (int)ScriptDefine.EquForgeInfo.FORGE_MAX; ++i)
            {
                if (data.Forge[i].iAID != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool HasPunchEquipment()
    {
        Dictionary<long, ValueType> eqDict = mPlayer.GetDict((int)PlayerData.DataType.DATA_EQUIP);
        foreach (CMD_G_EquipData data in eqDict.Values)
        {
            // Returns true as soon as any equipment record has at least one opened slot.
            if (data.nSlot > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Find if there is an opening to embed gem
    /// </summary>
    /// <returns></returns>
    public static bool HasEmbedEquipment()
    {
        Dictionary<long, ValueType> eqDict = mPlayer.GetDict((int)PlayerData.DataType.DATA_EQUIP);
        foreach (CMD_G_EquipData data in eqDict.Values)
        {
            // Checks the first GEM_MAX_SLOT gem entries of every record, not just the opened
            // slots. Returns true at the first gem id above 0.
            for (int i = 0; i < (int)ScriptDefine.EquGemInfo.GEM_MAX_SLOT; ++i)
            {
                if (data.Gem[i] > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static void UpdateAttrValue(Dictionary<int, float> dictAttrValue, int iAID, float Value)
    {
        // Adds only to attributes that already have a key. An unknown id is logged as an error and
        // ignored rather than inserted.
        if (dictAttrValue.ContainsKey(iAID))
        {
            dictAttrValue[iAID] += Value;
        }
        else
        {
            Debug.LogError("Unkonw Attr ID: " + iAID);
        }
    }

    public static Dictionary<int, int> ResetPlayerRes()
    {
        // Builds a fresh resource table with every listed resource type set to 0. Add throws on a
        // repeated key, so the listed enum values must be distinct.
        Dictionary<int, int> dictAttrValue = new Dictionary<int, int>();
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_DEFAULT, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_GOLD, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_DIAMOND, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_FOOD, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_POWER, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_GRADE, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_CORPSADD, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_ENERGY, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_CONTRIBUTE, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_TEAMRES, 0);
        dictAttrValue.Add((int)ScriptDefine.ResType.RES_TEAMITEM, 0);

        return dictAttrValue;
    }

    public static Dictionary<int, float> ResetFightingPower()
    {
        // Builds the zeroed attribute dictionary that every Calc method adds into. It holds 18
        // keys: UA_DEFAULT plus the 17 attributes below. CalcFightingPower and many adders index
        // these keys directly, so a dictionary built any other way must hold at least the keys
        // they read.
        Dictionary<int, float> dictAttrValue = new Dictionary<int, float>();

        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_DEFAULT, 0.0f);

        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_HP, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_LIFECF, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_MP, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_ATTACK, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_POWER, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_AGILE, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_HITRATE, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_HP_REG, 0.0f);
        dictAttrValue.Add((int)ScriptDefine.UnitAttr.UA_BASE_MP_REG, 0.0f);

        return dictAttrValue;
    }

    public static void DebugAttrValue(Dictionary<int, float> dictAttrValue)
    {
        StringBuilder Fighting = new StringBuilder();
        foreach (KeyValuePair<int, float> tmp in dictAttrValue)
        {
            // UA_DEFAULT is left out of the dump. Every other key is printed by its name from
            // GWord.dictAttrType, and the computed power is printed last.
            if (tmp.Key != (int)ScriptDefine.UnitAttr.UA_DEFAULT)
            {
                Fighting.AppendFormat("{0}={1}\n", GWord.dictAttrType[tmp.Key], tmp.Value);
            }
        }
        Fighting.AppendFormat("Power={0}", CalcFightingPower(dictAttrValue));
        Debug.Log(Fighting.ToString());
    }

    public static void AddBattleAttrs(Dictionary<int, float> dictAttrValue, int iAID, float fVal)
    {
        // The eight base stats are kept as integers: fVal is truncated toward zero before adding,
        // so 12.9 adds 12 and -3.7 adds -3. Rates and percentages are added as floats. The key
        // must already exist, or the indexer throws.
        switch (iAID)
        {
            case (int)ScriptDefine.UnitAttr.UA_BASE_HP:
            case (int)ScriptDefine.UnitAttr.UA_BASE_MP:
            case (int)ScriptDefine.UnitAttr.UA_BASE_ATTACK:
            case (int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE:
            case (int)ScriptDefine.UnitAttr.UA_BASE_POWER:
            case (int)ScriptDefine.UnitAttr.UA_BASE_AGILE:
            case (int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE:
            case (int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT:
                dictAttrValue[iAID] += (int)fVal;
                break;
            default:
                dictAttrValue[iAID] += fVal;
                break;
        }
    }

    public static int CalcFightingPower(Dictionary<int, float> dictAttrValue)
    {
        // Rounds each of the eight integer stats with GlobalMethod.RoundToInt. MP is passed as
        // rounded MP plus rounded MP_REG, each rounded separately. The four rates, the two damage
        // percentages and LIFECF go in as raw floats. HP_REG never reaches the formula. Every key
        // read here must be present, as ResetFightingPower ensures.
        return ScriptMethod.G_GetFightingPower(GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP]) + GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP_REG]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT]), dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF]);
    }

    public static int CalcFlagFightingPower(Dictionary<int, float> dictAttrValue)
    {
        // Passes the same arguments in the same order as CalcFightingPower; only the script
        // formula differs. The marrow calculations use this one.
        return ScriptMethod.G_GetFightingFlagPower(GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP]) + GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP_REG]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE]), GlobalMethod.RoundToInt(dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT]), dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT], dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF]);
    }

    public static void CalcClassBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Reads the single master record. Its occupation and grade select the class row and the
        // grade row.
        CMD_G_MasterData MasterData = mPlayer.GetData<CMD_G_MasterData>((int)PlayerData.DataType.DATA_MASTER);

        //职业
        G_ClassStatus ClassData = new G_ClassStatus();
        // The class row adds MP, the four primary stats and the four rates. If the row is missing,
        // this block adds nothing.
        if (ScriptInfo.GetClassStatus(MasterData.iOccupation, ref ClassData))
        {
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += ClassData.iMana;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += ClassData.iStrength;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += ClassData.iAgility;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += ClassData.iIntellect;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += ClassData.iSpirit;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += ClassData.fHitRate;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += ClassData.fDodgeRate;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += ClassData.fCritRate;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += ClassData.fResilient;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += 0;
        }

        //段位
        G_GradeStatus GradeData = new G_GradeStatus();
        // The grade row is chosen by occupation and grade together. It adds HP, attack, defense
        // and the four primary stats.
        if (ScriptInfo.GetGradeStatus(MasterData.iOccupation, MasterData.iGrade, ref GradeData))
        {
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += GradeData.iHealth;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += GradeData.iAttack;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += GradeData.iDefence;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += GradeData.iStrength;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += GradeData.iAgility;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += GradeData.iIntellect;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += GradeData.iSpirit;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += 0;
        }
    }

    public static void CalcRankBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        CMD_G_MasterData MasterData = mPlayer.GetData<CMD_G_MasterData>((int)PlayerData.DataType.DATA_MASTER);

        //官位
        G_RankStatus RankData = new G_RankStatus();
        // The rank row for the master's iRank fills all fifteen attributes except the two regen
        // keys. A failed lookup adds nothing.
        if (ScriptInfo.GetRankStatus(MasterData.iRank, ref RankData))
        {
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += RankData.iHealth;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += RankData.iMana;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += RankData.iAttack;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += RankData.iDefence;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += RankData.iStrength;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += RankData.iAgility;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += RankData.iIntellect;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += RankData.iSpirit;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += RankData.fHitRate;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += RankData.fDodgeRate;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += RankData.fCritRate;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += RankData.fResilient;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += RankData.fDmgIncPercent;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += RankData.fDmgDecPercent;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += RankData.fHealthPercent;
        }
    }

    public static void CalcTalentBattleStatus(Dictionary<int, float> dictAttrValue, params int[] targets)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Makes two passes over the player's talents. The first applies each talent's status rows
        // whose iTargetID appears in targets. It also collects the group id of every row, whether
        // or not that row matched.
        Dictionary<long, ValueType> d = mPlayer.GetDict((int)PlayerData.DataType.DATA_TALENT);

        List<int> talentGroupList = new List<int>();
        foreach (CMD_G_TalentData talent in d.Values)
        {
            List<G_TalentStatus> statusList = new List<G_TalentStatus>();
            // GetTalentStatus fills statusList and returns its count. A result of 0 means the
            // talent has no rows, and it is skipped.
            if (ScriptInfo.GetTalentStatus(talent.iID, statusList) > 0)
            {
                foreach (G_TalentStatus status in statusList)
                {
                    bool cnt = false;
                    foreach (int target in targets)
                    {
                        if (target == status.iTargetID)
                        {
                            cnt = true;
                            break;
                        }
                    }

                    if (cnt)
                    {
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += status.iHealth;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += status.iMana;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += status.iAttack;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += status.iDefence;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += status.iStrength;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += status.iAgility;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += status.iIntellect;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += status.iSpirit;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += status.fHitRate;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += status.fDodgeRate;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += status.fCritRate;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += status.fResilient;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += status.fDmgIncPercent;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += status.fDmgDecPercent;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += status.fHealthPercent;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP_REG] += status.iHPRecover;
                        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP_REG] += status.iMPRecover;
                    }

                    // Checking Contains before adding keeps each group once. A group reached from
                    // several talents is therefore applied at most once in the second pass.
                    if (!talentGroupList.Contains(status.iGroupID))
                    {
                        talentGroupList.Add(status.iGroupID);
                    }
                }
            }
        }

        // In the second pass, a group's bonuses apply only if the talent dictionary holds the id
        // named by its first row's iPrevID. The group's rows are then filtered by target as in the
        // first pass. For example, targets (NOBLE, occupation) keep rows aimed at either value and
        // drop all others. Unlike the rank and class rows, these passes also feed both regen keys.
        foreach (int talentGroup in talentGroupList)
        {
            List<G_TalentGroup> groupList = new List<G_TalentGroup>();
            if (ScriptInfo.GetTalentGroup(talentGroup, groupList) > 0)
            {
                if (d.ContainsKey(groupList[0].iPrevID))
                {
                    foreach (G_TalentGroup group in groupList)
                    {
                        bool cnt = false;
                        foreach (int target in targets)
                        {
                            if (target == group.iTargetID)
                            {
                                cnt = true;
                                break;
                            }
                        }

                        if (cnt)
                        {
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += group.iHealth;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += group.iMana;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += group.iAttack;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += group.iDefence;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += group.iStrength;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += group.iAgility;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += group.iIntellect;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += group.iSpirit;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += group.fHitRate;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += group.fDodgeRate;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += group.fCritRate;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += group.fResilient;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += group.fDmgIncPercent;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += group.fDmgDecPercent;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += group.fHealthPercent;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP_REG] += group.iHPRecover;
                            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP_REG] += group.iMPRecover;
                        }
                    }
                }
            }
        }
    }

    public static void CalcBuffBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Reads PlayerData.MyData directly, which is the same store as mPlayer. Each active buff's
        // item-buff row lists attribute pairs. Known attributes are added; unknown ones are logged
        // and skipped.
        Dictionary<long, ValueType> d = PlayerData.MyData.GetDict((int)PlayerData.DataType.DATA_BUFF);
        foreach (CMD_G_BuffData buff in d.Values)
        {
            G_ItemBuff buffData = new G_ItemBuff();
            if (ScriptInfo.GetItemBuff(buff.iID, ref buffData))
            {
                foreach (tagAttr attr in buffData.Attr)
                {
                    if (dictAttrValue.ContainsKey(attr.iAID))
                    {
                        dictAttrValue[attr.iAID] += attr.fValue;
                    }
                    else
                    {
                        Debug.LogWarning("Fight Attr " + attr.iAID + " NOT calc");
                    }
                }
            }
        }
    }

    public static void CalcEnchantBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        //武器附魔
        Dictionary<long, ValueType> dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ENCHANT);
        // A null enchant dictionary returns at once, which also skips the enchant rewards handled
        // further down.
        if (dict == null)
        {
            return;
        }
        foreach (CMD_G_EnchantData data in dict.Values)
        {
            G_EnchantData enchantData = new G_EnchantData();
            // The enchant row, chosen by base id and index, gives the attribute id and the upgrade
            // rule. The upgrade step read is iGrade + 1, so a stored grade of 0 reads step 1. The
            // attribute id is indexed without a ContainsKey test, so it must already be a key.
            if (EnchantStructs.GetEnchantData(data.iBID, data.iIDX, ref enchantData))
            {
                G_EnchantUpgrade enchantUpGrade = new G_EnchantUpgrade();
                EnchantStructs.GetEnchantUpgrade(enchantData.iRuleID, data.iGrade + 1, ref enchantUpGrade);
                dictAttrValue[enchantData.iAID] += enchantUpGrade.fAttrValue;
            }
        }

        //附魔奖励
        dict = mPlayer.GetDict((int)PlayerData.DataType.DATA_OWN_ENCHANTREWARD);
        // Owned rewards are stored as int values. Only RT_FIGHTATTR rewards add attributes,
        // through an attribute-reward row of four (type, amount) pairs. Each type is used directly
        // as a dictionary key.
        foreach (int key in dict.Values)
        {
            G_EnchantReward rewardData = new G_EnchantReward();
            EnchantStructs.GetEnchantReward(key, ref rewardData);
            if (rewardData.iRewardType == (int)ScriptDefine.Enchant.RT_FIGHTATTR)
            {
                G_AttributesReward AttrRewardData = new G_AttributesReward();
                ScriptInfo.G_GetAttributesReward(rewardData.iRewardID, ref AttrRewardData);
                dictAttrValue[AttrRewardData.iResType1] += AttrRewardData.fResNum1;
                dictAttrValue[AttrRewardData.iResType2] += AttrRewardData.fResNum2;
                dictAttrValue[AttrRewardData.iResType3] += AttrRewardData.fResNum3;
                dictAttrValue[AttrRewardData.iResType4] += AttrRewardData.fResNum4;
            }
        }
    }

    public static void CalcElmTowerBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Every tower checkpoint up to the player's highest reached id contributes its personal
        // attribute reward.
        int iCurrentLayerID = TowerAreaData.iMyMaxCPID;

        G_TowerAreaList areaList = new G_TowerAreaList(0);
        ScriptInfo.G_GetTowerAreaList(ref areaList);

        G_TowerArea areaData = new G_TowerArea();
        G_TowerCheckPoint checkPointData = new G_TowerCheckPoint();
        G_AttributesReward attrRewardData = new G_AttributesReward();

        for (int i = 0; i < areaList.iCount; ++i)
        {
            // A failed area lookup logs the id and returns. Bonuses from areas already processed
            // stay in the dictionary.
            if (ScriptInfo.G_GetTowerArea(areaList.iList[i], ref areaData) == 0)
            {
                Debug.LogError("error id = " + areaList.iList[i]);
                return;
            }

            // Each area covers checkpoints iStartCPID through iEndCPID, capped at iCurrentLayerID.
            // For example, an area spanning 11 to 20 with a highest checkpoint of 14 walks 11, 12,
            // 13 and 14, while an area starting at 21 walks none.
            for (int iIndex = areaData.iStartCPID; iIndex <= areaData.iEndCPID && iIndex <= iCurrentLayerID; iIndex++)
            {
                // These lookups return 1 on success. Any other result skips that checkpoint and
                // its reward.
                if (ScriptInfo.G_GetTowerCheckPoint(iIndex, ref checkPointData) == 1)
                {
                    if (ScriptInfo.G_GetAttributesReward(checkPointData.iPersonRewardID, ref attrRewardData) == 1)
                    {
                        dictAttrValue[attrRewardData.iResType1] += attrRewardData.fResNum1;
                        dictAttrValue[attrRewardData.iResType2] += attrRewardData.fResNum2;
                        dictAttrValue[attrRewardData.iResType3] += attrRewardData.fResNum3;
                        dictAttrValue[attrRewardData.iResType4] += attrRewardData.fResNum4;
                    }
                }
            }
        }
    }

    public static void CalcVipBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }
        // The role privilege's id selects the VIP bonus row, and a non-zero return means the row
        // was found. The row adds the four primary stats plus the damage-up, damage-cut and life
        // percentages.
        G_VipPrivilege privilege = VIPData.GetPrivilegeByType(E_VIP_Define.VIP_PRIVILEGE_ROLE);

        G_VipRoleAdd vipInfo = new G_VipRoleAdd();

        if (ScriptInfo.GetVipRoleAdd(privilege.iPriID, ref vipInfo) != 0)
        {
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += vipInfo.iStrength;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += vipInfo.iAgility;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += vipInfo.iIntellect;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += vipInfo.iSpirit;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += vipInfo.fDamage;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += vipInfo.fDamageReduce;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += vipInfo.fLifeCF;
        }
    }

    public static void CalcPetBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Only the pet set to fight counts; with no such pet nothing is added. Each total primary
        // stat is scaled by the pet rarity's coefficient, so iTotalPower 200 with coefficient 0.5
        // adds 100 to power.
        PetBaseInfo FightPetInfo = PetMain.GetFightPet();
        if (FightPetInfo != null)
        {
            G_PetRare petRare = FightPetInfo.petRare;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += FightPetInfo.iTotalPower * petRare.fCoefficient;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += FightPetInfo.iTotalAgile * petRare.fCoefficient;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += FightPetInfo.iTotalIntelligence * petRare.fCoefficient;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += FightPetInfo.iTotalSpirit * petRare.fCoefficient;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += 0;
            dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += 0;
        }
    }

    public static void CalcClanScienceBattleStatus(Dictionary<int, float> dictAttrValue, params int[] targets)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Team technology counts only while the player belongs to a clan, meaning ClanData.MyData
        // is set.
        if (ClanData.MyData != null)
        {
            Dictionary<long, ValueType> d = mPlayer.GetDict((int)PlayerData.DataType.DATA_OWN_TEAMTECHNOLOGY);

            foreach (NumberScience science in d.Values)
            {
                G_FightTeamBless fightTeamBless = new G_FightTeamBless();
                FightTeamStructs.G_GetFightTeamBless(science.iScienceID, ref fightTeamBless);
                // Only downline-type blessings are applied, and only when their addition target
                // appears in targets.
                if (fightTeamBless.iAdditionType == (int)ScriptDefine.TeammateAddition.ADDITION_TYPE_DOWNLINE)
                {
                    bool cnt = false;
                    foreach (int target in targets)
                    {
                        if (target == fightTeamBless.iAdditionObj)
                        {
                            cnt = true;
                            break;
                        }
                    }

                    if (cnt)
                    {
                        int grade = science.iScienceGrade;
                        float fVal = 0;
                        // Grade level i contributes fAttrVal times i, so the total equals fAttrVal
                        // × grade × (grade + 1) / 2. Grade 3 with fAttrVal 2 adds 2 + 4 + 6 = 12;
                        // grade 0 adds nothing.
                        for (int i = 0; i < grade; i++)
                        {
                            fVal += fightTeamBless.fAttrVal * (i + 1);
                        }

                        // The blessing's attribute id is indexed directly, so it must already be a
                        // key in the dictionary.
                        dictAttrValue[fightTeamBless.iAttrID] += fVal;
                    }
                }
            }
        }
    }

    public static void CalcEquipmentBattleStatus(Dictionary<int, float> dictAttrValue, int id, ref CMD_G_EquipData eqData)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        G_Equipment soldierEquipmentData = new G_Equipment();
        // An equipment id missing from the table returns before anything is added, so its gems and
        // forging are skipped as well.
        if (!ScriptInfo.GetEquipment(id, ref soldierEquipmentData))
        {
            return;
        }

        for (int i = 0; i < soldierEquipmentData.Status.Length; ++i)
        {
            if (dictAttrValue.ContainsKey(soldierEquipmentData.Status[i].iSID))
            {
                // Each listed stat adds its base value plus its per-level growth times the
                // equipment level. fValue 100 with fIncValue 5 at level 3 adds 115.
                dictAttrValue[soldierEquipmentData.Status[i].iSID] += soldierEquipmentData.Status[i].fValue + soldierEquipmentData.Status[i].fIncValue * eqData.iLevel;
            }
            else
            {
                Debug.LogWarning("Fight Attr " + soldierEquipmentData.Status[i].iSID + " NOT calc");
            }
        }

        // Only the first nSlot gem entries are read, so Gem must be at least nSlot long. Each
        // found gem's attribute list is added; unknown ids are logged and skipped.
        for (int i = 0; i < eqData.nSlot; ++i)
        {
            G_ItemGem gemData = new G_ItemGem();
            if (ScriptInfo.GetItemGem(eqData.Gem[i], ref gemData))
            {
                foreach (tagAttr attr in gemData.Attr)
                {
                    if (dictAttrValue.ContainsKey(attr.iAID))
                    {
                        dictAttrValue[attr.iAID] += attr.fValue;
                    }
                    else
                    {
                        Debug.LogWarning("Fight Attr " + attr.iAID + " NOT calc");
                    }
                }
            }
        }

        // Reads every entry of the Forge array, not a counted subset, so the array must exist even
        // on equipment that was never forged.
        for (int i = 0; i < eqData.Forge.Length; ++i)
        {
            if (dictAttrValue.ContainsKey(eqData.Forge[i].iAID))
            {
                dictAttrValue[eqData.Forge[i].iAID] += eqData.Forge[i].fValue;
            }
            else
            {
                Debug.LogWarning("Fight Attr " + eqData.Forge[i].iAID + " NOT calc");
            }
        }

        // Truncates the eight integer stats across the whole dictionary, including everything
        // added before this call, so HP 115.8 becomes 115. Keys come from a copy so the loop never
        // enumerates the same dictionary it writes to.
        Dictionary<int, float> tmpDict = new Dictionary<int, float>(dictAttrValue);
        foreach (int key in tmpDict.Keys)
        {
            switch (key)
            {
                case (int)ScriptDefine.UnitAttr.UA_BASE_HP:
                case (int)ScriptDefine.UnitAttr.UA_BASE_MP:
                case (int)ScriptDefine.UnitAttr.UA_BASE_ATTACK:
                case (int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE:
                case (int)ScriptDefine.UnitAttr.UA_BASE_POWER:
                case (int)ScriptDefine.UnitAttr.UA_BASE_AGILE:
                case (int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE:
                case (int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT:
                    dictAttrValue[key] = (int)tmpDict[key];
                    break;
                default:
                    break;
            }
        }
    }

    public static void CalcRoleBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // The master record supplies the occupation used as the second talent target.
        CMD_G_MasterData MasterData = PlayerData.MyData.GetData<CMD_G_MasterData>();

        // Runs in a fixed order: class and grade, rank, talents aimed at NOBLE or the occupation,
        // enchantment, tower rewards, then VIP. None of these steps truncate, so totals stay
        // fractional until an equipment pass truncates them or the power formula rounds them.
        CalcClassBattleStatus(dictAttrValue);

        //官位
        CalcRankBattleStatus(dictAttrValue);

        //科技
        CalcTalentBattleStatus(dictAttrValue, (int)ScriptDefine.TalentTargetType.TALENT_TYPE_NOBLE, MasterData.iOccupation);

        CalcEnchantBattleStatus(dictAttrValue);

        CalcElmTowerBattleStatus(dictAttrValue);

        CalcVipBattleStatus(dictAttrValue);
    }

    public static int CalcRoleFightingPower()
    {
        // Role-only power: it has no equipment, buffs, helper talents, clan technology or marrow.
        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        CalcRoleBattleStatus(dictAttrValue);

        return CalcFightingPower(dictAttrValue);
    }

    public static void CalcAllEquipmentBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        //兵装战力
        Dictionary<long, ValueType> itemDict = mPlayer.GetDict((int)PlayerData.DataType.DATA_ITEM);
        Dictionary<long, ValueType> eqDict = mPlayer.GetDict((int)PlayerData.DataType.DATA_EQUIP);
        foreach (CMD_G_ItemData item in itemDict.Values)
        {
            // Items with a store index strictly below BAG_MAX count as worn equipment. The bag
            // queries above use at-or-below for their own split.
            if (item.iIndex < (int)ScriptDefine.ItemBagType.BAG_MAX)
            {
                CMD_G_EquipData eqData;
                ValueType value;
                // A worn item lacking an equipment record gets a blank one with six gem entries
                // and two forge entries, so CalcEquipmentBattleStatus has arrays to read. Its
                // nSlot is 0, so no gem is read.
                if (!eqDict.TryGetValue(item.key, out value))
                {
                    eqData = new CMD_G_EquipData();
                    eqData.Gem = new int[6];
                    eqData.Forge = new CMD_G_Forge[2];
                }
                else
                {
                    eqData = (CMD_G_EquipData)value;
                }
                // Each worn item runs the full equipment pass, so the integer truncation at the
                // end of that pass runs once per worn item.
                CalcEquipmentBattleStatus(dictAttrValue, item.iID, ref eqData);
            }
        }
    }

    public static int CalcEquipmentFightingPower(int id, ref CMD_G_EquipData eqData)
    {
        // Power of one piece of equipment alone, computed from a fresh dictionary.
        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        CalcEquipmentBattleStatus(dictAttrValue, id, ref eqData);

        return CalcFightingPower(dictAttrValue);
    }

    public static int CalcAllEquipmentFightingPower()
    {
        // Power of all worn equipment together, with nothing from the role or other sources.
        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        CalcAllEquipmentBattleStatus(dictAttrValue);

        return CalcFightingPower(dictAttrValue);
    }

    public static void CalcElmMarrowBattleStatus(Dictionary<int, float> dictAttrValue, ref G_ElmMarrow marrow, ref CMD_G_ElmAttr elmAttr, ref G_BattleFlag flag)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Loops over the player's rolled values, and marrow.elmAttr supplies the range at the same
        // index. A roll r maps linearly into [fMin, fMax], so fMin 10, fMax 20 and r 0.25 give
        // 12.5. That value is scaled by G_CalcElmAttr for the marrow level and then by 1 + the
        // flag's fSlotFator. It is added through AddBattleAttrs, which truncates base stats.
        for (int i = 0; i < elmAttr.attrs.Length; i++)
        {
            if (dictAttrValue.ContainsKey(marrow.elmAttr[i].iAID))
            {
                float temp = marrow.elmAttr[i].fMin + (marrow.elmAttr[i].fMax - marrow.elmAttr[i].fMin) * elmAttr.attrs[i];
                AddBattleAttrs(dictAttrValue, marrow.elmAttr[i].iAID, ElmPowerStructs.G_CalcElmAttr(elmAttr.iLevel, temp) * (1 + flag.fSlotFator));
            }
            else
            {
                Debug.LogWarning("Fight Attr " + marrow.elmAttr[i].iAID + " NOT calc");
            }
        }
    }

    public static int CalcElmMarrowFightingPower(ref G_ElmMarrow marrow, ref CMD_G_ElmAttr elmAttr, ref G_BattleFlag flag)
    {
        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        CalcElmMarrowBattleStatus(dictAttrValue, ref marrow, ref elmAttr, ref flag);
        // Extra power from the marrow's base experience is added only when iBaseExp is negative,
        // and is 0 otherwise. It goes on top of the flag formula rather than through the
        // attributes.
        int exp = marrow.iBaseExp < 0 ? (int)ElmPowerStructs.G_CalcExFighting(marrow.iBaseExp, elmAttr.iLevel) : 0;
        return CalcFlagFightingPower(dictAttrValue) + exp;
    }

    public static int CalcAllElmMarrowBattleStatus(Dictionary<int, float> dictAttrValue, int iType, bool includeFlag = true)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Reads the flag record for iType. With includeFlag false, a freshly made flag is used
        // instead of the one for the flag's level.
        CMD_G_BattleFlag info = mPlayer.GetData<CMD_G_BattleFlag>((int)PlayerData.DataType.DATA_ELM_FLAG, iType);
        G_BattleFlag df = includeFlag ? ElmPowerStructs.GetBattleFlag(info.iLevel) : new G_BattleFlag();
        int iExp = 0;

        Dictionary<long, ValueType> items = mPlayer.GetDict((int)PlayerData.DataType.DATA_ELM_MARROW);
        foreach (CMD_G_ItemData it in items.Values)
        {
            // Counts only marrow whose store index maps to this flag type. Records whose value
            // entry has key 0 are skipped.
            if (ElmWndPower.GetFlagTypeByIndex(it.iIndex) == iType)
            {
                G_ElmMarrow marrow = ElmPowerStructs.GetElmMarrow(it.iID);
                CMD_G_ElmAttr curInfo = mPlayer.GetData<CMD_G_ElmAttr>((int)PlayerData.DataType.DATA_ELM_MARROW_VALUE, it.key);
                if (curInfo.key != 0)
                {
                    CalcElmMarrowBattleStatus(dictAttrValue, ref marrow, ref curInfo, ref df);
                    iExp += marrow.iBaseExp < 0 ? (int)ElmPowerStructs.G_CalcExFighting(marrow.iBaseExp, curInfo.iLevel) : 0;
                }
            }
        }

        // Returns only the summed extra power; the attributes go into dictAttrValue. Callers add
        // this return value to the formula result themselves, as CalcAllElmMarrowFightingPower
        // does.
        return iExp;
    }

    public static int CalcAllElmMarrowFightingPower(int type)
    {
        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        int iExp = CalcAllElmMarrowBattleStatus(dictAttrValue, type);
        // Marrow power for one flag type: the flag formula over the marrow attributes, plus the
        // extra power.
        return CalcFlagFightingPower(dictAttrValue) + iExp;
    }

    public static void CalcOhterBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        // Covers buffs, a helper-target talent pass and clan technology aimed at NOBLE or the
        // occupation.
        CMD_G_MasterData MasterData = PlayerData.MyData.GetData<CMD_G_MasterData>();

        //Buff
        CalcBuffBattleStatus(dictAttrValue);

        //助将
        Dictionary<long, ValueType> d = PlayerData.MyData.GetDict((int)PlayerData.DataType.DATA_HELPERSKILL);
        int iResultValue = 0;
        // DATA_HELPERSKILL maps a position key to a unit id. The first entry holding the master's
        // occupation sets the talent target by where its key sits against HELPERSKILL_KA: below
        // gives KAO, above gives SHE, and equal gives QILIN. If no entry holds it, the target
        // stays 0.
        foreach (KeyValuePair<long, ValueType> keyPair in d)
        {
            if ((int)keyPair.Value == MasterData.iOccupation)
            {
                if (keyPair.Key < (long)PlayerData.HelperSkill.HELPERSKILL_KA)
                {
                    iResultValue = (int)ScriptDefine.TalentTargetType.TALENT_TYPE_KAO;
                }
                else if (keyPair.Key > (long)PlayerData.HelperSkill.HELPERSKILL_KA)
                {
                    iResultValue = (int)ScriptDefine.TalentTargetType.TALENT_TYPE_SHE;
                }
                else
                {
                    iResultValue = (int)ScriptDefine.TalentTargetType.TALENT_TYPE_QILIN;
                }
                break;
            }
        }
        // This talent pass is separate from the role pass. Only rows aimed at the helper target
        // are added here, so rows aimed at NOBLE or the occupation aren't counted twice.
        CalcTalentBattleStatus(dictAttrValue, iResultValue);

        CalcClanScienceBattleStatus(dictAttrValue, (int)ScriptDefine.TalentTargetType.TALENT_TYPE_NOBLE, MasterData.iOccupation);
    }

    public static int CalcOtherFightingPower()
    {
        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        // Power from buffs, helper talents and clan technology only.
        CalcOhterBattleStatus(dictAttrValue);

        return CalcFightingPower(dictAttrValue);
    }

    public static void CalcMasterBattleStatus(Dictionary<int, float> dictAttrValue)
    {
        // Order matters. The equipment pass truncates the integer stats accumulated so far, so
        // role bonuses are truncated along with it. Buffs, helper talents and clan technology
        // added afterwards are not truncated.
        CalcRoleBattleStatus(dictAttrValue);
        CalcAllEquipmentBattleStatus(dictAttrValue);
        CalcOhterBattleStatus(dictAttrValue);
    }

    public static int CalcMasterFightingPower()
    {
        CMD_G_MasterData MasterData = PlayerData.MyData.GetData<CMD_G_MasterData>();

        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        CalcMasterBattleStatus(dictAttrValue);
        // Marrow power is computed in its own dictionary with the flag formula, using the master's
        // occupation as the flag type, and added to the main power.
        return CalcFightingPower(dictAttrValue) + CalcAllElmMarrowFightingPower(MasterData.iOccupation);
    }

    public static void CalcArmyBattleStatus(Dictionary<int, float> dictAttrValue, int iArmyID, int iArmyGrade)
    {

        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        G_ArmyFighting armyData = new G_ArmyFighting();
        // The army row for this id and grade supplies all fifteen attributes, from base HP through
        // the HP ceiling.
        ScriptInfo.GetArmyBattle(iArmyID, iArmyGrade, ref armyData);

        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HP] += armyData.iBaseHP;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_MP] += armyData.iBaseMP;

        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_ATTACK] += armyData.iBaseAttack;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DEFENSE] += armyData.iBaseDefense;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_POWER] += armyData.iBasePower;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_AGILE] += armyData.iBaseAgile;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_INTELLIGENCE] += armyData.iBaseIntelligence;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_SPIRIT] += armyData.iBaseSprite;

        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_HITRATE] += armyData.fHitRate;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DODGERATE] += armyData.fDodgeRate;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_CRITRATE] += armyData.fCritRate;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_TOUGHNESS] += armyData.fToughness;

        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_ADD] += armyData.fDmgIncPercent;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_DMG_CUT] += armyData.fDmgDecPercent;
        dictAttrValue[(int)ScriptDefine.UnitAttr.UA_BASE_LIFECF] += armyData.fHpCeiling;
    }

    public static void CalcArmyFinalBattleStatus(Dictionary<int, float> dictAttrValue, ref CMD_G_ArmyInfo army)
    {
        if (dictAttrValue == null)
        {
            dictAttrValue = ResetFightingPower();
        }

        // Ids above PLAYER are troops. They get army, rank, talent, clan technology and marrow
        // bonuses. Any other id is treated as the master and gets the full master calculation.
        if (army.iArmyID > (int)LevelManager.LevelUnitType.PLAYER)
        {
            CalcArmyBattleStatus(dictAttrValue, army.iArmyID, army.iArmyGrade);
            CalcRankBattleStatus(dictAttrValue);
            Dictionary<long, ValueType> d = PlayerData.MyData.GetDict((int)PlayerData.DataType.DATA_HELPERSKILL);
            // Uses the same helper-position rule as CalcOhterBattleStatus, but matched on the army
            // id. A troop that isn't placed keeps TALENT_TYPE_NONE.
            int iResultValue = (int)ScriptDefine.TalentTargetType.TALENT_TYPE_NONE;
            foreach (KeyValuePair<long, ValueType> keyPair in d)
            {
                if ((int)keyPair.Value == army.iArmyID)
                {
                    if (keyPair.Key < (long)PlayerData.HelperSkill.HELPERSKILL_KA)
                    {
                        iResultValue = (int)ScriptDefine.TalentTargetType.TALENT_TYPE_KAO;
                    }
                    else if (keyPair.Key > (long)PlayerData.HelperSkill.HELPERSKILL_KA)
                    {
                        iResultValue = (int)ScriptDefine.TalentTargetType.TALENT_TYPE_SHE;
                    }
                    else
                    {
                        iResultValue = (int)ScriptDefine.TalentTargetType.TALENT_TYPE_QILIN;
                    }
                    break;
                }
            }

            // 科技点
            CalcTalentBattleStatus(dictAttrValue, (int)ScriptDefine.TalentTargetType.TALENT_TYPE_GENERALS_EQ, ElmWndPower.UnitID2FlagID(army.iArmyID), iResultValue);

            // 兵团加成
            CalcClanScienceBattleStatus(dictAttrValue, (int)ScriptDefine.TalentTargetType.TALENT_TYPE_GENERALS_EQ, ElmWndPower.UnitID2FlagID(army.iArmyID));

            // The marrow attributes for this troop's flag go into the same dictionary and are
            // scored by CalcFightingPower together with everything else.
            CalcAllElmMarrowBattleStatus(dictAttrValue, ElmWndPower.UnitID2FlagID(army.iArmyID));
        }
        else
        {
            CalcMasterBattleStatus(dictAttrValue);
        }
    }

    public static int CalcArmyFinalFightingPower(ref CMD_G_ArmyInfo info)
    {
        // Uses a fresh dictionary per unit, so one troop's bonuses never carry into another's.
        Dictionary<int, float> dictAttrValue = ResetFightingPower();
        CalcArmyFinalBattleStatus(dictAttrValue, ref info);

        int iRes = CalcFightingPower(dictAttrValue);
        // Only master units get marrow power added separately here, using the flag id mapped from
        // the unit id. Troop marrow attributes are already in the dictionary.
        if (info.iArmyID <= (int)LevelManager.LevelUnitType.PLAYER)
            iRes += CalcAllElmMarrowFightingPower(ElmWndPower.UnitID2FlagID(info.iArmyID));
        return iRes;
    }

    public static int CalcAllArrayFightingPower()
    {
        Dictionary<long, ValueType> arrayInfo = PlayerData.MyData.GetDict((int)PlayerData.DataType.DATA_TROOP);
        Dictionary<long, ValueType> arrayPos = PlayerData.MyData.GetDict((int)PlayerData.DataType.DATA_HELPERSKILL);

        int iTmpPower = 0;
        // Each helper-position value is read as a troop key, and positions whose unit has no troop
        // entry add nothing. The final power of each placed troop is summed, so troops at 1200 and
        // 800 give 2000.
        foreach (int key in arrayPos.Values)
        {
            ValueType val;
            if (arrayInfo.TryGetValue(key, out val))
            {
                CMD_G_ArmyInfo info = (CMD_G_ArmyInfo)val;
                iTmpPower += CalcArmyFinalFightingPower(ref info);
            }
        }

        return iTmpPower;
    }

    public static void CalcAttrRewardBattleStatus(Dictionary<int, float> dictAttrValue, int rewardID)
    {
        G_AttributesReward reward = new G_AttributesReward();
        // A non-zero return means the reward row was found. Each of its four types is added only
        // if the dictionary already has that key, so other types are skipped without a log.
        if (ScriptInfo.G_GetAttributesReward(rewardID, ref reward) != 0)
        {
            if (dictAttrValue.ContainsKey(reward.iResType1))
            {
                dictAttrValue[reward.iResType1] += reward.fResNum1;
            }

            if (dictAttrValue.ContainsKey(reward.iResType2))
            {
                dictAttrValue[reward.iResType2] += reward.fResNum2;
            }

            if (dictAttrValue.ContainsKey(reward.iResType3))
            {
                dictAttrValue[reward.iResType3] += reward.fResNum3;
            }

            if (dictAttrValue.ContainsKey(reward.iResType4))
            {
                dictAttrValue[reward.iResType4] += reward.fResNum4;
            }
        }
    }

    public static bool CalcLackResource(ref LackRes[] reses, bool showTip = true)
    {
        // For each required entry, computes gap = required minus owned and collects the positive
        // gaps. For example, 500 gold required with 320 held gives a gap of 180.
        List<LackRes> lackList = new List<LackRes>();
        CMD_G_MasterData MasterData = mPlayer.GetData<CMD_G_MasterData>((int)PlayerData.DataType.DATA_MASTER);

        CMD_G_FightTeamBase teamData = new CMD_G_FightTeamBase();
        CMD_G_FightTeamMember memberData = new CMD_G_FightTeamMember();
        // Outside a clan, the team and member data stay as freshly made records, and clan
        // resources are measured against them.
        if (ClanData.MyData != null)
        {
            teamData = ClanData.MyData.GetData<CMD_G_FightTeamBase>((int)ClanData.DataType.DATA_FIGHTTEAM_BASE);
            memberData = ClanData.MyData.GetData<CMD_G_FightTeamMember>((int)ClanData.DataType.DATA_FIGHTTEAM_MEMBER, MasterData.dwUserID);
        }

        foreach (LackRes res in reses)
        {
            int gap = 0;

            // Entry types not handled below leave gap at 0 and never count as lacking.
            switch ((GuideLack.ELackType)res.iType)
            {
                case GuideLack.ELackType.ELT_RES:
                    // Resource ids not listed here leave gap at 0.
                    switch (res.iID)
                    {
                        case (int)ScriptDefine.ResType.RES_GOLD:
                            gap = res.iCount - MasterData.iGold;
                            break;
                        case (int)ScriptDefine.ResType.RES_DIAMOND:
                            gap = res.iCount - MasterData.iDiamond;
                            break;
                        case (int)ScriptDefine.ResType.RES_PEOPLE:
                            gap = res.iCount - MasterData.iWorker;
                            break;
                        case (int)ScriptDefine.ResType.RES_FOOD:
                            gap = res.iCount - MasterData.iFood;
                            break;
                        case (int)ScriptDefine.ResType.RES_ENERGY:
                            gap = res.iCount - MasterData.iStamina;
                            break;
                        case (int)ScriptDefine.ResType.RES_POWER:
                            gap = res.iCount - MasterData.iPotential;
                            break;
                        case (int)ScriptDefine.ResType.RES_CONTRIBUTE:
                            gap = res.iCount - memberData.iContribution;
                            break;
                        case (int)ScriptDefine.ResType.RES_TEAMRES:
                            gap = res.iCount - teamData.iResource;
                            break;
                        case (int)ScriptDefine.ResType.RES_TEAMITEM:
                            gap = res.iCount - teamData.iItemCount;
                            break;
                    }
                    break;
                case GuideLack.ELackType.ELT_ITEM:
                    gap = res.iCount - MasterItem.GetItemCount(res.iID);
                    break;
                case GuideLack.ELackType.ELT_BUILD:
                    // Compares the required level against the building's current grade.
                    gap = res.iCount - BuildingManager.GetBuildingData(res.iID).iBuildingGrade;
                    break;
                case GuideLack.ELackType.ELT_GRADE:
                    // iID 1 compares the master's grade and 2 the team's grade. Any other id
                    // leaves gap at 0.
                    if (res.iID == 1)
                    {
                        gap = res.iCount - MasterData.iGrade;
                    }
                    else if (res.iID == 2)
                    {
                        gap = res.iCount - teamData.iGrade;
                    }
                    break;
                case GuideLack.ELackType.ELT_ARMY:
                    // Compares against the troop's grade for the troop keyed by iID.
                    gap = res.iCount - mPlayer.GetData<CMD_G_ArmyInfo>((int)PlayerData.DataType.DATA_TROOP, res.iID).iArmyGrade;
                    break;
                case GuideLack.ELackType.ELT_TALENT:
                    // A talent not yet owned counts as a gap of 1, and iCount is not used.
                    if (mPlayer[(int)PlayerData.DataType.DATA_TALENT, res.iID] == null)
                    {
                        gap = 1;
                    }
                    break;
            }

            if (gap > 0)
            {
                // A diamond shortage shows the diamond prompt and returns false at once. Later
                // entries aren't checked, and no lack panel opens.
                if (res.iType == (int)GuideLack.ELackType.ELT_RES && res.iID == (int)ScriptDefine.ResType.RES_DIAMOND)
                {
                    MessageBox.ShosLackDiamond(gap);
                    return false;
                }

                lackList.Add(new LackRes(res.iType, res.iID, gap));
            }
        }

        // With showTip, reses is replaced by only the lacking entries, each carrying its gap as
        // the count, before the panel shows them. With showTip false, reses is left as passed.
        if (lackList.Count > 0 && showTip)
        {
            reses = lackList.ToArray();
            MessageBox.ShowLackPanel(ref reses);
        }

        // True only when no entry is lacking.
        return lackList.Count == 0;
    }
}
