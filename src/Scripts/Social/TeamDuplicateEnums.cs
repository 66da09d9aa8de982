/// <summary>
/// 组队房间的折叠窗口状态
/// </summary>
public enum TeamRoomEnum
{
	NULL = 0,
	NOMALL,								// 普通
	CREATE,								// 创建房间
	JOIN,								// 加入房间
	POSITION,							// 交换位置
	SCENE_CHANGE,						// 切换副本
}

/// <summary>
/// 当前打开的组队窗口
/// </summary>
public enum TeamWindowEnum
{
	NULL = 0,
	RoomList,							// 房间列表
	Room,								// 房间
}

/// <summary>
/// 房间列表定时刷新状态
/// </summary>
public enum RefreshRoomState
{
	NULL = 0,
	WaitMessage,						// 等待服务器返回
	CountTime,							// 计时
	SendRefresh,						// 发送刷新
}
