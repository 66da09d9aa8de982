/*
 * Lists one item per product of the building's type; the items load asynchronously and
 * SortChildren arranges them. Clicking an item that passes the VIP check and can produce sends the
 * request and closes the panel.
 */
using UnityEngine;

/// <summary>
/// 生产面板: 建筑类型的各种产品, 点击开始生产
/// </summary>
public class BuildingProductPanel : BaseBuildingPanel
{
	public GameObject m_objList;		// 产品列表

	public static void Create(int iBuildingID)
	{
		CreateNew("BuildingPanel/BuildingProductPanel", null, (GameObject go) =>
		{
			go.GetComponent<BuildingProductPanel>().InitBaseInfo(iBuildingID);
		});
	}

	protected override void ExtraDataInit()
	{
		// Added only when missing, so reopening the panel does not stack sorters.
		if (m_objList.GetComponent<SortChildren>() == null)
		{
			m_objList.AddComponent<SortChildren>();
		}

		G_BuildTypeProductType proTypeList = m_Bulding.InfoAllProductType;
		for (int i = 0; i < proTypeList.iNum; i++)
		{
			// Copied on each iteration so each load callback keeps its own index and product ID.
			int iIndex = i;
			int iProductID = proTypeList.iProductList[i];
			AssetBundleLoader.AddChild(m_objList, "DynamicPrefabs/BuildingPanel/ProductItemNew", null, (GameObject go) =>
			{
				// Zero-padded so that ordinal sorting keeps config order: "02" sorts before "10",
				// whereas "2" would sort after it.
				go.name = iIndex.ToString().PadLeft(2, '0');
				go.GetComponent<ProductItemNew>().InitNomal(iProductID, m_Bulding);
				GlobalMethod.RegistObjectMessage(go, gameObject, "ClickProduct", UIButtonMessage.Trigger.OnClick, true);
			});
		}
	}

	private void ClickProduct(GameObject param)
	{
		ProductItemNew proItem = param.GetComponent<ProductItemNew>();
		if (!VIPMain.CheckProductOpenOr(proItem.iProductID))
		{
			return;
		}
		if (proItem.bCanProduct)
		{
			BuildingManager.SendProductMsg(m_Bulding.iBuildingID, proItem.iProductID);
			OnButtonExit(null);
		}
	}

	// 建筑开始生产后关闭
	public override void UpdateDisplay(object obj)
	{
		if (m_Bulding != null && m_Bulding.mainState != SBuildingMainState.None)
		{
			OnButtonExit(null);
		}
	}
}
