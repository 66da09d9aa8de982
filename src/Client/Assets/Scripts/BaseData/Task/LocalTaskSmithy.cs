/// <summary>
/// 铁匠铺任务的本地消息: 道具ID (0 为任意)
/// </summary>
public class LocalTaskSmithy
{
	public int iType;
}
