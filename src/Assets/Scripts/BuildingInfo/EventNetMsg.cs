using System.Collections.Generic;

/// <summary>
/// 城市事件: 当前的事件列表, 领取事件奖励
/// </summary>
public class EventNetMsg
{
	public static List<CMD_G_AwardEvent> m_EventList = new List<CMD_G_AwardEvent>();

	public static void SendApplyEventAward(int iIndex, int iAwardID, int iEventType)
	{
		CMD_G_AwardEvent stAE = new CMD_G_AwardEvent();
		stAE.dwUserID = PlayerInfo.m_dwGameID;
		stAE.iIndex = iIndex;
		stAE.iAwardID = iAwardID;
		stAE.et = iEventType;

		byte[] bmsg = Converter.Struct2Bytes<CMD_G_AwardEvent>(stAE);
		HandleGameNetMessage.SendNetData(bmsg, CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_EVENT);
	}
}
