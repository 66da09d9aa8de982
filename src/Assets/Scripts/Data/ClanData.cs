/*
 * Holds clan data in ClientData slots numbered by Key, with one instance per clan ID in the static
 * registry m_dictAll. GetInstance returns the registered instance or constructs a new one, and the
 * constructor registers itself. GlobalData and MyData are separate static references, and CleanAll
 * clears them along with the registry.
 */
using System.Collections.Generic;

using UnityEngine;

//=======================================================================
//	    存储 战队 数据 (GlobalData: 战队列表/招募/邀请; MyData: 自己的战队)
//=======================================================================
public class ClanData : ClientData
{
    public ClanData(uint ClanID,
        bool timing = false,    // 是否 时效性 数据
        float validTime = 600)  // 单个数据的有效时间
        : base(timing, validTime)
    {
        // Removing first lets a new instance replace an old one with the same ID, since
        // Dictionary.Add throws on a duplicate key.
        m_dictAll.Remove(ClanID);
        this[ID] = ClanID;
        m_dictAll.Add(ClanID, this);

        Debug.Log("[CLAN] >> New Clan: " + ClanID);
    }
    //---------------- key-data --------------
    private static Dictionary<uint, ClanData> m_dictAll = new Dictionary<uint, ClanData>();
    public uint ClanID { get { return (uint)this[ID]; } }

    //=================== DATA  ==================
    public const int ID = 0; //	uint

    public static class Key
    {
        public const int BASE = 2;          // CMD_G_FightTeamBase
        public const int INFO = 3;          // <dwFTID, CMD_G_FightTeamInfo>          (GlobalData)
        public const int RECRUIT_LIST = 4;  // <dwFTID, CMD_G_FightTeamRecruit>       (GlobalData)
        public const int INVITE_LIST = 5;   // <dwFTID, CMD_G_FightTeamInfo>          (GlobalData)
        public const int MEMBER = 6;        // <dwUserID, CMD_G_FightTeamMember>
        public const int EVENT_LOG = 7;     // <index, CMD_G_FightTeamEventLog>
        public const int PLAY_LIST = 8;     // <dwPlayerID, CMD_G_PlayerData>
        public const int REQ_LIST = 9;      // <dwUserID, CMD_G_FightTeamMember>
        public const int BOSS_INFO = 11;    // CMD_G_FightTeamHelpSummonInfo
        public const int BOSS_RES = 12;     // <iResType, int>
        public const int BOSS_ITEM = 13;    // <iChestIndex, FightTeamSummonItem>
        /// <summary>
        /// Clean walks the slots up to this value, so it must stay the highest key.
        /// </summary>
        public const int MAX = 13;
    }

    public enum DataType
    {
        DATA_FIGHTTEAM_BASE = Key.BASE,
        DATA_FIGHTTEAM_MEMBER = Key.MEMBER,
    }

    //----------- key-data ------------
    public static ClanData GlobalData;
    public static ClanData MyData;

    public bool IsClanLeader(uint userID)
    {
        CMD_G_FightTeamBase data = GetData<CMD_G_FightTeamBase>(Key.BASE);
        // A zero boss ID means there is no leader, so a userID of 0 never counts as leader.
        return data.dwBossUID != 0 && data.dwBossUID == userID;
    }

    // 战队解散/退出: 清空数据
    public void Clean()
    {
        // Starts after ID, so the clan ID slot is kept.
        for (int i = ID + 1; i <= Key.MAX; ++i)
        {
            this[i] = null;
        }
        // After this, a later GetInstance for the same ID builds a fresh instance.
        m_dictAll.Remove(ClanID);
    }

    //========== static function ===========
    public static ClanData GetInstance(uint key)
    {
        ClanData ret = null;
        m_dictAll.TryGetValue(key, out ret);

        if (ret == null)
            ret = new ClanData(key);

        return ret;
    }
    public static void CleanAll()
    {
        m_dictAll.Clear();
        GlobalData = null;
        MyData = null;

        Debug.Log("[CLAN] >> Clean All");
    }
}
