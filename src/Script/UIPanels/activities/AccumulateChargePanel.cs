using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 累计充值: 当前一档的充值进度和奖励, 达到后领取 (活动更新时刷新)
/// </summary>
public class AccumulateChargePanel : MasterWnd
{
	public UILabel lbProgress;			// 已充值 / 需要
	public UILabel lbTime;				// 剩余时间
	public GameObject goReward;			// 奖励
	public UIImageButton btnGet;		// 领取

	int m_iType = 0;
	ActivitiesData m_data = null;
	List<Transform> m_listReward = new List<Transform>();

	public static void Create(int iType)
	{
		CreateNew("Activities/AccumulateChargePanel", null, delegate(GameObject go)
		{
			AccumulateChargePanel wnd = go.GetComponent<AccumulateChargePanel>();
			wnd.m_iType = iType;
			wnd.UpdateDisplay(null);
		});
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick, true);
	}

	void Update()
	{
		ActivitiesMainPanel.AlignRewards(m_listReward);
		if (m_data != null)
		{
			lbTime.text = ActivitiesMainPanel.StatusTime(m_data);
		}
	}

	public override void UpdateDisplay(object obj)
	{
		List<ActivitiesData> list = new List<ActivitiesData>();
		ActivitiesData.GetDataByType(m_iType, list);
		m_data = ActivitiesData.GetCurChargeData(list);

		GlobalMethod.DestroyChildren(goReward.transform);
		m_listReward.Clear();
		if (m_data == null)
		{
			lbProgress.text = "活动已结束";
			lbTime.text = string.Empty;
			btnGet.gameObject.SetActive(false);
			return;
		}

		btnGet.gameObject.SetActive(true);
		lbProgress.text = "已充值：" + m_data.GetProgress() + "/" + m_data.GetData().iProperty1;
		m_listReward = m_data.SetReward(goReward);

		if (m_data.GetCompeleteState() == 1)
		{
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
		}
		else
		{
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
		}
	}

	void OnButtonGet()
	{
		ActivitiesNetMsg.SendActiveRequest(m_data);
	}
}
