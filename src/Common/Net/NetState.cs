/// <summary>
/// 网络连接状态
/// </summary>
public enum NetState
{
	NSNetClose,				//未连接或已关闭
	NSConnecting,			//连接中
	NSConnected,			//已连接
	NSNetError,				//连接失败或连接中出错
	NSNetInvalid,			//地址无效(无法解析主机)
}
