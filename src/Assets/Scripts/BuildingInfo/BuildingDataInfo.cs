/*
 * Holds one building's config and live state. The constructor reads the building, type and product
 * rows from ScriptInfo. Server handlers then call the Set methods, which store grade, end times,
 * events or awards and, through SetState, refresh the attached BuildingModel if there is one.
 * Remaining times are derived from end times against Time.time, so they count down without further
 * messages. Static members keep the civilization grade and the skin index derived from it, which
 * the default atlas lookup uses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一个建筑的数据: 配置 (建筑表, 类型的产品, 升级) 与服务器给的状态 (等级, 升级/生产的剩余时间, 事件, 收获);
/// 状态改变时刷新建筑模型
/// </summary>
public class BuildingDataInfo
{
	//建筑的主状态
	public static class eMainState
	{
		public const BuildingMainState eStateNomal = BuildingMainState.eFree;	//正常 (空闲)
	}

	static int s_iCiviliGrade = 0;
	static int s_iSkin = 0;				//按文明等级的建筑外观

	public int iBuildingID;
	public int iBuildingType;
	public string strBuildingName = string.Empty;
	public string strBuildingDes = string.Empty;
	public BuildingModel buildingModel;

	public int iEventID;				//建筑事件, 0 为没有
	public int iEventIndex;
	/// <summary>
	/// Copy of iEventIndex, taken when the event award arrives.
	/// </summary>
	public int iEventSavedIndex;
	public AwardItemsInfo awardInfo;	//收获的奖励

	G_Building m_infoBuilding;
	G_BuildTypeProductType m_infoProduct;
	int m_iGrade;
	BuildingMainState m_eState = BuildingMainState.eFree;
	int m_iProductType;
	int m_iProductTime;
	/// <summary>
	/// End times are Time.time values; 0 makes the derived time left read 0.
	/// </summary>
	float m_fProductEnd;
	float m_fUpgradeEnd;

	/// <summary>
	/// The building row supplies iBT, which then keys both the type name and the product-type row
	/// for that type.
	/// </summary>
	public BuildingDataInfo(int iID)
	{
		iBuildingID = iID;
		m_infoBuilding = new G_Building();
		ScriptInfo.GetBuildingData(iID, ref m_infoBuilding);
		iBuildingType = m_infoBuilding.iBT;

		G_BuildingType buildingType = new G_BuildingType();
		ScriptInfo.GetBuildingTypeData(iBuildingType, ref buildingType);
		strBuildingName = Converter.Bytes2String(buildingType.strName);

		m_infoProduct = new G_BuildTypeProductType();
		ScriptInfo.Find(r => r.iBT == iBuildingType, ref m_infoProduct);
	}

	#region 文明等级与外观
	public static int iCiviliGrade
	{
		get { return s_iCiviliGrade; }
	}

	/// <summary>
	/// Picks the skin of the largest key not above iGrade: grade 5 gives key 3 and skin 3, while
	/// grade 0 matches no key and keeps the previous skin. Existing models are repainted only when
	/// bUpgrade is set.
	/// </summary>
	public static void SetCiviliGrade(int iGrade, bool bUpgrade)
	{
		s_iCiviliGrade = iGrade;

		int iKey = -1;
		foreach (KeyValuePair<int, int> kv in BuildingDefine.m_CiviliAndBuildingSkin)
		{
			if (kv.Key <= iGrade && kv.Key > iKey)
			{
				iKey = kv.Key;
				s_iSkin = kv.Value;
			}
		}

		if (bUpgrade)
			UpdateAllBuildingSkin();
	}

	public static void UpdateAllBuildingSkin()
	{
		// Buildings without a model are skipped.
		foreach (BuildingDataInfo info in BuildingManager.buildingDataList.Values)
		{
			if (info.buildingModel != null)
				info.buildingModel.UpdateAtlas();
		}
	}

	//建筑类型的图集; iIndex 小于 0 时按文明等级的外观
	public static void GetBuildingAtalas(int iType, CallBackFun fun, int iIndex)
	{
		BuildingManager.GetBuildingAtlas(iType, iIndex < 0 ? s_iSkin : iIndex, fun);
	}

	public void GetBuildingAtlas(CallBackFun fun, int iIndex = -1)
	{
		GetBuildingAtalas(iBuildingType, fun, iIndex);
	}
	#endregion

	#region 配置
	public G_Building InfoBulding
	{
		get { return m_infoBuilding; }
	}

	public G_BuildTypeProductType InfoAllProductType
	{
		get { return m_infoProduct; }
	}

	public bool bHasProductType
	{
		get { return m_infoProduct.iNum > 0; }
	}

	//升到下一级的配置
	public G_BuildingUpgrade InfoBuildingUpgrade
	{
		get
		{
			G_BuildingUpgrade row = new G_BuildingUpgrade();
			// Looks up the row for grade m_iGrade + 1 afresh on every call.
			ScriptInfo.Find(r => r.iBID == iBuildingID && r.iGrade == m_iGrade + 1, ref row);
			return row;
		}
	}

	public bool bMaxGrade
	{
		get
		{
			G_BuildingUpgrade row = new G_BuildingUpgrade();
			// True when Find returns 0 for the next grade's row.
			return ScriptInfo.Find(r => r.iBID == iBuildingID && r.iGrade == m_iGrade + 1, ref row) == 0;
		}
	}
	#endregion

	#region 开放条件
	//所在区域是否已解锁 (建筑表没有区域时总是已解锁)
	//当前等级的产量
	public int GetProductMax()
	{
		G_BuildingUpgrade row = new G_BuildingUpgrade();
		// Uses the current grade's row, unlike InfoBuildingUpgrade, which uses the next grade's
		// row.
		ScriptInfo.Find(r => r.iBID == iBuildingID && r.iGrade == m_iGrade, ref row);
		return row.iProductMax;
	}

	//下一个增加工人的等级
	public bool GetWorkerAdd(ref int iLevel, ref int iWorkerAdd)
	{
		G_BuildingUpgrade row = new G_BuildingUpgrade();
		// Looks for a row above the current grade that adds workers; when Find returns 0, it
		// returns false and leaves the ref arguments untouched.
		if (ScriptInfo.Find(r => r.iBID == iBuildingID && r.iGrade > m_iGrade && r.iWorkerAdd > 0, ref row) == 0)
		{
			return false;
		}
		iLevel = row.iGrade;
		iWorkerAdd = row.iWorkerAdd;
		return true;
	}

	//下一个开启新生产模式的等级
	public bool GetProductOpenGrade(ref int iLevel)
	{
		G_BuildingUpgrade row = new G_BuildingUpgrade();
		if (ScriptInfo.Find(r => r.iBID == iBuildingID && r.iGrade > m_iGrade && r.iOpenProduct > 0, ref row) == 0)
		{
			return false;
		}
		iLevel = row.iGrade;
		return true;
	}

	public bool GetRegionOpened(ref int iRegion)
	{
		// Always reports region 0 and returns true.
		iRegion = 0;
		return true;
	}

	//领主等级是否足够, 不够时给出需要的等级
	public bool GetOpenState(ref int iMasterLevel, ref int iCiviliLevel)
	{
		iMasterLevel = 0;
		iCiviliLevel = 0;
		// Only the master grade is compared here; iCiviliLevel stays 0.
		if (TownMain.GetMasterInfo().iGrade < m_infoBuilding.iMasterGrade)
		{
			iMasterLevel = m_infoBuilding.iMasterGrade;
			return false;
		}
		return true;
	}

	//开放建筑的任务: 不需任务时为 -1, 任务尚在进行 (未完成) 时为 0
	public int GetFinishTaskID()
	{
		int iTaskID = m_infoBuilding.iTaskID;
		if (iTaskID == 0)
			return -1;
		// A task still listed in TASKS.m_taskData gives 0, which blocks BeUnlockedVip; a task no
		// longer listed gives its ID, which passes.
		return TASKS.m_taskData.ContainsKey(iTaskID) ? 0 : iTaskID;
	}

	//除 VIP 之外的条件都满足
	public bool BeUnlockedVip()
	{
		int iRegion = 0, iMasterLevel = 0, iCiviliLevel = 0;
		// Short-circuits in the order region, master grade, task.
		return GetRegionOpened(ref iRegion) && GetOpenState(ref iMasterLevel, ref iCiviliLevel) && GetFinishTaskID() != 0;
	}

	public bool BeUnlocked()
	{
		// Adds the VIP check for this building ID on top of the other conditions.
		return BeUnlockedVip() && VIPMain.CheckBuildingOpenOr(iBuildingID);
	}
	#endregion

	#region 状态
	public int iBuildingGrade
	{
		get { return m_iGrade; }
	}

	public BuildingMainState mainState
	{
		get { return m_eState; }
	}

	public int iUpGradeTimeLeft
	{
		// Truncates, so 12.7 seconds left reads 12; an end time that is zero or already passed
		// gives 0.
		get { return Mathf.Max(0, (int)(m_fUpgradeEnd - Time.time)); }
	}

	public int iProductTimeLeft
	{
		get { return Mathf.Max(0, (int)(m_fProductEnd - Time.time)); }
	}

	public int GetTotalProductTime()
	{
		return m_iProductTime;
	}

	//收获或事件的图标
	public string strEventIcon
	{
		get { return m_eState == BuildingMainState.eHavest ? "icon_shiqu" : "bt_shijian"; }
	}

	/// <summary>
	/// The state changes in the Set methods reach the model through here; ClearData sets m_eState
	/// directly instead.
	/// </summary>
	void SetState(BuildingMainState eState)
	{
		m_eState = eState;
		if (buildingModel != null)
			buildingModel.SetStateSprite(eState);
	}

	/// <summary>
	/// A finished upgrade clears the upgrade end time and enters eUpGraded, while a plain grade
	/// sync only repaints the atlas.
	/// </summary>
	public void SetGrade(int iGrade, bool bUpgrade)
	{
		m_iGrade = iGrade;
		if (bUpgrade)
		{
			m_fUpgradeEnd = 0;
			SetState(BuildingMainState.eUpGraded);
		}
		else if (buildingModel != null)
		{
			buildingModel.UpdateAtlas();
		}
	}

	public void SetUpgradeTime(int iTime)
	{
		// For example, 300 seconds set at Time.time 10 ends at 310.
		m_fUpgradeEnd = Time.time + iTime;
		SetState(BuildingMainState.eUpGrading);
	}

	public void SetProductType(int iProductType)
	{
		m_iProductType = iProductType;
	}

	//iProductType 为 0 时是请求生产时设的产品 (SetProductType); iNeedTime 是剩余时间, 为 0 时是产品的整个生产时间
	public void SetBuildingProduct(int iProductType, int iNeedTime = 0)
	{
		// A value of 0 keeps the product stored earlier.
		if (iProductType != 0)
			m_iProductType = iProductType;
		G_BuildingProductInfo product = new G_BuildingProductInfo();
		ScriptInfo.GetProductInfo(m_iProductType, ref product);
		if (iNeedTime == 0)
			iNeedTime = product.iNeedTime;
		// The total is the larger of the configured and remaining times. With 600 configured and
		// 200 left, the total stays 600 and production ends 200 seconds from now; with 800 left,
		// the total rises to 800.
		m_iProductTime = Mathf.Max(product.iNeedTime, iNeedTime);
		m_fProductEnd = Time.time + iNeedTime;
		SetState(BuildingMainState.eProducting);
	}

	public void SetBuildingCanHavest()
	{
		// Zeroing the end time makes iProductTimeLeft read 0.
		m_fProductEnd = 0;
		SetState(BuildingMainState.eHavest);
	}

	public void SetBuildingHavestSuc(ref AwardItemsInfo award)
	{
		awardInfo = award;
		SetState(BuildingMainState.eHavested);
	}

	public void SetBuldingFree()
	{
		SetState(BuildingMainState.eFree);
	}

	//服务器推送的建筑事件
	public void SetBuildingEvent(int iID, int iIndex)
	{
		iEventID = iID;
		iEventIndex = iIndex;
		SetState(BuildingMainState.eEvent);
	}

	public void SetBuildingEventTimeOut()
	{
		iEventID = 0;
		SetState(BuildingMainState.eEventTimeOut);
	}

	//领取了事件奖励: 事件结束, 奖励飘起并弹出奖励面板
	public void SetBuildingEventAward(AwardItemsInfo award)
	{
		iEventID = 0;
		// Kept because iEventID has just been cleared.
		iEventSavedIndex = iEventIndex;
		awardInfo = new AwardItemsInfo();
		SetState(BuildingMainState.eEvented);
		// Stored after SetState, so the state change sees a fresh AwardItemsInfo, and the real
		// award is in place before BuildingGetEventAward is sent to the model.
		awardInfo = award;
		if (buildingModel != null)
			buildingModel.SendMessage("BuildingGetEventAward");
	}

	/// <summary>
	/// Resets the fields directly rather than through SetState, and drops the model link, so the
	/// old model gets no state sprite update.
	/// </summary>
	public void ClearData()
	{
		m_iGrade = 0;
		m_eState = BuildingMainState.eFree;
		m_iProductType = 0;
		m_iProductTime = 0;
		m_fProductEnd = 0;
		m_fUpgradeEnd = 0;
		iEventID = 0;
		iEventIndex = 0;
		iEventSavedIndex = 0;
		awardInfo = new AwardItemsInfo();
		buildingModel = null;
	}
	#endregion
}
