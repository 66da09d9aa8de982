/*
 * Specialises ClientData for one player, identified by a uint user ID kept in slot ID, and names
 * the data slots with int constants. A static registry maps each user ID to its instance. The
 * constructor replaces any earlier entry for the same ID, and GetInstance returns the registered
 * instance or builds a non-timing one. CleanAll empties the registry along with the static
 * shortcuts and ranking arrays. The slot constants, their Key aliases and the enums share one ID
 * space, so several names reach the same slot.
 */
using System.Collections.Generic;

using UnityEngine;

//=======================================================================
//	    存储 客户端 游戏数据
//=======================================================================
public class PlayerData : ClientData
{
    public PlayerData(uint UserID,
        bool timing = false,    // 是否 时效性 数据
        float validTime = 600)  // 单个数据的有效时间
        : base(timing, validTime)
	{
        // Removing first lets a newer instance for the same user ID replace the older one, instead
        // of Add throwing on a duplicate key.
        m_dictAll.Remove(UserID);
        // Stored as a boxed uint; the UserID property unboxes it with (uint), which needs exactly
        // this type.
        this[ID] = UserID;
        m_dictAll.Add(UserID, this);

        Debug.Log( "[PLAYER] >> New Player: " + UserID );
	}
    //---------------- key-data --------------
    private static Dictionary<uint, PlayerData> m_dictAll = new Dictionary<uint, PlayerData>();
    public uint UserID { get { return (uint)this[ID]; } }

    //=================== DATA  ==================
    public const int ID = 0; //	uint
    public const int BASE = 1; //	struct BaseInfo
    public const int BATTLE = 2; //	struct CMD_G_BattleInfo
    public const int ITEM = 3; //	struct CMD_G_ItemList
    public const int TALENT = 4; // Player.Talents
    public const int SKILL = 5; // Player.Skill[]
    public const int BUFF = 6; // Player.CmdBuff
    public const int EQUIP = 7; // Player.CmdEquip
    public const int ARMY = 8; // Player.CmdArmy
    public const int ARRAY = 9; // Player.CmdArray
    public const int SIGNIN = 10; // Player.CmdSignIn
    public const int ACTIVE = 11; // Player.CmdActivity
    public const int DAILY = 12; // Player.CmdDailyTask
    public const int BlackShop = 13; // Player.CmdBlackShop
    public const int CD = 14; // Player.CmdCD
    public const int ENCHANT = 15; // Player.CmdEnchant
    public const int ENCHANTRWD = 16; // Player.CmdEnchRewards
    public const int PVP_INFO = 18; // struct PvPInfo
    public const int FRIEND = 19; // Player.CmdFriend
    public const int FUNC = 20; // Player.CmdFunction
    public const int FLAG = 21; // Player.CmdFlag
    public const int ELM = 22;
    public const int ELMATTR = 23;
    public const int BLESS = 24;
    public const int RANKLIST = 25;
    public const int PersonalShop = 26;
    public const int WorldBoss = 27;

    public const int ForgeTmp = 50;

    public static class Key
    {
        public const int MASTER = BASE;         // CMD_G_MasterData
        public const int COOLDOWN = CD;         // <iType, CMD_G_CooldownData>
        public const int SCIENCE_LIST = BLESS;  // <iScienceID, NumberScience>
        /// <summary>
        /// CTY_DATA is the only Key entry with a value of its own; the others reuse slot IDs, so
        /// Key.MASTER and BASE address the same data.
        /// </summary>
        public const int CTY_DATA = 28;         // <dwPlayerID, CMD_G_PlayerData> 场景里的玩家
    }

    //----------- Global ------------
    public const int G_SHOP = 101;	// Player.CmdPropMall,
    public const int G_MALL = 102;	// Player.CmdRealMall,
    public const int G_ANNOUN = 103;	// Player.CmdAnnouncement,

    /// <summary>
    /// A bit number for ClientData.SetStatus/GetStatus: 2 selects the bit with value 4, the same
    /// number as ClientData.PlayerStatus.HasInvited.
    /// </summary>
    public const int FLAG_INVITE = 2;

    //----------- 数据索引的别名 (值同上) ------------
    public const int DATA_INDEX_MASTER = BASE;
    public const int DATA_INDEX_ITEM = ITEM;
    public enum DataType { DATA_MASTER = BASE, DATA_ITEM = ITEM, DATA_TALENT = TALENT, DATA_SKILL = SKILL, DATA_BUFF = BUFF, DATA_EQUIP = EQUIP, DATA_TROOP = ARMY, DATA_HELPERSKILL = ARRAY, DATA_ENCHANT = ENCHANT, DATA_OWN_ENCHANTREWARD = ENCHANTRWD, DATA_ELM_FLAG = FLAG, DATA_ELM_MARROW = ELM, DATA_ELM_MARROW_VALUE = ELMATTR, DATA_OWN_TEAMTECHNOLOGY = BLESS, DATA_NORMAL_SHOP = G_SHOP, DATA_MALL_SHOP = G_MALL }
    /// <summary>
    /// TYPE_PLAYER_FIGHTTEAMBASE and TYPE_PLAYER_BATTLESTATUSDATA both equal 2, so the two names
    /// compare equal.
    /// </summary>
    public enum TYPE_DATA { TYPE_PLAYER_BATTLESTATUSDATA = BATTLE, TYPE_PLAYER_BAG = ITEM, TYPE_PLAYER_ELEMENT = ELM, TYPE_PLAYER_FIGHTTEAMBASE = 2 /* ClanData 中的战队信息 */ }
    public enum DICT_TYPE { QuestInfo = DAILY, FuncOpen = FUNC }
    public enum QUEST_ID { RankReward = 99 }         // 每日任务中的军衔俸禄
    public enum HelperSkill { HELPERSKILL_KA = 3 }   // 阵位: 之前为助将(KAO), 之后为(SHE), 本位为(QILIN)

    //-----雷区----
    public static CMD_G_TopRanking[] arraryNameData = null;
    public static CMD_G_TopGrade[] arraryLevelData = null;
    public static CMD_G_TopFightingPower[] arraryPowerData = null;
    public static CMD_G_TopFightingTeam[] arraryTeamData = null;
    public static CMD_G_TopContinuousWin[] arraryChainData = null;
    public static CMD_G_TopFightingFlag[] arraryFlagData = null;

    //----------- key-data ------------
    public static PlayerData GlobalData;
    public static PlayerData MyData;

    //========== static function ===========
    public static PlayerData GetInstance(uint key)
    {
        // A missing key creates a player with timing off and validTime 600; the constructor
        // registers it, so the next call returns the same object.
        PlayerData ret = null;
        m_dictAll.TryGetValue(key, out ret);

        if (ret == null)
            ret = new PlayerData(key);

        return ret;
    }
    public static bool hasInstance(uint key)
    {
        return m_dictAll.ContainsKey(key);
    }
    public static void CleanAll()
    {
        // Instances still referenced elsewhere keep their data but are no longer found by
        // GetInstance or hasInstance, so a later GetInstance builds a new, empty one.
        m_dictAll.Clear();
        GlobalData = null;
        MyData = null;

        arraryNameData = null;
        arraryLevelData = null;
        arraryPowerData = null;
        arraryTeamData = null;
        arraryChainData = null;
        arraryFlagData = null;

        Debug.Log( "[PLAYER] >> Clean All" );
    }
}
