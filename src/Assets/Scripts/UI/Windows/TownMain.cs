/*
 * Reads and writes the master record kept in PlayerData.MyData under PlayerData.BASE, and runs the
 * steps for entering the town. MasterInfo and MasterName call GetMasterInfo on every access.
 * Before MyData exists they get a default record. OnEnterTown sets the town status first, then
 * runs the function-unlock setup, the queued toasts and popups, the tasks, events, guide and city
 * appearance.
 */
using UnityEngine;

/// <summary>
/// 城镇: 领主数据的读写,进入城镇时的处理
/// </summary>
public class TownMain
{
	public static CMD_G_MasterData GetMasterInfo()
	{
		if (PlayerData.MyData == null)
		{
			return new CMD_G_MasterData();
		}
		return PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
	}

	public static CMD_G_MasterData MasterInfo
	{
		get { return GetMasterInfo(); }
	}

	public static string MasterName
	{
		get { return Converter.Bytes2String(MasterInfo.cNickName); }
	}

	/// <summary>
	/// 保存领主数据并刷新主界面 (传 false 的调用也是资源变化: 资源同步, 领奖, 转盘, 主界面同样要刷新)
	/// </summary>
	public static void SetMasterInfo(CMD_G_MasterData data, bool bUpdate = true)
	{
		// The stored record is replaced whole, and the main UI, if it exists, is redrawn from it.
		PlayerData.MyData[PlayerData.BASE] = data;
		if (MainUI.Singleton)
		{
			MainUI.Singleton.UpdateDisplay();
		}
	}

	/// <summary>
	/// 按资源类型把 iNum 加到领主数据上,返回加上的数量
	/// </summary>
	public static int SetDataByType(int iType, int iNum, ref CMD_G_MasterData data)
	{
		// Types not listed here leave data unchanged, yet iNum is still returned; a negative iNum
		// subtracts.
		switch ((ScriptDefine.ResType)iType)
		{
			case ScriptDefine.ResType.RES_GOLD:
				data.iGold += iNum;
				break;
			case ScriptDefine.ResType.RES_DIAMOND:
				data.iDiamond += iNum;
				break;
			case ScriptDefine.ResType.RES_PEOPLE:
				data.iWorker += iNum;
				break;
			case ScriptDefine.ResType.RES_FOOD:
				data.iFood += iNum;
				break;
			case ScriptDefine.ResType.RES_ENERGY:
				data.iStamina += iNum;
				break;
			case ScriptDefine.ResType.RES_POWER:
				data.iPotential += iNum;
				break;
			case ScriptDefine.ResType.RES_GRADE:
				data.iGradeXp += iNum;
				break;
			case ScriptDefine.ResType.RES_CORPSADD:
				data.iRankXp += iNum;
				break;
		}
		return iNum;
	}

	/// <summary>
	/// 功能开放表中高于领主等级的功能记为未开放 (主界面隐藏它们; 升级时 MainUI.SyncFunc 开放)
	/// </summary>
	static void InitFuncOpen()
	{
		foreach (G_FunctionOpen row in ScriptInfo.Table<G_FunctionOpen>())
		{
			// Only functions above the current grade get a FUNC entry, while SetFunc runs for
			// every row.
			if (row.iOpenGrade > MasterInfo.iGrade)
				PlayerData.MyData[PlayerData.FUNC, row.iType] = new CMD_G_FunctionOpen { iGrade = row.iOpenGrade, iType = row.iType };
			MainUI.SetFunc((MainUI.FUNC)row.iType, row.iOpenGrade <= MasterInfo.iGrade);	//换账号后也按新领主的等级
		}
		MainUI.UpdateLayout();
	}

	/// <summary>
	/// 进入城镇(主界面建好后): 城镇音乐,显示排队的提示和弹窗,城市事件,检查引导提示,城市的昼夜与活动外观
	/// </summary>
	public static void OnEnterTown()
	{
		AudioMain.PlayMusicAudio(AudioMain.MUSIC_BGM_TOWN, true);
		// This is set first, so any ToastSingle.Show made by the steps below displays at once
		// instead of queuing.
		MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
		InitFuncOpen();
		NPCRole.BornAsked();
		Toast.Dequeue();
		PopupWnd.Dequeue();
		// 任务列表: 进入前收到的任务
		TaskListPanel.Create(MainUI.Singleton.goTask);
		if (TaskListPanel.m_hinstance != null)
			TaskListPanel.m_hinstance.DuplicateTaskLoad();
		WndBossReward.ReShow();
		EventNetMsg.ShowCityEvents();
		EnterGame.EnterGuide();
		CityDayAndLight.Create();
		CityActivityFace.SetFace(ActivitiesData.HasActivity());
		// 从战斗回到城镇: 打开离开前记下的窗口 (MasterWnd.lastWindow)
		if (!string.IsNullOrEmpty(MasterWnd.lastWindow))
			MasterWnd.Create(MasterWnd.lastWindow);
	}
}
