/// <summary>
/// 聊天频道 (显示)
/// </summary>
public enum ChatChannelType
{
	ALL = 0,							// 全部
	WORLD,								// 世界
	TEAM,								// 战队
	PRIVATE,							// 私聊
	SYSTEM,								// 系统
}

/// <summary>
/// 发言频道
/// </summary>
public enum ChatShortCutType
{
	WORLD = 0,							// 世界
	TEAM,								// 战队
	PRIVATE,							// 私聊
}
