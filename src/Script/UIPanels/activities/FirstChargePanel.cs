/*
 * Shows the first-recharge rewards and a button whose text, skin and action follow the completion
 * state. State 0 opens the charge window, 1 sends the claim, and anything else reports it as
 * claimed. Update compares the state with m_iState, the one last shown, and redraws on a change,
 * so a claim reply updates the button without a direct call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 首充礼包: 展示奖励; 充值后可领取, 否则去充值
/// </summary>
public class FirstChargePanel : MasterWnd
{
	public GameObject goReward;			// 奖励
	public UIImageButton btnGet;		// 领取 / 去充值

	ActivitiesData m_data = null;
	int m_iState = -1;
	List<Transform> m_listReward = new List<Transform>();

	public static void Create()
	{
		CreateNew("Activities/FirstChargePanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick, true);
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	void Update()
	{
		ActivitiesMainPanel.AlignRewards(m_listReward);

		// 领取后状态由活动消息更新
		if (m_data != null && m_data.GetCompeleteState() != m_iState)
		{
			UpdateDisplay(null);
		}
	}

	public override void UpdateDisplay(object obj)
	{
		m_data = ActivitiesData.GetCurDataByType(ENUM_Activities_Type.First_Recharging);
		// When the activity is gone, the window closes itself with a notice.
		if (m_data == null)
		{
			Toast.Show("亲，首充礼包活动已经结束啦");
			OnButtonExit(null);
			return;
		}

		// Old cells are destroyed before SetReward adds new ones, so repeated refreshes do not
		// stack rewards.
		GlobalMethod.DestroyChildren(goReward.transform);
		m_listReward = m_data.SetReward(goReward);

		m_iState = m_data.GetCompeleteState();
		UILabel lb = btnGet.GetComponentInChildren<UILabel>();
		if (m_iState == 1)
		{
			lb.text = "领 取";
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
		}
		else if (m_iState == 0)
		{
			lb.text = "去充值";
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_cheng", "bt_cheng", "bt_lv");
		}
		else
		{
			lb.text = "已领取";
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
		}
	}

	void OnButtonGet()
	{
		if (m_data == null)
		{
			return;
		}

		switch (m_data.GetCompeleteState())
		{
		case 0:
			MasterWnd.CreateNew("WndCharge");
			break;
		case 1:
			ActivitiesNetMsg.SendActiveRequest(m_data);
			break;
		default:
			Toast.Show("首充礼包已领取");
			break;
		}
	}
}
