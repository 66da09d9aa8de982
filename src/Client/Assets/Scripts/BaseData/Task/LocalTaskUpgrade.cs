/// <summary>
/// 升级任务的本地消息: 建筑类型或兵种 (0 为任意) 与目标等级
/// </summary>
public class LocalTaskUpgrade
{
	public int iType;
	public int iGrade;
}
