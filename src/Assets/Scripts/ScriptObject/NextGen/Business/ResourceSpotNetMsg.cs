/*
 * Handles every resource spot message. The spot list for a scene updates many spots at once, while
 * each other message targets one spot by scene and spot ID. After a handled message the grab
 * panel, spot popup and city gate are refreshed; a message for an unknown spot changes and
 * refreshes nothing.
 */
using UnityEngine;

/// <summary>
/// 资源点消息: 场景的资源点, 抢夺 (开战, 失败, 占领变更), 产出, 保护结束, 出战玩家, 收获;
/// 更新 ResourceSpotData 后刷新资源争夺界面, 弹窗和城门
/// </summary>
public class ResourceSpotNetMsg : GameMsgHandler
{
	void Start()
	{
		ResourceRegionData.Clear();	// 新的连接: 资源点由服务器重新给出
		// Registers every CMD_GAME value from spot info through harvest success, inclusive.
		for (CMD_GAME sub = CMD_GAME.SUB_G_RES_SPOT_INFO; sub <= CMD_GAME.SUB_G_RES_SPOT_HARVEST_SUC; sub++)
		{
			RegisterNetEvent(CMD_GAME.MAIN_G_RES_SPOT, sub);
		}
	}

	void OnDestroy()
	{
		UnregisterNetEventSelf();
	}

	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		// Builds the region, scene and spot objects again if they were cleared, before any spot is
		// looked up.
		ResourceRegionData.GetRegions();
		if ((CMD_GAME)netData.dwSubID == CMD_GAME.SUB_G_RES_SPOT_INFO)
		{
			ResourceSpotData.UpdateSpots(Converter.Bytes2Structs<CMD_G_ResSpotInfo>(netData.byteData));
		}
		else
		{
			// The payload is first read as the scene and spot key, then read again as the
			// message's own struct in SetSpot.
			CMD_G_ResSpotApply key = Converter.Bytes2Struct<CMD_G_ResSpotApply>(netData.byteData);
			ResourceSpotData spot = ResourceSpotData.GetSpotData(key.iScenceID, key.iSpotID);
			if (spot == null)
			{
				return;
			}
			SetSpot(spot, netData);
		}

		BaseResourceGrabPanel.UpdateDisPlayEx();
		BaseResourceGrabPopup.UpdateDisplay();
		BuildingModel.SDoorUpdateState();
	}

	static void SetSpot(ResourceSpotData spot, CMD_Net_Mes netData)
	{
		byte[] data = netData.byteData;
		switch ((CMD_GAME)netData.dwSubID)
		{
		case CMD_GAME.SUB_G_RES_SPOT_OCCUPY_APPLY_SUC:
			spot.SetSpotInfo(Converter.Bytes2Struct<CMD_G_ResSpotOccupyApplySuc>(data));
			Toast.Show("开始抢夺" + spot.GetSpotName());
			break;
		case CMD_GAME.SUB_G_RES_SPOT_OCCUPY_LOST:
			spot.SetSpotInfo(Converter.Bytes2Struct<CMD_G_ResSpotOccupyLost>(data));
			spot.SetSpotOccupyInfo();
			Toast.Show("抢夺" + spot.GetSpotName() + "失败");
			break;
		case CMD_GAME.SUB_G_RES_SPOT_OCCUPY_CHANGE:
			// Ownership is read before the update so that losing a spot can be told apart from
			// never having held it.
			bool bMine = spot.IsMine();
			spot.SetSpotInfo(Converter.Bytes2Struct<CMD_G_ResSpotOccupyChange>(data));
			spot.SetSpotOccupyInfo();
			if (spot.IsMine())
			{
				Toast.Show("成功占领" + spot.GetSpotName());
			}
			else if (bMine)
			{
				Toast.Show(spot.GetChangeReason() == ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_PLAYER
					? spot.GetSpotName() + "被[FF0000]" + spot.GetTeamName() + "[-]夺取" : spot.GetSpotName() + "的占领时间已到");
			}
			break;
		case CMD_GAME.SUB_G_RES_SPOT_PRODUCT:
			spot.SetSpotInfo(Converter.Bytes2Struct<CMD_G_ResSpotProduct>(data));
			break;
		case CMD_GAME.SUB_G_RES_SPOT_PROTECT_TIMEOUT:
			spot.SetSpotProtectTimeout();
			break;
		case CMD_GAME.SUB_G_RES_SPOT_DEPEND:
			// Skipped when the player has no clan data.
			if (ClanData.MyData != null)
			{
				spot.SetSpotInfo(Converter.Bytes2Struct<CMD_G_ResSpotDepend>(data));
			}
			break;
		case CMD_GAME.SUB_G_RES_SPOT_DEPEND_POST:
			spot.SetSpotInfo(Converter.Bytes2Struct<CMD_G_ResSpotDependPost>(data));
			break;
		case CMD_GAME.SUB_G_RES_SPOT_HARVEST_SUC:
			// The product value is read before the harvest update is applied, so the reward uses
			// the amount from before the harvest.
			G_NomalValue reward = spot.GetProductValue();
			spot.SetSpotInfo(Converter.Bytes2Struct<CMD_G_ResSpotHarvestSuc>(data));
			TowerNetMsg.SetNomalReward(reward);
			break;
		default:
			break;
		}
	}
}
