/*
 * Keeps the city events pushed by the server in the static m_EventList and mirrors them into the
 * town. Building events go onto the building's data, fight events go into
 * BattleEventManager.m_Events at their index, and treasure or worker events spawn a chest or a
 * wandering worker. Events are identified by the pair of type and index. Claiming an award takes
 * two steps: SendApplyEventAward records the request in m_stApply, and the award reply later
 * removes that recorded event and pays out, so only the latest request is remembered. A timeout
 * removes an event without paying.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 城市事件: 服务器推送的事件 (建筑, 宝箱, 工人, 战斗), 领取事件奖励, 超时的事件
/// </summary>
public class EventNetMsg : EventParser
{
	public static List<CMD_G_Event> m_EventList = new List<CMD_G_Event>();
	static CMD_G_AwardEvent m_stApply;		//领取中的事件

	public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_EVENT_CITY; } }

	public override List<CMD_GAME> listSubMessages
	{
		get { return new List<CMD_GAME>() { CMD_GAME.SUB_G_EVENT, CMD_GAME.SUB_G_TIMEOUT_EVENT, CMD_GAME.SUB_G_EVENT_AWARD }; }
	}

	public static void SendApplyEventAward(int iIndex, int iAwardID, int iEventType)
	{
		CMD_G_AwardEvent stAE = new CMD_G_AwardEvent();
		stAE.dwUserID = PlayerInfo.m_dwGameID;
		stAE.iIndex = iIndex;
		stAE.iAwardID = iAwardID;
		stAE.et = iEventType;
		// Kept so SUB_G_EVENT_AWARD knows which event the reply belongs to; a second request
		// before the reply overwrites it.
		m_stApply = stAE;

		byte[] bmsg = Converter.Struct2Bytes<CMD_G_AwardEvent>(stAE);
		HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_EVENT);
	}

	void SUB_G_EVENT(CMD_Net_Mes nm)
	{
		// One message can carry several events; each is stored before it is shown, so
		// ShowCityEvents can show it again on a later town entry.
		foreach (CMD_G_Event ev in Converter.Bytes2Structs<CMD_G_Event>(nm.byteData, 0))
		{
			m_EventList.Add(ev);
			if (ev.et == (int)ENUM_EventType.EVENT_BUILDING)
				BuildingManager.GetBuildingData(ev.iBID).SetBuildingEvent(ev.iEventID, ev.iIndex);
			else if (ev.et == (int)ENUM_EventType.EVENT_FIGHT)
				BattleEventManager.m_Events[ev.iIndex] = ev.iEventID;
			ShowEvent(ev);
		}
	}

	void SUB_G_TIMEOUT_EVENT(CMD_Net_Mes nm)
	{
		CMD_G_Event ev = Converter.Bytes2Struct<CMD_G_Event>(nm.byteData);
		// RemoveEvent cleans up fight, treasure and worker events; building events are reset here
		// instead.
		RemoveEvent(ev.et, ev.iIndex);
		if (ev.et == (int)ENUM_EventType.EVENT_BUILDING)
		{
			BuildingManager.GetBuildingData(ev.iBID).SetBuildingEventTimeOut();
			GuidePrompt.RefreshPrompt(GuidePrompt.CaptionBuildingEvent, ev.iBID);
		}
	}

	//领取的奖励 (回复领取中的事件): 加到领主的资源上, 建筑的奖励动画与奖励面板
	void SUB_G_EVENT_AWARD(CMD_Net_Mes nm)
	{
		CMD_G_AwardEvent stAE = Converter.Bytes2Struct<CMD_G_AwardEvent>(nm.byteData);
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		master.iGold += stAE.iGold;
		master.iFood += stAE.iFood;
		master.iCiviliNum += stAE.iCiviliNum;
		TownMain.SetMasterInfo(master);

		// The event is looked up from the recorded request, not from the reply.
		CMD_G_Event ev = RemoveEvent(m_stApply.et, m_stApply.iIndex);
		if (ev.et == (int)ENUM_EventType.EVENT_BUILDING)
			BuildingManager.GetBuildingData(ev.iBID).SetBuildingEventAward(new AwardItemsInfo() { iGold = stAE.iGold, iFood = stAE.iFood, iCivi = stAE.iCiviliNum, iProp1 = stAE.iProp1, iProp2 = stAE.iProp2 });
		else
			EventAwardPanel.Create(stAE);
	}

	//进入城镇: 城里显示所有的事件
	public static void ShowCityEvents()
	{
		foreach (CMD_G_Event ev in m_EventList)
			ShowEvent(ev);
	}

	//在城里时显示宝箱与工人; 各自的提示
	static void ShowEvent(CMD_G_Event ev)
	{
		// Null when the city is not loaded; chest and worker events are then not spawned but stay
		// listed for ShowCityEvents.
		GameObject goEvent = GameObject.Find("PanelGame/City/CityEvent");
		switch ((ENUM_EventType)ev.et)
		{
			case ENUM_EventType.EVENT_BUILDING:
				GuidePrompt.PromptBuldingEvent(BuildingManager.GetBuildingData(ev.iBID));
				break;
			case ENUM_EventType.EVENT_FIGHT:
				GuidePrompt.PromptFightEvent(ev.iIndex);
				break;
			case ENUM_EventType.EVENT_TREASURE:
				if (goEvent == null)
					break;
				Treasure t = AssetBundleLoader.AddChild(Treasure.PATH, goEvent).GetComponent<Treasure>();
				t.iEventIndex = ev.iIndex;
				GuidePrompt.PromptChestEvent(t);
				break;
			case ENUM_EventType.EVENT_WORKER:
				if (goEvent == null)
					break;
				// With no target, one worker is spawned under the city root and roams instead of
				// going to a building; iMaxWorker 0 leaves the count uncapped.
				Worker wk = WorkerMain.StartWork(null, 0, 1, E_WorkerMainState.eCreateBuild, E_GoToWorkType.eNomal);
				if (wk == null)
					break;
				// Tags the worker so that RemoveEvent can find it by the event index.
				wk.iEventID = ev.iIndex;
				GuidePrompt.PromptWorkerEvent(wk);
				break;
		}
	}

	//事件结束: 移出列表, 城里去掉宝箱, 工人与战斗的事件及提示 (建筑由调用者处理)
	static CMD_G_Event RemoveEvent(int et, int iIndex)
	{
		CMD_G_Event ev = m_EventList.Find(e => e.et == et && e.iIndex == iIndex);
		m_EventList.Remove(ev);
		switch ((ENUM_EventType)et)
		{
			case ENUM_EventType.EVENT_FIGHT:
				BattleEventManager.m_Events[iIndex] = 0;
				GuidePrompt.RefreshPrompt(GuidePrompt.CaptionFightEvent, iIndex);
				break;
			case ENUM_EventType.EVENT_TREASURE:
				// Every chest carrying this index is destroyed.
				foreach (Treasure t in FindObjectsOfType(typeof(Treasure)))
				{
					if (t.iEventIndex == iIndex)
					{
						GuidePrompt.RefreshPrompt(GuidePrompt.CaptionChestEvent, t);
						Destroy(t.gameObject);
					}
				}
				break;
			case ENUM_EventType.EVENT_WORKER:
				Worker wk = WorkerMain.m_createdWorker.Find(w => w != null && w.iEventID == iIndex);
				if (wk != null)
				{
					GuidePrompt.RefreshPrompt(GuidePrompt.CaptionWorkerEvent, wk);
					// Clearing the tag ends the event; the worker object itself stays in the city.
					wk.iEventID = 0;
				}
				break;
		}
		return ev;
	}
}
