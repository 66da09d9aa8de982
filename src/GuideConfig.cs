/*
 * Maps guide kinds to handlers, most of which take an untyped parameter and a direct flag. In
 * direct mode a handler opens the target window, panel or building action at once. Otherwise it
 * points an arrow at the main-UI button, building, region lock or city object the player should
 * click. Arrow turns a scene object into its full hierarchy path and hands a single "OnClick" step
 * to GuideArrow. Building guides first scroll the building to the screen centre. Handlers that
 * find nothing to point at show a toast instead. The city fight-event and worker-event handlers
 * send an award request over the network in either mode.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 引导玩家去做一件事 (任务的本地消息, 城中的提示): 每个引导带一个参数;
/// bDirect 为 true 时直接打开目标 (窗口, 建筑的功能), 否则用引导箭头指向要点击的按钮或建筑
/// </summary>
public class GuideConfig
{
	/// <summary>
	/// The signature shared by most public handlers below. Each handler casts param to its own
	/// expected type, so a boxed value of another type throws InvalidCastException, and null throws
	/// when a value type is unboxed.
	/// </summary>
	public delegate void GuideDelegate(object param, bool bDirect);

	//副本: 世界与关卡 (从 0 起, -1 为任意), 扫荡, 精英难度
	public class InfoDungeon
	{
		/// <summary>
		/// World and level indexes count from 0. GuideDungeon treats a negative value as "any" and
		/// then skips preselecting a level.
		/// </summary>
		public int iMap;
		public int iDungeon;
		public bool bRaids;
		/// <summary>
		/// GuideDungeon stores 1 for elite and 0 for normal in the difficulty table.
		/// </summary>
		public bool bHard;

		public InfoDungeon(int iMap, int iDungeon, bool bRaids, bool bHard)
		{
			this.iMap = iMap;
			this.iDungeon = iDungeon;
			this.bRaids = bRaids;
			this.bHard = bHard;
		}
	}

	//镶嵌: 装备与宝石的格子, 镶入的孔
	public class InfoEmbed
	{
		public int iEquipIndex;
		public int iGemIndex;
		public int iSlot;

		public InfoEmbed(int iEquipIndex, int iGemIndex, int iSlot)
		{
			this.iEquipIndex = iEquipIndex;
			this.iGemIndex = iGemIndex;
			this.iSlot = iSlot;
		}
	}

	//继承: 继承的装备与被继承的装备
	public class InfoInherit
	{
		public int iTargetIndex;
		public int iSourceIndex;

		public InfoInherit(int iTargetIndex, int iSourceIndex)
		{
			this.iTargetIndex = iTargetIndex;
			this.iSourceIndex = iSourceIndex;
		}
	}

	#region 共用

	/// <summary>
	/// Walks up the parents, prepending each name, so Panel under UI gives "/UI/Panel". With the
	/// leading slash, GameObject.Find looks the path up from a scene root.
	/// </summary>
	static string PathOf(Transform t)
	{
		string strPath = t.name;
		for (t = t.parent; t != null; t = t.parent)
			strPath = t.name + "/" + strPath;
		return "/" + strPath;
	}

	//引导箭头指向 go, 点击它后引导结束
	internal static void Arrow(GameObject go)
	{
		// A null object is ignored. RunSingle clears any earlier guide steps, so this arrow
		// becomes the only step, and clicking the object ends the guide.
		if (go != null)
			GuideArrow.RunSingle(GuideStatus.Success, PathOf(go.transform), "OnClick", null, 6.0f, GuideMark.ArrowLayout.Vert);
	}

	//领主的窗口: 直接打开, 或者指向主界面的按钮 (技能, 阵法; 其他在包裹里)
	static void GuideWnd(string strWnd, bool bDirect)
	{
		MainUI ui = MainUI.Singleton;
		// Without a main UI there is no button to point at, so the window opens directly even in
		// arrow mode. Windows other than skill and array are reached through the bag button.
		if (bDirect || ui == null)
			MasterWnd.CreateNew(strWnd);
		else if (strWnd == "WndSkill")
			Arrow(ui.btnSkill.gameObject);
		else if (strWnd == "WndArray")
			Arrow(ui.btnArray.gameObject);
		else
			Arrow(ui.btnBag.gameObject);
	}

	//城中的建筑: 移到屏幕中心, 直接点击或者指向它
	static void GuideBuilding(BuildingDataInfo info, bool bDirect)
	{
		// Covers both a missing building entry and an entry whose scene model is absent.
		if (info == null || info.buildingModel == null)
		{
			Toast.Show("没有找到这个建筑");
			return;
		}

		//点击在移到中心之后 (提示先移除它的参数)
		ScenceMoveScript.MoveChildeToCenter(PathOf(info.buildingModel.transform), delegate { if (bDirect) info.buildingModel.OnClick(); });

		// In arrow mode the arrow is attached right after the scroll starts, not inside its
		// callback.
		if (!bDirect)
			Arrow(info.buildingModel.gameObject);
	}

	static void GuideBuilding(E_BuildingID eID, bool bDirect)
	{
		GuideBuilding(BuildingManager.GetBuildingData((int)eID), bDirect);
	}

	//建筑的功能窗口: 直接打开, 或者指向建筑
	static void GuideBuildingWnd(string strWnd, E_BuildingID eID, bool bDirect)
	{
		// Arrow mode points at the building rather than at the window.
		if (bDirect)
			MasterWnd.CreateNew(strWnd);
		else
			GuideBuilding(eID, false);
	}

	//铁匠铺的窗口 (iItemIndex: 要用的包裹中的道具)
	static void GuideSmithy(string strWnd, int iItemIndex, bool bDirect)
	{
		// Arrow mode does not use iItemIndex and only points at the smithy.
		if (!bDirect)
		{
			GuideBuilding(E_BuildingID.铁匠铺, false);
			return;
		}

		CMD_G_ItemData item = new CMD_G_ItemData();
		// When iItemIndex is 0 the lookup is skipped, and AutoSelected receives the freshly
		// constructed item's iID.
		if (iItemIndex != 0)
			MasterItem.SearchItemData(iItemIndex, ref item);
		// The selection is applied in the creation callback, once the window object exists. A
		// window without an EquipDesignWnd component gets no preselection.
		MasterWnd.CreateNew(strWnd, null, delegate(GameObject go) {
			EquipDesignWnd wnd = go.GetComponent<EquipDesignWnd>();
			if (wnd != null)
				wnd.AutoSelected = item.iID;
		});
	}

	static void GuideClan(bool bDirect)
	{
		// Arrow mode needs the main UI. Otherwise the window depends on membership: clan info when
		// ClanData.MyData is set, recruitment when it is not.
		if (!bDirect && MainUI.Singleton != null)
			Arrow(MainUI.Singleton.btnClan.gameObject);
		else if (ClanData.MyData != null)
			MasterWnd.Create("WndClanInfo");
		else
			MasterWnd.Create("WndClanRecruit");
	}

	#endregion

	#region 领主

	public static void GuideTalentLearn(object param, bool bDirect)
	{
		GuideWnd("WndTalent", bDirect);
	}

	public static void GuideRankUpgrade(object param, bool bDirect)
	{
		GuideWnd("WndRank", bDirect);
	}

	public static void GuideMasterEnchant(object param, bool bDirect)
	{
		GuideWnd("WndEnchant", bDirect);
	}

	public static void GuideItemBagEnlarge(object param, bool bDirect)
	{
		GuideWnd("WndBag", bDirect);
	}

	//param: 道具所在的格子
	public static void GuideItemUse(object param, bool bDirect)
	{
		GuideWnd("WndBag", bDirect);
	}

	//param: 技能ID
	public static void GuideSkillConfig(object param, bool bDirect)
	{
		GuideWnd("WndSkill", bDirect);
	}

	//param: 阵法
	public static void GuideArrayEnbattle(object param, bool bDirect)
	{
		GuideWnd("WndArray", bDirect);
	}

	#endregion

	#region 建筑

	//param: 建筑ID
	public static void GuideBuildingHarvest(object param, bool bDirect)
	{
		GuideBuilding(BuildingManager.GetBuildingData((int)param), bDirect);
	}

	//param: 建筑ID
	public static void GuideEventBuilding(object param, bool bDirect)
	{
		GuideBuilding(BuildingManager.GetBuildingData((int)param), bDirect);
	}

	//param: LocalTaskUpgrade (建筑类型, 等级)
	public static void GuideBuildingUpgrade(object param, bool bDirect)
	{
		LocalTaskUpgrade upgrade = (LocalTaskUpgrade)param;
		GuideBuilding(BuildingManager.FindBuilding(0, upgrade.iType, upgrade.iGrade), bDirect);
	}

	//param: 建筑类型 (0 为任意): 指向一座还没建造的
	public static void GuideBuildingExist(object param, bool bDirect)
	{
		int iType = (int)param;
		BuildingDataInfo useInfo = null;
		// Picks an unbuilt building (grade 0) of the given type and prefers an unlocked one. Each
		// match overwrites useInfo, and the loop stops at the first unlocked match. With locked A
		// and B and unlocked C, C is chosen; with only locked A and B, B is chosen. No match
		// leaves null, which ends in the toast.
		foreach (BuildingDataInfo info in BuildingManager.buildingDataList.Values)
		{
			if ((iType == 0 || info.iBuildingType == iType) && info.iBuildingGrade == 0)
			{
				useInfo = info;
				if (info.BeUnlocked())
					break;
			}
		}
		GuideBuilding(useInfo, bDirect);
	}

	//param: LocalTaskProduct (建筑, 产品)
	public static void GuideBuildingProduct(object param, bool bDirect)
	{
		LocalTaskProduct product = (LocalTaskProduct)param;
		// Direct mode opens the product panel for building iBID; arrow mode points at that
		// building.
		if (bDirect)
			BuildingProductPanel.Create(product.iBID);
		else
			GuideBuilding(BuildingManager.GetBuildingData(product.iBID), false);
	}

	//param: 兵营等级
	public static void GuideArmyTrain(object param, bool bDirect)
	{
		GuideBuildingWnd("WndArmyTrain", E_BuildingID.兵营, bDirect);
	}

	public static void GuideArmyAdvance(object param, bool bDirect)
	{
		GuideBuildingWnd("WndArmyUpgrade", E_BuildingID.兵营, bDirect);
	}

	//武神膜拜: 基地的祭天
	public static void GuideBuildingWorship(object param, bool bDirect)
	{
		// Arrow mode looks up the base building through FindBuilding with type 基地 and grade 0.
		if (bDirect)
			MasterWnd.CreateNew("WndSacrificeMain");
		else
			GuideBuilding(BuildingManager.FindBuilding(0, (int)E_BuildingType.基地, 0), false);
	}

	public static void GuidePetFeed(object param, bool bDirect)
	{
		if (bDirect)
			PetCavePanel.Create();
		else
			GuideBuilding(E_BuildingID.驯龙场, false);
	}

	public static void GuideArenaChest(object param, bool bDirect)
	{
		if (bDirect)
			BuildingFunctionPanel.ClickArena(0);
		else
			GuideBuilding(E_BuildingID.竞技场, false);
	}

	public static void GuideArenaFight(object param, bool bDirect)
	{
		GuideArenaChest(param, bDirect);
	}

	//param: 幻境战报或连胜战报
	public static void GuideTowerFight(object param, bool bDirect)
	{
		if (bDirect)
			TowerMainPanel.Create();
		else
			GuideBuilding(E_BuildingID.元素塔, false);
	}

	//param: 资源点事件数
	public static void GuideClanEvent(object param, bool bDirect)
	{
		if (bDirect)
			ResourceScencePanel.Create(null);
		else
			GuideBuilding(E_BuildingID.传送门, false);
	}

	//图腾形象开放: 指向图腾
	public static void GuideTotemImage()
	{
		GuideBuilding(E_BuildingID.图腾, false);
	}

	//param: 区域ID (0 为任意一个未解锁的)
	public static void GuideRegionUnlock(object param, bool bDirect)
	{
		int iRegion = (int)param;
		LockItem lockItem = null;
		// Takes the first region, in m_LockInfo's enumeration order, that matches the ID (or any
		// region for 0), is not in the unlocked set and has a lock object. A specific ID that is
		// already unlocked therefore ends in the toast.
		foreach (KeyValuePair<int, LockItem> pair in MapLock.m_LockInfo)
		{
			if ((iRegion == 0 || pair.Key == iRegion) && !MapLock.m_unLockInfo.Contains(pair.Key) && pair.Value != null)
			{
				lockItem = pair.Value;
				break;
			}
		}

		// Direct mode sends OnClick to the lock object, as if it had been tapped.
		if (lockItem == null)
			Toast.Show("没有需要解锁的区域");
		else if (bDirect)
			lockItem.SendMessage("OnClick");
		else
			Arrow(lockItem.gameObject);
	}

	//param: 城中的人物 (MainUI.FUNC 中 _Role 之后的序号, 0 为任意)
	public static void GuidePNCRole(object param, bool bDirect)
	{
		int iType = (int)param;
		GameObject goRole = null;
		// Tries role slots 1 to 4 as FUNC values after _Role under NPCRole.strRoot, and stops at
		// the first object found. Param 2 looks only for _Role+2, and param 0 takes the first of
		// the four that is present. Values outside 0 to 4 find nothing.
		for (int i = 1; i <= 4 && goRole == null; i++)
		{
			if (iType == 0 || iType == i)
				goRole = GameObject.Find(NPCRole.strRoot + "/" + (MainUI.FUNC)((int)MainUI.FUNC._Role + i));
		}

		if (goRole == null)
			Toast.Show("这个人物还没有出现");
		else if (bDirect)
			goRole.SendMessage("OnClick");
		else
			Arrow(goRole);
	}

	#endregion

	#region 城市事件

	//param: 宝箱 (Treasure), null 为任意
	public static void GuideEventChest(object param, bool bDirect)
	{
		// A param that is not a Treasure is handled like null.
		Treasure treasure = param as Treasure;
		if (treasure == null)
		{
			GameObject goEvent = GameObject.Find("CityEvent");
			if (goEvent != null)
				treasure = goEvent.GetComponentInChildren<Treasure>();
		}

		// The scroll callback checks treasure again because it runs after the move, when the chest
		// may already have been destroyed. Unity's overloaded null check reports a destroyed
		// object as null.
		if (treasure == null)
			Toast.Show("暂时没有宝箱事件");
		else if (bDirect)
			ScenceMoveScript.MoveChildeToCenter(PathOf(treasure.transform), delegate { if (treasure != null) treasure.SendMessage("OnClick"); });
		else
			Arrow(treasure.gameObject);
	}

	//param: 战斗事件的位置, -1 为任意
	public static void GuideEventFight(object param, bool bDirect)
	{
		int idx = (int)param;
		// For a negative param, scans m_Events for a nonzero slot. The idx < 0 condition stops the
		// loop at the first one, so {0,0,7,3} gives 2.
		for (int i = 0; idx < 0 && i < BattleEventManager.m_Events.Length; i++)
		{
			if (BattleEventManager.m_Events[i] != 0)
				idx = i;
		}

		// Rejects an index that is still negative, out of range or points to an empty slot before
		// any request is sent.
		if (idx < 0 || idx >= BattleEventManager.m_Events.Length || BattleEventManager.m_Events[idx] == 0)
		{
			Toast.Show("暂时没有战斗事件");
			return;
		}

		EventNetMsg.SendApplyEventAward(idx, 0, (int)ENUM_EventType.EVENT_FIGHT);
	}

	//param: 有事件的工人 (Worker), null 为任意
	public static void GuideEventWorker(object param, bool bDirect)
	{
		Worker worker = param as Worker;
		if (worker == null)
		{
			// Takes the first created worker, in list order, that has a pending event; null
			// entries are skipped.
			foreach (Worker wk in WorkerMain.m_createdWorker)
			{
				if (wk != null && wk.iEventID != 0)
				{
					worker = wk;
					break;
				}
			}
		}

		// Checks iEventID again because a Worker passed in as param did not go through the loop's
		// filter.
		if (worker == null || worker.iEventID == 0)
		{
			Toast.Show("暂时没有工人事件");
			return;
		}

		EventNetMsg.SendApplyEventAward(worker.iEventID, 0, (int)ENUM_EventType.EVENT_WORKER);
	}

	#endregion

	#region 铁匠铺

	//param: 道具ID (0 为任意)
	public static void GuideEquipSmithing(object param, bool bDirect)
	{
		GuideSmithy("WndSmithing", 0, bDirect);
	}

	//param: 合成的图纸或碎片所在的格子
	public static void GuideEquipCompose(object param, bool bDirect)
	{
		// param must be a boxed int bag slot; the item in that slot is preselected in the design
		// window.
		GuideSmithy("WndDesign", (int)param, bDirect);
	}

	//param: 装备所在的格子
	public static void GuideEquipPunch(object param, bool bDirect)
	{
		GuideSmithy("WndEmbed", (int)param, bDirect);
	}

	//param: 装备所在的格子
	public static void GuideEquipForge(object param, bool bDirect)
	{
		GuideSmithy("WndForge", (int)param, bDirect);
	}

	//param: InfoEmbed
	public static void GuideEquipEmbed(object param, bool bDirect)
	{
		GuideSmithy("WndEmbed", ((InfoEmbed)param).iEquipIndex, bDirect);
	}

	//param: InfoInherit
	public static void GuideEquipInherit(object param, bool bDirect)
	{
		// Preselects the target equipment, the one that receives the inheritance.
		GuideSmithy("WndInherit", ((InfoInherit)param).iTargetIndex, bDirect);
	}

	#endregion

	#region 副本, 战队, 世界BOSS

	//param: InfoDungeon; 副本界面打开时选中这一关
	public static void GuideDungeon(object param, bool bDirect)
	{
		// param must be a non-null InfoDungeon, because its fields are read before any check.
		InfoDungeon info = (InfoDungeon)param;
		// The level's difficulty entry is set only when both indexes are non-negative and
		// GuideScene returns a positive value. This happens before the dungeon window is created
		// or its button is pointed at.
		if (info.iMap >= 0 && info.iDungeon >= 0 && DuplicateScenario.GuideScene(info.iMap, info.iDungeon) > 0)
			DuplicateScenario.difficulty[info.iMap][info.iDungeon] = info.bHard ? 1 : 0;

		if (bDirect || MainUI.Singleton == null)
			DuplicateScenario.Create();
		else
			Arrow(MainUI.Singleton.btnDungeon.gameObject);
	}

	//param: InfoDungeon
	public static void GuideTeamDungeon(object param, bool bDirect)
	{
		// Opens the team dungeon window directly, or when there is no main UI; otherwise points at
		// its button.
		if (bDirect || MainUI.Singleton == null)
			MasterWnd.Create("TeamDuplicate/WndTeamDuplicate");
		else
			Arrow(MainUI.Singleton.btnTeamDuplicate.gameObject);
	}

	public static void GuideClanCreate(object param, bool bDirect)
	{
		GuideClan(bDirect);
	}

	public static void GuideClanDonate(object param, bool bDirect)
	{
		GuideClan(bDirect);
	}

	public static void GuideClanProduct(object param, bool bDirect)
	{
		GuideClan(bDirect);
	}

	//众神之战: 世界BOSS窗口 (造物主遗迹的按钮也用它打开)
	public static void GuideBossWnd(object param, bool bDirect)
	{
		// This guide has no arrow form and opens the window in either mode.
		MasterWnd.CreateNew("WorldBoss/WndWorldBossInfo");
	}

	//神明影响: 显示BOSS的增益
	public static void GuideBossBuff(object param, bool bDirect)
	{
		WndBossEffect.Create();
	}

	#endregion
}
