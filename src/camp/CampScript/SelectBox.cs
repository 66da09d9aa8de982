/*
 * Shows a two-choice box under the window root. CreateBuyRegion fills in the title and the gold
 * and diamond prices, then Init stores a target and a message name for each option and wires the
 * three buttons. Choosing an option sends its message name to its target, and every button ends by
 * destroying the box.
 */
using UnityEngine;

/// <summary>
/// 二选一的对话框: 如解锁区域时选择用金币或钻石, 选中后向目标发送对应的消息
/// </summary>
public class SelectBox : MonoBehaviour
{
	public UILabel m_lbTitle;
	public UILabel m_lbFirst;			// 第一个选项
	public UILabel m_lbSecond;			// 第二个选项
	public GameObject m_btFirst;
	public GameObject m_btSecond;
	public GameObject m_btClose;

	GameObject m_firstTarget;
	string m_strFirstFun;
	GameObject m_secondTarget;
	string m_strSecondFun;

	public static void CreateBuyRegion(int iGold, int iDiamond, GameObject goldTarget, string strGoldFun, GameObject diamondTarget, string strDiamondFun)
	{
		AssetBundleLoader.AddChild(MasterWnd.goRoot, "DynamicPrefabs/SelectBox", null, delegate(GameObject go)
		{
			SelectBox box = go.GetComponent<SelectBox>();
			box.m_lbTitle.text = "解锁区域";
			box.m_lbFirst.text = iGold + "金币";
			box.m_lbSecond.text = iDiamond + "钻石";
			box.Init(goldTarget, strGoldFun, diamondTarget, strDiamondFun);
		});
	}

	/// <summary>
	/// Targets are stored before the buttons are wired, since the click handlers read them later.
	/// </summary>
	void Init(GameObject firstTarget, string strFirstFun, GameObject secondTarget, string strSecondFun)
	{
		m_firstTarget = firstTarget;
		m_strFirstFun = strFirstFun;
		m_secondTarget = secondTarget;
		m_strSecondFun = strSecondFun;
		GlobalMethod.RegistObjectMessage(m_btFirst, gameObject, "ClickFirst", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btSecond, gameObject, "ClickSecond", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btClose, gameObject, "ClickClose", UIButtonMessage.Trigger.OnClick, true);
	}

	void ClickFirst()
	{
		if (m_firstTarget != null)
		{
			// A null target is skipped, and a target without a matching method is ignored; the box
			// closes either way.
			m_firstTarget.SendMessage(m_strFirstFun, SendMessageOptions.DontRequireReceiver);
		}
		ClickClose();
	}

	void ClickSecond()
	{
		if (m_secondTarget != null)
		{
			m_secondTarget.SendMessage(m_strSecondFun, SendMessageOptions.DontRequireReceiver);
		}
		ClickClose();
	}

	void ClickClose()
	{
		// The close button reaches only this, so nothing is sent to either target.
		Destroy(gameObject);
	}
}
