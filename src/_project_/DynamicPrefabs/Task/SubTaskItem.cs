/*
 * Starts guidance for one sub-task. It stores the task type and sub-task id in TaskListPanel
 * statics, clears the TaskLocalMsg record, picks a local message payload by the type's group, and
 * sends it through TaskLocalMsg.SendLocalMsg.
 */
using UnityEngine;

/// <summary>
/// 子任务条目: 引导玩家去完成子任务
/// </summary>
public class SubTaskItem : MonoBehaviour
{
	/// <summary>
	/// 按任务类型 (E_TaskMsgType) 发送本地任务消息引导到目的地;
	/// 记下任务以便切换回城市后继续引导
	/// </summary>
	public static void FindDestination(int iTaskType, int iSubID)
	{
		TaskListPanel.m_iSaveTaskType = iTaskType;
		TaskListPanel.m_iSaveSubID = iSubID;
		TaskLocalMsg.ClearnTaskRecode();

		E_TaskMsgType eType = (E_TaskMsgType)iTaskType;
		System.Object info;
		switch (eType)
		{
			case E_TaskMsgType.eDuplicateCheckP:
			case E_TaskMsgType.eDuplicateRaids:
			case E_TaskMsgType.eTeamDuplicate:
				G_TaskDuplicate dup = new G_TaskDuplicate();
				ScriptInfo.GetDuplicateTaskInfo(iSubID, ref dup);
				// For dungeon tasks, the record keeps iCheckP with the difficulty part removed. If
				// m_iDuplicateLevel is 100000, then 201003 is recorded as 1003.
				TaskLocalMsg.SetTaskRecode(iTaskType, dup.iCheckP % TaskLocalMsg.m_iDuplicateLevel, 0);
				// The payload carries the full iCheckP, difficulty included.
				info = new LocalTaskDuplicate() { iType = dup.iCheckP };
				break;
			case E_TaskMsgType.eArmUpgrade:
			case E_TaskMsgType.eArmAdv:
			case E_TaskMsgType.eBuildingUpgrade:
				info = new LocalTaskUpgrade();
				break;
			case E_TaskMsgType.eItemUse:
				info = new LocalTaskItem();
				break;
			case E_TaskMsgType.eFightFormation:
			case E_TaskMsgType.eFightSkill:
				info = new LocalTaskFight();
				break;
			case E_TaskMsgType.eSmithyStrenth:
			case E_TaskMsgType.eSmithyMix:
			case E_TaskMsgType.eSmithyBuild:
			case E_TaskMsgType.eSmithyRefine:
			case E_TaskMsgType.eSmithyInherit:
			case E_TaskMsgType.eSmithyMosaic:
				info = new LocalTaskSmithy();
				break;
			// Every other type, including values outside the enum, gets the city payload.
			default:
				info = new LocalTaskCity();
				break;
		}

		TaskLocalMsg.SendLocalMsg(eType, info);
	}
}
