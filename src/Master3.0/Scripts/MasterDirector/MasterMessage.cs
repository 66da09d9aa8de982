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
	#endregion
}
