/*
 * Payment-method dialog. Create builds it from a prefab under a parent and stores the amount and
 * order number before Start runs, so Start can show the amount. The SMS and Alipay buttons pass
 * the amount and order number to SdkControl.Call under a named method and then destroy the dialog;
 * the close button only destroys it. DoSMSPay is static, so SMS payment can also start without the
 * dialog.
 */
using UnityEngine;

/// <summary>
/// 选择支付方式(没有渠道SDK时): 短信支付或支付宝,由手机端完成支付
/// </summary>
public class DlgPaySelection : MonoBehaviour
{
	const string PREFAB = "DynamicPrefabs/DlgPaySelection";

	public GameObject m_btSMS;
	public GameObject m_btAlipay;
	public GameObject m_btClose;
	public UILabel m_lbRMB;

	int m_iRMB;
	string m_strOrderNo;

	public static void Create(GameObject goParent, int iRMB, string strOrderNo)
	{
		// The prefab must carry a DlgPaySelection component, because the fields are set on it
		// right away.
		GameObject go = NGUITools.AddChild(goParent, Resources.Load(PREFAB) as GameObject);
		DlgPaySelection dlg = go.GetComponent<DlgPaySelection>();
		dlg.m_iRMB = iRMB;
		dlg.m_strOrderNo = strOrderNo;
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btSMS, gameObject, "ClickSMS", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btAlipay, gameObject, "ClickAlipay", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btClose, gameObject, "ClickClose", UIButtonMessage.Trigger.OnClick, true);
		m_lbRMB.text = m_iRMB + " 元";
	}

	/// <summary>
	/// 短信支付
	/// </summary>
	public static void DoSMSPay(int iRMB, string strOrderNo)
	{
		SdkControl.Call("StartSMSPay", iRMB, strOrderNo);
	}

	void ClickSMS()
	{
		DoSMSPay(m_iRMB, m_strOrderNo);
		Destroy(gameObject);
	}

	void ClickAlipay()
	{
		SdkControl.Call("StartAlipay", m_iRMB, m_strOrderNo);
		Destroy(gameObject);
	}

	void ClickClose()
	{
		Destroy(gameObject);
	}
}
