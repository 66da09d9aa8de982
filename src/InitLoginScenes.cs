using UnityEngine;

/// <summary>
/// 登录场景的起点: 建好窗口根和退出键的监听,读取本地的账号存档,
/// 使用自有账号时打开开始界面,否则由渠道SDK登录
/// </summary>
public class InitLoginScenes : MonoBehaviour
{
	const string NET_LOGIN = "NetLogin";

	static bool m_bSdkInit = false;

	void Awake()
	{
		if (MasterWnd.goRoot == null)
		{
			new GameObject(MasterWnd.strRoot);
		}
		if (GameObject.Find("/GameQuit") == null)
		{
			DontDestroyOnLoad(new GameObject("GameQuit", typeof(GameQuit)));
		}
	}

	void Start()
	{
		PlayerInfo.LoadAllInfo();

		if (!m_bSdkInit)
		{
			m_bSdkInit = true;
			SdkControl.GetInstance();
		}

		if (!VersionDefine.ZH_LOGIN_PANEL)
		{
			SdkControl.Login();
		}
		else if (PlayerInfo.m_bChangeAccount)
		{
			PlayerInfo.m_bChangeAccount = false;
			AccountLoginPanel.Create();
		}
		else
		{
			StartLoginPanel.Create();
		}
	}

	/// <summary>
	/// 平台服连接所在的对象
	/// </summary>
	public static GameObject GetNetLogin()
	{
		GameObject go = GameObject.Find("/" + NET_LOGIN);
		if (go == null)
		{
			go = new GameObject(NET_LOGIN);
		}
		return go;
	}
}
