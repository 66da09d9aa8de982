/*
 * Start window for login. When VersionDefine.ZH_LOGIN_PANEL is off, the channel SDK handles login,
 * and the account and bind buttons are hidden. Otherwise ClickStart chooses the route: fast login
 * when no account is saved, automatic login with the saved account and password hash when both are
 * saved, or the account login window when only the account is saved.
 */
using UnityEngine;

/// <summary>
/// 开始界面: 有存档账号时用它登录,没有时快速登录(机器码账号);
/// 可切换到账号登录,快速登录过的可绑定账号;渠道SDK版本则由SDK登录
/// </summary>
public class StartLoginPanel : MasterWnd
{
	const string WIN_PATH = "Login/StartLoginPanel";

	public GameObject m_btStart;
	public GameObject m_btAccount;
	public GameObject m_btBind;
	public UILabel m_lbAccount;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btStart, gameObject, "ClickStart", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btAccount, gameObject, "ClickAccount", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btBind, gameObject, "ClickBind", UIButtonMessage.Trigger.OnClick, true);

		if (!VersionDefine.ZH_LOGIN_PANEL)
		{
			m_lbAccount.text = SdkControl.singleton.strWelcome;
			m_btAccount.SetActive(false);
			m_btBind.SetActive(false);
		}
		else
		{
			// The bind button appears only while the player is in the fast-login state.
			m_lbAccount.text = PlayerInfo.HasSavedAccount() ? PlayerInfo.m_strAccount : "快速登录";
			m_btBind.SetActive(PlayerInfo.GetFastLoginState() == E_FastLoginState.eFastLogin);
		}
	}

	public static void Create()
	{
		MasterWnd.Create(WIN_PATH, null, null);
	}

	/// <summary>
	/// 出错后回到开始界面
	/// </summary>
	public static void BackHere()
	{
		MasterWnd.CreateNew(WIN_PATH, null, null);
	}

	void ClickStart()
	{
		if (!VersionDefine.ZH_LOGIN_PANEL)
		{
			SdkControl.Login();
		}
		else if (!PlayerInfo.HasSavedAccount())
		{
			// Any existing platform connection is closed first. ConnectPlatform is given the send
			// step as its callback.
			PlatformServer.Close();
			PlatformServer.ConnectPlatform(PlatformServer.SendFastLoginInfo);
		}
		else if (PlayerInfo.HasSavedPsw())
		{
			PlatformServer.Close();
			PlatformServer.ConnectPlatform(SendSavedLogin);
		}
		else
		{
			AccountLoginPanel.Create();
		}
	}

	/// <summary>
	/// Sends the stored account together with the stored password MD5; no plain password is used
	/// here.
	/// </summary>
	void SendSavedLogin()
	{
		PlatformServer.SendLoginInfo(PlayerInfo.m_strAccount, PlayerInfo.m_strPasswordMD5);
	}

	void ClickAccount()
	{
		AccountLoginPanel.Create();
	}

	void ClickBind()
	{
		BindAccount.Create();
	}
}
