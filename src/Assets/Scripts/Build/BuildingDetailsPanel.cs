/*
 * Opens a details window for a building ID. It fills in the name with grade, the description and
 * the icon from the BuildingDataInfo that BuildingManager returns, and OK closes the window.
 */
using UnityEngine;

/// <summary>
/// 建筑详情: 图标, 名字等级, 说明
/// </summary>
public class BuildingDetailsPanel : MasterWnd
{
	public UILabel m_lbNameGrade;
	public UISprite m_spIcon;
	public UILabel m_lbDes;
	public GameObject m_btOK;

	public static void Create(int iBuildingID)
	{
		CreateNew("BuildingPanel/BuildingDetailsPanel", null, (GameObject go) =>
		{
			go.GetComponent<BuildingDetailsPanel>().UpdateData(iBuildingID);
		});
	}

	private void UpdateData(int iBuildingID)
	{
		GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick, true);

		BuildingDataInfo buildingData = BuildingManager.GetBuildingData(iBuildingID);
		m_lbNameGrade.text = buildingData.strBuildingName + " LV" + buildingData.iBuildingGrade;
		m_lbDes.text = buildingData.strBuildingDes;
		// No index is passed, so the icon uses the skin chosen for the current civilization grade.
		buildingData.GetBuildingAtlas((object atlas) => { m_spIcon.atlas = (UIAtlas)atlas; });
		GlobalMethod.AdjustIconSize(m_spIcon, 120, 120);
	}

	private void ClickOK()
	{
		OnClose();
	}
}
