/// <summary>
/// 城市中的战斗事件: 每个位置一个事件ID, 0 为没有
/// </summary>
public class BattleEventManager
{
	public const int MAX_EVENT = 3;

	public static int[] m_Events = new int[MAX_EVENT];
}
