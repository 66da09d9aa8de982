/*
 * Routes local task messages to per-type handlers that steer the player toward a task's goal,
 * using a hint box, a toast or a GuideConfig guide. The static table m_reciveFun is keyed by
 * E_TaskMsgType. The SendLocal* entry points look up the handler and invoke it with a payload
 * whose concrete type the handler casts to. Many handlers first call CheckStatus, which loads the
 * Town level and aborts the handler when the player is elsewhere. The static m_taskRecode holds a
 * pending solo-dungeon target between scenes. CheckWordDuplicateCheckP and CheckSubDuplicateCheckP
 * read it to place arrows on the world map and the dungeon map, and the sub-map step clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskLocalMsg : MonoBehaviour {
    //任务类型===============================================================
    public const int m_iAnyOne = 0;	//难度全选
    /// <summary>
    /// Divisor that splits m_taskRecode.iTargetType into two parts: 3005 gives world scene 3 (3005
    /// / 1000) and map 5 (3005 % 1000).
    /// </summary>
    public const int m_iDuplicateKey = 1000;	//难度
    public const int m_iDuplicateLevel = 100000; //副本类型跟副本值相除
	/// <summary>
	/// Divisor that splits a team dungeon value into two parts: 2007 gives type 2 and map 7, and
	/// because 2 is not 1 the dungeon flag passed to GuideTeamDungeon is true.
	/// </summary>
	public const int m_iTeamDuplicateLevel = 1000; //副本类型跟副本值相除
    public const int m_iNomal = 1;
    const int m_iMaxSkill = 3;

    /// <summary>
    /// Shared by every caller because it is static; it holds the pending dungeon guide target read
    /// by the two Check*DuplicateCheckP methods.
    /// </summary>
    static TaskRecode m_taskRecode = new TaskRecode();
    /// <summary>
    /// Each handler receives the message type and the untyped payload, and must be sent the payload
    /// class it casts to, or the cast throws. Entries added through RegisterFun join this same
    /// process-wide table.
    /// </summary>
    static Dictionary<E_TaskMsgType, TaskMsgReciveFun> m_reciveFun = new Dictionary<E_TaskMsgType, TaskMsgReciveFun>() 
    {
        {E_TaskMsgType.eMasterUpgrade , RegisterMasterUpgrade},	                //主角升级
        {E_TaskMsgType.eCiviliUpgrade , RegisterCiviliUpgrade},	                //文明升级		
        {E_TaskMsgType.eRandUpgrade , RegisterRandUpgrade},					    //座驾升级
        {E_TaskMsgType.ePetUpgrade , RegisterPetUpgrade},	
		
        {E_TaskMsgType.eDuplicateCheckP , RegisterDuplicateCheckP},			//副本独闯参与
        {E_TaskMsgType.eDuplicateRaids , RegisterDuplicateRaids},				//副本扫荡
		{E_TaskMsgType.eTeamDuplicate , RegisterTeamDuplicate},				//组队副本扫荡

        {E_TaskMsgType.eItemSubmit , RegisterItemSubmit},	
        {E_TaskMsgType.eItemOwn , RegisterItemOwn},		
        {E_TaskMsgType.eItemUse , RegisterItemUse},
        {E_TaskMsgType.eItemEnchant , RegItemEnchant},	//道具强化
        {E_TaskMsgType.eItemEnlarge , RegisterItemEnlarge},

        {E_TaskMsgType.ePotentialLearn , RegisterPotentialLearn},			//潜能学习配置
        {E_TaskMsgType.ePotentialStrength , RegisterPotentialStrength},	//潜能强化
        {E_TaskMsgType.eFightBatter , RegisterFightBatter},				//战术
        {E_TaskMsgType.eFightFormation , RegisterFormation},			    //阵法
        {E_TaskMsgType.eFightSkill , RegisterFightSkill},				    //技能
        {E_TaskMsgType.eArmUpgrade , RegisterArmUpgrade},					//兵种升级
        {E_TaskMsgType.eArmAdv , RegisterArmyAdv},							//兵种进阶

        {E_TaskMsgType.eSmithyStrenth , RegSmithyStrenth},                  //装备强化
        {E_TaskMsgType.eSmithyMix , RegSmithyMix},                          //装备合成
        {E_TaskMsgType.eSmithyBuild , RegSmithyBuild},                      //装备打孔
        {E_TaskMsgType.eSmithyRefine , RegSmithyRefine},                    //装备洗练
        {E_TaskMsgType.eSmithyInherit , RegSmithyInherit},                  //装备继承
        {E_TaskMsgType.eSmithyMosaic , RegSmithyMosaic},                    //装备镶嵌

        {E_TaskMsgType.eBuildingUpgrade , ReciveBuilidngUpgradeTask},		//建筑升级
        {E_TaskMsgType.eCityOwnBuilding , RegisterTaskOwnBuilding},		//建筑拥有
        {E_TaskMsgType.eCityHavest , RegsterHarvest},                       //收获资源
        {E_TaskMsgType.eCityProduct , RegsterProduct},                      //资源生产
        {E_TaskMsgType.eCityEvent , RegsterEvent},                          //世界事件
        {E_TaskMsgType.eCityWorship , RegsterWorship},                      //武神膜拜
        {E_TaskMsgType.eCityRole , RegsterRole},                            //东方神位
        {E_TaskMsgType.eArenaChest , RegsterArenaChest},                    //宝箱领取
        {E_TaskMsgType.eArenaFight , RegisterArenaFight},					//竞技场挑战
		{E_TaskMsgType.eCityRegion , RegisterTaskRegion},					//区域解锁任务
		{E_TaskMsgType.eClanJoin , RegisterTaskClanJion},					//行会加入任务
		{E_TaskMsgType.eClanDonate , RegisterTaskClanDonate},				//行会捐献任务
		{E_TaskMsgType.eClanProduct , RegisterTaskClanProduct},				//行会生产任务
    };

    void Start()
    {
    }

    void Awake()
    {
        // Loading into Town drops any pending dungeon target, so an arrow record never survives
        // into Town.
        if (Loading.NextLevelName == "Town")
        {
            ClearnTaskRecode();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Overwrites all three fields together. The sub-map check reads iTargetType as world scene *
    /// 1000 + map.
    /// </summary>
    public static void SetTaskRecode(int iTaskType, int iTargetType, int iTargetGrade)
    {
        m_taskRecode.iTaskType = iTaskType;
        m_taskRecode.iTargetType = iTargetType;
        m_taskRecode.iTargetGrade = iTargetGrade;
    }

    /// <summary>
    /// The values 0, -2, -2 serve as the cleared state that the world and sub-map checks treat as
    /// no pending task.
    /// </summary>
    public static void ClearnTaskRecode()
    {
        SetTaskRecode(0, -2, -2);
    }

    /// <summary>
    /// Returns false when the type already has a handler and keeps the existing one, so built-in
    /// entries can't be replaced this way.
    /// </summary>
    public static bool RegisterFun(E_TaskMsgType eTaskMsgType, TaskMsgReciveFun reviveFun)
    {
        if (m_reciveFun.ContainsKey(eTaskMsgType)) return false;
        m_reciveFun.Add(eTaskMsgType, reviveFun);
        return true;
    }

    /// <summary>
    /// Unregistered types only log a warning. After a handler runs, an open MasterWnd that carries
    /// a TaskPanel is closed so the guide is not hidden behind it.
    /// </summary>
    public static void SendLocalMsg(E_TaskMsgType eTaskMsgType , System.Object msg)
    {
        if (!m_reciveFun.ContainsKey(eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        m_reciveFun[eTaskMsgType].Invoke(eTaskMsgType, msg);

        if (MasterWnd.Wnd != null && MasterWnd.Wnd.GetComponent<TaskPanel>() != null)
        {
            MasterWnd.Wnd.OnButtonExit(null);
        }
    }

    /// <summary>
    /// Same lookup and invoke as SendLocalMsg, but the open master window is left alone. The same
    /// holds for SendLocalDuplicate and SendLocalItem, which differ only in the declared payload
    /// type.
    /// </summary>
    public static void SendLocalUpgradeMsg(E_TaskMsgType eTaskMsgType, System.Object upgrade)
    {
        if (!m_reciveFun.ContainsKey(eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        m_reciveFun[eTaskMsgType].Invoke(eTaskMsgType, upgrade);
    }

    public static void SendLocalDuplicate(E_TaskMsgType eTaskMsgType,  LocalTaskDuplicate duplicate)
    {
        if (!m_reciveFun.ContainsKey(eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        m_reciveFun[eTaskMsgType].Invoke(eTaskMsgType, duplicate);
    }

    public static void SendLocalItem(E_TaskMsgType eTaskMsgType, LocalTaskItem item)
    {
        if (!m_reciveFun.ContainsKey(eTaskMsgType))
        {
            Debug.LogWarning("not register " + eTaskMsgType);
            return;
        }
        
        m_reciveFun[eTaskMsgType].Invoke(eTaskMsgType, item);
    }

    #region 任务本地消息相应函数
    /// <summary>
    /// Ignores the payload and only shows an OK box with a tip on earning experience. The '\0'
    /// separates the box title from its body text.
    /// </summary>
    static void RegisterMasterUpgrade(E_TaskMsgType eTaskType, System.Object taskInfo)    //主角升级
    {
        MessageBox.Show(MessageBox.MB.OK, "提示" + '\0' +
            "[00FF00]完成任务、升级建筑、副本征战可以获得大量经验值。[-]", null, null);
    }

    static void RegisterCiviliUpgrade(E_TaskMsgType eTaskType, System.Object taskInfo)    //文明升级
    {
        MessageBox.Show(MessageBox.MB.OK, "提示" + '\0' +
            "[00FF00]进行建筑升级、资源生产、处理城市事件可以快速提升文明等级。[-]", null, null);
    }

    /// <summary>
    /// Only starts the GuideConfig guide, with no location check.
    /// </summary>
    static void RegisterRandUpgrade(E_TaskMsgType eTaskType, System.Object taskInfo)      //座驾升级
    {
        GuideConfig.GuideRankUpgrade(null, false);
    }

    static void RegisterPetUpgrade(E_TaskMsgType eTaskType, System.Object taskInfo)     //宝宝升级
    {
        GuideConfig.GuidePetFeed(null, false);
    }

    /// <summary>
    /// An iType of 0 means any troop type and guides to camp 1. Otherwise the army table decides
    /// the camp. An unknown army ID shows a toast but still guides to camp 1.
    /// </summary>
    public static void RegisterArmUpgrade(E_TaskMsgType eTaskType, System.Object taskInfo)    //兵种升级
    {
        if (CheckStatus()) return;
        LocalTaskUpgrade upgradeInfo = (LocalTaskUpgrade)taskInfo;
        int iBuildingType = 1;

        if( upgradeInfo.iType == 0)
        {
            iBuildingType = 1;
        }
        else
        {
            G_Army armBase = new G_Army();
             ScriptInfo.GetArmyBase(upgradeInfo.iType, ref armBase);
             if (armBase.iArmyID == 0)
             {
                 Toast.Show("没有这个兵种！", null, "DynamicPrefabs/UIToast/Toast");
             }
             else
             {
                 iBuildingType = armBase.iArmyCampGrade;
             }
        }

        GuideConfig.GuideArmyTrain(iBuildingType, false);
    }

    static void RegisterArmyAdv(E_TaskMsgType eTaskType, System.Object taskInfo)
    {
        if (CheckStatus()) return;
        LocalTaskUpgrade upgradeInfo = (LocalTaskUpgrade)taskInfo;
        // The army table key combines type and grade: type 12 with grade 3 gives key 123.
        int taskKey = upgradeInfo.iType * 10 + upgradeInfo.iGrade;
        int iBuildingType = 1;

        if (upgradeInfo.iType == 0)
        {
            iBuildingType = 1;
        }
        else
        {
            G_Army armBase = new G_Army();
            ScriptInfo.GetArmyBase(taskKey, ref armBase);
            if (armBase.iArmyID == 0)
            {
                Toast.Show("没有这个兵种！", null, "DynamicPrefabs/UIToast/Toast");
            }
            else
            {
                iBuildingType = armBase.iArmyCampGrade;
            }
        }
        GuideConfig.GuideArmyAdvance(iBuildingType, false);
    }

    /// <summary>
    /// DecodeDuplicate fills type, map and dungeon from the packed iType. Map and dungeon are each
    /// lowered by one before they go to InfoDungeon. The last flag is true for every type except 1.
    /// </summary>
    static void RegisterDuplicateCheckP(E_TaskMsgType eTaskType, System.Object taskInfo)	//副本独闯参与
    {
        LocalTaskDuplicate duplicateInfo = (LocalTaskDuplicate)taskInfo;
        int iDungeon = 0;
        int iMap = 0;
        int iType =0;
        TaskData.DecodeDuplicate(duplicateInfo.iType, ref iType, ref iMap, ref iDungeon);
        iMap --;
        iDungeon --;
        GuideConfig.GuideDungeon(new GuideConfig.InfoDungeon(iMap , iDungeon, false, iType != 1), false);
    }

    /// <summary>
    /// Same decode as RegisterDuplicateCheckP. The only difference is the third InfoDungeon
    /// argument, which is true here.
    /// </summary>
    static void RegisterDuplicateRaids(E_TaskMsgType eTaskType, System.Object taskInfo)	//副本扫荡
    {
        LocalTaskDuplicate duplicateInfo = (LocalTaskDuplicate)taskInfo;
        int iDungeon = 0;
        int iMap = 0;
        int iType = 0;
        TaskData.DecodeDuplicate(duplicateInfo.iType, ref iType, ref iMap, ref iDungeon);
        iMap--;
        iDungeon--;
        GuideConfig.GuideDungeon(new GuideConfig.InfoDungeon(iMap, iDungeon, true, iType != 1), false);
    }

	static void RegisterTeamDuplicate(E_TaskMsgType eTaskType, System.Object taskInfo)	//组队副本扫荡
	{
		LocalTaskDuplicate duplicateInfo = (LocalTaskDuplicate)taskInfo;
		int iBossID = 0;
		// No boss is picked, so iBossID stays 0 and is passed as the first InfoDungeon argument,
		// with the map second.
		int iType = duplicateInfo.iType / m_iTeamDuplicateLevel;
		int iMapID = duplicateInfo.iType % m_iTeamDuplicateLevel;
		GuideConfig.GuideTeamDungeon(new GuideConfig.InfoDungeon(iBossID, iMapID, false, iType != 1), false);
	}

    /// <summary>
    /// Runs only when the recorded task is a solo dungeon task, and leaves the record in place for
    /// CheckSubDuplicateCheckP. A target of 3005 gives world scene 3, whose arrow goes on
    /// "WorldScene/2". A scene of 0 stays 0.
    /// </summary>
    public static void CheckWordDuplicateCheckP()
    {
        if (m_taskRecode.iTaskType != (int)E_TaskMsgType.eDuplicateCheckP) return;
        Debug.Log(m_taskRecode.iTargetType);
        int iMapID = m_taskRecode.iTargetType / m_iDuplicateKey;
		iMapID = (iMapID == 0 ? 0 : iMapID - 1);
        Debug.Log(iMapID);

        GuideArrow.RunSingle(GuideStatus.Success,
                    "WorldScene/" + iMapID, "OnClick", 6 , 6.0f, GuideMark.ArrowLayout.Hori);
    }

    /// <summary>
    /// A record for any other task type is cleared and ignored. A world scene that differs from
    /// iCurWordScenceID is also cleared and ignored, unless the recorded scene is m_iAnyOne (0),
    /// which matches any scene.
    /// </summary>
    public static void CheckSubDuplicateCheckP(int iCurWordScenceID)
    {
        if (m_taskRecode.iTaskType != (int)E_TaskMsgType.eDuplicateCheckP)
        {
            ClearnTaskRecode();
            return;
        }

        int iType = m_taskRecode.iTargetType / m_iDuplicateKey;
        int iMapID = m_taskRecode.iTargetType % m_iDuplicateKey;
        Debug.LogError(iType + ":" + iMapID);
        if (iType != m_iAnyOne && iCurWordScenceID != iType) 
        {
            ClearnTaskRecode();
            return;
        }

        // The scrolling map is aimed at the raw map number. The arrow path below uses the number
        // lowered by one, so map 5 scrolls to scene 5 and arrows "EnemyMap/4/Background".
        MapMove mapMove = GameObject.Find("PanelScenario/Panel - BG").GetComponent<MapMove>();
        mapMove.SetAimSceneID(iMapID);
       
        iMapID = (iMapID == 0 ? 0 : iMapID - 1);
        GuideArrow.RunSingle(GuideStatus.Success ,
                    "EnemyMap/" + iMapID + "/Background" ,"OnClick", null, 6.0f, GuideMark.ArrowLayout.Vert);
        GuideArrow.Launch(0);

        // The record is single-use: once the arrow is launched it is reset, so reopening the map
        // shows no arrow again.
        ClearnTaskRecode();
    }

    static void RegisterItemSubmit(E_TaskMsgType eTaskType, System.Object taskInfo)	//物品提交
    {
        MessageBox.Show(MessageBox.MB.OK, "提示" + '\0' +
            "[00FF00]游戏中可以通过副本战斗、商店/黑市购买、建筑生产等方式获得道具。[-]", null, null); 

    }

    static void RegisterItemOwn(E_TaskMsgType eTaskType, System.Object taskInfo)	//物品拥有
    {
        MessageBox.Show(MessageBox.MB.OK, "提示" + '\0' +
            "[00FF00]游戏中可以通过副本战斗、商店/黑市购买、建筑生产等方式获得道具。[-]", null, null); 
    }

    /// <summary>
    /// An iType of 0 means any item and takes the first entry the item dictionary enumerates.
    /// Otherwise it takes the first search hit. With no item found the index stays 0 and is still
    /// passed to GuideItemUse.
    /// </summary>
    static void RegisterItemUse(E_TaskMsgType eTaskType, System.Object taskInfo)	//物品使用
    {
        LocalTaskItem itemInfo = (LocalTaskItem)taskInfo;
        int iIndex = 0;
        if (itemInfo.iType == 0)
        {
            Dictionary<long, System.ValueType> itemDic = PlayerData.MyData.GetDict((int)DataOfPlayer.MyDataType.ITEM_DATA);
            foreach (CMD_G_ItemData itemData in itemDic.Values)
            {
                iIndex = itemData.iIndex;
                break;
            }
        }
        else
        {
            List<CMD_G_ItemData> itemDataList = new List<CMD_G_ItemData>();
            if (MasterItem.SearchItemData(itemInfo.iType, itemDataList) > 0)
            {
                iIndex = itemDataList[0].iIndex;
            }
        }
        GuideConfig.GuideItemUse(iIndex, false);
    }

    static void RegItemEnchant(E_TaskMsgType eTaskType, System.Object taskInfo)	//物品强化
    {

        // The second argument is true only when the player is outside Town. Here the handler does
        // not call CheckStatus; the guide receives that fact instead. The next two handlers follow
        // the same pattern.
        GuideConfig.GuideMasterEnchant(null, Loading.NextLevelName != "Town");
    }

    static void RegisterItemEnlarge(E_TaskMsgType eTaskType, System.Object taskInfo)	//物品扩大
    {

        GuideConfig.GuideItemBagEnlarge(null, Loading.NextLevelName != "Town");
    }

    static void RegisterPotentialLearn(E_TaskMsgType eTaskType, System.Object taskInfo)	//潜能学习配置
    {

        GuideConfig.GuideTalentLearn(null, Loading.NextLevelName != "Town");
    }

    /// <summary>
    /// No guide exists for this type; the player only sees a toast.
    /// </summary>
    static void RegisterPotentialStrength(E_TaskMsgType eTaskType, System.Object taskInfo)	//潜能强化
    {
        Toast.Show("没有潜能强化引导", null, "DynamicPrefabs/UIToast/Toast");
    }

    static void RegisterFightBatter(E_TaskMsgType eTaskType, System.Object taskInfo)		//战术
    {
        MessageBox.Show(MessageBox.MB.OK, "提示" + '\0' +
            "[00FF00]您需要进入副本、竞技场发起战斗以完成此任务。[-]", null, null); 
    }

    static void RegisterFormation(E_TaskMsgType eTaskType, System.Object taskInfo)			//阵法
    {
        if (CheckStatus()) return;
        LocalTaskFight fightInfo = (LocalTaskFight)taskInfo;
        GuideConfig.GuideArrayEnbattle(fightInfo.iType, false);
    }

    /// <summary>
    /// With an empty SKILL dictionary the player is told to learn a skill first and no guide
    /// starts.
    /// </summary>
    static void RegisterFightSkill(E_TaskMsgType eTaskType, System.Object taskInfo)		//技能
    {
        if (CheckStatus()) return;
        LocalTaskFight fightInfo = (LocalTaskFight)taskInfo;
        if (PlayerData.MyData.GetDict((int)DataOfPlayer.MyDataType.SKILL).Count == 0)
        {
            MessageBox.Show(MessageBox.MB.OK, "请先学习技能！", null, null);
            return;
        }
        GuideConfig.GuideSkillConfig(fightInfo.iType, false);
    }

    static void RegSmithyStrenth(E_TaskMsgType eTaskType, System.Object info)               //装备强化
    {
        if (CheckStatus()) return;
        LocalTaskSmithy smithyInfo = (LocalTaskSmithy)info;

        GuideConfig.GuideEquipSmithing(smithyInfo.iType, false);
    }

    /// <summary>
    /// An iType of 0 looks up an item of the star-stone strengthen type in the compose position
    /// through HasItemOfType. Otherwise it takes the first item found for iType, or index 0 when
    /// the search finds nothing.
    /// </summary>
    public static void RegSmithyMix(E_TaskMsgType eTaskType, System.Object info)                //装备合成
    {
        if (CheckStatus()) return;
        LocalTaskSmithy smithyInfo = (LocalTaskSmithy)info;
        int iItemIndex = 0;
        if (smithyInfo.iType == 0)
        {
            iItemIndex = MasterData.HasItemOfType((int)enumELEMENTPOS.ELEMENTPOS_MIN_COMPOSE_NO_COUNT,
                (int)enumItemSecondType.ItemSecondType_StarStoneStrengthen);
        }
        else
        {
            List<CMD_G_ItemData> itemList = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(smithyInfo.iType, itemList);
            if (itemList.Count == 0) iItemIndex = 0;
            else iItemIndex = itemList[0].iIndex;
        }
        GuideConfig.GuideEquipCompose(iItemIndex, false);
    }

    /// <summary>
    /// An iType of 0 uses the item returned by ReadPunchItem. Otherwise it uses the first search
    /// hit or 0. The index goes to the punch guide even when it is 0.
    /// </summary>
    static void RegSmithyBuild(E_TaskMsgType eTaskType, System.Object info)                 //装备打孔
    {
        if (CheckStatus()) return;
        LocalTaskSmithy smithyInfo = (LocalTaskSmithy)info;
        int iItemIndex = 0;
        if (smithyInfo.iType == 0)
        {
            CMD_G_ItemData item = MasterData.ReadPunchItem();
            iItemIndex = item.iIndex;
        }
        else
        {
            List<CMD_G_ItemData> itemList = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(smithyInfo.iType, itemList);
            if (itemList.Count == 0) iItemIndex = 0;
            else iItemIndex = itemList[0].iIndex;
        }
        GuideConfig.GuideEquipPunch(iItemIndex, false);
    }

    /// <summary>
    /// An iType of 0 looks for an earring-type item in the item bag. Unlike compose and punch, an
    /// index of 0 stops here with a toast instead of starting the guide.
    /// </summary>
    static void RegSmithyRefine(E_TaskMsgType eTaskType, System.Object info)                //装备洗练
    {
        if (CheckStatus()) return;
        LocalTaskSmithy smithyInfo = (LocalTaskSmithy)info;
        int iItemIndex = 0;
        if (smithyInfo.iType == 0)
        {
            iItemIndex = MasterData.HasItemOfType((int)enumELEMENTPOS.ELEMENTPOS_ITEMBAG, (int)enumItemSecondType.ItemSecondType_Earring);
        }
        else
        {
            List<CMD_G_ItemData> itemList = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(smithyInfo.iType, itemList);
            if (itemList.Count == 0) iItemIndex = 0;
            else iItemIndex = itemList[0].iIndex;
        }
        if (iItemIndex == 0)
        {
            Toast.Show("没有可洗练装备", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        GuideConfig.GuideEquipForge(iItemIndex, false);
    }

    /// <summary>
    /// The source equipment always comes from HasSmithingEquipment(false). The target comes from
    /// HasSmithingEquipment(true) when iType is 0, or from the first search hit. Only a missing
    /// target aborts; a source index of 0 is passed on as is.
    /// </summary>
    static void RegSmithyInherit(E_TaskMsgType eTaskType, System.Object info)               //装备继承
    {
        if (CheckStatus()) return;
        LocalTaskSmithy smithyInfo = (LocalTaskSmithy)info;
        int iTargetIndex = 0;
        int iItemIndex = MasterData.HasSmithingEquipment(false);
        if (smithyInfo.iType == 0)
        {
            iTargetIndex = MasterData.HasSmithingEquipment(true);
        }
        else
        {
            List<CMD_G_ItemData> itemList = new List<CMD_G_ItemData>();
            if (MasterItem.SearchItemData(smithyInfo.iType, itemList) > 0) iTargetIndex = itemList[0].iIndex;
        }
        if (iTargetIndex == 0)
        {
            Toast.Show("没有可继承装备", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        GuideConfig.GuideEquipInherit(new GuideConfig.InfoInherit(iTargetIndex, iItemIndex), false);

    }

    /// <summary>
    /// Both the equipment check and the gem check run before either result is acted on, so a player
    /// missing both sees two boxes. The guide starts only if both succeed.
    /// </summary>
    static void RegSmithyMosaic(E_TaskMsgType eTaskType, System.Object info)                //装备镶嵌
    {
        if (CheckStatus()) return;
        
        LocalTaskSmithy smithyInfo = (LocalTaskSmithy)info;
        CMD_G_ItemData embedItem = new CMD_G_ItemData();
        bool bSuccess = true;
        if (smithyInfo.iType == 0)
        {
            embedItem = MasterData.ReadEmbedItem();
        }
        else
        {
            List<CMD_G_ItemData> itemList = new List<CMD_G_ItemData>();
            if (MasterItem.SearchItemData(smithyInfo.iType, itemList) > 0)
            {
                embedItem = itemList[0];
            }
        }
        if (embedItem.iIndex == 0)
        {
            MessageBox.Show(MessageBox.MB.OK, "你没有有可镶嵌的装备！", null, null);
            bSuccess = false;
        }
        CMD_G_ItemData gemTemData = MasterData.ReadItemOfType
            ((int)enumItemSecondType.ItemSecondType_CompondGem, true);
        if (gemTemData.iIndex == 0)
        {
            MessageBox.Show(MessageBox.MB.OK, "你没有可镶嵌的道具！", null, null);
            bSuccess = false;
        }

        // The chosen socket is the first of the equipment's nSlot sockets whose gem is 0. It
        // defaults to 0 when every socket is filled or the equipment record has key 0.
        if (bSuccess)
        {
            int iSelect = 0;
            CMD_G_EquipData source = PlayerData.MyData.GetData<CMD_G_EquipData>((int)DataOfPlayer.MyDataType.EQUIP, embedItem.key);
            if (source.key != 0)
            {
                for (int i = 0; i < source.nSlot; i++)
                {
                    if (source.Gem[i] == 0)
                    {
                        iSelect = i;
                        break;
                    }
                }
            }

            GuideConfig.GuideEquipEmbed(new GuideConfig.InfoEmbed(embedItem.iIndex, gemTemData.iIndex, iSelect), false);
        }
        
    }

    static void ReciveBuilidngUpgradeTask(E_TaskMsgType eTaskType, System.Object taskInfo)  //建筑升级
    {
        if (CheckStatus()) return;
        LocalTaskUpgrade upgradeInfo = (LocalTaskUpgrade)taskInfo;
		// The grade is zeroed on the caller's payload object before the guide receives it, so the
		// sender's object changes too.
		upgradeInfo.iGrade = 0;
        GuideConfig.GuideBuildingUpgrade(upgradeInfo, false);
    }

    static void RegisterTaskOwnBuilding(E_TaskMsgType eTaskType, System.Object taskInfo)	//拥有建筑
    {
        if (CheckStatus()) return;
        LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;

        GuideConfig.GuideBuildingExist(cityInfo.iType, false);
    }

    /// <summary>
    /// Among buildings matching iType (0 matches all), the first one already waiting for harvest
    /// wins at once. Without one, a later producing building that has a grade or is unlocked
    /// replaces the earlier pick. A locked grade-0 producer is taken only when nothing is picked
    /// yet.
    /// </summary>
    public static void RegsterHarvest(E_TaskMsgType eTaskType, System.Object taskInfo)      //领取生产物
    {
        if (CheckStatus()) return;
        LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;

        BuildingDataInfo useInfo = null;
        foreach (BuildingDataInfo buildInfo in BuildingManager.buildingDataList.Values)
        {
            if (cityInfo.iType == 0 || cityInfo.iType == buildInfo.iBuildingType)
            {
                if (buildInfo.mainState == BuildingMainState.eHavest)
                {
                    useInfo = buildInfo;
                    break;
                }
                else if (buildInfo.bHasProductType)
                {
                    if (buildInfo.iBuildingGrade > 0 || useInfo == null || buildInfo.BeUnlocked())
                    {
                        useInfo = buildInfo;
                    }
                }
            }
        }

        if (useInfo != null)
        {
            GuideConfig.GuideBuildingHarvest(useInfo.iBuildingID, false);
        }
        else
        {
            Debug.LogError("NO Building Type = " + cityInfo.iType + " has Product");
        }
    }

    /// <summary>
    /// Among matching buildings, a built one (grade above 0) is always taken, and an idle one ends
    /// the scan. A grade-0 building is taken only if it is unlocked or nothing is picked yet. The
    /// guide then uses the first product in the chosen building's product list.
    /// </summary>
    public static void RegsterProduct(E_TaskMsgType eTaskType, System.Object taskInfo)      //立刻生产
    {
        if (CheckStatus()) return;
        LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;

        BuildingDataInfo useInfo = null;
        foreach (BuildingDataInfo buildInfo in BuildingManager.buildingDataList.Values)
        {
            if (cityInfo.iType == 0 || cityInfo.iType == buildInfo.iBuildingType)
            {
                if (buildInfo.iBuildingGrade > 0)
                {
                    useInfo = buildInfo;
                    if (buildInfo.mainState == BuildingMainState.eIdle) break;
                }
                else if (useInfo == null || buildInfo.BeUnlocked())
                {
                    useInfo = buildInfo;
                }
            }
        }

        if (useInfo != null)
        {
            GuideConfig.GuideBuildingProduct(new LocalTaskProduct()
            {
                iBID = useInfo.iBuildingID ,
                iProductID = useInfo.InfoAllProductType.iProductList[0]
            }, false);
        }
        else
        {
            Debug.LogError("NO Building Type = " + cityInfo.iType + " has Product");
        }
    }

    /// <summary>
    /// An iType of 0 takes the type of the first event in EventNetMsg.m_EventList, and an empty
    /// list leaves -1, which shows the no-event toast. Any other iType is cast straight to
    /// ENUM_EventType; values outside the listed cases fall to the default toast.
    /// </summary>
    static void RegsterEvent(E_TaskMsgType eTaskType, System.Object taskInfo)               //处理世界事件
    {
        if (CheckStatus()) return;
        LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;
        int iEventType = -1;
        if (cityInfo.iType == 0)
        {
            if (EventNetMsg.m_EventList.Count > 0)
            {
                iEventType = (int)EventNetMsg.m_EventList[0].et;
            }
        }
        else
        {
            iEventType = cityInfo.iType;
        }
        if (iEventType == -1)
        {
            Toast.Show("暂时没有事件，事件会再城市中随机发生", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        switch ((ENUM_EventType)iEventType)
        {
            case ENUM_EventType.EVENT_BUILDING:
                GuideBuildingEvent();
                break;
            case ENUM_EventType.EVENT_FIGHT:
                GuideEVENT_FIGHTEvent();
                break;
            case ENUM_EventType.EVENT_PET:
                Toast.Show("亲，此类事件已废弃多时了！", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_EventType.EVENT_TREASURE:
                GuideTreasureEvent();
                break;
            case ENUM_EventType.EVENT_WORKER:
                GuideWorkerEvent();
                break;
            default:
                Toast.Show("亲，错了！", null, "DynamicPrefabs/UIToast/Toast");
                break;
        }
    }

    /// <summary>
    /// iBuildingType is fixed at 0, so every building matches and the first one with a nonzero
    /// iEventID is guided to.
    /// </summary>
    static void GuideBuildingEvent()
    {
        int iBuildingType = 0;
        BuildingDataInfo useInfo = null;
        foreach (BuildingDataInfo buildInfo in BuildingManager.buildingDataList.Values)
        {
            if (iBuildingType == 0 || iBuildingType == buildInfo.iBuildingType)
            {
                if (buildInfo.iEventID != 0)
                {
                    useInfo = buildInfo;
                    break;
                }
            }
        }
        if (useInfo != null)
        {
            GuideConfig.GuideEventBuilding(useInfo.iBuildingID, false);
        }
        else
        {
            Toast.Show("现在没有建筑事件哦，请耐心等待。", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    /// <summary>
    /// The fight event guide is always started with -1 as its argument.
    /// </summary>
    static void GuideEVENT_FIGHTEvent()
    {
        GuideConfig.GuideEventFight(-1 , false);
    }

    static void GuideTreasureEvent()
    {
        GuideConfig.GuideEventChest(null , false);
    }

    static void GuideWorkerEvent()
    {
        GuideConfig.GuideEventWorker(null, false);
    }

    static void RegsterWorship(E_TaskMsgType eTaskType, System.Object taskInfo)             //武神膜拜
    {
        if (CheckStatus()) return;
        LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;
        GuideConfig.GuideBuildingWorship(cityInfo.iType, false);
    }

    static void RegsterRole(E_TaskMsgType eTaskType, System.Object taskInfo)                //东方神位
    {
        if (CheckStatus()) return;
        LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;
        GuideConfig.GuidePNCRole(cityInfo.iType, false);
    }

    static void RegsterArenaChest(E_TaskMsgType eTaskType, System.Object taskInfo)          //竞技场宝箱
    {
        if (CheckStatus()) return;
        GuideConfig.GuideArenaChest(null, false);
    }

    static void RegisterArenaFight(E_TaskMsgType eTaskType, System.Object taskInfo)			//竞技场挑战
    {
        if (CheckStatus()) return;
        GuideConfig.GuideArenaFight(null, false);
    }
	
	static void RegisterTaskRegion(E_TaskMsgType eTaskType, System.Object taskInfo)			//区域解锁任务
	{
		if (CheckStatus()) return;
		LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;
		GuideConfig.GuideRegionUnlock(cityInfo.iType, false);
	}
    
	/// <summary>
	/// The clan handlers skip CheckStatus and always pass false, whichever level is current.
	/// </summary>
	static void RegisterTaskClanJion(E_TaskMsgType eTaskType, System.Object taskInfo)			//行会加入任务
	{
		LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;
		GuideConfig.GuideClanCreate(cityInfo.iType, false);
	}
	
	static void RegisterTaskClanDonate(E_TaskMsgType eTaskType, System.Object taskInfo)			//行会捐献任务
	{
		LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;
		GuideConfig.GuideClanDonate(cityInfo.iType, false);
	}
	
	static void RegisterTaskClanProduct(E_TaskMsgType eTaskType, System.Object taskInfo)			//行会生产任务
	{
		LocalTaskCity cityInfo = (LocalTaskCity)taskInfo;
		GuideConfig.GuideClanProduct(cityInfo.iType, false);
	}

    /// <summary>
    /// Returns true and starts loading Town whenever the next level is not Town. It first sets
    /// TaskListPanel.m_bHasGuide and clears DuplicateMessage.m_ReOpen. Callers return at once on
    /// true, so no guide starts during that call.
    /// </summary>
    static bool CheckStatus()
    {
        if (Loading.NextLevelName != "Town")
        {
            TaskListPanel.m_bHasGuide = true; 
            DuplicateMessage.m_ReOpen = false;
            Loading.LoadLevel("Town");
            return true;
        }
        return false;
    }
    #endregion
}
