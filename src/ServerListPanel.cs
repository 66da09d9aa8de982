/*
 * Lists the servers in the static m_gameServerList, which must be filled before this window
 * starts, as a two-column grid of buttons named "Server<i>". It also searches the saved login
 * records for the most recently used server and shows it on a separate "last" button. Both kinds
 * of button end in EnterServer, which connects with the list entry and its 1-based server id.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 服务器列表: 平台登录成功后列出游戏服,最近登录过的排在"上次登录",点选即进入
/// </summary>
public class ServerListPanel : MasterWnd
{
	const string WIN_PATH = "Login/ServerListPanel";

	public static List<Game_Server> m_gameServerList = new List<Game_Server>();

	public GameObject m_goServer;			//服务器按钮模板(带文字)
	public GameObject m_goGrid;
	public GameObject m_btLast;
	public UILabel m_lbLast;
	public UILabel m_lbBroad;

	int m_iLast = -1;

	void Start()
	{
		m_goServer.SetActive(false);
		for (int i = 0; i < m_gameServerList.Count; i++)
		{
			GameObject go = NGUITools.AddChild(m_goGrid, m_goServer);
			go.name = "Server" + i;
			go.SetActive(true);
			// Columns are 240 apart and rows 70 apart, so i = 3 sits at (240, -70).
			go.transform.localPosition = new Vector3((i % 2) * 240.0f, -(i / 2) * 70.0f, 0.0f);
			go.GetComponentInChildren<UILabel>().text = ServerName(i);
			GlobalMethod.RegistObjectMessage(go, gameObject, "ClickServer", UIButtonMessage.Trigger.OnClick, true);
		}

		m_iLast = FindLastServer();
		// When no saved server matches, the last button is hidden, but its click handler is still
		// registered.
		m_btLast.SetActive(m_iLast >= 0);
		m_lbLast.text = m_iLast >= 0 ? ServerName(m_iLast) : string.Empty;
		GlobalMethod.RegistObjectMessage(m_btLast, gameObject, "ClickLast", UIButtonMessage.Trigger.OnClick, true);

		m_lbBroad.text = PlatformServer.strBroadInfo;
	}

	public static void Create()
	{
		MasterWnd.CreateNew(WIN_PATH, null, null);
	}

	static string ServerName(int i)
	{
		// The shown number is the index plus one, so index 0 shows "1服 " followed by the server
		// name.
		return (i + 1) + "服 " + Converter.Bytes2String(m_gameServerList[i].cServerName);
	}

	/// <summary>
	/// 最近登录过的、仍在列表中的服务器
	/// </summary>
	static int FindLastServer()
	{
		int iLast = -1;
		int iIndex = 0;
		if (PlayerInfo.m_savedValidate == null)
		{
			return iLast;
		}
		foreach (SaveValidate saved in PlayerInfo.m_savedValidate)
		{
			for (int i = 0; i < m_gameServerList.Count; i++)
			{
				// Keeps the matching record with the largest iIndex; a record matches only if its
				// port, 1-based sid and address all agree. Because the test is a strict > and
				// iIndex starts at 0, records whose iIndex is 0 or less never match, and among
				// equal iIndex values the first one wins.
				if (saved.iIndex > iIndex && saved.wPort == m_gameServerList[i].wPort && saved.iSid == i + 1
					&& Converter.BytesCompare_Base64(saved.cAddr, m_gameServerList[i].cServerAddr))
				{
					iIndex = saved.iIndex;
					iLast = i;
				}
			}
		}
		return iLast;
	}

	void ClickServer(GameObject go)
	{
		// Gets the list index back from the button name, so "Server12" gives 12.
		EnterServer(int.Parse(go.name.Substring("Server".Length)));
	}

	void ClickLast()
	{
		EnterServer(m_iLast);
	}

	void EnterServer(int i)
	{
		ValidateServer.Connect(m_gameServerList[i], i + 1);
	}
}
