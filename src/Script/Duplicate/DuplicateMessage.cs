/// <summary>
/// 副本消息: 进入战斗场景
/// </summary>
public class DuplicateMessage
{
	//战斗结束回来时重新打开副本界面
	public static bool m_ReOpen = false;

	public static void LoadBattle()
	{
		Loading.LoadLevel("Battle");
	}
}
