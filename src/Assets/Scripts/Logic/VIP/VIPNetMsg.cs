/*
 * Receives VIP info and renewal messages, updates VIPData, and after either one refreshes the main
 * layout and the VIP reward window. It also sends purchase and gift requests.
 */
using UnityEngine;

/// <summary>
/// VIP 消息: 收到 VIP 信息时更新 VIPData; 购买 / 续费 VIP, 领取 VIP 礼包
/// </summary>
public class VIPNetMsg : GameMsgHandler
{
	// 请求 (客户端 -> 服务器)
	const CMD_GAME SUB_G_VIP_REQUEST = (CMD_GAME)1211;			//购买 / 续费: int VIP 等级
	const CMD_GAME SUB_G_VIP_GIFT_REQUEST = (CMD_GAME)1212;		//领取今天的 VIP 礼包

	void Start()
	{
		RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_INFO);
		RegisterNetEvent(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_RENEWALS_SUC);
	}

	public override void HandleNetMsg(CMD_Net_Mes nm)
	{
		switch ((CMD_GAME)nm.dwSubID)
		{
			case CMD_GAME.SUB_G_VIP_INFO:
				{
					CMD_G_VipInfo info = Converter.Bytes2Struct<CMD_G_VipInfo>(nm.byteData);
					VIPData.SetVipInfo(info.iGrade, info.iTime);
				}
				break;
			case CMD_GAME.SUB_G_VIP_RENEWALS_SUC:
				{
					CMD_G_VipRenewalSuc suc = Converter.Bytes2Struct<CMD_G_VipRenewalSuc>(nm.byteData);
					// Takes the new grade but keeps the remaining time read just before, and makes
					// the gift available again.
					VIPData.SetVipInfo(suc.iGrade, VIPData.GetLeftTime());
					VIPData.SetGiftReceived(false);
				}
				break;
		}

		MainUI.UpdateLayout();
		MasterWnd.UpdateDisplay<RewardVipWnd>(null);
	}

	public static void SendVIPRequest(int iGrade)
	{
		HandleGameNetMessage.SendNetData(Converter.Int2Bytes(iGrade), CMD_GAME.MAIN_G_VIP_EVENT_CITY, SUB_G_VIP_REQUEST);
	}

	public static void SendVIPGiftRequest()
	{
		HandleGameNetMessage.SendNetData(Converter.Int2Bytes((int)PlayerInfo.m_dwGameID), CMD_GAME.MAIN_G_VIP_EVENT_CITY, SUB_G_VIP_GIFT_REQUEST);
		// The gift is marked as taken locally right after sending, without waiting for a reply, so
		// GetGiftID returns 0 from now on.
		VIPData.SetGiftReceived(true);
		MainUI.UpdateLayout();
		MasterWnd.UpdateDisplay<RewardVipWnd>(null);
	}
}
