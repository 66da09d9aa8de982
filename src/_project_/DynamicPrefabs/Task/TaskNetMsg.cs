/*
 * Receives the server's task messages and keeps the task list panel and guide story in step with
 * them. A new task is added to the panel and its story is toggled. A progress update goes to the
 * panel, and the story step runs once the cached sub-task is complete. A reward removes the task
 * and finishes its story. SendTaskReward sends the claim under the same main and sub command that
 * the reward case listens for.
 */
using UnityEngine;

/// <summary>
/// 任务消息: 接到新任务, 子任务进度, 领奖后移除完成的任务; 这些时刻播放相应的剧情对话 (GuideStory)
/// </summary>
public class TaskNetMsg : GameMsgHandler
{
	void Awake()
	{
		// 新的连接: 进行中的任务由服务器重新发来
		TASKS.m_taskData.Clear();
		// All three subcommands share one main command, so HandleNetMsg only switches on dwSubID.
		RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_RECEIVE);
		RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_UPDATE);
		RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_REWARD);
	}

	public override void HandleNetMsg(CMD_Net_Mes nm)
	{
		switch ((CMD_GAME)nm.dwSubID)
		{
			case CMD_GAME.SUB_G_TASK_RECEIVE:
				{
					CMD_G_TaskRequest task = Converter.Bytes2Struct<CMD_G_TaskRequest>(nm.byteData);
					TaskListPanel.AddNewTask(task.iTaskID);
					GuideStory.ToggleTask(task.iTaskID);
				}
				break;
			case CMD_GAME.SUB_G_TASK_UPDATE:
				{
					CMD_G_TaskUpdate update = Converter.Bytes2Struct<CMD_G_TaskUpdate>(nm.byteData);
					// Completion is judged from the cached sub-task read after this call, not from
					// update.iDoneTime. An unknown task or sub-task id skips the story step.
					TaskListPanel.UpdataTask(update.iTaskID, update.iSubID, update.iDoneTime);
					TaskData task;
					if (TASKS.m_taskData.TryGetValue(update.iTaskID, out task))
					{
						SubTaskInfo sub = task.subTaskList.Find(s => s.iSubID == update.iSubID);
						if (sub != null && sub.iDoneTime >= sub.iTotalTime)
							GuideStory.AccomplishSubTask(update.iSubID);
					}
				}
				break;
			case CMD_GAME.SUB_G_TASK_REWARD:
				{
					CMD_G_TaskReward reward = Converter.Bytes2Struct<CMD_G_TaskReward>(nm.byteData);
					// The reward tip is built from the raw message bytes, not from the decoded
					// struct.
					ChatMessage.UserTipsTaskReward(nm.byteData);
					TaskListPanel.DeleteDoneTask(reward.iTaskID);
					GuideStory.FinishTask(reward.iTaskID);
				}
				break;
		}
	}

	//领取完成的任务的奖励
	public static void SendTaskReward(int iTaskID)
	{
		// Only iTaskID is set; every other field keeps its default when the struct is serialised.
		CMD_G_TaskReward reward = new CMD_G_TaskReward();
		reward.iTaskID = iTaskID;
		HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(reward), CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_REWARD);
	}
}
