/*
 * Keeps the camp map's shared lock state and handles the server messages that change it.
 * m_LockInfo maps region IDs to live LockItem objects. m_unLockInfo lists the regions known to be
 * unlocked. The region-info message rebuilds that list and removes matching locks. An
 * unlock-success reply updates the master's gold or diamond, removes the lock and records the
 * region, and a failure shows the server's reason. Because both collections are static, LockItem
 * and other code reach them without a MapLock reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapLock : GameMsgHandler {
    /// <summary>
    /// Filled by each LockItem's Start and emptied by DestroyLock.
    /// </summary>
    public static Dictionary<int, LockItem> m_LockInfo = new Dictionary<int,LockItem>();
    /// <summary>
    /// This list survives scene reloads because it is static, and Update uses it to hide locks
    /// again when the camp is rebuilt.
    /// </summary>
    public static List<int> m_unLockInfo = new List<int>();

    public AudioClip m_audioUnlockSuc;

    bool m_bNeedUpdate;
    void Start()
    {
        RegisterNetMsg();
        m_bNeedUpdate = true;
    }

    void Awake()
    {
        // Clearing in Awake runs before any LockItem's Start, so stale entries from a previous
        // scene never mix with the new registrations.
        m_LockInfo.Clear();
    }
    void Update()
    {
        // This runs once, on the first frame after every Start has run, so all LockItems have
        // registered before the recorded unlocked regions are removed. DestroyLock changes only
        // m_LockInfo, so enumerating m_unLockInfo here stays valid.
        if (m_bNeedUpdate)
        {
            m_bNeedUpdate = false;

            foreach (int region in m_unLockInfo)
            {
                if (m_LockInfo.ContainsKey(region))
                {
                    m_LockInfo[region].DestroyLock();
                }
            }
        }
    }

    private void RegisterNetMsg()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_REGION_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK_SUC);
    }


    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        Debug.Log("Recive:" + (CMD_GAME)netData.dwSubID);
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_REGION_EVENT_CITY:
            switch ((CMD_GAME)netData.dwSubID)
            {
            case CMD_GAME.SUB_G_REGION_UNLOCK_FAIL:
                CMD_G_RegionUnlockFail fail = Converter.Bytes2Struct<CMD_G_RegionUnlockFail> (netData.byteData);
                // The failure code from the server indexes a table of localized reasons.
                string s = "区域解锁失败\n" + CityResourceInfo.m_strRegionUnlockFail[fail.enFail];
                MessageBox.Show(MessageBox.MB.OK, s);
                break;
            case CMD_GAME.SUB_G_REGION_UNLOCK_SUC:
                CMD_G_RegionUnlockSuc suc = Converter.Bytes2Struct<CMD_G_RegionUnlockSuc>(netData.byteData);
                if (suc.dwUserID != PlayerInfo.m_dwGameID)
                {
                    Debug.LogError("Serious Error !");
                }
                else
                {
                    CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
                    G_RegionResource regionResource = new G_RegionResource();
                    ScriptInfo.GetRegionResource(suc.iRegionID, ref regionResource);
                    // The server returns the new balance in iReNum. If iReType matches the
                    // region's first item ID, it replaces gold. If it matches the second, it
                    // replaces diamonds. Any other type leaves both unchanged.
                    if (regionResource.iItemID1 == suc.iReType)
                        masterInfo.iGold = suc.iReNum;
                    else if (regionResource.iItemID2 == suc.iReType)
                        masterInfo.iDiamond = suc.iReNum;

                    TownMain.SetMasterInfo(masterInfo, false);
                    m_LockInfo[suc.iRegionID].DestroyLock();
                    m_unLockInfo.Add(suc.iRegionID);
                    // WorkerMain.InitCampMapID is called after the lock is removed and the region
                    // recorded.
                    WorkerMain.InitCampMapID();
                }
                
                // The success sound plays whenever one is assigned, after either branch.
                if (m_audioUnlockSuc!=null)
                {
                    AudioMain.PlaySoundAudio(m_audioUnlockSuc, 0);
                }
                break;
            default:
                Debug.LogError("Serious Error !");
                break;
            }
            break;

            case CMD_GAME.MAIN_G_ENTER_ENV:
            switch ((CMD_GAME)netData.dwSubID)
            {
            case CMD_GAME.SUB_G_REGION_INFO:
                // The payload is a flat array of region IDs. Only IDs that have a LockItem in this
                // scene are recorded and have their locks destroyed.
                m_unLockInfo.Clear();
                int[] regionID = Converter.Bytes2Structs<int>(netData.byteData, 0);
                foreach(int region in regionID)
                {
                    if (m_LockInfo.ContainsKey(region))
                    {
                        m_unLockInfo.Add(region);
                        m_LockInfo[region].DestroyLock();
                    }
                }
                break;
            default:
                Debug.LogError("Serious Error !");
                break;
            }
            break;
        default:
            Debug.LogError("Serious Error !");
            break;
        }
    }

    private void SendRegionUnlock(CMD_G_RegionUnlock regionUnlock)
    {
        regionUnlock.dwUserID = PlayerInfo.m_dwGameID;
        byte[] cmdInfo = Converter.Struct2Bytes<CMD_G_RegionUnlock>(regionUnlock);
        HandleGameNetMessage.SendNetData(cmdInfo, CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK);
        Debug.Log("Send:" + CMD_GAME.SUB_G_REGION_UNLOCK);
    }

    /// <summary>
    /// The user ID, region and unlock type are packed into the unlock command, serialized and sent.
    /// The server's answer arrives in HandleNetMsg as an unlock-success or unlock-failure message.
    /// </summary>
    public static void SendRegionUnlock(int iRegionID, int iUnlockType)
    {
        CMD_G_RegionUnlock regionUnlock = new CMD_G_RegionUnlock();
        regionUnlock.dwUserID = PlayerInfo.m_dwGameID;
        regionUnlock.iRegionID = iRegionID;
        regionUnlock.iReType = iUnlockType;
        byte[] cmdInfo = Converter.Struct2Bytes<CMD_G_RegionUnlock>(regionUnlock);
        HandleGameNetMessage.SendNetData(cmdInfo, CMD_GAME.MAIN_G_REGION_EVENT_CITY, CMD_GAME.SUB_G_REGION_UNLOCK);
        Debug.Log("Send:" + CMD_GAME.SUB_G_REGION_UNLOCK);

    }
}
