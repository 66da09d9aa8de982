/// <summary>
/// 副本任务的本地消息: 关卡 (难度*100000 + 世界*1000 + 关卡, 见 TaskData.DecodeDuplicate)
/// </summary>
public class LocalTaskDuplicate
{
	public int iType;
}
