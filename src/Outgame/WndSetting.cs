/*
 * Settings window that shows the audio volumes and a cost-alert flag as three checkboxes, plus a
 * set of action buttons chosen by SDK. Start loads the current state into the checkboxes, wires
 * click messages on six buttons to the handlers below, clears the label and then calls InitLayout.
 * InitLayout hides every button the current SDK does not allow and packs the rest into a
 * two-column grid. The checkbox handlers write straight back to AudioMain and to the static
 * cost-alert flag, so their effect outlives this window.
 */
using System.Collections.Generic;
using UnityEngine;

public class Setting : MasterWnd
{
	public GameObject m_btBindAccount;
	public GameObject m_btChangeServer;
	public GameObject m_btForum;
	public GameObject m_btLogout;
	public GameObject m_btSwitchAccount;
	public GameObject m_btServive;
	public GameObject m_btWebSite;
	public GameObject m_btGameNotice;
	public GameObject m_btIdentify;
	public UICheckbox cbBgm;
	public UICheckbox cbSfx;
	public UICheckbox cbCostAlert;
	public UILabel m_lbQQ;

	/// <summary>
	/// Static, so the choice survives closing and reopening the window. It starts as true and only
	/// OnActiveCostAlert changes it.
	/// </summary>
	static bool mCostAlert = true;
	public static bool CostAlert
	{
		get { return mCostAlert; }
	}

	void Start()
	{
		// Checked only when the volume is exactly 1.0, so a volume of 0.5 shows as unchecked.
		// Toggling afterwards writes only 1 or 0.
		cbBgm.isChecked = AudioMain.MusicVolume == 1.0f;
		cbSfx.isChecked = AudioMain.SoundVolume == 1.0f;
		cbCostAlert.isChecked = CostAlert;

		GlobalMethod.RegistObjectMessage(m_btServive, gameObject, "ClickServive", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btSwitchAccount, gameObject, "ClickSwitchAccount", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btWebSite, gameObject, "ClickWebSite", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btForum, gameObject, "ClickForum", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btGameNotice, gameObject, "ClickGameNotice", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btIdentify, gameObject, "ClickIdentify", UIButtonMessage.Trigger.OnClick, true);

		m_lbQQ.text = string.Empty;

		InitLayout();
	}

	/// <summary>
	/// buttonList fixes the on-screen order and activeList only picks which buttons are shown, so a
	/// button's grid slot follows its place in buttonList. Each shown button moves count % 2 times
	/// 160 right and count / 2 times 60 down from (-180, 50). For example, the third shown button
	/// (count 2) lands at (-180, -10) and the fourth at (-20, -10).
	/// </summary>
	void InitLayout()
	{
		// 显示顺序
		List<GameObject> buttonList = new List<GameObject>(new GameObject[] {
																	m_btServive,
																	m_btSwitchAccount,
																	m_btChangeServer,
																	m_btGameNotice,
																	m_btBindAccount,
																	m_btIdentify,
																	m_btForum,
																	m_btWebSite});

		List<GameObject> activeList;
		switch (VersionDefine.m_SDKApp)
		{
			case ENUM_SDKAPP.ZH:
				activeList = new List<GameObject>(new GameObject[] {
														m_btServive,
														m_btSwitchAccount,
														m_btChangeServer,
														m_btGameNotice,
														m_btBindAccount});
				break;
			case ENUM_SDKAPP.MI:
				activeList = new List<GameObject>(new GameObject[] {
														m_btServive,
														m_btChangeServer,
														m_btGameNotice});
				break;
			case ENUM_SDKAPP.DU:
				activeList = new List<GameObject>(new GameObject[] {
														m_btServive,
														m_btSwitchAccount,
														m_btChangeServer,
														m_btGameNotice,
														m_btIdentify});
				break;
			case ENUM_SDKAPP.Common:
				activeList = new List<GameObject>(new GameObject[] {
														m_btServive,
														m_btChangeServer,
														m_btGameNotice});
				// For the Common SDK, the identify and switch-account buttons appear only when
				// their resource string is non-empty, and that string replaces the button's label.
				string extButton1 = ResData.getString("setting.extButton1", string.Empty);
				if (!string.IsNullOrEmpty(extButton1))
				{
					activeList.Add(m_btIdentify);
					m_btIdentify.GetComponentInChildren<UILabel>().text = extButton1;
				}
				string switchAccount = ResData.getString("setting.switchAccount", string.Empty);
				if (!string.IsNullOrEmpty(switchAccount))
				{
					activeList.Add(m_btSwitchAccount);
					m_btSwitchAccount.GetComponentInChildren<UILabel>().text = switchAccount;
				}
				break;
			// Any SDK value not listed above gets these four buttons.
			default:
				activeList = new List<GameObject>(new GameObject[] {
														m_btServive,
														m_btSwitchAccount,
														m_btChangeServer,
														m_btGameNotice});
				break;
		}

		Vector3 origin = new Vector3(-180.0f, 50.0f, 0.0f);
		int count = 0;
		foreach (GameObject go in buttonList)
		{
			if (activeList.Contains(go))
			{
				go.SetActive(true);
				go.transform.localPosition = origin + new Vector3(count % 2 * 160.0f, -(count / 2) * 60.0f, 0.0f);
				count++;
			}
			else
			{
				go.SetActive(false);
			}
		}
	}

	void OnActiveBgm(bool bActive)
	{
		// Volume is all or nothing: 1.0 when checked, 0.0 when not.
		AudioMain.MusicVolume = bActive ? 1.0f : 0.0f;
	}

	void OnActiveSfx(bool bActive)
	{
		AudioMain.SoundVolume = bActive ? 1.0f : 0.0f;
	}

	void OnActiveCostAlert(bool bActive)
	{
		mCostAlert = bActive;
	}

	void ClickServive()
	{
		ServicePanel.Create();
	}

	void ClickSwitchAccount()
	{
		// PlayerInfo.m_bChangeAccount is raised first, then the game-side logout runs, then the
		// SDK logout, in that order.
		PlayerInfo.m_bChangeAccount = true;
		HandleGameNetMessage.HInstance.OnLogout();
		SdkControl.Logout();
	}

	void ClickWebSite()
	{
		// The website and forum buttons only show a toast.
		Toast.Show("敬请期待！", null, "DynamicPrefabs/UIToast/Toast");
	}

	void ClickForum()
	{
		Toast.Show("敬请期待！", null, "DynamicPrefabs/UIToast/Toast");
	}

	void ClickGameNotice()
	{
		GameAnnouncementPanel.Create(false);
	}

	void ClickIdentify()
	{
		// Dispatch depends on the runtime type of the SDK controller. A BaiduControl runs its
		// Identify, and a CommonControl calls "AccountManager" when sdkName is "duoku" and
		// "StartExtern" otherwise. Any other controller does nothing.
		if (SdkControl.singleton is BaiduControl)
		{
			(SdkControl.singleton as BaiduControl).Identify();
		}
		else if (SdkControl.singleton is CommonControl)
		{
			if (VersionDefine.sdkName == "duoku")
			{
				SdkControl.Call("AccountManager", new object[0]);
			}
			else
			{
				SdkControl.Call("StartExtern", new object[0]);
			}
		}
	}

}
