/// <summary>
/// 任务的一个子任务及其进度
/// </summary>
public class SubTaskInfo
{
	public int iSubID;			//子任务ID
	public int iType;			//子任务类型 (2000: 通关副本)
	public int iDoneTime;		//已完成次数
	public int iTotalTime;		//需完成次数
}
