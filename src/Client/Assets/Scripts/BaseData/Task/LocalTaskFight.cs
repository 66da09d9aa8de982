/// <summary>
/// 战斗类任务 (阵法, 技能) 的本地消息: 阵法或技能 (0 为任意)
/// </summary>
public class LocalTaskFight
{
	public int iType;
}
