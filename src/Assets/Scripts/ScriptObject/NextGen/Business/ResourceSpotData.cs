/*
 * Client-side model of resource spots. A static table keyed by scene and spot ID holds one
 * instance per spot, and each instance registers itself when constructed. Server messages reach
 * those instances through UpdateSpots or the SetSpotInfo overloads. Each instance keeps the latest
 * server spot record, the quality config loaded at construction, and three countdowns, each stored
 * as a server value plus the local real time it arrived. A global activity state switches spots
 * between normal mode and an activity mode in which getters overlay values from the spot's
 * activity record, and ownership checks compare the occupying team with the local player's clan
 * and its boss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
/// <summary>
/// 围绕某个资源点所拥有的相关数据
/// </summary>
public class ResourceSpotData
{
    /// <summary>
    /// Builds one fake spot record for scene 1, spot 1 and pushes it through UpdateSpots, so it
    /// only takes effect if that spot was already constructed and registered. With i = 0 the
    /// countdowns come out as 10, 100 and 1000 seconds.
    /// </summary>
    public static void TestData()
    {
        CMD_G_ResSpotInfo[] data = new CMD_G_ResSpotInfo[1];
        for (int i = 0; i < data.Length; i++)
        {
            byte[] temp = Encoding.UTF8.GetBytes("签名：" + i);
            // Sign and nickname buffers get fixed sizes of 64 and 32 bytes, the same sizes GiveUp
            // and the occupy-change handler allocate; the UTF-8 text must fit in 64 bytes or
            // Array.Copy throws.
            data[i].cVictorySign = new byte[64];
            Array.Copy(temp, data[i].cVictorySign, temp.Length);
            data[i].dwUserID = PlayerInfo.m_dwGameID;
            data[i].dependPlayers = new ResFightTeamMemInfo[3];
            for (int j = 0; j < data[i].dependPlayers.Length; j++)
            {
                data[i].dependPlayers[j].cNickName = new byte[32];
            }
            data[i].iLeftOccupyTime = (i + 1) * ICON_NAME_PARAM;
            data[i].iLeftProductTime = (i + 1) * 100;
            data[i].iLeftProtectTime = (i + 1) * 1000;
            data[i].iScenceID = 1;
            data[i].iSpotID = 1;
            data[i].iStatuts = ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING;
            data[i].iResType = 1;
            data[i].iOutput = 20000;
            data[i].teamInfo = new ResFightTeamInfo();
            data[i].teamInfo.cName = new byte[32];

        }
        UpdateSpots(data);
    }

    public static void Clear()
    {
        // Empties both static tables; spots must be constructed again to re-register before
        // lookups or updates succeed. Activity status and its countdown are left as they are.
        m_spotsData.Clear();
        m_openDic.Clear();
    }
    public static ResourceSpotData GetSpotData( int iScenceID, int iSpotID )
    {
        int key = ResourceScenceData.MakeKey(iScenceID, iSpotID);
        ResourceSpotData data; 
        // On a miss TryGetValue leaves data null, so callers receive null after the error is
        // logged and must check for it, as SetActivityOpen does.
        if (!m_spotsData.TryGetValue(key, out data))
        {
            Debug.LogError("error:iScenceID = " + iScenceID + "   iSpotID =" + iSpotID);
        }
        return data;
    }
    /// <summary>
    /// 更新资源点
    /// </summary>
    /// <param name="spotsInfo"></param>
    /// <returns></returns>
    public static ResourceScenceData UpdateSpots( CMD_G_ResSpotInfo[] spotsInfo )
    {
        int key = 0;
        ResourceSpotData data = null;
        // Spots that are not registered are logged and skipped. Because data is reused across
        // iterations and TryGetValue resets it to null on a miss, the returned scene belongs to
        // the last entry only: if that entry was unknown, or the array is empty, the result is
        // null even when earlier entries were updated.
        foreach (var spotInfo in spotsInfo)
        {
            key = ResourceScenceData.MakeKey(spotInfo.iScenceID, spotInfo.iSpotID);
            if (m_spotsData.TryGetValue(key, out data))
            {
                data.SetSpotInfo(spotInfo);
            }
            else
            {
                Debug.LogError("error:iScenceID = " + spotInfo.iScenceID + "   iSpotID =" + spotInfo.iSpotID);
            }
        }
        if (data == null)
        {
            return null;
        }
        else
        {
            return data.GetScenceData();
        }
    }
    public uint GetTeamID()
    {
        return m_resSpotInfo.teamInfo.dwTeamID;
    }
    public string GetTeamName()
    {
        return Converter.RealTrim(m_resSpotInfo.teamInfo.cName);
    }
    /// <summary>
    /// 设置资源点剩余的产出时间
    /// </summary>
    private void SetProductLeftTime(int iLeftTime)
    {
        m_resSpotInfo.iLeftProductTime = iLeftTime;
        // Each countdown is stored as the server's remaining seconds plus the real time it was
        // received; the matching getter subtracts the elapsed time, so no per-frame update is
        // needed.
        m_fProductSaveTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// 获得资源点剩余的产出时间
    /// </summary>
    public int GetProductLeftTime()
    {
        // Elapsed time is truncated to whole seconds and the result is not clamped, so it goes
        // negative after expiry. Example: 600 received at 50.0 and read at 170.9 gives an elapsed
        // 120.9, cast to 120, so 480 is returned.
        return m_resSpotInfo.iLeftProductTime - (int)(Time.realtimeSinceStartup - m_fProductSaveTime);
    }
    /// <summary>
    /// 设置保护的剩余时间
    /// </summary>
    private void SetProtectLeftTime(int iLeftTime)
    {
        m_resSpotInfo.iLeftProtectTime = iLeftTime;
        m_fProtectSaveTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// 获得保护的剩余时间
    /// </summary>
    public int GetProtectLeftTime()
    {
        // Same arithmetic as the production countdown, using the protection snapshot.
        return m_resSpotInfo.iLeftProtectTime - (int)(Time.realtimeSinceStartup - m_fProtectSaveTime);
    }
    /// <summary>
    /// 重置战争的剩余时间
    /// </summary>
    /// <param name="iLeftTime"></param>
    private void SetOccupyLeftTime(int iLeftTime)
    {
        m_resSpotInfo.iLeftOccupyTime = iLeftTime;
        m_fOccupySaveTime = Time.realtimeSinceStartup;
    }
    /// <summary>
    /// 获得战斗状态剩余的时间
    /// </summary>
    /// <returns></returns>
    public int GetOccupyLeftTime()
    {
        // Occupation countdown, computed like the other two; SetOccupyLeftTime restarts it.
        return m_resSpotInfo.iLeftOccupyTime - (int)(Time.realtimeSinceStartup - m_fOccupySaveTime);
    }
    /// <summary>
    /// 获得出战的玩家
    /// </summary>
    /// <returns></returns>
    public uint[] GetDependPlayer()
    {
        // One ID per slot, empty slots included with ID 0; a new array is allocated on each call.
        uint[] userIDs = new uint[m_resSpotInfo.dependPlayers.Length];
        for (int i = 0; i < userIDs.Length; i++)
        {
            userIDs[i] = m_resSpotInfo.dependPlayers[i].dwUserID;
        }
        return userIDs;
    }
    /// <summary>
    ///  获得出战玩家
    /// </summary>
    /// <returns></returns>
    public int GetDependPlayerNum()
    {
        int iNum = 0;
        for (int i = 0; i < m_resSpotInfo.dependPlayers.Length; i++)
        {
            // A zero user ID marks an empty slot, so only filled slots are counted.
            if( m_resSpotInfo.dependPlayers[i].dwUserID != 0 )
            {
                iNum++;
            }
        }
        return iNum;
    }
    /// <summary>
    ///  获得出战玩家
    /// </summary>
    /// <returns></returns>
    public ResFightTeamMemInfo[] GetDependMem()
    {
        // Returns the stored array itself, so element changes a caller makes reach this spot's
        // record.
        return m_resSpotInfo.dependPlayers;
    }
    /// <summary>
    /// 设置资源点的品质
    /// </summary>
    /// <param name="iQualityID"></param>
    private void SetQuality(int iQualityID)
    {
        // The config table is read only when the ID differs from the one held, so repeated calls
        // with the same quality are skipped; a lookup returning 0 is only logged.
        if (m_scrQuality.iQuality != iQualityID)
        {
            if (0 == ScriptInfo.G_GetResourceQuality(iQualityID, ref m_scrQuality))
            {
                Debug.LogError("error quality id = " + iQualityID);
            }
        }
    }
    /// <summary>
    /// 获得资源点的品质
    /// </summary>
    public G_ResourceQuality GetQuality()
    {
        // In activity mode the base amount, resource type and interval come from the activity
        // record; all other quality fields keep their config values.
        G_ResourceQuality data = m_scrQuality;
        if (!m_bNomal)
        {
            data.iBaseNum = m_activitySpot.iProductNum;
            data.iResType = m_activitySpot.iProductType;
            data.iInterval = m_activitySpot.iProductTime;
        }
        return data;
    }
    /// <summary>
    /// 获得资源点的信息
    /// </summary>
    public CMD_G_ResSpotInfo GetSpotInfo()
    {
        // In activity mode the returned record carries the activity's product ID and type instead
        // of the server's.
        CMD_G_ResSpotInfo data = m_resSpotInfo;
        if (!m_bNomal)
        {
            data.iResID = m_activitySpot.iResID;
            data.iResType = m_activitySpot.iProductType;
        }
        return data;
    }
    /// <summary>
    /// 设置资源点信息
    /// </summary>
    private void SetSpotInfo(CMD_G_ResSpotInfo spotInfo)
    {
        // The three setters restart the local snapshots and write the new left times into the old
        // record; the full assignment after them then stores the same values along with the rest
        // of the record.
        SetProductLeftTime(spotInfo.iLeftProductTime);
        SetProtectLeftTime(spotInfo.iLeftProtectTime);
        SetOccupyLeftTime(spotInfo.iLeftOccupyTime);
        m_resSpotInfo = spotInfo;
    }
    /// <summary>
    /// 获得总的保护时间
    /// </summary>
    public int GetTotalProtectTime()
    {
        // Normal spots use the region's protection length; activity spots use the activity's own
        // value.
        if( m_bNomal )
        {
            return m_regionData.GetTotalProtectTime();
        }
        else
        {
            return m_activitySpot.iProtectTime;
        }
    }
    /// <summary>
    /// 设置资源点信息
    /// </summary>
    public void SetSpotInfo(CMD_G_ResSpotOccupyChange spotInfo)
    {
        //保存旧的军团ID
        m_OldTeamInfo = m_resSpotInfo.teamInfo;
        //失去的原因
        m_eChangeReasion = spotInfo.iChangeReaSon;
        // Timeout clears the spot through GiveUp. Losing to another player installs the winning
        // team from the message and restarts the spot as idle with empty slots and zero output.
        // Any other reason only records the previous team and the reason.
        if ( m_eChangeReasion == ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_TIMEOUT)
        {
            GiveUp();
        }
        else if (m_eChangeReasion == ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_PLAYER)
        {
            m_resSpotInfo.teamInfo = spotInfo.teamInfo;
            m_resSpotInfo.dependPlayers = new ResFightTeamMemInfo[3];
            for (int i = 0; i < 3; i++)
            {
                m_resSpotInfo.dependPlayers[i].cNickName = new byte[32];
            }
            m_resSpotInfo.iStatuts = ENUM_RES_SPOT_STATUS.SPOT_IDLE;
            
            if (IsNomal())
            {
                // The resource type returns to the quality's default, using the activity variant
                // while the spot is in activity mode.
                m_resSpotInfo.iResType = m_scrQuality.iResType;
            }
            else
            {
                m_resSpotInfo.iResType = m_scrQuality.iActiveResType;
            }
            m_resSpotInfo.iOutput = 0;
            SetProductLeftTime(0);
            // The new owner starts with the full occupation and protection times, while production
            // stays at 0 until a production message arrives.
            SetOccupyLeftTime(ResourceRegionData.GetTotalOccupyTime());
            SetProtectLeftTime(GetTotalProtectTime());
        }
    }
    /// <summary>
    /// 设置资源点信息
    /// </summary>
    public void SetSpotInfo(CMD_G_ResSpotProduct spotInfo)
    {
        // Only the production fields and the production countdown change; team, slots and the
        // other timers stay as they were.
        m_resSpotInfo.iStatuts = spotInfo.iStatuts;
        m_resSpotInfo.iResType = spotInfo.iResType;
        m_resSpotInfo.iOutput = spotInfo.iOutput;
        m_resSpotInfo.iResID = spotInfo.iResID;
        SetProductLeftTime(spotInfo.iLeftProductTime);
    }
    /// <summary>
    /// 设置保护时间结束
    /// </summary>
    public void SetSpotProtectTimeout()
    {
        
        // Zeroing the stored value and restarting the snapshot makes GetProtectLeftTime read 0 now
        // and negative afterwards.
        SetProtectLeftTime(0);
    }
    /// <summary>
    /// 设置资源点信息
    /// </summary>
    public void SetSpotInfo(CMD_G_ResSpotDepend spotInfo)
    {
        m_resSpotInfo.cVictorySign = spotInfo.cVictorySign;
        // The loop runs over the spot's current slot count, so the message's ID array must be at
        // least that long; each ID is looked up in the local clan's member table to copy nickname,
        // power and occupation.
        for (int i = 0; i < m_resSpotInfo.dependPlayers.Length; i++)
        {
            CMD_G_FightTeamMember member = ClanData.MyData.GetData<CMD_G_FightTeamMember>((int)ClanMemberData.member, spotInfo.dwDependPlayers[i]);
            m_resSpotInfo.dependPlayers[i].dwUserID = spotInfo.dwDependPlayers[i];
            m_resSpotInfo.dependPlayers[i].cNickName = member.cNickName;
            m_resSpotInfo.dependPlayers[i].iFightingPower = member.iFightingPower;
            m_resSpotInfo.dependPlayers[i].iOccupation = member.iOccupation;
        }
    }
    /// <summary>
    /// 设置资源点信息
    /// </summary>
    public void SetSpotInfo(CMD_G_ResSpotDependPost spotInfo)
    {
        // Team, slots and sign are replaced wholesale from the message, with no lookup in the clan
        // data.
        m_resSpotInfo.teamInfo = spotInfo.teamInfo;
        m_resSpotInfo.dependPlayers = spotInfo.dependPlayersInfo;
        m_resSpotInfo.cVictorySign = spotInfo.cVictorySign;
    }
    /// <summary>
    /// 设置资源点信息
    /// </summary>
    public void SetSpotInfo(CMD_G_ResSpotHarvestSuc spotInfo)
    {
        //资源点的状态
        m_resSpotInfo.iStatuts = spotInfo.iStatuts;
        // A harvest empties the accumulated output; the status comes from the message and the
        // countdowns are untouched.
        m_resSpotInfo.iOutput = 0;
    }
    /// <summary>
    /// 设置资源点信息
    /// </summary>
    public void SetSpotInfo(CMD_G_ResSpotOccupyLost spotInfo)
    {
    }
    /// <summary>
    /// 放弃
    /// </summary>
    public void GiveUp()
    {
        // Records the outgoing team for GetOldTeamID, then resets sign, slots and team to new
        // values, marks the spot idle with no output and zeroes all three countdowns.
        m_OldTeamInfo = m_resSpotInfo.teamInfo;
        //出战签名
        m_resSpotInfo.cVictorySign = new byte[64];
        m_resSpotInfo.dependPlayers = new ResFightTeamMemInfo[3];
        //军团信息
        m_resSpotInfo.teamInfo = new ResFightTeamInfo();
        //资源点的状态
        m_resSpotInfo.iStatuts = ENUM_RES_SPOT_STATUS.SPOT_IDLE;
        m_resSpotInfo.iOutput = 0;
        //占领时间的倒计时
        SetOccupyLeftTime(0);
        //保护时间的倒计时
        SetProtectLeftTime(0);
        //产出的时间的倒计时
        SetProductLeftTime(0);
    }
    /// <summary>
    /// 获得资源点的占领信息
    /// </summary>
    public CMD_G_ResSpotOccupyApplySuc GetSpotOccupyInfo()
    {
        return m_resSpotOccupyInfo;
    }
    /// <summary>
    /// 发起战斗成功
    /// </summary>
    /// <param name="applySuc"></param>
    public void SetSpotInfo(CMD_G_ResSpotOccupyApplySuc applySuc)
    {
        // Holds the last successful battle application until SetSpotOccupyInfo replaces it with a
        // blank record.
        m_resSpotOccupyInfo = applySuc;
    }
    /// <summary>
    /// 清除发起战斗成功
    /// </summary>
    public void SetSpotOccupyInfo()
    {
        m_resSpotOccupyInfo = new CMD_G_ResSpotOccupyApplySuc();
    }
    /// <summary>
    /// 获得资源点的名字
    /// </summary>
    public string GetSpotName()
    {        
        // The name bytes from the quality config are decoded as UTF-8 and then passed through
        // Converter.RealTrim.
        return Converter.RealTrim(Encoding.UTF8.GetString(m_scrQuality.cName ));
    }
    /// <summary>
    /// 获得资源点数
    /// </summary>
    public int GetProductCount()
    {
        if( m_bNomal )
        {
            // Normal yield comes from the script formula using the base amount, the player's
            // master grade, the level and time ratios and the interval, then is raised by the role
            // bonus with the fraction truncated. Example: a formula result of 200 with a bonus of
            // 0.15 gives 200 + 30 = 230.
            CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>((int)MasterData.masterData);
            int a = ScriptMethod.G_GetSpotProduct(m_scrQuality.iBaseNum, masterData.iGrade, m_scrQuality.fLevelRatio, m_scrQuality.fTimeRatio, m_scrQuality.iInterval);
            return a + (int)(a * GetProductAddtion());
        }
        else
        {
            // Activity spots yield the activity's fixed amount with no bonus.
            int a = m_activitySpot.iProductNum;
            return a;
        }
    }
    /// <summary>
    /// 获得资源点数
    /// </summary>
    public int GetResCountCur()
    {
        return m_resSpotInfo.iOutput;
    }
    /// <summary>
    /// 是否是普通资源点数
    /// </summary>
    public bool IsNomal()
    {
        return m_bNomal;
    }

    /// <summary>
    /// 获得当前产出的资源
    /// </summary>
    public G_NomalValue GetProductValue()
    {
        // Defaults to type 1 with the spot's resource ID and current output. A resource or product
        // type of 3 switches the value to type 2. In activity mode the ID comes from the activity
        // record, while the count stays the current output.
        G_NomalValue value = new G_NomalValue();
        value.iType = 1;
        value.iID = m_resSpotInfo.iResID;
        value.iCount = m_resSpotInfo.iOutput;
        if( !m_bNomal )
        {
            if (m_activitySpot.iProductType == 3)
            {
                value.iType = 2;
                value.iID = m_activitySpot.iResID;
            }
            else
            {
                value.iID = m_activitySpot.iResID;
            } 
        }
        else
        {
            if (m_resSpotInfo.iResType == 3)
            {
                value.iType = 2;
            }
        }
        return value;
    }
    /// <summary>
    /// 获得抢夺消耗的聚焦物品数量
    /// </summary>
    public G_NomalValue GetFocusOccupyCost()
    {
        // Reads only the activity record; outside activity mode that record is blank or default.
        return new G_NomalValue(){ iType = 1, iID = m_activitySpot.iFocusOccupyACTVType,iCount = m_activitySpot.iFocusOccupyACTVNum };
    }
    /// <summary>
    /// 获得资源数量上限
    /// </summary>
    public int GetResCountTotal()
    {
        // The cap is one cycle's yield times the region's limit count, so it includes the role
        // bonus: a yield of 230 with a limit of 8 gives 1840.
        return GetProductCount() * m_regionData.GetLimitCount();
    }
    /// <summary>
    /// 获得资源数量上限
    /// </summary>
    public int GetItemCountTotal()
    {
        // Activity counterpart of the cap, using the activity's fixed amount.
        return m_activitySpot.iProductNum * m_regionData.GetLimitCount();
    }
    /// <summary>
    /// 获得粮饷消耗
    /// </summary>
    public int GetFoodCost()
    {
        if (m_bNomal)
        {
            // Food cost comes from the region for normal spots and is 0 in activity mode.
            return m_regionData.GetFoodCost();
        }
        else
        {
            return 0; 
        }

    }
    /// <summary>
    /// 判断是否属于自己军团
    /// </summary>
    public bool IsMine()
    {
        // A spot is the player's only when it has an occupying team with a nonzero ID and that ID
        // equals the local clan's ID; without clan data it is never the player's.
        if (m_resSpotInfo.teamInfo.dwTeamID != 0 && ClanData.MyData != null)
        {
            if (m_resSpotInfo.teamInfo.dwTeamID != 0 && m_resSpotInfo.teamInfo.dwTeamID == ClanData.MyData.ClanID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获得军团签名
    /// </summary>
    public string GetVectorySign()
    {
        return Converter.RealTrim(Encoding.UTF8.GetString(m_resSpotInfo.cVictorySign));
    }
    /// <summary>
    /// 判断是否没有军团占领
    /// </summary>
    public bool IsMonster()
    {
        // An unoccupied spot is one whose team ID is 0.
        return m_resSpotInfo.teamInfo.dwTeamID == 0 ? true : false;
    }
    /// <summary>
    /// 获得状态
    /// </summary>
    /// <returns></returns>
    public ENUM_RES_SPOT_STATUS GetStatus()
    {
        return m_resSpotInfo.iStatuts;
    }
    /// <summary>
    /// Key值
    /// </summary>
    public int GetKey()
    {
        // Same key formula as registration, so the key finds this instance in the static table.
        return ResourceScenceData.MakeKey(m_resSpotInfo.iScenceID, m_resSpotInfo.iSpotID);
    }
    /// <summary>
    /// 获得大区域数据
    /// </summary>
    /// <returns></returns>
    public ResourceScenceData GetScenceData()
    {
        return m_scenceData;
    }
    /// <summary>
    /// 获得我拥有的所有资源点
    /// </summary>
    /// <returns></returns>
    public static List<ResourceSpotData> GetMySpot()
    {
        List<ResourceSpotData> myData = new List<ResourceSpotData>();
        if (ClanData.MyData == null)
        {
            return myData;
        }
        // Scans every registered spot and collects those whose occupying team ID matches the clan
        // ID; a clan ID of 0 matches nothing, so players without a clan get an empty list.
        int iClanID = (int)ClanData.MyData.ClanID;
        foreach (var data in m_spotsData.Values)
        {
            if (iClanID != 0 && iClanID == data.m_resSpotInfo.teamInfo.dwTeamID)
            {
                myData.Add(data);
            }
        }
        return myData;
    }
    /// <summary>
    /// 获得资源点ID
    /// </summary>
    public int GetID()
    {
        return m_resSpotInfo.iSpotID;
    }
    /// <summary>
    /// 获得所属区域ID
    /// </summary>
    public int GetRegionID()
    {
        return m_iRegionID;
    }
    /// <summary>
    /// 判断是否可以设置出战
    /// </summary>
    /// <returns></returns>
    public bool CanSet()
    {
        if (ClanData.MyData != null)
        {
            // Setting fighters requires both that the local clan occupies the spot and that the
            // local player is the clan's boss.
            if (m_resSpotInfo.teamInfo.dwTeamID == ClanData.MyData.ClanID)
            {
                CMD_G_FightTeamBase share = (CMD_G_FightTeamBase)ClanData.MyData[(int)FightTeamShareData.baseData];
                if (PlayerInfo.m_dwGameID == share.dwBossUID)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 判断是都是团长
    /// </summary>
    /// <returns></returns>
    public bool IsLeader()
    {
        if (ClanData.MyData != null)
        {
            // Checks only the boss ID of the local clan, whatever this spot's owner is.
            CMD_G_FightTeamBase share = (CMD_G_FightTeamBase)ClanData.MyData[(int)FightTeamShareData.baseData];
            if (PlayerInfo.m_dwGameID == share.dwBossUID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获得团长数据
    /// </summary>
    /// <returns></returns>
    public static bool GetLeaderData(ref CMD_G_FightTeamMember leader)
    {
        // Without a clan this returns false and leaves leader untouched; otherwise it fills leader
        // with the boss's member record and returns true.
        if ( ClanData.MyData == null || ClanData.MyData.ClanID == 0)
        {
            return false;
        }
        CMD_G_FightTeamBase share = ClanData.MyData.GetData<CMD_G_FightTeamBase>(FightTeamShareData.baseData);
        leader = ClanData.MyData.GetData<CMD_G_FightTeamMember>((int)ClanMemberData.member, share.dwBossUID);
        return true;
    }
    /// <summary>
    /// 获得产出的百分比
    /// </summary>
    public float GetProductAddtion()
    {
        G_ValueRange valueRange = new G_ValueRange();
        // The bonus applies only to the player's own spots: the boss reads value range 3006 and a
        // player listed in dwElite reads 3005. Everyone else, and every spot not owned, gets the
        // fMinVal of the freshly constructed range.
        if (IsMine())
        {
            CMD_G_FightTeamBase share = ClanData.MyData.GetData<CMD_G_FightTeamBase>(FightTeamShareData.baseData);
            if (PlayerInfo.m_dwGameID == share.dwBossUID)
            {
                ScriptInfo.GetValueRange(3006, ref valueRange);
            }
            else
            {
                bool isE = false;

                foreach (uint iUserID in share.dwElite )
                {
                    if (PlayerInfo.m_dwGameID == iUserID)
                    {
                        isE = true;
                        break;
                    }
                }
                if (isE)
                {
                    ScriptInfo.GetValueRange(3005, ref valueRange);
                }
            }
        }
        // Only the minimum of the range is used as the bonus fraction.
        return valueRange.fMinVal;
    }
    /// <summary>
    /// 获得资源点的图标
    /// </summary>
    public string GetIconName()
    {
        string name = null;
        // The last decimal digit of the quality selects the icon, so quality 23 gives 3 and
        // win_ziyuan2. Only digits 1 to 5 are mapped, so any other digit, such as 0 from quality
        // 20, falls back to the default.
        if (!m_spotQualityIcon.TryGetValue(m_scrQuality.iQuality % ICON_NAME_PARAM, out name))
        {
            name = "win_ziyuan1";
        }
        return name;
    }
    /// <summary>
    /// 获得上一个占领的军团ID
    /// </summary>
    public UInt32 GetOldTeamID()
    {
        return m_OldTeamInfo.dwTeamID;
    }
    /// <summary>
    /// 失去的原因
    /// </summary>
    public ENUM_RES_SPOT_OCCUPY_CHANGE GetChangeReason()
    {
        return m_eChangeReasion;
    }
    /// <summary>
    /// 是否无出战玩家
    /// </summary>
    public bool NoDepend()
    {
        // Unoccupied spots report false; an occupied spot reports true only when every slot has
        // user ID 0.
        if (m_resSpotInfo.teamInfo.dwTeamID == 0)
        {
            return false;
        }
        bool bNoDepend = true;
        foreach (ResFightTeamMemInfo info in m_resSpotInfo.dependPlayers)
        {
            if (info.dwUserID != 0)
            {
                bNoDepend = false;
                break;
            }
        }
        return bNoDepend;
    }
    /// <summary>
    /// 设置活动数据
    /// </summary>
    private void SetActivity(ResActive data)
    {
        // The production countdown restarts from the activity's product time only while the
        // activity is not yet open. SetActivityOpen sets the open status after applying all
        // entries, so the first open restarts it and repeated open messages keep the running
        // countdown.
        if (m_eStatus != ENUM_SpotActivityStatus.eOpen)
        {
            SetProductLeftTime(data.iProductTime);
        }
        m_bNomal = false;
        m_activitySpot = data;
    }
    /// <summary>
    /// 设置成普通数据
    /// </summary>
    private void SetActivityFalse()
    {
        // Returns the spot to normal mode and replaces the activity record with a blank one, so
        // activity getters such as GetEffectType read its default values.
        m_bNomal = true;
        m_activitySpot = new ResActive();
    }
    /// <summary>
    /// 获得effect显示类型
    /// </summary>
    /// <returns></returns>
    public int GetEffectType()
    {
        return m_activitySpot.iResEffect;
    }
    /// <summary>
    /// 获得区域信息
    /// </summary>
    /// <returns></returns>
    public G_ResourceArea GetAreaData()
    {
        G_ResourceArea data = m_regionData.GetAreaData();
        // In activity mode the focus-occupy food value is overridden with the activity's
        // focus-occupy amount, cast to int.
        if( !m_bNomal )
        {
            data.iFocusOccupyACTVFood = (int)m_activitySpot.iFocusOccupyACTVNum;
        }
        return data;
    }

    /// <summary>
    /// 设置活动开始状态
    /// </summary>
    /// <param name="iTime">离开始的剩余时间</param>
    /// <param name="data">数据</param>
    public static void SetActivityOpen( int iTime, ResActive[] data )
    {
        // The activity countdown uses the same left-time plus snapshot scheme as the spot timers,
        // with the snapshot truncated to whole seconds.
        m_iSavedStartTime = (int)Time.realtimeSinceStartup;
        m_iStartTime = iTime;
        // When the activity first opens, every spot is reset to normal mode with protection
        // zeroed, and then each listed spot switches to activity mode; spots missing from the
        // table are logged and skipped.
        if (m_eStatus != ENUM_SpotActivityStatus.eOpen)
        {
            SetSpotFalse(true);
        }

        foreach (var item in data)
        {
            ResourceSpotData spotActive = ResourceSpotData.GetSpotData(item.iSceneID, item.iSpot);
            if (spotActive != null)
            {
                spotActive.SetActivity(item);
            }
            else
            {
                Debug.LogError("error scenceid = " + item.iSceneID
                    + ": spotid = " + item.iSpot);
            }
        }
        m_eStatus = ENUM_SpotActivityStatus.eOpen;
    }
    /// <summary>
    /// 设置活动关闭状态
    /// </summary>
    /// <param name="iTime">离开始的剩余时间</param>
    public static void SetActivityClose( int iTime )
    {
        m_iStartTime = iTime;
        m_iSavedStartTime = (int)Time.realtimeSinceStartup;
        // Both branches return all spots to normal mode without touching protection. A time at or
        // below ACTIVITY_CLOSE_TIME means closed, and anything above means waiting, with the time
        // as the countdown. Example: -1 gives eClose and 300 gives eWaiting.
        if (iTime <= ACTIVITY_CLOSE_TIME)
        {
            SetSpotFalse(false);
            m_eStatus = ENUM_SpotActivityStatus.eClose;
            
        }
        else
        {
            SetSpotFalse(false);
            m_eStatus = ENUM_SpotActivityStatus.eWaiting;
        }

    }

    /// <summary>
    /// 设置活动数据结束
    /// </summary>
    private static void SetSpotFalse(bool bOpen)
    {
        // Visits every registered spot; protection is zeroed only when called for opening.
        foreach (var item in m_spotsData)
        {
            item.Value.SetActivityFalse();
            if (bOpen)
            {
                item.Value.SetProtectLeftTime(0);
            }
        }
    }
    /// <summary>
    /// 获得活动状态
    /// </summary>
    /// <returns></returns>
    public static ENUM_SpotActivityStatus GetActivityStatus()
    {
        return m_eStatus;
    }
    /// <summary>
    /// 获得活动时间
    /// </summary>
    /// <returns></returns>
    public static int GetActivityTime()
    {
        // Example: 300 saved at real time 100.7 (stored as 100) and read at 160.2 (cast to 160)
        // gives 300 - 60 = 240; the value keeps falling below zero.
        return m_iStartTime - ((int)Time.realtimeSinceStartup - m_iSavedStartTime);
    }
    /// <summary>
    /// 测试没有服务器数据的情况下开启
    /// </summary>
    public static void SetOpenDic(int[] iSecences)
    {
        foreach (var item in iSecences)
        {
            // Key and value are the same scene ID; Dictionary.Add throws on a scene already
            // present, so repeated calls need Clear in between.
            m_openDic.Add(item, item);
        }
    }
    /// <summary>
    /// 获得开启区域
    /// </summary>
    /// <returns></returns>
    public static Dictionary<int, int> GetOpenDic()
    {
        return m_openDic;
    }
    private const int ICON_NAME_PARAM = 10;
    public const int ACTIVITY_CLOSE_TIME = -1;
    private const int MAX_NUM = 25;
    /// <summary>
    /// Global registry of every constructed spot, keyed by MakeKey(scene ID, spot ID); the
    /// constructor fills it and Clear empties it.
    /// </summary>
    private static Dictionary<int, ResourceSpotData> m_spotsData = 
        new Dictionary<int, ResourceSpotData>();

    private static int m_iStartTime = 0;
    private static int m_iSavedStartTime = 0;

    /// <summary>
    /// Activity state shared by all spots; it starts closed.
    /// </summary>
    private static ENUM_SpotActivityStatus m_eStatus = ENUM_SpotActivityStatus.eClose;
    private static Dictionary<int, int> m_openDic = new Dictionary<int, int>();
    /// <summary>
    /// Per-instance map from the last digit of the quality ID to an icon name.
    /// </summary>
    private Dictionary<int, string> m_spotQualityIcon = new Dictionary<int, string>
                                       { { 1, "win_ziyuan0" },
                                            {2, "win_ziyuan1"},
                                            { 3, "win_ziyuan2"},
                                            { 4, "win_ziyuan3"},
                                            {5, "win_ziyuan4" } };
    /// <summary>
    /// True in normal mode; false while an activity record overlays this spot.
    /// </summary>
    private bool m_bNomal = true;
    private CMD_G_ResSpotInfo m_resSpotInfo;
    private CMD_G_ResSpotOccupyApplySuc m_resSpotOccupyInfo;
    private G_ResourceQuality m_scrQuality;
    private ResActive m_activitySpot;//特殊资源点
    /// <summary>
    /// 产出倒计时的记录时刻
    /// </summary>
    private float m_fProductSaveTime;
    /// <summary>
    /// 保护倒计时的记录时刻
    /// </summary>
    private float m_fProtectSaveTime;
    /// <summary>
    /// 占领倒计时的记录时刻
    /// </summary>
    private float m_fOccupySaveTime;
    /// <summary>
    /// 所在区域ID
    /// </summary>
    private int m_iRegionID;
    private ResFightTeamInfo m_OldTeamInfo;
    /// <summary>
    /// Reason for the last occupation change, which stays timeout until a change message arrives.
    /// </summary>
    private ENUM_RES_SPOT_OCCUPY_CHANGE m_eChangeReasion = ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_TIMEOUT;
    /// <summary>
    /// 大区域数据
    /// </summary>
    private ResourceScenceData m_scenceData;
    /// <summary>
    /// 各区域数据
    /// </summary>
    private ResourceRegionData m_regionData;
    public ResourceSpotData(ResourceRegionData regionData, ResourceScenceData scenceData, int iSpotID)
    {
        // The region ID and the scene ID are read from the given objects, so both must be
        // non-null.
        m_iRegionID = regionData.GetRegionID();
        m_regionData = regionData;
        m_scenceData = scenceData;
        m_resSpotInfo = new CMD_G_ResSpotInfo(scenceData.GetID(), iSpotID);
        G_ResourceSpot scriptInfo = new G_ResourceSpot();
        // A failed config lookup is logged, but construction continues with the unfilled
        // scriptInfo, whose quality is then passed to SetQuality.
        if (0 == ScriptInfo.G_GetResourceSpot(m_resSpotInfo.iScenceID, iSpotID, ref scriptInfo))
        {
            Debug.LogError("error: iSpot = " + iSpotID + "  iScenceID =" + m_resSpotInfo.iScenceID);
        }
        SetQuality(scriptInfo.iQuality);
        int key = ResourceScenceData.MakeKey(m_resSpotInfo.iScenceID, iSpotID);
        // Registration comes last; a second spot with the same key is logged and not registered,
        // so lookups keep returning the first instance.
        if (!(m_spotsData.ContainsKey(key)))
        {
            m_spotsData.Add(key, this);
        }
        else
        {
            Debug.LogError("error: iScenceID =" + m_resSpotInfo.iScenceID + "   iSpotID =" + iSpotID);
        }
    }
}
