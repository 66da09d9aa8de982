/// <summary>
/// 道具任务的本地消息: 道具ID (0 为任意)
/// </summary>
public class LocalTaskItem
{
	public int iType;
}
