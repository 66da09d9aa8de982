/*
 * Drives the on-map view of one building. Awake binds this component to its BuildingDataInfo
 * record by the inspector-set building ID and stores itself back on that record. Start wires up
 * child objects and effects, and AddChildren loads the head icon and time slider asynchronously,
 * calling InitBuilding only once both exist. From then on SetStateSprite maps the record's main
 * state to an Update*Status method that toggles head icon, timer, grade label, skin and effects,
 * and OnClick routes taps by the same state to build, function, speed-up, harvest or event
 * actions. During first construction a repeating BuildingTimeTicket swaps the skin through three
 * stages by progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Proto;

public class BuildingModel : MonoBehaviour
{
    public int m_iMapID;
    public E_BuildingID m_iBuildingID;
    public Vector3 m_productPosition;
    GameObject m_objState;
    GameObject m_objTime;
    GameObject m_objCentor;
    GameObject m_objLV;
    UISprite m_spBuildingSkin;
    BuildingHeadState m_headState;
    TimeSlider m_timeSlider;
    UILabel m_lbGrade;
    Transform m_workingEffect;       // 建筑工作时是否有效果表现
    GameObject m_objSmoke;
    SpriteShining m_spriteShining;
    EffectFire m_effectFire;          // 失火效果
    GameObject m_objwheat;
    GameObject m_objEffect;
    Transform m_tranself;

    /// <summary>
    /// Construction stage last applied by BuildingTimeTicket (0 none, then 1 to 3), so each stage's
    /// atlas is requested once rather than on every tick; reset to 0 when construction starts.
    /// </summary>
    int m_iCreateStep = 0;

    public BuildingDataInfo m_buildingData;

    #region 继承函数
    void Awake()
    {
        // Runs before Start, so the record is in place before any Init method or load callback
        // reads it; a missing record logs an error and stops here.
        m_buildingData = BuildingManager.GetBuildingData((int)m_iBuildingID);

        if (m_buildingData == null)
        {
            Debug.LogError("no this building !");
            return;
        }
        // Back-link that lets static code such as SDoorUpdateState and ClearAllState reach this
        // view from the data record.
        m_buildingData.buildingModel = this;

        m_iMapID = (int)m_iBuildingID;
    }
    void Start()
    {
        InitPanel();
        InitGrade();
        InitWorkingEffect();
        InitEffect();
        SetShinning(false);
        InitWheat();
        AddChildren();
    }
    #endregion

    #region 资源的异步载入
    void AddChildren()
    {
        // Count of outstanding async loads. Each callback decrements it and whichever finishes
        // last calls InitBuilding, so state is applied once, after both head and slider exist, in
        // either completion order.
        int iChidrenCount = 2;
        BuildingHeadState.Create(m_objState, "bt_kexinjian", true, delegate(GameObject go)
        {
            m_headState = go.GetComponent<BuildingHeadState>();
            // Taps on the head icon are routed to this object's OnClick, so they act like tapping
            // the building.
            GlobalMethod.RegistObjectMessage(go, this.gameObject, "OnClick", UIButtonMessage.Trigger.OnClick, true);
            SetHead(false);
            iChidrenCount--;
            if (iChidrenCount == 0)
            {
                InitBuilding();
            }
        });

        TimeSlider.Create(m_objTime, 1, 1, delegate(GameObject go)
        {
            m_timeSlider = go.GetComponent<TimeSlider>();
            SetTimeSlider(false, 1, 1);

            iChidrenCount--;
            if (iChidrenCount == 0)
            {
                InitBuilding();
            }
        });
    }
    #endregion

    // 新建建筑施工中按进度切换贴图
    void BuildingTimeTicket()
    {
        // When no time is left, the final construction skin (stage argument 3) is applied, and
        // CancelInvoke stops every Invoke on this component, including this repeating tick.
        if (m_buildingData.iUpGradeTimeLeft <= 0)
        {
            m_buildingData.GetBuildingAtlas(delegate(object atlas)
            {
                SetSkin((UIAtlas)atlas, Color.white);
            }, 3);
            this.CancelInvoke();
            return;
        }
        // Fraction of construction done, with float division. E.g. 40 of 100 seconds left gives 1
        // - 0.4 = 0.6, which lands in the second stage; below 0.6 is the first stage and 0.8
        // upward is the third.
        float fRate = 1 - (float)m_buildingData.iUpGradeTimeLeft / m_buildingData.InfoBuildingUpgrade.iNeedTime;
        if (fRate < 0.6)
        {
            if (m_iCreateStep != 1)
            {
                m_buildingData.GetBuildingAtlas(delegate(object atlas)
                {
                    SetSkin((UIAtlas)atlas, Color.white);
                }, 0);
                m_iCreateStep = 1;
            }
        }
        else if (fRate < 0.8)
        {
            if (m_iCreateStep != 2)
            {
                m_buildingData.GetBuildingAtlas(delegate(object atlas)
                {
                    SetSkin((UIAtlas)atlas, Color.white);
                }, 1);
                m_iCreateStep = 2;
            }
        }
        else if (m_iCreateStep != 3)
        {
            m_buildingData.GetBuildingAtlas(delegate(object atlas)
            {
                SetSkin((UIAtlas)atlas, Color.white);
            }, 2);
            m_iCreateStep = 3;
        }
    }

    #region 建筑状态更新逻辑
    // 建筑状态之空闲
    public virtual void UpdateFreeStatus()
    {
        // 释放工作人物
        WorkerMain.RecoverWorker((int)m_iBuildingID);

        // Types E_BuildingType.河流 and E_BuildingType.沙漠 never get the idle head icon; other types
        // show it only when they have a product type, are unlocked and have a grade above 0.
        if (m_buildingData.iBuildingType != (int)E_BuildingType.河流 && m_buildingData.iBuildingType != (int)E_BuildingType.沙漠)
        {
            if (m_buildingData.bHasProductType
            && m_buildingData.BeUnlocked()
            && m_buildingData.iBuildingGrade > 0)
            {
                SetHeadState(true, "bt_kongxian");
            }
        }
        // 显示等级
        if (m_buildingData.iBuildingGrade > 0)
        {
            SetGrade(true);
            SetEffect(true);
        }
        else
        {
            SetGrade(false);
            SetEffect(false);
        }
        // A built E_BuildingType.城门 building overrides the head and timer through DoorUpdateState,
        // based on the player's resource spots.
        if (m_buildingData.iBuildingType == (int)E_BuildingType.城门 && m_buildingData.iBuildingGrade > 0)
        {
            DoorUpdateState();
        }
    }

    // 城门的特殊显示
    public void DoorUpdateState()
    {
        // Shows one summary of the player's resource spots. Any idle spot wins, then any full
        // spot, then the producing spot with the least time left; with none of these, head and
        // timer are hidden. The working effect is switched on in every case.
        ResourceSpotData spotFree = null;
        ResourceSpotData spotLastProducting = null;
        ResourceSpotData spotFull = null;
        
        List<ResourceSpotData> resSpotList = ResourceSpotData.GetMySpot();
        foreach (ResourceSpotData spotData in resSpotList)
        {
            ENUM_RES_SPOT_STATUS status = spotData.GetStatus();
            if (status == ENUM_RES_SPOT_STATUS.SPOT_NOMAL)
            {
                spotFree = spotData;
            }
            else if (status == ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING)
            {
                // Keeps the producing spot that finishes soonest, e.g. of spots with 300 and 120
                // seconds left, the 120 one drives the slider.
                if (spotLastProducting == null
                || spotData.GetProductLeftTime() < spotLastProducting.GetProductLeftTime())
                {
                    spotLastProducting = spotData;
                }
            }
            else if(status == ENUM_RES_SPOT_STATUS.SPOT_FULL)
            {
                spotFull = spotData;
            }
        }
        if (spotFree != null)
        {
            SetHeadState(true, "bt_kongxian");
            SetTimeSlider(false);
        }
        else if (spotFull != null)
        {
            SetHeadState(true, "icon_shiqu");
            SetTimeSlider(false);
        }
        else if (spotLastProducting != null)
        {
            SetHeadState(false);
            SetTimeSlider(true, spotLastProducting.GetProductLeftTime());
        }
        else
        {
            SetHeadState(false);
            SetTimeSlider(false);
        }
        SetWorkerEffect(true);
    }

    public static void SDoorUpdateState()
    {
        // 城门
        BuildingModel doorModel = BuildingManager.GetBuildingData(105).buildingModel;
        if (doorModel != null)
        {
            doorModel.DoorUpdateState();
        }
    }
    // 建筑状态之已可收获(已完工)
    protected virtual void UpdateHarvestedStatus()
    {
        // Plays the award animation from awardInfo, clears the head and working effect, and hides
        // farm wheat, then hands the record to SetBuldingFree.
        BuildingGetHarvestAward();
        
        SetHeadState(false);
        SetWorkerEffect(false);
        if (m_buildingData.iBuildingType == (int)E_BuildingType.农场)
        {
            SetWheat(false);
        }
        m_buildingData.SetBuldingFree();
    }

    // 建筑状态之事件完成自动获得得奖励
    protected virtual void UpdateEventedStatus()
    {
        // Same award-then-free sequence as a harvest, but it also removes any fire effect started
        // by SetBuildingEvent.
        BuildingGetHarvestAward();

        SetHeadState(false);
        SetFire(false);
        
        m_buildingData.SetBuldingFree();
    }

    // 建筑状态之事件过期
    protected virtual void UpdateEventTimeoutStatus()
    {
        // An expired event plays no award; only the head and fire are cleared before freeing.
        SetHeadState(false);
        SetFire(false);

        m_buildingData.SetBuldingFree();
    }

    // 建筑状态之生产状态已经完成
    protected virtual void UpdateHarvestStatus()
    {
        //====设置时间进度条为显示0的状态
        SetTimeSlider(false);
        //====设置建筑头像为可收获
        SetHeadState(true, m_buildingData.strEventIcon);
        SetWorkerEffect(false);

        //释放工作人物
        WorkerMain.RecoverWorker((int)m_iBuildingID);

        // Farms show their wheat while the harvest waits; the harvested state hides it again.
        if (m_buildingData.iBuildingType == (int)E_BuildingType.农场)
        {
            SetWheat(true);
        }
        SetGrade(true);
    }

    // 建筑状态之升级施工中以及升级状态已经完成
    protected virtual void UpdateUpgradingStatus()
    {
        // Construction and upgrades share this state; the slider shows time left against the
        // upgrade's total need time.
        SetTimeSlider(true, m_buildingData.iUpGradeTimeLeft, m_buildingData.InfoBuildingUpgrade.iNeedTime);
        SetShinning(false);
        SetHeadState(false);
        // Grade 0 means first construction: the stage counter restarts, and BuildingTimeTicket
        // runs every second, first after one second, to swap construction skins.
        if (m_buildingData.iBuildingGrade == 0)
        {
            m_iCreateStep = 0;
            this.InvokeRepeating("BuildingTimeTicket", 1.0f, 1.0f);
        }
        SetGrade(true);
    }

    // 建筑状态之升级完成的状态(包括了关闭辅助按钮的操作)
    protected virtual void UpdateUpgradedStatus()
    {
        // Reaching grade 1 ends first construction, so the tick is cancelled and the built skin is
        // loaded; at higher grades the skin is left as it is here.
        if (m_buildingData.iBuildingGrade == 1)
        {
            this.CancelInvoke();
            UpdateAtlas();
        }
        SetTimeSlider(false);
        EffectBuildingUpgrade.Create(m_objCentor);
        m_buildingData.SetBuldingFree();
    }

    // 建筑状态之开始生产和生产状态中(除了更新进度条和等级显示不一样外，其他状态一样).
    protected virtual void UpdateProductingStatus()
    {
        SetHeadState(false);
        SetTimeSlider(true, m_buildingData.iProductTimeLeft, m_buildingData.GetTotalProductTime());
        SetWorkerEffect(true);
        if (m_buildingData.iBuildingType == (int)E_BuildingType.农场)
        {
            SetWheat(true);
        }
        SetGrade(true);
    }

    // 建筑状态之事件建筑
    protected virtual void UpdateEventStatus()
    {
        SetBuildingEvent(m_buildingData.iEventID, m_buildingData.iEventIndex);
        SetGrade(true);
    }

    #endregion
    #region 点击建筑相关操作

    public void OnClick()
    {
        if (ScenceMoveScript.m_bDrag)
        {
            return;
        }

        // Free buildings pass a lock gate first. When BeUnlockedVip is true, VIPMain must allow
        // this building, or a toast names the VIP level returned in iNextID. When it is false the
        // tap ends here, and built buildings show TipExt's hint.
        if (m_buildingData.mainState == BuildingMainState.eFree)
        {
            int iNextID = 0;
            if (m_buildingData.BeUnlockedVip())
            {
                if (VIPMain.CheckBuildingOpenOr(m_buildingData.iBuildingID, ref iNextID) == false)
                {
                    Toast.Show("需要VIP[ff0000]" + VIPMain.GetVipName(iNextID) + "[-]才能开启");
                    AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_CLICKBUILDING, AudioMain.STYLE.New);
                    return;
                }
            }
            else
            {
                if (m_buildingData.iBuildingGrade > 0)
                {
                    TipExt();
                }
                return;
            }
        }

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_CLICKBUILDING, AudioMain.STYLE.New);

        BuildingMarkMain.UpdateSelectedBuilding(this);

        switch (m_buildingData.mainState)
        {
            case BuildingMainState.eFree:            ClickWhenFree();            break;
            case BuildingMainState.eHavest:          ClickWhenCanHarvest();      break;
            case BuildingMainState.eUpGrading:       ClickWhenUpgrade();         break;
            case BuildingMainState.eProducting:      ClickWhenProducting();      break;
            case BuildingMainState.eEvent:           ClickWhenEvent();           break;
            default:                                Debug.LogError(m_buildingData.mainState); break;
        }
    }

    // 空闲时点击: 未建造则打开建造面板，否则打开功能面板
    protected virtual void ClickWhenFree()
    {
        // Grade 0 opens the build panel and any higher grade the function panel;
        // WorkerMain.RecoverWorker is called for this building either way.
        if (m_buildingData.iBuildingGrade == 0)
        {
            BuildingBuildPanel.Create(m_buildingData.iBuildingID);
        }
        else
        {
            BuildingFunctionPanel.Create(m_buildingData.iBuildingID);
        }
        WorkerMain.RecoverWorker((int)m_iBuildingID);
    }

    // 可收获时点击
    protected virtual void ClickWhenCanHarvest()
    {
        E_BuildingType eType = (E_BuildingType)m_buildingData.iBuildingType;
        // For E_BuildingType.资源场 and E_BuildingType.洞穴, no harvest request is sent when
        // MasterItem.SearchEmptySlot(100) returns 0; an error toast is shown instead.
        if (eType == E_BuildingType.资源场 || eType == E_BuildingType.洞穴)
        {
            if (MasterItem.SearchEmptySlot(100) == 0)
            {
                Toast.Error<ENUM_UseItemFail>(GSTR.dictErrorInfo, ENUM_UseItemFail.EUI_NO_SLOT);
                return;
            }
        }
        BuildingManager.SendHavestMsg((int)m_iBuildingID);
        GuidePrompt.RefreshPrompt("收获了!", m_buildingData.iBuildingID);
    }

    // 升级中点击
    protected virtual void ClickWhenUpgrade()
    {
        UpgradeSpeedPanel.Create((int)m_iBuildingID);
    }

    // 生产中点击
    protected virtual void ClickWhenProducting()
    {
        ProductSpeedPanel.Create((int)m_iBuildingID);
    }

    // 事件建筑点击
    protected virtual void ClickWhenEvent()
    {
        EventNetMsg.SendApplyEventAward(m_buildingData.iEventIndex, 0, 1);
        GuidePrompt.RefreshPrompt("建筑事件", m_buildingData.iBuildingID);
    }

    /**
	 * 针对特殊建筑的解锁提示的扩展，对此函数的调用在OnClick函数中
	 * 当建筑同时有等级限制、任务限制等多样限制时建议扩展此函数
	 */
    private void TipExt()
    {
        // Picks the hint by building type. E_BuildingType.魏晋塔 shows a guide dialog when the master
        // grade is below the building's required grade. E_BuildingType.战队boss shows one when the
        // master is below the team open grade, has no clan data, or the team base grade is below
        // the boss open grade. Any other type shows a toast with the required grade. Nothing is
        // shown once the condition is met.
        CMD_G_MasterData stMasterInfo = TownMain.GetMasterInfo();
        G_Building building = m_buildingData.InfoBulding;
        if (building.iBT == (int)E_BuildingType.魏晋塔)
        {
            if (stMasterInfo.iGrade < building.iMasterGrade)
            {
                string n = "智者";
                string p = "DynamicPrefabs/Bust/bsx_yinshi";
                string m = "您的实力还没达到" + building.iMasterGrade + "级，无法进入此幻境，赶紧提升您的实力吧!";

                GuideDialog.Param param = new GuideDialog.Param();
                param.dlgList = new List<GuideDialog.Dialog>();
                param.dlgList.Add(GuideDialog.CreateDialog(n, p, m));
                GuideDialog.Show(param, false);
            }
        }
        else if (building.iBT == (int)E_BuildingType.战队boss)
        {
            G_FunctionOpen stOpen = new G_FunctionOpen();
            ScriptInfo.GetFunctionOpenByType((int)E_OpenType.E_OPEN_TEAM_BOSS, ref stOpen);

            int iGrade = FightTeamStructs.GetBossOpenGrade();
            // The checks short-circuit left to right, so ClanData.MyData is indexed only after it
            // is known to be non-null.
            if (stMasterInfo.iGrade < stOpen.iOpenGrade || ClanData.MyData == null || ((CMD_G_FightTeamBase)ClanData.MyData[(int)E_ClanItem.MyFightBase]).iGrade < iGrade)
            {
                string n = "智者";
                string p = "DynamicPrefabs/Bust/bsx_yinshi";
                string m = "在你" + stOpen.iOpenGrade + "级的时候可加入战队，当战队等级达到" + iGrade + "级即可进入此建筑，赶紧加入战队，提升战队等级吧!";

                GuideDialog.Param param = new GuideDialog.Param();
                param.dlgList = new List<GuideDialog.Dialog>();
                param.dlgList.Add(GuideDialog.CreateDialog(n, p, m));
                GuideDialog.Show(param, false);
            }
        }
        else if (stMasterInfo.iGrade < building.iMasterGrade)
        {
            Toast.Show("需要领主等级达到 [ff0000]" + m_buildingData.InfoBulding.iMasterGrade + "[-] 级开启");
            return;
        }
    }

    // 更新建筑贴图
    public void SetStateSprite(BuildingMainState eState)
    {
        // Applies a main state to the view; InitBuilding calls it with the record's current state.
        // The handlers for eHavested, eEvented, eEventTimeOut and eUpGraded each end by calling
        // SetBuldingFree on the record.
        switch (eState)
        {
            case BuildingMainState.eFree:           UpdateFreeStatus();              break;
            case BuildingMainState.eHavested:       UpdateHarvestedStatus();         break;
            case BuildingMainState.eEvented:        UpdateEventedStatus();           break;
            case BuildingMainState.eEventTimeOut:   UpdateEventTimeoutStatus();      break;
            case BuildingMainState.eHavest:         UpdateHarvestStatus();           break;
            case BuildingMainState.eUpGrading:      UpdateUpgradingStatus();         break;
            case BuildingMainState.eUpGraded:       UpdateUpgradedStatus();          break;
            case BuildingMainState.eProducting:     UpdateProductingStatus();        break;
            case BuildingMainState.eEvent:          UpdateEventStatus();             break;
            default:                                Debug.LogError(m_buildingData.mainState); break;
        }
    }

    /// <summary>
    ///   初始化建筑
    /// </summary>
    public void InitBuilding()
    {
        //基准点计算
        m_productPosition = CityMap.AdjustZ(CityMap.GetNodeByID(m_iMapID).position);

        // Base skin first, then the state handler, so state-specific head, timer and effect
        // changes land on top of it.
        UpdateAtlas();
        SetStateSprite(m_buildingData.mainState);
    }

    public void SetBuildingEvent(int iEventID, int iEventIndex)
    {
        // Only event IDs listed in CityResourceInfo.m_fireEventID start the fire effect; every
        // event shows the record's event icon.
        if (CityResourceInfo.m_fireEventID.Contains(iEventID))
        {
            SetFire(true);
        }
        SetHeadState(true, m_buildingData.strEventIcon);
    }

    void BuildingGetHarvestAward()
    {
        AwardItem.CreateManyAwardItems(transform.localPosition, m_buildingData.awardInfo);
    }

    // 事件建筑完成后动画
    void BuildingGetEventAward()
    {
        // Plays the award animation, then builds a building-type award event from awardInfo and
        // the saved event index and opens EventAwardPanel with it.
        AwardItemsInfo info = m_buildingData.awardInfo;
        AwardItem.CreateManyAwardItems(transform.localPosition, m_buildingData.awardInfo);
        CMD_G_AwardEvent stAE = new CMD_G_AwardEvent();
        {
            stAE.iAwardID = 0;
            stAE.iCiviliNum = info.iCivi;
            stAE.iFood = info.iFood;
            stAE.iGold = info.iGold;
            stAE.dwUserID = PlayerInfo.m_dwGameID;
            stAE.iIndex = m_buildingData.iEventSavedIndex;
            stAE.iProp1 = info.iProp1;
            stAE.iProp2 = info.iProp2;
            stAE.et = (int)E_EventType.BUILDING;
        }
        EventAwardPanel.Create(stAE);
    }

    public void SetBeSelected(bool bSelected)
    {
        // Selection adds a SpriteBlink on the skin sprite; deselection destroys it and resets the
        // scale to one.
        if (bSelected)
        {
            SpriteBlink spBlink = gameObject.AddComponent<SpriteBlink>();
            spBlink.AddSprite(m_spBuildingSkin);
        }
        else
        {
            Destroy(GetComponent<SpriteBlink>());
            transform.localScale = Vector3.one;
        }
    }

    #endregion

    #region 其他函数
    public BuildingDataInfo buildingData
    {
        get
        {
            return m_buildingData;
        }
    }

    public void UpdateAtlas()
    {
        // Built buildings load a skin stage. E_BuildingType.基地 uses NEWEST when the coin
        // function's task ID is 0 and the master grade meets its grade, and CANBUILD otherwise;
        // every other built type passes -1. Unbuilt buildings get the can-build or VIP look when
        // BeUnlockedVip is true, and otherwise have all indicators cleared.
        if (m_buildingData.iBuildingGrade > 0)  // 已经建造
        {
            if (m_buildingData.iBuildingType == (int)E_BuildingType.基地)
            {
                CMD_G_FunctionOpen stMoney = PlayerData.MyData.GetData<CMD_G_FunctionOpen>((int)E_DataSegment.FuncOpening, (long)E_OpenType.ET_COIN);
                CMD_G_MasterData stMaster = TownMain.GetMasterInfo();
                if (stMoney.iTaskID == 0 && stMaster.iGrade >= stMoney.iGrade)
                {
                    m_buildingData.GetBuildingAtlas(delegate(object atlas)
                    {
                        SetSkin((UIAtlas)atlas, Color.white);
                    }, (int)E_BuildingUpgradeType.NEWEST);
                }
                else
                {
                    m_buildingData.GetBuildingAtlas(delegate(object atlas)
                    {
                        SetSkin((UIAtlas)atlas, Color.white);
                    }, (int)E_BuildingUpgradeType.CANBUILD);
                }
            }
            else
            {
                m_buildingData.GetBuildingAtlas(delegate(object atlas)
                {
                    SetSkin((UIAtlas)atlas, Color.white);
                }, -1);
            }
        }
        else
        {
            if (m_buildingData.BeUnlockedVip())
            {
                if (VIPMain.CheckBuildingOpenOr(m_buildingData.iBuildingID))
                {
                    SetCanBuild();
                }
                else
                {
                    SetVIPCanBuild();
                }
            }
            else
            {
                SetSkin(null, new Color32(0x8c, 0x8c, 0x8c, 0xff));
                ClearState();
            }
        }
    }

    private void SetHeadState(bool bActive, string strIcon = "", bool bHideBack = false)
    {
        SetHead(bActive, strIcon, bHideBack);
    }

    public void SetCanBuild()
    {
        // Shows the head with its back hidden, the CANBUILD skin, a shine towards the NEWEST skin,
        // and the grade label.
        SetHeadState(true, "bt_kexinjian", true);
        m_buildingData.GetBuildingAtlas(delegate(object atlas)
        {
            SetSkin((UIAtlas)atlas, Color.white);
        }, (int)E_BuildingUpgradeType.CANBUILD);
        SetShinning(true);
        SetGrade(true);
    }

    public void SetVIPCanBuild()
    {
        SetHeadState(false);
        SetGrade(false);
        // Replaces the skin with a fixed sprite from the TownItem atlas rather than the building's
        // own atlas, and hides head and grade.
        AssetBundleLoader.LoadAtlas("Atlas/UI/TownItem", m_spBuildingSkin, delegate(UIAtlas atlas, UISprite sp)
        {
            sp.spriteName = "mupaijianzq";
            sp.MakePixelPerfect();
            sp.color = Color.white;
        });
    }

    private void ClearState()
    {
        // Hides every per-building indicator; ClearAllState runs it on each record whose view
        // exists.
        SetHead(false);
        SetTimeSlider(false);
        SetGrade(false);
        SetFire(false);
        if (m_buildingData.iBuildingType == (int)E_BuildingType.农场)
        {
            SetWheat(false);
        }
    }

    public static void ClearAllState()
    {
        foreach (BuildingDataInfo data in BuildingManager.buildingDataList.Values)
        {
            if (data.buildingModel != null)
            {
                data.buildingModel.ClearState();
            }
        }
    }

    void InitEffect()
    {
        Transform trsEffect = transform.FindChild("Effect");
        if (trsEffect != null)
        {
            m_objEffect = trsEffect.gameObject;
        }
    }

    void SetEffect(bool bActive)
    {
        // SetActive is called only when the state changes; with no Effect child this does nothing.
        if (m_objEffect != null && m_objEffect.activeSelf != bActive)
        {
            m_objEffect.SetActive(bActive);
        }
    }

    void InitWorkingEffect()
    {
        if (m_workingEffect == null)
        {
            m_workingEffect = transform.FindChild("WorkingEffect");
            SetWorkerEffect(false);
        }
    }

    void SetWorkerEffect(bool bActive)
    {
        if (m_workingEffect != null && m_workingEffect.gameObject.activeSelf != bActive)
        {
            m_workingEffect.gameObject.SetActive(bActive);
        }
    }

    void InitGrade()
    {
        // Sets the NameLv child's local z to -1 and caches its lbGrade label, then hides the grade
        // until a state handler shows it.
        GameObject lv = m_objLV.transform.FindChild("NameLv").gameObject;
        lv.name = "NameLv";
        lv.transform.localPosition = new Vector3(0, 0, -1);
        m_lbGrade = m_objLV.transform.FindChild("NameLv/lbGrade").GetComponent<UILabel>();
        SetGrade(false);
    }

    void SetGrade(bool bActive)
    {
        if (m_objLV == null)
        {
            return;
        }
        if (bActive != m_objLV.activeSelf)
        {
            m_objLV.SetActive(bActive);
        }
        if (bActive)
        {
            // A max-grade building at grade 1 hides the label right after it was shown. Otherwise
            // the grade is right-aligned to three characters, e.g. 7 becomes two spaces then 7.
            if (m_buildingData.bMaxGrade && m_buildingData.iBuildingGrade == 1)
            {
                m_objLV.SetActive(false);
            }
            else
            {
                m_lbGrade.text = m_buildingData.iBuildingGrade.ToString().PadLeft(3, ' ');   
            }
        }
    }

    void InitPanel()
    {
        m_tranself = transform;
        // The UI overlay lives under the grandparent at PanelUI Building, in a child named after
        // this object, and is placed at the building's position with z forced to 0.
        Transform trsUI = m_tranself.parent.parent.FindChild("PanelUI Building/" + name);


        Vector3 pos = m_tranself.localPosition;
        // The four 农田 IDs keep their authored position, while other buildings get their Z from
        // CityMap.AdjustZ. The UI copy uses the position read before this adjustment.
        if (m_iBuildingID != E_BuildingID.农田
         && m_iBuildingID != E_BuildingID.农田2
         && m_iBuildingID != E_BuildingID.农田3
         && m_iBuildingID != E_BuildingID.农田4)
        {
            m_tranself.localPosition = CityMap.AdjustZ(pos);
        }
        pos.z = 0;
        trsUI.localPosition = pos;
        
        m_objCentor = trsUI.FindChild("Centor").gameObject;
        m_objState = trsUI.FindChild("Head").gameObject;
        m_objTime = trsUI.FindChild("Time").gameObject;
        m_objLV = trsUI.FindChild("LV").gameObject;
        // Pressing the Colliders child scales the whole building to 1.1 in x and y over 0.05
        // seconds.
        UIButtonScale buttonScale = m_tranself.FindChild("Colliders").gameObject.AddComponent<UIButtonScale>();
        buttonScale.hover = Vector3.one;
        buttonScale.pressed = new Vector3(1.1f, 1.1f, 1); ;
        buttonScale.duration = 0.05f;
        buttonScale.tweenTarget = m_tranself;

        m_spBuildingSkin = m_tranself.FindChild("Skin/Sprite").GetComponent<UISprite>();
        // Starting with no atlas means SetSkin sees a change, and calls MakePixelPerfect, the
        // first time an atlas arrives.
        m_spBuildingSkin.atlas = null;
    }

    void InitTimeSlider()
    {
        if (m_timeSlider == null)
        {
            TimeSlider.Create(m_objTime, 1, 1, delegate(GameObject go)
            {
                m_timeSlider = go.GetComponent<TimeSlider>();
                SetTimeSlider(false);
            });
        }
    }

    /// <summary>
    /// 设置时间进度条
    /// </summary>
    /// <param name="iCur">当前值</param>
    /// <param name="iTotal">总时间值</param>
    /// <param name="bActive">进度条是否激活</param>
    void SetTimeSlider(bool bActive, int iCur = 1, int iTotal = 1)
    {
        // Calls made before the async slider has loaded do nothing; InitBuilding re-applies the
        // state once it exists.
        if (m_timeSlider == null)
        {
            return;
        }
        if (bActive)
        {
            m_timeSlider.SetValue(iCur, iTotal);
        }
        if (m_timeSlider.gameObject.activeSelf != bActive)
        {
            m_timeSlider.gameObject.SetActive(bActive);
        }
    }

    void InitHead()
    {
        if(m_headState == null)
        {
            BuildingHeadState.Create(m_objState, "bt_kexinjian", true, delegate(GameObject go)
            {
                m_headState = go.GetComponent<BuildingHeadState>();
                GlobalMethod.RegistObjectMessage(go, this.gameObject, "OnClick", UIButtonMessage.Trigger.OnClick, true);
                SetHead(false);
            });
        }
    }

    void SetHead(bool bActive, string strIcon = "", bool bHideBack = false)
    {
        if (m_headState == null)
        {
            return;
        }
        if (bActive != m_headState.gameObject.activeSelf)
        {
            m_headState.gameObject.SetActive(bActive);
        }
        // Init runs on each show, so the icon and back visibility are refreshed even if the head
        // was already active.
        if (bActive)
        {
            m_headState.Init(strIcon, bHideBack);
        }
    }

    void SetSkin(UIAtlas atlas, Color cColor)
    {
        // MakePixelPerfect runs only when the atlas actually changes; the colour is applied only
        // for a non-null atlas.
        if (m_spBuildingSkin.atlas != atlas)
        {
            m_spBuildingSkin.atlas = atlas;
            if (atlas != null)
            {
                m_spBuildingSkin.MakePixelPerfect();
            }
        }
        if (atlas != null)
        {
            m_spBuildingSkin.color = cColor;
        }
    }

    void SetShinning(bool bActive)
    {
        if (bActive)
        {
            // The shine is created once, after an async load, and blends from the current skin
            // atlas to the NEWEST atlas.
            if (m_spriteShining == null)
            {
                m_buildingData.GetBuildingAtlas(delegate(object atlas)
                {
                    m_spriteShining = SpriteShining.StartShining(m_spBuildingSkin.gameObject, m_spBuildingSkin.atlas, (UIAtlas)atlas, 0);
                }, (int)E_BuildingUpgradeType.NEWEST);
            }
        }
        else
        {
            if (m_spriteShining != null)
            {
                Destroy(m_spriteShining);
                m_spriteShining = null;
            }
        }
    }

    void SetFire(bool bActive)
    {
        if (bActive)
        {
            if(m_effectFire == null)
            {
                EffectFire.BuildingCreateFire(5, m_objCentor.transform, delegate(GameObject go)
                {
                    m_effectFire = go.GetComponent<EffectFire>();
                });
            }
        }
        else
        {
            if(m_effectFire != null)
            {
                Destroy(m_effectFire.gameObject);
                m_effectFire = null;
            }
        }
    }

    void SetWheat(bool bActive)
    {
        if (m_objwheat != null)
        {
            m_objwheat.SetActive(bActive);
        }
    }

    void InitWheat()
    {
        if (m_objwheat == null)
        {
            Transform trsWheat = transform.FindChild("Wheat");
            if (trsWheat != null)
            {
                m_objwheat = trsWheat.gameObject;
                SetWheat(false);
            }
        }
    }
    #endregion

    // 神像特殊处理
    public void StartTotemImageEffect()
    {
        // Plays the upgrade effect and a shine, then after three seconds EndTotemImageEffect stops
        // the shine and reloads the normal skin. A CancelInvoke from BuildingTimeTicket or
        // UpdateUpgradedStatus within that window also cancels this pending end.
        EffectBuildingUpgrade.Create(m_objCentor);
        SetShinning(true);
        Invoke("EndTotemImageEffect", 3.0f);
    }

    void EndTotemImageEffect()
    {
        SetShinning(false);
        UpdateAtlas();
    }
}
