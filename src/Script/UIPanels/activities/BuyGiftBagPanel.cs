/*
 * Shows a limited gift bag whose activity type is passed to Create as the window parameter. Data
 * looks up the current activity of that type on every read, using type 0 when the parameter is not
 * an int. Rewards are laid out once after a frame. The buy button is green only when the
 * completion state equals ACTIVE_COMPLETED.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 限购礼包: 礼包的奖励与价格, 购买
/// </summary>
public class BuyGiftBagPanel : MasterWnd
{
	public GameObject goReward;
	public UILabel lbCost;
	public UIImageButton btnBuy;

	public static void Create(int iType)
	{
		MasterWnd.CreateNew("Activities/BuyGiftBagPanel", iType);
	}

	ActivitiesData Data
	{
		get { return ActivitiesData.GetCurDataByType(mParam is int ? (int)mParam : 0); }
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnBuy.gameObject, gameObject, "OnButtonBuy", UIButtonMessage.Trigger.OnClick, true);
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		ActivitiesData data = Data;
		if (data != null)
			data.SetReward(goReward);
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		ActivitiesData data = Data;
		lbCost.text = data != null ? data.GetDiamondCost().ToString() : string.Empty;
		if (data != null && data.GetCompeleteState() == (int)ENUM_ActiveStatus.ACTIVE_COMPLETED)
			GlobalMethod.SetImageButtonSkin(btnBuy, "bt_lv", "bt_lv", "bt_cheng");
		else
			GlobalMethod.SetImageButtonSkin(btnBuy, "bt_hui", "bt_hui", "bt_hui");
	}

	void OnButtonBuy()
	{
		ActivitiesNetMsg.SendActiveRequest(Data);
	}
}
