/// <summary>
/// 正在引导的任务 (换场景后继续引导用): 任务类型 (E_TaskMsgType) 与目标
/// </summary>
public class TaskRecode
{
	public int iTaskType;
	public int iTargetType;			//目标类型 (副本: 世界*1000+关卡)
	public int iTargetGrade;		//目标等级
}
