using System.Collections.Generic;

/// <summary>
/// 自己的任务: 进行中的任务, 以及开放未建造建筑所需的任务
/// </summary>
public class TASKS
{
	//进行中的任务 (主任务ID -> 任务)
	public static Dictionary<int, TaskData> m_taskData = new Dictionary<int, TaskData>();

	//开放建筑所需的任务ID -> 等着它的未建造建筑
	public static Dictionary<int, List<int>> m_taskBuldingRelation = new Dictionary<int, List<int>>();

	//向服务器查询这些任务
	public static void SendInquiryTask(CMD_G_TaskInquiry[] inquiry)
	{
		HandleGameNetMessage.SendNetData(Converter.Structs2Bytes(inquiry), CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_INQUIRY);
	}
}
