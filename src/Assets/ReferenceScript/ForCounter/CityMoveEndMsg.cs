/// <summary>
/// 城市地图移动的消息类型
/// </summary>
public enum CityMoveMsgType
{
	eStepEnd,		// 到达路线上的一个点, 开始走下一段
	eLineEnd,		// 整条路线走完
}

/// <summary>
/// 城市地图移动的回调: 当前(或终点)地图点, 下一段的速度, 消息类型
/// </summary>
public delegate void CityMoveEndMsg(int iMapID, float xSpeed, float ySpeed, CityMoveMsgType msgType);
