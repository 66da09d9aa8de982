/*
 * Spawns worker objects for buildings or for free roaming in the city, tracks them in
 * m_createdWorker, and takes them away again. Each worker starts at the camp map node
 * m_iCampMapID, which is picked at random from the empty boxes and picked again whenever its node
 * no longer exists. All removal goes through RemoveWorkers with a predicate, a count limit, and a
 * choice between walking back to the camp and being destroyed at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 工人管理: 建筑开工时派出工人, 完工时收回
/// </summary>
public class WorkerMain
{
	const string CITY_ROOT = "PanelGame/City";

	public static List<Worker> m_createdWorker = new List<Worker>();

	//建筑类型 => 生产时工人的状态
	public static Dictionary<E_BuildingType, E_WorkerMainState> m_buildingProductType = new Dictionary<E_BuildingType, E_WorkerMainState>();

	static int m_iCampMapID = 0;		//工人出发的营地

	static WorkerMain()
	{
		foreach (E_BuildingType eType in System.Enum.GetValues(typeof(E_BuildingType)))
		{
			// Every building type maps to eCreateBuild except E_BuildingType.驯龙场, which maps to
			// eTrainPet.
			m_buildingProductType[eType] = eType == E_BuildingType.驯龙场 ? E_WorkerMainState.eTrainPet : E_WorkerMainState.eCreateBuild;
		}
	}

	//区域解锁后重新选营地
	public static void InitCampMapID()
	{
		m_iCampMapID = CityMap.RandEmptyBoxID();
	}

	/// <summary>
	/// 派工人去 target (建筑); target 为空时工人在城里乱跑 (红包活动, 工人事件); 返回最后派出的工人
	/// </summary>
	public static Worker StartWork(Component target, int iMaxWorker, int iWorkerCost, E_WorkerMainState eState, E_GoToWorkType eGoType)
	{
		// The sign of the cost is ignored, and iMaxWorker <= 0 means no cap: a cost of -5 with a
		// max of 3 gives 3 workers, and a cost of 0 gives none and returns null.
		int iCount = Mathf.Abs(iWorkerCost);
		if (iMaxWorker > 0)
			iCount = Mathf.Min(iCount, iMaxWorker);

		BuildingModel model = target as BuildingModel;
		GameObject goParent = model != null ? model.transform.parent.gameObject : GameObject.Find(CITY_ROOT);
		if (goParent == null)
			return null;

		if (CityMap.GetNodeByID(m_iCampMapID) == null)
			InitCampMapID();
		if (CityMap.GetNodeByID(m_iCampMapID) == null)
			return null;

		Worker wk = null;
		for (int i = 0; i < iCount; i++)
		{
			GameObject go = AssetBundleLoader.AddChild(Worker.PATH, goParent);
			wk = go.GetComponent<Worker>();
			m_createdWorker.Add(wk);
			wk.StartWork(m_iCampMapID, model != null ? model.m_iMapID : 0, eState, eGoType);
		}
		// Only the last spawned worker is returned.
		return wk;
	}

	//收回建筑的工人 (走回营地)
	public static void RecoverWorker(int iBuildingID)
	{
		RemoveWorkers(delegate(Worker wk) { return wk.iBuildingID == iBuildingID; }, int.MaxValue, true);
	}

	//删除 iCount 个红包工人
	public static void DeleteRedBag(int iCount)
	{
		RemoveWorkers(delegate(Worker wk) { return wk.eState == E_WorkerMainState.eRedBag; }, iCount, false);
	}

	public static void AllStopWork()
	{
		RemoveWorkers(delegate(Worker wk) { return true; }, int.MaxValue, false);
	}

	//不在升级或生产中的建筑收回工人
	public static void UpdateWorkerSystem()
	{
		RemoveWorkers(delegate(Worker wk)
		{
			BuildingDataInfo info = BuildingManager.GetBuildingData(wk.iBuildingID);
			return info != null && info.mainState != BuildingMainState.eUpGrading && info.mainState != BuildingMainState.eProducting;
		}, int.MaxValue, true);
	}

	static void RemoveWorkers(System.Predicate<Worker> match, int iCount, bool bWalkBack)
	{
		// Destroyed workers compare equal to null in Unity, so they are purged first.
		m_createdWorker.RemoveAll(delegate(Worker wk) { return wk == null; });
		// FindAll returns a copy, so removing from m_createdWorker inside the loop leaves the
		// enumeration intact; an iCount of 2 removes two matches and stops at the third.
		foreach (Worker wk in m_createdWorker.FindAll(match))
		{
			if (iCount-- <= 0)
				break;
			m_createdWorker.Remove(wk);
			// Without a camp node the worker is destroyed, even when walking back was asked for.
			if (bWalkBack && CityMap.GetNodeByID(m_iCampMapID) != null)
				wk.GoBack(m_iCampMapID);
			else
				Object.Destroy(wk.gameObject);
		}
	}
}
