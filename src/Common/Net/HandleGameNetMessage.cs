/*
 * Owns the single game-server connection object, polls it every frame and routes incoming
 * messages. Connect builds a persistent GameObject once, adding the parsers and handlers, and then
 * connects on each call. Update waits for the connected state, starts receiving and fires the
 * callback once, then on later frames drains the queue through Dispatch. Dispatch calls, by
 * reflection, the method named after the sub ID on each matching EventParser, then each
 * GameMsgHandler registered for the key in a static table. Losing the connection after a connect
 * attempt or a login shows a single dialog bound to OnLogout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 游戏服连接: 收发消息,把收到的每条消息交给
/// 1. 网络对象上主消息与子消息相符的 EventParser,调用其以子消息命名的函数(如 SUB_G_MASTER_INFO(CMD_Net_Mes));
/// 2. 用 RegisterNetEvent 登记了该消息的 GameMsgHandler 的 HandleNetMsg
/// </summary>
public class HandleGameNetMessage : MonoBehaviour
{
	static HandleGameNetMessage m_instance = null;
	/// <summary>
	/// Static, so handlers can register whether or not the network object exists. Keys match by
	/// their main and sub values.
	/// </summary>
	static Dictionary<NetKey, List<GameMsgHandler>> m_dictHandler = new Dictionary<NetKey, List<GameMsgHandler>>();

	CCSocket m_socket = new CCSocket();
	bool m_bStartConnect = false;
	bool m_bLost = false;
	ConnectedCallBack m_connectedCallBack = null;

	public static HandleGameNetMessage HInstance
	{
		get { return m_instance; }
	}

	/// <summary>
	/// 建立网络对象(带上各消息解析者)并连接游戏服,连上后调用 callBack
	/// </summary>
	public static void Connect(string strIP, int iPort, ConnectedCallBack callBack)
	{
		// Components are added only once; later calls only reconnect the existing socket.
		if (m_instance == null)
		{
			GameObject go = new GameObject("HandleGameNetMessage");
			DontDestroyOnLoad(go);
			m_instance = go.AddComponent<HandleGameNetMessage>();
			go.AddComponent<MasterMessage>();
			go.AddComponent<EnterGame>();
			go.AddComponent<ClientDataParser>();
			go.AddComponent<ClientUIParser>();
			go.AddComponent<MasterEnterParser>();
			go.AddComponent<MasterEventParser>();
			go.AddComponent<ClanEventSender>();
			go.AddComponent<ActivitiesNetMsg>();
			go.AddComponent<DailyEventParser>();
			go.AddComponent<MarketEventParser>();
			go.AddComponent<VIPNetMsg>();
			go.AddComponent<TaskNetMsg>();
			go.AddComponent<BuildingManager>();
			BuildingManager.InitAllBuilding();
			go.AddComponent<EventNetMsg>();
			go.AddComponent<ClanEventParser>();
			go.AddComponent<SocialMessage>();
			go.AddComponent<TeamDuplicateMessage>();
			go.AddComponent<CustomerServerNet>();
			// ChatMessage lives on its own GameObject, which is not passed to DontDestroyOnLoad
			// here.
			new GameObject("ChatEvent").AddComponent<ChatMessage>();
			go.AddComponent<FightingEventParser>();
			go.AddComponent<DuplicateMessage>();
			go.AddComponent<DuplicateData>();
			go.AddComponent<WorldBossMessage>();
			go.AddComponent<ElmPowerEventParser>();
			go.AddComponent<ElmPowerEventSender>();
			go.AddComponent<PetMain>();
			go.AddComponent<SacrificeData>();
			go.AddComponent<TowerNetMsg>();
			go.AddComponent<ResourceSpotNetMsg>();
		}
		m_instance.ConnectServer(strIP, iPort, callBack);
	}

	void ConnectServer(string strIP, int iPort, ConnectedCallBack callBack)
	{
		Debug.Log("Connect to Game >> " + strIP + ":" + iPort);
		m_connectedCallBack = callBack;
		m_bStartConnect = true;
		m_bLost = false;
		try
		{
			// Parse serves only as a test: a numeric address goes to ConnectIP, and any string
			// that fails to parse is treated as a host name.
			System.Net.IPAddress.Parse(strIP);
			m_socket.ConnectIP(strIP, iPort);
		}
		catch (FormatException)
		{
			m_socket.ConnectHost(strIP, iPort);
		}
		NetWaiting.Show();
	}

	void Update()
	{
		switch (m_socket.GetNS())
		{
			case NetState.NSConnected:
				// m_bStartConnect marks the first connected frame after ConnectServer. Messages
				// are drained only on later frames, after Receive has started.
				if (m_bStartConnect)
				{
					m_bStartConnect = false;
					NetWaiting.Hide();
					m_socket.Receive();
					if (m_connectedCallBack != null)
					{
						m_connectedCallBack();
						m_connectedCallBack = null;
					}
				}
				else
				{
					object obj = null;
					// Drains every queued message this frame until GetNetMes yields null.
					for (m_socket.GetNetMes(ref obj); obj != null; m_socket.GetNetMes(ref obj))
					{
						Dispatch((CMD_Net_Mes)obj);
					}
				}
				break;
			case NetState.NSNetError:
			case NetState.NSNetInvalid:
			case NetState.NSNetClose:
				// m_bLost stops the dialog from reappearing every frame. A socket that closes
				// before any connect attempt or login shows nothing.
				if ((m_bStartConnect || EnterGame.LoginSuc) && !m_bLost)
				{
					m_bLost = true;
					m_bStartConnect = false;
					NetWaiting.Hide();
					MessageBox.Show(MessageBox.MB.OK, "网络断开\0与游戏服务器的连接已断开,请重新登录\0重新登录", gameObject, "OnLogout");
				}
				break;
		}
	}

	/// <summary>
	/// 把一条消息交给解析者和处理者
	/// </summary>
	public void Dispatch(CMD_Net_Mes nm)
	{
		Debug.Log("game <<: " + nm.dwMainID + "," + nm.dwSubID);
		// Any non-push message ends the matching waits before parsers and handlers run.
		NetWaiting.Hide(nm.dwMainID, nm.dwSubID);

		foreach (EventParser parser in GetComponents<EventParser>())
		{
			if ((uint)parser.MainMessage != nm.dwMainID)
			{
				continue;
			}
			foreach (CMD_GAME sub in parser.listSubMessages)
			{
				if ((uint)sub == nm.dwSubID)
				{
					Call(parser, SubName(sub), nm);
					// Each parser gets at most one call per message, even if its list repeats the
					// sub ID.
					break;
				}
			}
		}

		List<GameMsgHandler> list;
		if (m_dictHandler.TryGetValue(new NetKey(nm.dwMainID, nm.dwSubID), out list))
		{
			// Iterating a copy lets handlers register or unregister during the call. Destroyed
			// Unity handlers compare equal to null and are skipped, and an exception from one
			// handler is logged so the rest still run.
			foreach (GameMsgHandler handler in list.ToArray())
			{
				if (handler != null)
				{
					try
					{
						handler.HandleNetMsg(nm);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}
	}

	// 子消息名: 有的子消息值同时是 PlayerData 的数据位置 (如 SUB_G_ARMY_INFO), 可能与主消息同值, 取 SUB_ 开头的名字
	static string SubName(CMD_GAME sub)
	{
		foreach (string str in Enum.GetNames(typeof(CMD_GAME)))
		{
			// Another name may share a SUB_ value, so ToString could return either name; the names
			// are scanned for the SUB_ one, and ToString is used only if none matches.
			if (str.StartsWith("SUB_") && (CMD_GAME)Enum.Parse(typeof(CMD_GAME), str) == sub)
			{
				return str;
			}
		}
		return sub.ToString();
	}

	static void Call(EventParser parser, string strMethod, CMD_Net_Mes nm)
	{
		// The method must take exactly one CMD_Net_Mes parameter; both public and non-public
		// instance methods qualify.
		MethodInfo method = parser.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(CMD_Net_Mes) }, null);
		if (method == null)
		{
			Debug.LogError(parser.GetType() + " has no " + strMethod);
			return;
		}
		try
		{
			method.Invoke(parser, new object[] { nm });
		}
		catch (TargetInvocationException e)
		{
			// Invoke wraps the parser's exception, so the inner exception is the one logged.
			Debug.LogException(e.InnerException);
		}
	}

	#region 消息处理者登记
	public static void RegisterHandler(NetKey key, GameMsgHandler handler)
	{
		List<GameMsgHandler> list;
		if (!m_dictHandler.TryGetValue(key, out list))
		{
			list = new List<GameMsgHandler>();
			m_dictHandler.Add(key, list);
		}
		// Duplicates are ignored, so each handler runs once per message.
		if (!list.Contains(handler))
		{
			list.Add(handler);
		}
	}

	public static void UnregisterHandler(NetKey key, GameMsgHandler handler)
	{
		List<GameMsgHandler> list;
		if (m_dictHandler.TryGetValue(key, out list))
		{
			list.Remove(handler);
		}
	}

	public static void UnregisterHandler(GameMsgHandler handler)
	{
		// Lists that become empty stay in the dictionary.
		foreach (List<GameMsgHandler> list in m_dictHandler.Values)
		{
			list.Remove(handler);
		}
	}
	#endregion

	#region 发送
	/// <summary>
	/// 发送请求,等待标记显示到收到回复为止
	/// </summary>
	public static void SendNetData(byte[] data, CMD_GAME main, CMD_GAME sub)
	{
		if (PostNetData(data, main, sub))
		{
			// The wait mark is shown only when the send was attempted, so a send that fails while
			// not connected leaves no wait open.
			NetWaiting.Show((uint)main, (uint)sub);
		}
	}

	/// <summary>
	/// 发送,不等回复
	/// </summary>
	public static bool PostNetData(byte[] data, CMD_GAME main, CMD_GAME sub)
	{
		if (m_instance == null || m_instance.m_socket.GetNS() != NetState.NSConnected)
		{
			Debug.LogError("game not connect ! " + main + "," + sub);
			return false;
		}
		// Null data sends the header alone with size 0.
		m_instance.m_socket.Send((uint)main, (uint)sub, data, data == null ? 0 : (uint)data.Length);
		Debug.Log("game >> :" + (uint)main + "," + (uint)sub);
		return true;
	}
	#endregion

	/// <summary>
	/// 登出: 断开游戏服,清掉玩家数据,回到登录场景
	/// </summary>
	public void OnLogout()
	{
		m_socket.Close();
		// Clearing the instance lets the next Connect build a new object with fresh components.
		m_instance = null;
		Destroy(gameObject);
		EnterGame.LoginSuc = false;
		PlayerData.CleanAll();
		ChatInput.Destroy();
		DuplicateScenario.Destroy();
		DuplicateWorldMap.Destroy();
		BattleMultiplayer.ClearData();
		NetWaiting.Hide();
		Loading.LoadLevel("Login");
	}
}
