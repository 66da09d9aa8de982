/// <summary>
/// 领主事件的发送状态
/// </summary>
public class MasterEventSender
{
	// 正在播放开宝箱动画的宝箱类型 (0 为没有); 界面在动画播完前保持遮挡
	public static int AnimationChest = 0;
}
