/// <summary>
/// 打开聊天等窗口时, 是否切换主界面 (主城碰撞) 的状态
/// </summary>
public class CollidersEvent
{
	public static bool mChangeUI = true;
}
