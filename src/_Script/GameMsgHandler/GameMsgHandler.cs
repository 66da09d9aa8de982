using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏服务器消息的处理者: 用 RegisterNetEvent 注册 (主消息, 子消息),
/// HandleGameNetMessage 收到该消息时经 DispatchNetMsg 调用每个注册者的 HandleNetMsg
/// </summary>
public class GameMsgHandler : MonoBehaviour
{
	// 消息键 (主消息 << 32 + 子消息) -> 注册的处理者
	static Dictionary<long, List<GameMsgHandler>> m_dictHandler = new Dictionary<long, List<GameMsgHandler>>();

	static long MakeKey(long dwMainID, long dwSubID)
	{
		return (dwMainID << 32) + dwSubID;
	}

	protected void RegisterNetEvent(CMD_GAME main, CMD_GAME sub)
	{
		long key = MakeKey((long)main, (long)sub);
		List<GameMsgHandler> list;
		if (!m_dictHandler.TryGetValue(key, out list))
		{
			list = new List<GameMsgHandler>();
			m_dictHandler.Add(key, list);
		}
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected void UnregisterNetEvent(CMD_GAME main, CMD_GAME sub)
	{
		List<GameMsgHandler> list;
		if (m_dictHandler.TryGetValue(MakeKey((long)main, (long)sub), out list))
		{
			list.Remove(this);
		}
	}

	// 注销自己注册的所有消息
	protected void UnregisterNetEventSelf()
	{
		foreach (List<GameMsgHandler> list in m_dictHandler.Values)
		{
			list.Remove(this);
		}
	}

	public virtual void HandleNetMsg(CMD_Net_Mes netData)
	{
	}

	/// <summary>
	/// 把收到的消息交给注册了它的处理者 (已销毁的跳过), 返回处理者个数
	/// </summary>
	public static int DispatchNetMsg(CMD_Net_Mes netData)
	{
		List<GameMsgHandler> list;
		if (!m_dictHandler.TryGetValue(MakeKey(netData.dwMainID, netData.dwSubID), out list))
		{
			return 0;
		}
		list.RemoveAll(h => h == null);
		int iCount = 0;
		// 处理中可能注册或注销, 按副本调用
		foreach (GameMsgHandler handler in list.ToArray())
		{
			if (handler != null)
			{
				handler.HandleNetMsg(netData);
				iCount++;
			}
		}
		return iCount;
	}
}
