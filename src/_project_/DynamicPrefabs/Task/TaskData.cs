/*
 * Holds one main task and its sub-tasks. InitTaskByMainID fills the name, icon and fast-done flag
 * and builds the sub-task list from parallel script arrays. UpdateInfo and DoneAllSubTask change
 * the done counts that bIsDone reads.
 */
using System.Collections.Generic;

/// <summary>
/// 一个进行中的主线任务: 名字, 图标 (G_TaskRelation) 与子任务的进度 (G_TaskSubTask)
/// </summary>
public class TaskData
{
	public int iMainTaskID;
	public string strMainTaskName = string.Empty;
	public string strMainTaskIcon = string.Empty;
	public bool bCanFastDone;					//可快速完成
	public bool isNew;							//新接的任务, 查看前闪烁
	public bool isBeCheck;						//已查看过
	public List<SubTaskInfo> subTaskList = new List<SubTaskInfo>();

	//所有子任务都已达成
	public bool bIsDone
	{
		get
		{
			// A task with no sub-tasks never counts as done.
			if (subTaskList.Count == 0)
				return false;
			foreach (SubTaskInfo sub in subTaskList)
			{
				if (sub.iDoneTime < sub.iTotalTime)
					return false;
			}
			return true;
		}
	}

	public void InitTaskByMainID(int iMainID)
	{
		iMainTaskID = iMainID;
		isNew = true;

		G_TaskRelation task = new G_TaskRelation();
		// The name, icon and fast-done flag are set only when the lookup returns nonzero;
		// otherwise they keep their earlier values, which are empty or false on a new object.
		if (ScriptInfo.GetTaskInfo(iMainID, ref task) != 0)
		{
			strMainTaskName = Converter.RealTrim(ref task.cTaskName);
			strMainTaskIcon = Converter.RealTrim(ref task.cTaskIcon);
			bCanFastDone = task.iFastDone != 0;
		}

		G_TaskSubTask subTask = new G_TaskSubTask();
		ScriptInfo.GetSubTaskInfo(iMainID, ref subTask);
		subTaskList.Clear();
		// The three arrays are read at the same index, and a slot with sub id 0 is skipped, so
		// gaps create no entries.
		for (int i = 0; i < subTask.iSubID.Length; i++)
		{
			if (subTask.iSubID[i] == 0)
				continue;
			SubTaskInfo sub = new SubTaskInfo();
			sub.iSubID = subTask.iSubID[i];
			sub.iType = subTask.iSubType[i];
			sub.iTotalTime = subTask.iSubTimes[i];
			subTaskList.Add(sub);
		}
	}

	//服务器更新了子任务的完成次数
	public void UpdateInfo(int iSubID, int iDoneTime)
	{
		foreach (SubTaskInfo sub in subTaskList)
		{
			// There is no break, so sub-tasks that share an id are all updated; an unknown id
			// changes nothing.
			if (sub.iSubID == iSubID)
				sub.iDoneTime = iDoneTime;
		}
	}

	public void DoneAllSubTask()
	{
		foreach (SubTaskInfo sub in subTaskList)
			sub.iDoneTime = sub.iTotalTime;
	}

	//副本关卡: 难度*100000 + 世界*1000 + 关卡 (都从 1 起, 0 为任意)
	public static void DecodeDuplicate(int iCheckP, ref int iType, ref int iMap, ref int iDungeon)
	{
		// If m_iDuplicateLevel is 100000 and m_iDuplicateKey is 1000, then 201003 gives type
		// 201003 / 100000 = 2, map 1003 / 1000 = 1 and dungeon 201003 % 1000 = 3.
		iType = iCheckP / TaskLocalMsg.m_iDuplicateLevel;
		iMap = iCheckP % TaskLocalMsg.m_iDuplicateLevel / TaskLocalMsg.m_iDuplicateKey;
		iDungeon = iCheckP % TaskLocalMsg.m_iDuplicateKey;
	}
}
