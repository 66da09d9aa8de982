/*
 * Fills one building entry with its configured name, an "LV" grade label and an icon. The icon's
 * atlas arrives through a BuildingManager callback, which assigns it to the sprite and fits the
 * sprite to 120 by 120.
 */
using UnityEngine;

/// <summary>
/// 建筑面板上的建筑图标, 名字与等级
/// </summary>
public class BuildingItem : MonoBehaviour
{
	public UISprite m_spIcon;
	public UILabel m_lbName;
	public UILabel m_lbGrade;

	public void SetBuildingItem(int iBuildingID, int iBuildingType, int iGrade)
	{
		BuildingDataInfo info = BuildingManager.GetBuildingData(iBuildingID);
		m_lbName.text = info != null ? info.strBuildingName : string.Empty;
		m_lbGrade.text = "LV" + iGrade;

		// 已建成用建成的贴图, 未建成用可新建的贴图
		int iIndex = iGrade > 0 ? 3 : (int)E_BuildingUpgradeType.CANBUILD;
		BuildingManager.GetBuildingAtlas(iBuildingType, iIndex, delegate(object atlas)
		{
			m_spIcon.atlas = (UIAtlas)atlas;
			GlobalMethod.AdjustIconSize(m_spIcon, 120, 120);
		});
	}
}
