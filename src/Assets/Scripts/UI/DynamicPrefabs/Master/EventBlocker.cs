/// <summary>
/// 窗口外的遮挡
/// </summary>
public class EventBlocker
{
	public enum EventBlockType
	{
		Block,			//只挡住窗口外的点击
		Cancel,			//点击窗口外关闭窗口
	}
}
