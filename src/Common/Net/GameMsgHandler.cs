using UnityEngine;

/// <summary>
/// 游戏服消息处理者: 用 RegisterNetEvent 登记要处理的(主,子)消息,收到时由 HandleGameNetMessage 调用 HandleNetMsg
/// </summary>
public abstract class GameMsgHandler : MonoBehaviour
{
	//玩家数据类型(PlayerData 的数据ID)
	public enum enPlayerData
	{
		MSC_DATA_TYPE_ITEM = PlayerData.ITEM,	//道具
	}

	//道具表的道具类型
	public enum enItemType
	{
		ITEM_TABLE_EGG = 8,						//宠物蛋
	}

	public abstract void HandleNetMsg(CMD_Net_Mes netData);

	protected void RegisterNetEvent(CMD_GAME main, CMD_GAME sub)
	{
		HandleGameNetMessage.RegisterHandler(new NetKey((uint)main, (uint)sub), this);
	}

	protected void UnregisterNetEvent(CMD_GAME main, CMD_GAME sub)
	{
		HandleGameNetMessage.UnregisterHandler(new NetKey((uint)main, (uint)sub), this);
	}

	/// <summary>
	/// 取消自己登记的全部消息
	/// </summary>
	protected void UnregisterNetEventSelf()
	{
		HandleGameNetMessage.UnregisterHandler(this);
	}
}
