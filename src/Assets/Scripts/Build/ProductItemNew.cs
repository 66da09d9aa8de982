/*
 * One product entry: it keeps the product ID, shows the produced item's colored name, and decides
 * whether the product can start now. When it cannot, the whole entry is greyed.
 */
using UnityEngine;

/// <summary>
/// 生产面板上的一种产品: 产出的道具, 能否生产 (建筑已建成且空闲)
/// </summary>
public class ProductItemNew : MonoBehaviour
{
	public UILabel m_lbName;

	private int m_iProductID;
	private bool m_bCanProduct;

	public int iProductID
	{
		get { return m_iProductID; }
	}

	public bool bCanProduct
	{
		get { return m_bCanProduct; }
	}

	public void InitNomal(int iProductID, BuildingDataInfo buildingData)
	{
		m_iProductID = iProductID;

		G_BuildingProductInfo proInfo = new G_BuildingProductInfo();
		ScriptInfo.GetProductInfo(iProductID, ref proInfo);
		m_lbName.text = Item.ColorName(proInfo.iItemID);

		// Requires a built building (grade above 0) whose state equals SBuildingMainState.None.
		m_bCanProduct = buildingData.iBuildingGrade > 0 && buildingData.mainState == SBuildingMainState.None;
		GlobalMethod.SetGameObjectColor(gameObject, m_bCanProduct ? Color.white : Color.grey);
	}
}
