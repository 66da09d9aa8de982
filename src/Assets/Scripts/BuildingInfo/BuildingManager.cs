/*
 * Keeps one static table of building state keyed by building ID and keeps it in step with the game
 * server. InitAllBuilding fills the table from BuildingDefine.m_InitList, and server packets then
 * update the entries: grades, upgrade timers, production state and harvests. The static Send
 * methods serialize a request struct carrying the player's game ID and send it under a main/sub
 * command pair. HandleNetMsg routes each reply to a Rec handler by the same pair. Most handlers
 * update the matching BuildingDataInfo, start or recover workers, write the new totals back
 * through TownMain.SetMasterInfo and refresh MasterWnd. Speed-ups take two steps: an info request
 * returns a cost, a confirm box calls back by method name, and then the real speed-up request is
 * sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildingManager : GameMsgHandler
{

    /// <summary>
    /// Shared by every instance and by the static helpers. It is filled only by InitAllBuilding, so
    /// the Rec handlers can update existing IDs but never add new ones.
    /// </summary>
    static  Dictionary<int, BuildingDataInfo> m_buildingDataList = new Dictionary<int, BuildingDataInfo>();
    /// <summary>
    /// Passed to SetBuildingProduct when the server confirms that production started. Nothing in
    /// this class assigns it.
    /// </summary>
    int m_iApplyProductType;

    static public int MAX_CIVILI_GRADE = 3;

    /// <summary>
    /// A value of -1 means the worker cap has not been read yet. The upgrade-info and
    /// production-info handlers load it once from the master data, and OnDestroy sets it back to
    /// -1.
    /// </summary>
    static int m_iMaxWorker = -1;
    /// <summary>
    /// Returns null for an unknown ID instead of throwing, because TryGetValue leaves its out value
    /// at null on a miss.
    /// </summary>
    public static BuildingDataInfo GetBuildingData(int iBuildingID)
    {
        BuildingDataInfo info = null;
        m_buildingDataList.TryGetValue(iBuildingID, out info);
        return info;
    }

    public static Dictionary<int, BuildingDataInfo> buildingDataList 
    { 
        get { return m_buildingDataList; } 
    }

    /// <summary>
    /// Registration happens in Start, so packets that arrive before this component starts are not
    /// routed here.
    /// </summary>
    void Start( )
    {
        RegisterNetEvents();
    }
    
    /// <summary>
    /// The table is static, so clearing it here empties it for every caller. InitAllBuilding must
    /// run again before any packet handler can find buildings.
    /// </summary>
    void OnDestroy()
    {
        m_buildingDataList.Clear( );
        m_iMaxWorker = -1;
        UnregisterNetEventSelf();
    }
    /// <summary>
    /// Each pair registered here needs a matching case in HandleNetMsg. A pair registered without a
    /// case falls through to the LogError default.
    /// </summary>
    void RegisterNetEvents()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_BUILDING_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_UPGRADING_BUILDING_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PRODUCTING_BUILDING_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_BUILD_FINISH);
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_REQUEST);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_CAN_HARVEST);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_FINISH);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_REQUEST);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_GAIN_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_CIVILUPGRADE_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_FINISH);
    }

    /// <summary>
    /// Routes in two levels, first by main command and then by sub command, and passes the raw
    /// payload bytes to one Rec handler. An unknown sub ID under a known main ID is logged and
    /// dropped. An unknown main ID is logged the same way.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_ENTER_ENV:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    //建筑总数据
                    case CMD_GAME.SUB_G_BUILDING_INFO:
                        RecBuildingInfo(netData.byteData);
                        break;
                    //建筑升级玩家自己的数据	
                    case CMD_GAME.SUB_G_UPGRADING_BUILDING_INFO:
                        RecBuildingUpgradeInfo(netData.byteData);
                        break;
                    //建筑工作中玩家自己的数据记录	
                    case CMD_GAME.SUB_G_PRODUCTING_BUILDING_INFO:
                        RecBuildingProdutInfo(netData.byteData);
                        break;
                    default:
                        Debug.LogError((CMD_GAME)netData.dwSubID);
                        break;
                }
                break;
            case CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    //升级失败		//第一
                    case CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_FAIL:
                        RecUpgradeFail(netData.byteData);
                        break;
                    //开始升级成功 
                    case CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_SUC:
                        RecUpgradeSuc(netData.byteData);
                        break;
                    //建筑升级完成
                    case CMD_GAME.SUB_G_UPGRADE_BUILD_FINISH:
                        RecUpgradeFinish(netData.byteData);
                        break;
                    //建筑升级加速失败
                    case CMD_GAME.SUB_G_UPGRADE_SPEED_UP_FAIL:
                        RecUpgradeSpeedFail(netData.byteData);
                        break;
                    //建筑升级加速成功
                    case CMD_GAME.SUB_G_UPGRADE_SPEED_UP_SUC:
                        RecUpgradeSpeedSuc(netData.byteData);
                        break;
                    //建筑升级加速详细信息
                    case CMD_GAME.SUB_G_UPGRADE_SPEED_UP_REQUEST:
                         RecUpgradeSpeedNeed(netData.byteData);
                        break;
                    default:
                        Debug.LogError((CMD_GAME)netData.dwSubID);
                        break;
                }
                break;
            case CMD_GAME.MAIN_G_BUILDING_EVENT_CITY:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    //请求指定的生产失败	
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_FAIL:
                        RecProductFail(netData.byteData);
                        break;
                     //工作中
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SUC:
                        RecProductSuc(netData.byteData);
                        break;
                    //工作完成待收获
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_CAN_HARVEST :
                        RecProductCanHarvest(netData.byteData);
                        break;
                    //生产收获完成
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_FINISH:
                        RecProductFinish(netData.byteData);
                        break;
                    //妖怪洞生产收获
                    case CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_FINISH:
                        RecCaveProductFinish(netData.byteData);
                        break;
                    //生产加速失败
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_FAIL:
                        RecProductSpeedFail(netData.byteData);
                        break;
                    //生产加速成功
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_SUC:
                        RecProductSpeedSuc(netData.byteData);
                        break;
                    //生产加速详细信息
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_REQUEST:
                        RecProductSpeedNeed(netData.byteData);
                        break;
                    //生产收获资源不足 
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_GAIN_FAIL:
                        RecProductGainFail(netData.byteData);
                        break;
                    //居民等级上升
                    case CMD_GAME.SUB_G_CIVILUPGRADE_SUC:
                        RecCiviUpgradeSuc(netData.byteData);
                        break;
                    //妖怪洞开始生产
                    case CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_SUC:
                        RecCaveProductSuc(netData.byteData);
                        break;
                    default:
                        Debug.LogError((CMD_GAME)netData.dwSubID);
                        break;
                }
                break;
            default:
                Debug.LogError((CMD_GAME)netData.dwMainID);
                break;
        }
    }

    //~根据事件ID查找建筑模型
    public static BuildingModel GetEventBuilding(int iEventID)
    {
        foreach( BuildingDataInfo t in m_buildingDataList.Values)
        {
            if (t != null && t.iEventID == iEventID)
            {
                return t.buildingModel;
            }
        }
        return null;
    }

    /// <summary>
    /// Sends only the request. The building and master data change later, when the finish reply
    /// reaches RecProductFinish or RecCaveProductFinish.
    /// </summary>
    public static void SendHavestMsg(int iBuildingID)
    {
        Debug.Log("buildingid = "+ iBuildingID + " harvest");
        CMD_G_RequestHavest havestdata;
        havestdata = new CMD_G_RequestHavest();
        havestdata.dwUserID = PlayerInfo.m_dwGameID;
        havestdata.iBuildID = iBuildingID;
        byte[] bmsg = Converter.Struct2Bytes<CMD_G_RequestHavest>(havestdata);
        HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_APPLY_FINISH);
    }
    /// <summary>
    /// Sends the upgrade request only. Local state changes when RecUpgradeSuc or RecUpgradeFail
    /// handles the reply.
    /// </summary>
    public static void SendUpGradeMsg(int iBuildingID)
    {
        Debug.Log("SEND = " + iBuildingID + " upgrade");
        CMD_G_UpgradeBuild upgradedata;
        upgradedata = new CMD_G_UpgradeBuild();
		upgradedata.dwUserID = PlayerInfo.m_dwGameID;
        upgradedata.iBuildID = iBuildingID;
        byte[] bmsg = Converter.Struct2Bytes<CMD_G_UpgradeBuild>(upgradedata);
        HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD);
    }

    /// <summary>
    /// Unlike the other senders, this one also changes local state right after sending.
    /// </summary>
    public static void SendProductMsg(int iBuildingID, int iProductType)
    {
        Debug.Log("SEND = " + iBuildingID + "product id = "+ iProductType);
        CMD_G_Product productdata;
        productdata = new CMD_G_Product();
        productdata.dwUserID = PlayerInfo.m_dwGameID;
        productdata.iBID = iBuildingID;
        productdata.iType = iProductType;
        byte[] bmsg = Converter.Struct2Bytes<CMD_G_Product>(productdata);
        HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT);
        // Uses the indexer, so the building ID must already be in the table or a
        // KeyNotFoundException is thrown after the packet has gone out. The product type is stored
        // before any reply arrives.
        m_buildingDataList[iBuildingID].SetProductType(iProductType);
    }

    /// <summary>
    /// Asks for the real upgrade speed-up. It is normally reached through the confirm box opened by
    /// RecUpgradeSpeedNeed, after the player has seen the diamond cost.
    /// </summary>
    public static void SendUpgradeSpeedMsg(int iBuildingID)
    {
        Debug.Log("SEND = " + iBuildingID + "upgrade speed");
        CMD_G_UpgradeBuildSpeedUp upgradespeed;
        upgradespeed = new CMD_G_UpgradeBuildSpeedUp();
        upgradespeed.dwUserID = PlayerInfo.m_dwGameID;
        upgradespeed.iBuildID = iBuildingID;
        byte[] bmsg = Converter.Struct2Bytes<CMD_G_UpgradeBuildSpeedUp>(upgradespeed);
        HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP);
    }

    public static void SendProductSpeedMsg(int iBuildingID)
    {
        Debug.Log("SEND = " + iBuildingID + "product speed");
        CMD_G_ProductBuildSpeedUp productspeed;
        productspeed = new CMD_G_ProductBuildSpeedUp();
        productspeed.dwUserID = PlayerInfo.m_dwGameID;
        productspeed.iBuildID = iBuildingID;
        byte[] bmsg = Converter.Struct2Bytes<CMD_G_ProductBuildSpeedUp>(productspeed);
        HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP);
    }

    /// <summary>
    /// Sends the same payload as SendUpgradeSpeedMsg under the SPEED_UP_REQUEST sub ID. The cost
    /// reply comes back under that same sub ID and is handled by RecUpgradeSpeedNeed.
    /// </summary>
    public static void SendUpgradeSpeedInfoMsg(int iBuildingID)
    {
        Debug.Log("SEND = " + iBuildingID + "upgrade speed info");
        CMD_G_UpgradeBuildSpeedUp upgradespeed;
        upgradespeed = new CMD_G_UpgradeBuildSpeedUp();
        upgradespeed.dwUserID = PlayerInfo.m_dwGameID;
        upgradespeed.iBuildID = iBuildingID;
        byte[] bmsg = Converter.Struct2Bytes<CMD_G_UpgradeBuildSpeedUp>(upgradespeed);
        HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_REQUEST);
    }
    /// <summary>
    /// An instance wrapper whose name RecUpgradeSpeedNeed passes to MessageBox.Show as a string
    /// together with the building ID. Renaming it breaks the confirm callback.
    /// </summary>
    void SendUpgradeSpeed(int iBuildingID)
    {
        SendUpgradeSpeedMsg(iBuildingID);
    }
    /// <summary>
    /// Confirm-box callback for production speed-up, named as a string in RecProductSpeedNeed.
    /// Renaming it breaks that link.
    /// </summary>
    void SendProductSpeed(int iBuildingID)
    {
        SendProductSpeedMsg(iBuildingID);
    }
    /// <summary>
    /// The cost query for a production speed-up. Its reply is routed to RecProductSpeedNeed.
    /// </summary>
    public static void SendProductSpeedInfoMsg( int iBuildingID)
    {
        Debug.Log("SEND = " + iBuildingID + "product speed info");
        CMD_G_ProductBuildSpeedUp productspeed;
        productspeed = new CMD_G_ProductBuildSpeedUp();
        productspeed.dwUserID = PlayerInfo.m_dwGameID;
        productspeed.iBuildID = iBuildingID;
        byte[] bmsg = Converter.Struct2Bytes<CMD_G_ProductBuildSpeedUp>(productspeed);
        HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_REQUEST);
    }

    /// <summary>
    /// Returns the highest grade among buildings of the given type, or 0 if there is none. For
    /// example, type 4 buildings at grades 2, 0 and 3 give 3, and no type 4 buildings gives 0.
    /// </summary>
    public static int GetMaxGradeByType(int iType)
    {
        int maxgrade = 0;
        foreach( BuildingDataInfo t in m_buildingDataList.Values )
        {
            if(t.iBuildingType == iType && maxgrade < t.iBuildingGrade)
            {
                maxgrade = t.iBuildingGrade;
            }
        }
        return maxgrade;
    }
    /// <summary>
    /// Applies the full grade list from the server. An ID missing from the table is skipped with a
    /// warning, so InitAllBuilding must have run first.
    /// </summary>
    void RecBuildingInfo(byte[] bData)
    {
        CMD_G_BuildingData[] BuildDatas = Converter.Bytes2Structs<CMD_G_BuildingData>(bData, 0);
        foreach (CMD_G_BuildingData t in BuildDatas)
        {
            BuildingDataInfo info;
            if( m_buildingDataList.TryGetValue((int)t.iID, out info ))
            {
                // The second argument is false here, while RecUpgradeFinish passes true for a live
                // upgrade.
                info.SetGrade(t.iGrade, false);
            }
            else
            {
                Debug.LogWarning("no this building id = " + t.iID);
                continue;
            }
        }
        // Runs after every grade is set, so the civil grade and the worker system are refreshed
        // against the final grades, not half-updated ones.
        BuildingDataInfo.SetCiviliGrade(TownMain.GetMasterInfo().iCiviliGrade, false);
        WorkerMain.UpdateWorkerSystem();
    }

    /// <summary>
    /// Restores the remaining upgrade time for buildings that were already upgrading when the data
    /// was sent.
    /// </summary>
    void RecBuildingUpgradeInfo(byte[] bData)
    {
        CMD_G_UpgradeBuildingData[] UpgradingBuildData = Converter.Bytes2Structs<CMD_G_UpgradeBuildingData>(bData, 0);
        BuildingDataInfo info;
        // Loads the worker cap only on the first call. Later packets keep the cached value until
        // OnDestroy resets it.
        if (-1  == m_iMaxWorker)
        {
            CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
            m_iMaxWorker = masterInfo.iMaxWorker;
        }
        foreach (CMD_G_UpgradeBuildingData t in UpgradingBuildData)
        {
            if (m_buildingDataList.TryGetValue((int)t.iID, out info))
            {
                info.SetUpgradeTime(t.iNeedLastingTime);
            }
            else
            {
                Debug.LogError("no this building ID =" + t.iID);
                continue;
            }
        }
    }
    /// <summary>
    /// Restores the product type and remaining time for buildings that were already producing. An
    /// unknown building ID is logged and skipped.
    /// </summary>
    void RecBuildingProdutInfo(byte[] bData)
    {
        CMD_G_ProductingBuildingData[] ProductingBuildingdata = Converter.Bytes2Structs<CMD_G_ProductingBuildingData>(bData, 0);
        BuildingDataInfo info;
        if (-1 == m_iMaxWorker)
        {
            CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
            m_iMaxWorker = masterInfo.iMaxWorker;
            Debug.Log("max = " + m_iMaxWorker);
        }
        foreach (CMD_G_ProductingBuildingData t in ProductingBuildingdata)
        {
            if (m_buildingDataList.TryGetValue((int)t.iBID, out info))
            {
                info.SetBuildingProduct(t.iProductType, t.iNeedTime);
            }
            else
            {
                Debug.LogError("no this building ID =" + t.iBID);
                continue;
            }
        }
    }
    /// <summary>
    /// The failure code from the packet is used directly as an index into
    /// CityResourceInfo.m_upgradeError, so the code must be within that table's range.
    /// </summary>
    void RecUpgradeFail(byte[] bData)
    {
        CMD_G_UpgradeBuildingFail upgradefaildata = Converter.Bytes2Struct<CMD_G_UpgradeBuildingFail>(bData);
        Toast.Show(CityResourceInfo.m_upgradeError[upgradefaildata.cbfCode], null, "DynamicPrefabs/UIToast/Toast");
    }
    //开始升级
    void RecUpgradeSuc(byte[] bData)
    {
        if (null != MasterWnd.Wnd)
        {
            MasterWnd.Wnd.UpdateDisplay( null );
        }
        CMD_G_UpgradeBuildingSuc upgradesucdata = Converter.Bytes2Struct<CMD_G_UpgradeBuildingSuc>(bData);
        BuildingDataInfo info;
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
        // The worker cost is the cached worker count minus the count the server reports, for
        // example 5 - 3 = 2. It must be computed before the master data is overwritten below, or
        // the difference would be 0.
        int iWorkerCost =  masterInfo.iWorker - upgradesucdata.iWorker;
        if (m_buildingDataList.TryGetValue((int)upgradesucdata.iBID, out info))
        {
            BuildingModel model = info.buildingModel;
            // Workers are only animated when the building has a model in the scene. The upgrade
            // timer is set either way.
            if( null !=model )
            {
                WorkerMain.StartWork((UnityEngine.Component)model, masterInfo.iWorker, iWorkerCost, E_WorkerMainState.eCreateBuild, E_GoToWorkType.eNomal);
            }
            info.SetUpgradeTime(upgradesucdata.iLastingTime);
        }
        else
        {
            Debug.LogError("no this building ID =" + upgradesucdata.iBID);
        }
        // Copies the server's totals into the cached master data and stores it back. This runs
        // even when the building ID was not found.
        masterInfo.dwUserID = upgradesucdata.dwUserID;
        masterInfo.iDiamond = upgradesucdata.iDiamod;
        masterInfo.iFood = upgradesucdata.iFood;
        masterInfo.iGold = upgradesucdata.iGold;
        masterInfo.iWorker = upgradesucdata.iWorker;
        masterInfo.iMaxWorker = upgradesucdata.iMaxWorker;
        TownMain.SetMasterInfo(masterInfo);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(upgradesucdata.iBID);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STARTWORK, AudioMain.STYLE.New);

    }
    /// <summary>
    /// Handles the end of an upgrade: it applies the new grade, frees the workers and updates the
    /// player's totals.
    /// </summary>
    void RecUpgradeFinish(byte[] bData)
    {
        //浮空岛升级音效
        if (Loading.NextLevelName == "Town")
        {
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_BUILDING_UP, AudioMain.STYLE.New);
        }

        CMD_G_UpgradeBuildingFinish upgradefinishdata = Converter.Bytes2Struct<CMD_G_UpgradeBuildingFinish>(bData);
        BuildingDataInfo info;
        if (m_buildingDataList.TryGetValue((int)upgradefinishdata.iBID, out info))
        {
            info.SetGrade(upgradefinishdata.iGrade, true);
            WorkerMain.RecoverWorker(upgradefinishdata.iBID);
            WorkerMain.UpdateWorkerSystem();
        }
        else
        {
            Debug.LogError("no this building ID =" + upgradefinishdata.iBID);
            // Returns early, unlike the other handlers. The toast at the end reads
            // info.strBuildingName, so an unknown ID also leaves the master data untouched.
            return;
        }
        // Passes the raw payload unchanged, so ChatMessage reads the same bytes that were parsed
        // above.
        ChatMessage.UserTipsBuildingUpgrade(bData);
        CMD_G_MasterData info2 = TownMain.GetMasterInfo( );
        info2.iMaxWorker = upgradefinishdata.iMaxWorker;
        info2.iWorker = upgradefinishdata.iWorker;
        info2.iGradeXp = upgradefinishdata.iXP;
        info2.iCiviliNum = upgradefinishdata.iCivil;
        TownMain.SetMasterInfo(info2);
        MasterWnd.UpdateDisplay<UpgradeSpeedPanel>(upgradefinishdata.iBID);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STOPWORK, AudioMain.STYLE.New);
        Toast.BuildingUpgrade(info.strBuildingName, upgradefinishdata.iGrade);
    }
    /// <summary>
    /// Shows the building ID and the raw failure field joined by a colon, not a looked-up message.
    /// </summary>
    void RecUpgradeSpeedFail(byte[] bData)
    {
        CMD_G_UpgradeBuildSpeedUpFail upgradespeedfaildata = Converter.Bytes2Struct<CMD_G_UpgradeBuildSpeedUpFail>(bData);
        Toast.Show(upgradespeedfaildata.iBuildID + ":" + upgradespeedfaildata.ubsf, null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Only the diamond total changes on a successful speed-up. The panel for that building is then
    /// refreshed.
    /// </summary>
    void RecUpgradeSpeedSuc(byte[] bData)
    {
        CMD_G_UpgradeBuildSpeedUpSuc upgradespeedsucdata = Converter.Bytes2Struct<CMD_G_UpgradeBuildSpeedUpSuc>(bData);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
        masterInfo.iDiamond = upgradespeedsucdata.iDiamod;
        TownMain.SetMasterInfo(masterInfo);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(upgradespeedsucdata.iBuildID);
    }

    /// <summary>
    /// Turns the cost reply into a confirm box. When the player confirms, SendUpgradeSpeed is
    /// called on this object with the building ID.
    /// </summary>
    void RecUpgradeSpeedNeed(byte[] bData)
    {
        CMD_G_SpeedUpNeedResource upgradespeedresourcedata = Converter.Bytes2Struct<CMD_G_SpeedUpNeedResource>(bData);
        // The diamond field is negated for display, so a reported -30 is shown as 30.
        string showstr = "消耗" + -upgradespeedresourcedata.iDiamod+"加速";
        MessageBox.Show(MessageBox.MB.CONFIRM, showstr, base.gameObject, "SendUpgradeSpeed", upgradespeedresourcedata.iBuildID);
    }

    /// <summary>
    /// Indexes CityResourceInfo.m_strProductFail with the failure code, so the code must be a valid
    /// index.
    /// </summary>
    void RecProductFail(byte[] bData)
    {
        CMD_G_ProductFail productFailData = Converter.Bytes2Struct<CMD_G_ProductFail>(bData);
        Toast.Show(CityResourceInfo.m_strProductFail[productFailData.pf], null, "DynamicPrefabs/UIToast/Toast");
    }
    /// <summary>
    /// Handles the server's confirmation that production started at a building.
    /// </summary>
    void RecProductSuc(byte[] bData)
    {
        CMD_G_ProductSuc productSucData = Converter.Bytes2Struct<CMD_G_ProductSuc>(bData);
        BuildingDataInfo info;
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
        // The worker cost is the cached count minus the server's count, for example 6 - 4 = 2. It
        // is computed before masterInfo.iWorker is replaced below.
        int iWorkerCost = masterInfo.iWorker - productSucData.iWorker;
        if (m_buildingDataList.TryGetValue((int)productSucData.iBID, out info))
        {
            info.SetBuildingProduct(m_iApplyProductType);
            if( null != info.buildingModel)
            {
                // The worker state is looked up from the building's type in
                // WorkerMain.m_buildingProductType. A type missing from that map throws.
                WorkerMain.StartWork((UnityEngine.Component)info.buildingModel, masterInfo.iMaxWorker, iWorkerCost, WorkerMain.m_buildingProductType[(E_BuildingType)info.iBuildingType], E_GoToWorkType.eNomal);
            }
        }
        else
        {
            Debug.LogError("no this building id = " + productSucData.iBID);
        }

        masterInfo.iWorker = productSucData.iWorker;
        masterInfo.iStamina = productSucData.iStamina;
        masterInfo.iGold = productSucData.iGold;
        masterInfo.iFood = productSucData.iFood;
        TownMain.SetMasterInfo(masterInfo);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(productSucData.iBID);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STARTWORK, AudioMain.STYLE.New);
    }

    /// <summary>
    /// Handles production that is done and waiting to be harvested. The workers come back now, and
    /// the goods are collected later through SendHavestMsg.
    /// </summary>
    void RecProductCanHarvest(byte[] bData)
    {
        CMD_G_ProductHarvest havestdata = Converter.Bytes2Struct<CMD_G_ProductHarvest>(bData);
        BuildingDataInfo info;
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        if (m_buildingDataList.TryGetValue((int)havestdata.iBuildID, out info))
        {
            info.SetBuildingCanHavest();
            WorkerMain.RecoverWorker(havestdata.iBuildID);
            GuidePrompt.PromptHarvest( info );
        }
        else
        {
            Debug.LogError("no this building id = " + havestdata.iBuildID);
        }
        // Only the worker count is refreshed here. Resources change when the harvest finishes.
        masterInfo.iWorker = havestdata.iWorker;
        TownMain.SetMasterInfo(masterInfo);
        MasterWnd.UpdateDisplay<ProductSpeedPanel>(havestdata.iBuildID);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STOPWORK, AudioMain.STYLE.New);
    }
    
    /// <summary>
    /// Handles a completed harvest and works out what the player gained.
    /// </summary>
    void RecProductFinish(byte[] bData)
    {
        
        CMD_GProductFinish productFinishData = Converter.Bytes2Struct<CMD_GProductFinish>(bData);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
        AwardItemsInfo awardInfo;
        awardInfo = new AwardItemsInfo();
        // Each gain is the new server total minus the cached total. For example, food 1200 from
        // the server against 1000 cached gives an award of 200. This must run before the totals
        // are written back below.
        awardInfo.iFood = productFinishData.iFood - masterInfo.iFood;
        awardInfo.iGold = productFinishData.iGold - masterInfo.iGold;
        awardInfo.iXp = productFinishData.iExperience - (int)masterInfo.iGradeXp;
        Debug.Log(awardInfo.iFood + ":" + awardInfo.iGold);
        BuildingDataInfo info;
        if (m_buildingDataList.TryGetValue((int)productFinishData.iBuildID, out info))
        {
            // The award is passed by ref, so SetBuildingHavestSuc receives this struct itself and
            // any changes it makes stay visible here.
            info.SetBuildingHavestSuc(ref awardInfo);
        }
        else
        {
            Debug.LogError("no this building id = "+ productFinishData.iBuildID ) ;
        }

        // Writes back the server totals, which makes the cached values match for the next
        // difference.
        masterInfo.iFood = productFinishData.iFood;
        masterInfo.iGold = productFinishData.iGold;
        masterInfo.iWorker = productFinishData.iWorker;
        masterInfo.iCiviliNum = productFinishData.iCivil;
        masterInfo.iGradeXp = productFinishData.iExperience;
        TownMain.SetMasterInfo(masterInfo);
    }

    /// <summary>
    /// Handles a harvest at the cave building. It is like RecProductFinish, but the award also
    /// carries one goods ID and its count and no experience.
    /// </summary>
    void RecCaveProductFinish(byte[] bData)
    {
        CMD_GCaveProductFinish productFinishData = Converter.Bytes2Struct<CMD_GCaveProductFinish>(bData);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        AwardItemsInfo awardInfo;
        awardInfo = new AwardItemsInfo();
        // Gains are differences against the cached totals, so they must be read before the totals
        // are overwritten at the end.
        awardInfo.iFood = productFinishData.iFood - masterInfo.iFood;
        awardInfo.iGold = productFinishData.iGold - masterInfo.iGold;
        awardInfo.iProp1 = productFinishData.iGoods;
        awardInfo.iPropNum1 = productFinishData.iCount;

        BuildingDataInfo info;
        if (m_buildingDataList.TryGetValue((int)productFinishData.iBuildID, out info))
        {
            info.SetBuildingHavestSuc(ref awardInfo);
        }
        else
        {
            Debug.LogWarning("err building id = " + productFinishData.iBuildID);
        }

        masterInfo.iFood = productFinishData.iFood;
        masterInfo.iGold = productFinishData.iGold;
        masterInfo.iWorker = productFinishData.iWorker;
        TownMain.SetMasterInfo(masterInfo);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(productFinishData.iBuildID);
    }
    /// <summary>
    /// Shows the building ID and the raw failure field, in the same way RecUpgradeSpeedFail does.
    /// </summary>
    void RecProductSpeedFail(byte[] bData)
    {
        CMD_G_ProductBuildSpeedUpFail productspeedfaildata = Converter.Bytes2Struct<CMD_G_ProductBuildSpeedUpFail>(bData);
        Toast.Show(productspeedfaildata.iBuildID + ":" + productspeedfaildata.pbsf, null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Only the diamond total is updated before the building's panel is refreshed.
    /// </summary>
    void RecProductSpeedSuc(byte[] bData)
    {
        CMD_G_ProductBuildSpeedUpSuc productspeedsucdata = Converter.Bytes2Struct<CMD_G_ProductBuildSpeedUpSuc>(bData);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
        masterInfo.iDiamond = productspeedsucdata.iDiamod;
        TownMain.SetMasterInfo(masterInfo);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(productspeedsucdata.iBuildID);
    }

    /// <summary>
    /// Opens a confirm box whose callback is SendProductSpeed. The negated diamond field is the
    /// cost shown, so -50 appears as 50.
    /// </summary>
    void RecProductSpeedNeed(byte[] bData)
    {
        CMD_G_SpeedUpNeedResource upgradespeedresourcedata = Converter.Bytes2Struct<CMD_G_SpeedUpNeedResource>(bData);
        string showstr = "消耗" + -upgradespeedresourcedata.iDiamod+"钻石加速";
        MessageBox.Show(MessageBox.MB.CONFIRM, showstr, base.gameObject, "SendProductSpeed", upgradespeedresourcedata.iBuildID);
    }

    /// <summary>
    /// Shows the failure field as text rather than looking it up in
    /// CityResourceInfo.m_strProductFail, as RecProductFail does.
    /// </summary>
    void RecProductGainFail(byte[] bData)
    {
        CMD_G_ProductFail upgradespeedfaildata = Converter.Bytes2Struct<CMD_G_ProductFail>(bData);
        Toast.Show(upgradespeedfaildata.pf  + "\0", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Sets the new civil grade for the whole class with the flag true, then stores the level and
    /// the packet's iXp into the master data.
    /// </summary>
    void RecCiviUpgradeSuc(byte[] bData)
    {
        CMD_G_LevelUpgradeSuc upgradesucdata = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(bData);
        BuildingDataInfo.SetCiviliGrade(upgradesucdata.iLevel, true);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
        masterInfo.iCiviliNum = upgradesucdata.iXp;
        masterInfo.iCiviliGrade = upgradesucdata.iLevel;
        TownMain.SetMasterInfo(masterInfo);
    }

    /// <summary>
    /// Handles the start of cave production. The product type is set to 0 and the server gives the
    /// duration.
    /// </summary>
    void RecCaveProductSuc(byte[] bData)
    {
        CMD_G_CaveProductSuc caveProductSucData = Converter.Bytes2Struct<CMD_G_CaveProductSuc>(bData);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo( );
        BuildingDataInfo info;
        // The cost is the cached worker count minus the server's count, computed before the
        // write-back below.
        int iWorkerCost = masterInfo.iWorker - caveProductSucData.iWorker;
        if (m_buildingDataList.TryGetValue((int)caveProductSucData.iBID, out info))
        {
            info.SetBuildingProduct(0, caveProductSucData.iTime);
            // Unlike RecProductSuc, this call does not check buildingModel for null first.
            WorkerMain.StartWork((UnityEngine.Component)info.buildingModel, masterInfo.iMaxWorker, iWorkerCost, E_WorkerMainState.eTrainPet, E_GoToWorkType.eNomal);
        }
        else
        {
            Debug.LogError("no this building id = " + caveProductSucData.iBID);
        }
        masterInfo.iWorker = caveProductSucData.iWorker;
        masterInfo.iStamina = caveProductSucData.iStamina;
        masterInfo.iDiamond = caveProductSucData.iDiamod;
        masterInfo.iGold = caveProductSucData.iGold;
        TownMain.SetMasterInfo(masterInfo);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(caveProductSucData.iBID);
    }

    /// <summary>
    /// Builds the resource path from the type's skin name and the index. For example, skin "Farm"
    /// with index 2 gives "DynamicPrefabs/Building/Farm/Farm2". The callback gets only the atlas,
    /// and only if it is not null.
    /// </summary>
    public static void GetBuildingAtlas(int iBuildingType, int iIndex, CallBackFun fun)
    {
        string skinname = BuildingDefine.GetTypeDefine(iBuildingType).strSkinName;
        string url = "DynamicPrefabs/Building/" + skinname + "/" + skinname + iIndex;
        AssetBundleLoader.LoadAtlas(url, null, (UIAtlas atlas, UISprite sp) =>
        {
            if (fun != null)
            {
                fun(atlas);
            }
        });
    }

    /// <summary>
    /// Rebuilds TASKS.m_taskBuldingRelation from scratch, then sends one inquiry per distinct task
    /// ID.
    /// </summary>
    public static void InquiryBuildingTask()
    {
        TASKS.m_taskBuldingRelation.Clear();

        foreach (BuildingDataInfo info in m_buildingDataList.Values)
        {
            //没有建造的
            if (info.iBuildingGrade == 0)
            {
                List<int> lsBuildingList;
                int iTaskID = info.InfoBulding.iTaskID;
                if (TASKS.m_taskBuldingRelation.TryGetValue(iTaskID, out lsBuildingList))
                {
                    lsBuildingList.Add(info.iBuildingID);
                }
                else
                {
                    lsBuildingList = new List<int>();
                    lsBuildingList.Add(info.iBuildingID);
                    TASKS.m_taskBuldingRelation.Add(iTaskID, lsBuildingList);
                }
            }
        }

        // With no unbuilt buildings nothing is sent, and the relation map stays empty after the
        // Clear above.
        if (TASKS.m_taskBuldingRelation.Count == 0)        //没有符合，就不现实了
            return;

        // There is one array slot per distinct task ID. In the example above that is 2 slots,
        // filled in the map's key order.
        CMD_G_TaskInquiry[] taskinqurity = new CMD_G_TaskInquiry[TASKS.m_taskBuldingRelation.Count];

        int iMarkIndex = 0;

        foreach(int iTaskID in TASKS.m_taskBuldingRelation.Keys)
        {
            taskinqurity[iMarkIndex].dwUserID = PlayerInfo.m_dwGameID;
            taskinqurity[iMarkIndex].iTaskID = iTaskID;
            iMarkIndex++;
        }

        TASKS.SendInquiryTask(taskinqurity);

    }
    
    /// <summary>
    /// Resets each entry's own data but keeps every entry in the table, unlike InitAllBuilding,
    /// which builds new ones.
    /// </summary>
    public static void ClearAllData()
    {
        foreach (BuildingDataInfo data in m_buildingDataList.Values)
        {
            data.ClearData();
        }
    }

    /// <summary>
    /// An ID or type of 0 matches anything. Among buildings at or above iGrade, the first one in
    /// dictionary order is kept as a fallback, and the first one in the normal state replaces it
    /// and ends the search. For example, type 5 buildings at grade 3 (busy) then grade 4 (normal)
    /// with iGrade 2 return the grade 4 one. The result is null if nothing qualifies.
    /// </summary>
    public static BuildingDataInfo FindBuilding(int iBID, int iBTID, int iGrade)
    {
        BuildingDataInfo Ret = null;
        foreach( BuildingDataInfo data in m_buildingDataList.Values)
        {
            if( 0 != iBID && data.iBuildingID != iBID)
            {
                continue;
            }
            if( 0 != iBTID && data.iBuildingType != iBTID )
            {
                continue;
            }
            if(iGrade <= data.iBuildingGrade)
            {
                if(null == Ret )
                {
                    Ret = data;
                }
                if( BuildingDataInfo.eMainState.eStateNomal == data.mainState)
                {
                    Ret = data; 
                    break;
                }
            }
        }

        return Ret;
    }

    /// <summary>
    /// Skips buildings that have no products, and treats an ID or type of 0 as a wildcard. A
    /// product ID of 0 means the building's first listed product. The result's iBID stays as
    /// constructed when nothing matches, and a zero iBID is also the test for "nothing chosen yet".
    /// </summary>
    public static LocalTaskProduct FindBuildingProduct(int iBID, int iBTID, int iProductID)
    {
        LocalTaskProduct Ret = new LocalTaskProduct();
        foreach (BuildingDataInfo data in m_buildingDataList.Values)
        {
            G_BuildTypeProductType itemInfo = data.InfoAllProductType;
            if (itemInfo.iNum <= 0)
                continue;
            
            if (0 != iBID && data.iBuildingID != iBID)
            {
                continue;
            }
            
            if (0 != iBTID && data.iBuildingType != iBTID)
            {
                continue;
            }

            // As in FindBuilding, the first match is kept as a fallback and the first match in the
            // normal state wins and stops the loop.
            if( 0 == iProductID)
            {
                if (0 == Ret.iBID)
                {
                    Ret.iBID = data.iBuildingID;
                    Ret.iProductID = itemInfo.iProductList[0];
                }
                if (BuildingDataInfo.eMainState.eStateNomal == data.mainState)
                {
                    Ret.iBID = data.iBuildingID;
                    Ret.iProductID = itemInfo.iProductList[0];
                    break;
                }
            }
            else
            {
                // Checks whether the requested product is in this building's list. The scan keeps
                // going after a hit, but the result is the same.
                bool bFlag = false;
                foreach( int id in itemInfo.iProductList)
                {
                    if (id == iProductID)
                        bFlag = true;
                }
                if (bFlag)
                {
                    if (0 == Ret.iBID)
                    {
                        Ret.iBID = data.iBuildingID;
                        Ret.iProductID = iProductID;
                    }
                    if (BuildingDataInfo.eMainState.eStateNomal == data.mainState)
                    {
                        Ret.iBID = data.iBuildingID;
                        Ret.iProductID = iProductID;
                        break;
                    }                    
                }
            }
        }
        return Ret;
    }


    /// <summary>
    /// Clears the table and creates one BuildingDataInfo for each ID in BuildingDefine.m_InitList.
    /// A duplicate ID in that list throws on Add. This must run before any server building packet
    /// is handled.
    /// </summary>
    public static void InitAllBuilding()
    {
        m_buildingDataList.Clear();
        BuildingDataInfo item = null;
        foreach (int id in BuildingDefine.m_InitList)
        {
            item = new BuildingDataInfo(id);
            m_buildingDataList.Add(id, item);
        }
    }
}
