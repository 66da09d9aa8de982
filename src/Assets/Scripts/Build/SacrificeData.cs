/*
 * Caches worship status and count messages in two static dictionaries keyed by worship type. It
 * registers for both sub-messages on Start and unregisters on destroy. Every handled message then
 * refreshes WndSacrificeSub, which reads these dictionaries.
 */
using System.Collections.Generic;

/// <summary>
/// 祭祀 (膜拜) 数据: 各类祭祀的状态和剩余的免费次数
/// </summary>
public class SacrificeData : GameMsgHandler
{
	public static Dictionary<int, CMD_G_WorshipStatusUpdate> m_SacrificeData = new Dictionary<int, CMD_G_WorshipStatusUpdate>();
	public static Dictionary<int, CMD_G_WorshipCountUpdate> m_DiamondData = new Dictionary<int, CMD_G_WorshipCountUpdate>();

	void Start()
	{
		RegisterNetEvent(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_STATUS_UPDATE);
		RegisterNetEvent(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COUNT_UPDATE);
	}

	void OnDestroy()
	{
		UnregisterNetEventSelf();
	}

	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		switch ((CMD_GAME)netData.dwSubID)
		{
		case CMD_GAME.SUB_G_WORSHIP_STATUS_UPDATE:
			// One message may carry several structs; a later struct with the same iType replaces
			// the earlier entry.
			foreach (CMD_G_WorshipStatusUpdate status in Converter.Bytes2Structs<CMD_G_WorshipStatusUpdate>(netData.byteData))
			{
				m_SacrificeData[status.iType] = status;
			}
			break;
		case CMD_GAME.SUB_G_WORSHIP_COUNT_UPDATE:
			foreach (CMD_G_WorshipCountUpdate count in Converter.Bytes2Structs<CMD_G_WorshipCountUpdate>(netData.byteData))
			{
				m_DiamondData[count.iType] = count;
			}
			break;
		default:
			break;
		}

		// Runs after any sub-ID, including ones that match no case.
		WndBase.UpdateDisplay<WndSacrificeSub>(null);
	}
}
