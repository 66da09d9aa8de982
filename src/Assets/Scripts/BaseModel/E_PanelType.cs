/// <summary>
/// 建筑面板的显示方式
/// </summary>
public enum E_PanelType
{
	eNormal,		// 普通窗口, 关闭即销毁
	eMove,			// 从屏幕底部滑入滑出
}
