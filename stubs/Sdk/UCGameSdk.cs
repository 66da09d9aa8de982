// Stand-in for the UC game SDK (UCGameSdk and its UnitySendMessage receiver UCCallbackMessage): every call is recorded;
// init, login and logout answer on a later frame through the game's callback class, as the phone's SDK does. The
// login answer is the run's (LoginCode, LoginMessage, Sid); pay is never made, so no charge goes through.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class UCGameSdk
{
	public static readonly List<string> Calls = new List<string>();
	public static int LoginCode = 0;
	public static string LoginMessage = string.Empty;
	public static string Sid = string.Empty;

	static void Record(string method, params object[] args)
	{
		Calls.Add(method + "(" + string.Join(", ", args) + ")");
	}

	public static void setOrientation(int orientation) { Record("setOrientation", orientation); }

	public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogoutFromSdk)
	{
		Record("initSDK", debugMode, logLevel, cpId, gameId, serverId, serverName, enablePayHistory, enableLogoutFromSdk);
		UCCallbackMessage.Post("OnInitResult", 0, string.Empty);
	}

	public static void login(bool enableGameAccount, string gameAccountTitle)
	{
		Record("login", enableGameAccount, gameAccountTitle);
		UCCallbackMessage.Post("OnLoginResult", LoginCode, LoginMessage);
	}

	public static string getSid() { Record("getSid"); return Sid; }

	public static void logout()
	{
		Record("logout");
		UCCallbackMessage.Post("OnLogout", 0, string.Empty);
	}

	/// <summary>The pay page is never completed: the order stays unpaid and no answer comes.</summary>
	public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo)
	{
		Record("pay", allowContinuousPay, amount, serverId, roleId, roleName, grade, customInfo);
	}

	public static void exitSDK() { Record("exitSDK"); }
	/// <summary>
	/// Only recorded here. No float button is drawn, unlike the SDK, which shows one on the phone's
	/// screen.
	/// </summary>
	public static void createFloatButton() { Record("createFloatButton"); }
	public static void showFloatButton(float x, float y, bool visible) { Record("showFloatButton", x, y, visible); }
}

/// <summary>The object the SDK sends its answers to; it hands each to the game's UC callbacks (UCLoginControl).</summary>
public class UCCallbackMessage : MonoBehaviour
{
	static UCCallbackMessage s_instance;
	static readonly Queue<object[]> s_queue = new Queue<object[]>();

	public static void Init()
	{
		if (s_instance != null) { return; }
		GameObject go = new GameObject("UCCallbackMessage");
		DontDestroyOnLoad(go);
		s_instance = go.AddComponent<UCCallbackMessage>();
	}

	internal static void Post(string callback, int code, string msg)
	{
		s_queue.Enqueue(new object[] { callback, code, msg });
	}

	void Update()
	{
		while (s_queue.Count > 0)
		{
			object[] m = s_queue.Dequeue();
			Type t = Engine.FindType("UCLoginControl");
			MethodInfo mi = t == null ? null : t.GetMethod((string)m[0], BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int), typeof(string) }, null);
			if (mi != null) { mi.Invoke(null, new object[] { m[1], m[2] }); }
		}
	}
}
