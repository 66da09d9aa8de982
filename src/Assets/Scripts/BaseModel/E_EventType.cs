/// <summary>
/// 事件类型 (CMD_G_AwardEvent.et)
/// </summary>
public enum E_EventType
{
	BUILDING = (int)ENUM_EventType.EVENT_BUILDING,	// 建筑事件
}
