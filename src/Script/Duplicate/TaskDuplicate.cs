/// <summary>
/// 有副本任务的关卡 (地图上加任务标记)
/// </summary>
public class TaskDuplicate
{
	public int worldID;
	public int sceneID;
	public int difficulty;
}
