/*
 * Window that binds the quick-login machine account to an account and password chosen by the
 * player. ClickBind validates the three inputs, keeps the account and the MD5 of the password, and
 * then opens a new platform connection whose callback sends the bind request. SaveBindPlayerInfo
 * copies these values into PlayerInfo and saves them as the login.
 */
using UnityEngine;

/// <summary>
/// 绑定账号: 把快速登录的机器码账号绑定成自己的账号和密码
/// </summary>
public class BindAccount : MasterWnd
{
	const string WIN_PATH = "Login/BindAccount";

	public GameObject m_btBind;
	public GameObject m_btBack;
	public UIInput m_inputAccount;
	public UIInput m_inputPassword1;
	public UIInput m_inputPassword2;

	string m_strAccount;
	string m_strPasswordMD5;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btBind, gameObject, "ClickBind", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);
	}

	public static void Create()
	{
		MasterWnd.CreateNew(WIN_PATH, null, null);
	}

	void ClickBind()
	{
		E_AccountPasswordError eError = PlayerInfo.CheckAccountPassword(m_inputAccount.text, m_inputPassword1.text, m_inputPassword2.text);
		if (eError != E_AccountPasswordError.eNoError)
		{
			Toast.Show(string.Format(PlayerInfo.m_AccountPasswordTip[eError], 12), null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		m_strAccount = m_inputAccount.text;
		// Only the MD5 is kept in a field; the plain password stays in the input only.
		m_strPasswordMD5 = ToolEncode.GetMd5(m_inputPassword1.text);

		// The fields are set before the connection is closed and reopened, because SendBind runs
		// later as the connect callback and reads them.
		PlatformServer.Close();
		PlatformServer.ConnectPlatform(SendBind);
	}

	void SendBind()
	{
		// Sends the machine account together with the new account, so the bind request names both.
		PlatformServer.SendBindAccountInfo(PlayerInfo.GetMachineAccount(), m_strAccount, m_strPasswordMD5);
	}

	/// <summary>
	/// 绑定成功: 以后用绑定的账号登录
	/// </summary>
	public void SaveBindPlayerInfo()
	{
		PlayerInfo.m_strAccount = m_strAccount;
		PlayerInfo.m_strPasswordMD5 = m_strPasswordMD5;
		PlayerInfo.SavePlayerInfo1(m_strAccount, m_strPasswordMD5, true, PlayerInfo.m_bRemenberPassword);
	}

	void ClickBack()
	{
		StartLoginPanel.BackHere();
	}
}
