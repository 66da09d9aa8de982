/// <summary>
/// 组队副本: 房间操作状态 (等待服务器回房间信息时, 决定打开哪个窗口)
/// </summary>
public enum TeamRoomEnum
{
	NULL,				//无操作
	NOMALL,				//点击场景: 创建房间
	CREATE = NOMALL,	//创建房间 (选场景的窗口打开中, 点场景即创建)
	JOIN,				//加入房间
	POSITION,			//调整阵位
	SCENE_CHANGE,		//房主更换场景
}

/// <summary>
/// 组队副本: 当前打开的窗口
/// </summary>
public enum TeamWindowEnum
{
	NULL,				//都没打开
	RoomList,			//房间列表 (WndTeamDuplicate)
	Room,				//房间 (WndTeamRoom)
}

/// <summary>
/// 房间列表的定时刷新状态
/// </summary>
public enum RefreshRoomState
{
	NULL,				//不刷新
	WaitMessage,		//已发刷新请求, 等回复
	CountTime,			//倒计时
	SendRefresh,		//发刷新请求
}
