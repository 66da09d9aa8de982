/// <summary>
/// 城市类任务的本地消息: 建筑类型, 事件类型, 区域等 (0 为任意)
/// </summary>
public class LocalTaskCity
{
	public int iType;
}
