using UnityEngine;
using System;

/// <summary>
/// 领主的消息: 在网络对象上,按名字发送请求(Send),把消息当作另一条消息再解析一遍(Parse)
/// </summary>
public class MasterMessage : MonoBehaviour
{
	static MasterMessage m_instance = null;

	public static MasterMessage Instance
	{
		get { return m_instance; }
	}

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	/// <summary>
	/// 调用网络对象上名为 strFunc 的发送函数
	/// </summary>
	public static void Send(string strFunc, object arg = null)
	{
		if (m_instance == null)
		{
			Debug.LogError("MasterMessage not ready: " + strFunc);
			return;
		}
		m_instance.gameObject.SendMessage(strFunc, arg);
	}

	/// <summary>
	/// 把收到的消息当作(main,sub)交给解析者
	/// </summary>
	public static void Parse(CMD_GAME main, CMD_GAME sub, CMD_Net_Mes nm)
	{
		nm.dwMainID = (uint)main;
		nm.dwSubID = (uint)sub;
		HandleGameNetMessage.HInstance.Dispatch(nm);
	}

	static void Request(CMD_GAME main, CMD_GAME sub, params int[] args)
	{
		byte[] data = new byte[sizeof(uint) + args.Length * sizeof(int)];
		Array.Copy(BitConverter.GetBytes(PlayerInfo.m_dwGameID), data, sizeof(uint));
		for (int i = 0; i < args.Length; i++)
		{
			Array.Copy(Converter.Int2Bytes(args[i]), 0, data, sizeof(uint) + i * sizeof(int), sizeof(int));
		}
		HandleGameNetMessage.SendNetData(data, main, sub);
	}

	#region 请求
	/// <summary>
	/// 充值下单: 回复订单(SUB_G_MASTER_CHARGE_ORDER)后去支付
	/// </summary>
	void SendChargeRequest(int iPID)
	{
		Request(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_CHARGE_ORDER, iPID);
	}

	/// <summary>
	/// 整理背包
	/// </summary>
	void SendSortItem()
	{
		Request(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_SORT_BAG);
	}

	/// <summary>
	/// 把道具从 iIdx[0] 移到 iIdx[1] (交换): 成功回复 SUB_G_MOVE_ITEM_SUC
	/// </summary>
	void SendMoveItem(int[] iIdx)
	{
		Request(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MOVE_ITEM_REQUEST, iIdx[0], iIdx[1]);
	}

	/// <summary>
	/// 花钻石买体力
	/// </summary>
	void SendBuyStamina(int iPrice)
	{
		Request(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_STAMINA_RECOVER);
	}

	/// <summary>
	/// 领取称号俸禄
	/// </summary>
	void SendReqRankSalary()
	{
		Request(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_RANK_SALARY_PUSH);
	}

	/// <summary>
	/// 领取今天的签到奖励
	/// </summary>
	void SendRequestSignInReward(int nShowReward)
	{
		Request(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_SIGN_REWARD_REQUEST, nShowReward);
	}

	/// <summary>
	/// 领取活跃度等级 iLevel 的奖励
	/// </summary>
	void SendRequestDailyReward(int iLevel)
	{
		Request(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_REWARD_REQUEST, iLevel);
	}

	/// <summary>
	/// 使用包裹中的道具 (如合成图纸)
	/// </summary>
	void SendUseItem(CMD_G_ItemData item)
	{
		Request(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_REQUEST, item.iIndex, item.iID);
	}

	/// <summary>
	/// 离开洗练窗口: 放弃没有替换的洗练结果
	/// </summary>
	void SendForgeEquipConfirm(GameObject go)
	{
		foreach (long key in PlayerData.MyData.GetDict((int)MasterData.ClassType.CLASS_FORGE).Keys)
		{
			Request(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_FORGE_EQUIP_CONFIRM, (int)key, (int)ENUM_ForgeEquipConfirm.EFEC_CANCLE);
		}
	}
	#endregion
}
