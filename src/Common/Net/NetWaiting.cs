/*
 * Shows one persistent busy indicator while any wait is open. Waits are a count of plain waits
 * plus a list with one entry per request; each entry holds the last key of each reply group in
 * CmdGameMsg.CmdMap, or null when the request is not in the map. Hide(main, sub) removes every
 * entry that the received key ends, Hide() clears everything, and Display creates the prefab on
 * first need and toggles it to match.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 等待网络的标记: 发出请求后显示,直到收到该请求的回复;
/// CmdGameMsg.CmdMap 列出了回复的请求只认表中各组回复的最后一条,其余请求收到任一回复即可;
/// CmdPushMsg 标记为推送的消息不算回复
/// </summary>
public class NetWaiting : MonoBehaviour
{
	const string PREFAB = "DynamicPrefabs/NetWaiting";

	static NetWaiting m_instance = null;
	static List<List<NetKey>> m_listWait = new List<List<NetKey>>();	//每个请求等待的回复,null为任一回复
	static int m_iPlain = 0;											//不等回复的显示(连接中等)

	public UILabel lbText;

	/// <summary>
	/// 显示,直到 Hide()
	/// </summary>
	public static void Show()
	{
		m_iPlain++;
		Display(null);
	}

	/// <summary>
	/// 发出请求(main,sub)后显示,直到收到它的回复
	/// </summary>
	public static void Show(uint main, uint sub, string strText = null)
	{
		// A request key of 0,0 counts as a plain wait, which only Hide() clears.
		if (main == 0 && sub == 0)
		{
			m_iPlain++;
		}
		else
		{
			List<List<NetKey>> answers;
			List<NetKey> listEnd = null;
			if (CmdGameMsg.CmdMap.TryGetValue(new NetKey(main, sub), out answers))
			{
				listEnd = new List<NetKey>();
				foreach (List<NetKey> list in answers)
				{
					// For example, a request with reply groups [A,B] and [C] waits for B or C;
					// receiving A leaves the wait open.
					listEnd.Add(list[list.Count - 1]);
				}
			}
			m_listWait.Add(listEnd);
		}
		Display(strText);
	}

	/// <summary>
	/// 全部隐藏
	/// </summary>
	public static void Hide()
	{
		m_iPlain = 0;
		m_listWait.Clear();
		Display(null);
	}

	/// <summary>
	/// 收到消息(main,sub): 结束它所回复的等待
	/// </summary>
	public static void Hide(uint main, uint sub)
	{
		if (CmdPushMsg.IsPushMsg(main, sub))
		{
			return;
		}
		NetKey key = new NetKey(main, sub);
		// A null entry is ended by any message that is not a push.
		m_listWait.RemoveAll(delegate (List<NetKey> listEnd) { return listEnd == null || listEnd.Contains(key); });
		Display(null);
	}

	static bool IsWaiting
	{
		get { return m_iPlain > 0 || m_listWait.Count > 0; }
	}

	static void Display(string strText)
	{
		if (m_instance == null)
		{
			if (!IsWaiting)
			{
				return;
			}
			// Created only when something is waiting, then kept across scene loads.
			GameObject go = (GameObject)Instantiate(Resources.Load(PREFAB));
			go.name = "NetWaiting";
			DontDestroyOnLoad(go);
			m_instance = go.GetComponent<NetWaiting>();
		}
		if (strText != null)
		{
			m_instance.lbText.text = strText;
		}
		else if (!IsWaiting)
		{
			m_instance.lbText.text = string.Empty;
		}
		m_instance.gameObject.SetActive(IsWaiting);
	}
}
