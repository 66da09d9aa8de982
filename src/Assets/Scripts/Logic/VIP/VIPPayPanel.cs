/*
 * Purchase or renewal dialog. Create instantiates the prefab and sets the grade and mode in the
 * load callback. Start then fills the labels from that grade's table row, and OK either opens the
 * top-up window or sends the purchase request.
 */
using UnityEngine;

/// <summary>
/// 开通/续费 VIP: 显示等级与钻石价格, 确定后发送请求; 钻石不够时去充值
/// </summary>
public class VIPPayPanel : MonoBehaviour
{
	public const string PATH = "DynamicPrefabs/VIP/VIPPayPanel";

	public UILabel m_lbTitle;
	public UILabel m_lbName;
	public UILabel m_lbPrice;
	public GameObject m_btOK;
	public GameObject m_btClose;

	int m_iGrade;
	bool m_bRenew;

	public static void Create(int iGrade, bool bRenew)
	{
		AssetBundleLoader.AddChild(MasterWnd.goRoot, PATH, null, delegate(GameObject go) {
			VIPPayPanel panel = go.GetComponent<VIPPayPanel>();
			panel.m_iGrade = iGrade;
			panel.m_bRenew = bRenew;
		});
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btClose, gameObject, "ClickClose", UIButtonMessage.Trigger.OnClick, true);

		G_VipType vipType = new G_VipType();
		ScriptInfo.GetVipTypeInfo(m_iGrade, ref vipType);
		m_lbTitle.text = m_bRenew ? "续费VIP" : "开通VIP";
		m_lbName.text = Converter.Bytes2String(vipType.cName);
		// The table value is negated to give the shown price, and ClickOK compares the same
		// negated value with the diamond balance.
		m_lbPrice.text = (-vipType.iDiamod).ToString();
	}

	void ClickOK()
	{
		G_VipType vipType = new G_VipType();
		ScriptInfo.GetVipTypeInfo(m_iGrade, ref vipType);

		if (-vipType.iDiamod > TownMain.GetMasterInfo().iDiamond)		//钻石不够
			MasterWnd2.Create();
		else
			VIPNetMsg.SendVIPRequest(m_iGrade);

		// The dialog closes in both branches.
		ClickClose();
	}

	void ClickClose()
	{
		Destroy(gameObject);
	}
}
