/*
 * Drives a city worker through its move and arrival cycle. StartWork places the worker at a map
 * point and then idles it, walks it or runs it toward the building's map point. MoveEnd decides
 * what follows each arrival. GoBack marks the walk as final, so the next arrival destroys the
 * worker.
 */
using UnityEngine;

/// <summary>
/// 城市中的工人: 从营地走到建筑去工作, 没有工作时闲逛
/// </summary>
public class Worker : CityObject
{
	public const string PATH = "DynamicPrefabs/City/Worker";

	public int iEventID = 0;						//工人事件, 0 为没有
	public string strEventIcon = "icon_gongren1";	//事件图标

	E_WorkerMainState m_eState;
	int m_iBuildingID;								//工作的建筑, 0 为没有
	bool m_bBack = false;							//收工: 走回营地后消失

	public E_WorkerMainState eState
	{
		get { return m_eState; }
	}

	public int iBuildingID
	{
		get { return m_iBuildingID; }
	}

	public void StartWork(int iFromMapID, int iBuildingID, E_WorkerMainState eState, E_GoToWorkType eGoType)
	{
		m_eState = eState;
		m_iBuildingID = iBuildingID;
		Init(iFromMapID);

		// A building ID of 0 means there is no job, so the worker idles.
		if (iBuildingID == 0)
			BaseAI();
		else if (eGoType == E_GoToWorkType.eNomal)
			WalkTo(CityMap.BuildIdToMapId(iBuildingID));
		else
			RunTo(CityMap.BuildIdToMapId(iBuildingID));
	}

	//收工, 走回营地
	public void GoBack(int iCampMapID)
	{
		m_bBack = true;
		WalkTo(iCampMapID);
	}

	protected override void MoveEnd()
	{
		if (m_bBack)
			Destroy(gameObject);
		else if (m_iBuildingID == 0)
			BaseAI();
		else
			Stay(0);		//在建筑旁工作
	}
}
