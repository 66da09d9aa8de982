/*
 * Pages through compensation gifts. GetPresentsPageSlot maps a one-based page to a slot, and the
 * slot's presents are listed, with claimed ones marked. m_iPage is clamped on every refresh, so
 * the arrows only step it by one. Claiming sends one unclaimed present's index, and the key field
 * sends the trimmed CDKEY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 补偿礼包: 按页列出服务器发的礼包 (说明和物品), 领取; 输入 CDKEY 兑换
/// </summary>
public class CompensationPanel : MasterWnd
{
	public UILabel lbDesc;				// 礼包说明
	public UILabel lbItems;				// 物品
	public UILabel lbPage;
	public GameObject btnLeft;
	public GameObject btnRight;
	public UIImageButton btnGet;
	public UIInput inputKey;			// CDKEY
	public GameObject btnKey;

	int m_iPage = 1;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnLeft, gameObject, "OnButtonLeft", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRight, gameObject, "OnButtonRight", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnKey, gameObject, "OnButtonKey", UIButtonMessage.Trigger.OnClick, true);
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		Dictionary<int, int> dict = ActivitiesData.GetPresentsPageSlot();
		// With no pages the range is still 1..1, so it shows 1/1 and the lookup below fails. With
		// 3 pages, a value of 4 drops back to 3.
		m_iPage = Mathf.Clamp(m_iPage, 1, Mathf.Max(1, dict.Count));
		btnLeft.SetActive(m_iPage > 1);
		btnRight.SetActive(m_iPage < dict.Count);
		lbPage.text = m_iPage + "/" + Mathf.Max(1, dict.Count);

		int iSlot;
		if (!dict.TryGetValue(m_iPage, out iSlot))
		{
			lbDesc.text = "暂时没有礼包";
			lbItems.text = string.Empty;
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
			return;
		}

		lbDesc.text = ActivitiesData.GetPresentDesc(iSlot);

		bool bCanGet = false;
		StringBuilder sb = new StringBuilder();
		foreach (CMD_G_Present present in ActivitiesData.GetPresentsData(iSlot))
		{
			sb.Append(Item.ColorName(present.iP_ID)).Append('x').Append(present.iP_Count);
			// A dwUID of 0 marks a claimed present; any nonzero one makes the get button active.
			if (present.dwUID == 0)
			{
				sb.Append(" [7F7F7F](已领取)[-]");
			}
			else
			{
				bCanGet = true;
			}
			sb.Append('\n');
		}
		lbItems.text = sb.ToString();

		if (bCanGet)
		{
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
		}
		else
		{
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
		}
	}

	void OnButtonLeft()
	{
		m_iPage--;
		UpdateDisplay(null);
	}

	void OnButtonRight()
	{
		m_iPage++;
		UpdateDisplay(null);
	}

	// 领取本页的礼包: 申请本栏位一个未领的礼包, 服务器发放整个栏位并逐个回复领取成功
	void OnButtonGet()
	{
		int iSlot;
		if (!ActivitiesData.GetPresentsPageSlot().TryGetValue(m_iPage, out iSlot))
		{
			return;
		}

		// Stops at the first unclaimed present; if all are claimed, a toast says so instead.
		foreach (CMD_G_Present present in ActivitiesData.GetPresentsData(iSlot))
		{
			if (present.dwUID != 0)
			{
				ActivitiesNetMsg.SendPresentApply(present.iIndex);
				return;
			}
		}

		Toast.Show("该奖励已领取过了!");
	}

	void OnButtonKey()
	{
		// Trimmed first, so a key of only spaces is rejected as empty.
		string strKey = inputKey.text.Trim();
		if (strKey.Length == 0)
		{
			Toast.Show("请输入CDKEY！");
			return;
		}

		ActivitiesNetMsg.SendCDKeyRequest(strKey);
	}
}
