using UnityEngine;

/// <summary>
/// 建筑事件完成后的奖励面板
/// </summary>
public class EventAwardPanel : MasterWnd
{
	public UILabel m_lbGold;
	public UILabel m_lbFood;
	public UILabel m_lbCivili;
	public UILabel m_lbProp;
	public GameObject m_btOK;

	public static void Create(CMD_G_AwardEvent stAE)
	{
		CreateNew("BuildingPanel/EventAwardPanel", null, (GameObject go) =>
		{
			go.GetComponent<EventAwardPanel>().UpdateData(stAE);
		});
	}

	private void UpdateData(CMD_G_AwardEvent stAE)
	{
		GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick, true);

		m_lbGold.text = "金币+" + stAE.iGold;
		m_lbFood.text = "粮食+" + stAE.iFood;
		m_lbCivili.text = "文明+" + stAE.iCiviliNum;

		string strProp = string.Empty;
		if (stAE.iProp1 != 0)
		{
			strProp += Item.ColorName(stAE.iProp1);
		}
		if (stAE.iProp2 != 0)
		{
			strProp += (strProp.Length > 0 ? " " : string.Empty) + Item.ColorName(stAE.iProp2);
		}
		m_lbProp.text = strProp;
	}

	private void ClickOK()
	{
		OnClose();
	}
}
