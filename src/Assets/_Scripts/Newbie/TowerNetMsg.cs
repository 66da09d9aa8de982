/*
 * Receives the tower-area messages registered in Start, updates the checkpoint data held in
 * TowerAreaData, shows a toast for the occupy result, and refreshes TowerMainPanel after every
 * message it handles. The static SetNomalReward shows a tip for one reward, either as an item
 * receipt or as a toast naming the reward.
 */
using UnityEngine;

/// <summary>
/// 幻境消息: 据点各槽, 槽的更新, 占领据点的结果; 奖励提示
/// </summary>
public class TowerNetMsg : GameMsgHandler
{
	void Start()
	{
		TowerAreaData.Clear();	// 新的连接: 幻境数据由服务器重新给出
		RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_INFO);
		RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR);
		RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC);
		RegisterNetEvent(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE);
	}

	void OnDestroy()
	{
		// Removes this handler from every key it registered, so the dispatcher no longer calls a
		// destroyed component.
		UnregisterNetEventSelf();
	}

	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		switch ((CMD_GAME)netData.dwSubID)
		{
		case CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC:
			// Bytes2Struct fills a short payload with zeros, so a truncated message still yields a
			// struct.
			CMD_G_ElementFloorOccupySuc occupySuc = Converter.Bytes2Struct<CMD_G_ElementFloorOccupySuc>(netData.byteData);
			if (TowerAreaData.curCPData != null)
			{
				TowerAreaData.curCPData.SetInfo(occupySuc);
				// The best checkpoint only grows. For example, occupying checkpoint 5 when the max
				// is 7 leaves it at 7.
				if (TowerAreaData.curCPData.iCPID > TowerAreaData.iMyMaxCPID)
				{
					TowerAreaData.iMyMaxCPID = TowerAreaData.curCPData.iCPID;
				}
			}
			Toast.Show("占领成功！");
			break;
		case CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE:
			Toast.Show("挑战失败，占领据点失败！");
			break;
		case CMD_GAME.SUB_G_ELEMENT_TOWER_INFO:
			CMD_G_ElementTowerInfo info = Converter.Bytes2Struct<CMD_G_ElementTowerInfo>(netData.byteData);
			// Info for a checkpoint the client does not know, where GetCheckpoint returns null, is
			// dropped.
			TowerCheckpointData cpData = TowerAreaData.GetCheckpoint(info.iCPID);
			if (cpData != null)
			{
				cpData.SetInfo(info);
			}
			break;
		case CMD_GAME.SUB_G_ELEMENT_TOWER_FLOOR:
			if (TowerAreaData.curCPData != null)
			{
				TowerAreaData.curCPData.SetInfo(Converter.Bytes2Struct<CMD_G_ElementFloor>(netData.byteData));
			}
			break;
		default:
			break;
		}

		// Runs for every sub ID, including the lose case and any unmatched sub ID that reaches
		// default.
		MasterWnd.UpdateDisplay<TowerMainPanel>(null);
	}

	/// <summary>
	/// 得到奖励的提示: 资源或道具
	/// </summary>
	public static void SetNomalReward(G_NomalValue reward)
	{
		// A zero count is treated as no reward, so no tip is shown.
		if (reward.iCount == 0)
		{
			return;
		}

		if (reward.iType == (int)GameUtils.E_IRType.ETITEM)
		{
			ChatMessage.UserTipsItemReceive(reward.iID, reward.iCount);
		}
		else
		{
			Toast.Show("获得 " + LotteryActivitiesPanel.RewardName(reward));
		}
	}
}
