/*
 * Login panel that checks the typed account and password, or falls back to the stored MD5 of a
 * remembered password, and saves the credentials in PlayerInfo. It then reopens the platform
 * connection, and SendLogin sends them once that connection is up. Start wires the three buttons
 * to their handlers and fills the account field and the remember checkbox from PlayerInfo.
 */
using UnityEngine;

/// <summary>
/// 账号登录: 输入账号、密码登录,可记住密码,可去注册
/// </summary>
public class AccountLoginPanel : MasterWnd
{
	const string WIN_PATH = "Login/AccountLoginPanel";

	public GameObject m_btLogin;
	public GameObject m_btRegister;
	public GameObject m_btBack;
	public UIInput m_inputAccount;
	public UIInput m_inputPassword;
	public UICheckbox m_cbRemember;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btLogin, gameObject, "ClickLogin", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btRegister, gameObject, "ClickRegister", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);

		m_inputAccount.text = PlayerInfo.m_strAccount;
		m_cbRemember.isChecked = PlayerInfo.m_bRemenberPassword;
	}

	public static void Create()
	{
		MasterWnd.CreateNew(WIN_PATH, null, null);
	}

	void ClickLogin()
	{
		string strAccount = m_inputAccount.text;
		string strPassword = m_inputPassword.text;

		// 记住了密码的账号,不输入密码时用存档的密码
		if (strPassword == string.Empty && strAccount == PlayerInfo.m_strAccount && PlayerInfo.HasSavedPsw() && PlayerInfo.m_strPasswordMD5 != string.Empty)
		{
			// The stored value is already a hash, so it is passed to Login as it is; hashing it
			// again would send the MD5 of the MD5.
			Login(strAccount, PlayerInfo.m_strPasswordMD5);
			return;
		}

		// Only a typed password reaches this check; the error picks its tip format, and 12 is
		// filled into that format's placeholder.
		E_AccountPasswordError eError = PlayerInfo.CheckAccountPassword(strAccount, strPassword);
		if (eError != E_AccountPasswordError.eNoError)
		{
			Toast.Show(string.Format(PlayerInfo.m_AccountPasswordTip[eError], 12), null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		// The typed password is hashed here, so Login gets a hash on both paths.
		Login(strAccount, ToolEncode.GetMd5(strPassword));
	}

	void Login(string strAccount, string strPasswordMD5)
	{
		// The checkbox state is stored before connecting, so it is kept whether or not the login
		// succeeds.
		PlayerInfo.m_bRemenberPassword = m_cbRemember.isChecked;
		PlayerInfo.m_strAccount = strAccount;
		PlayerInfo.m_strPasswordMD5 = strPasswordMD5;

		// SendLogin reads the account and hash from PlayerInfo when the connection calls it back,
		// so those fields must be set before connecting.
		PlatformServer.Close();
		PlatformServer.ConnectPlatform(SendLogin);
	}

	void SendLogin()
	{
		PlatformServer.SendLoginInfo(PlayerInfo.m_strAccount, PlayerInfo.m_strPasswordMD5);
	}

	void ClickRegister()
	{
		RegisterPanel.Create();
	}

	void ClickBack()
	{
		StartLoginPanel.BackHere();
	}
}
