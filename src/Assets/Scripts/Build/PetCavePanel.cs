using UnityEngine;

/// <summary>
/// 洞穴探索: 选择探索方式 (洞穴的产品) 开始探索, 探索完成在洞穴收获
/// </summary>
public class PetCavePanel : MonoBehaviour
{
	public GameObject m_objList;		// 探索方式的列表
	public UILabel m_lbState;
	public GameObject m_btClose;

	private BuildingDataInfo m_buildingData;

	public static void Create()
	{
		PetMain.CreateWindow("DynamicPrefabs/Pet/PetCavePanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btClose, gameObject, "ClickClose", UIButtonMessage.Trigger.OnClick, true);
		if (m_objList.GetComponent<SortChildren>() == null)
		{
			m_objList.AddComponent<SortChildren>();
		}

		m_buildingData = BuildingManager.GetBuildingData((int)E_BuildingID.洞穴);

		switch (m_buildingData.mainState)
		{
			case BuildingMainState.eProducting:
				m_lbState.text = "探索中";
				break;
			case BuildingMainState.eHavest:
				m_lbState.text = "探索完成, 点击洞穴收获";
				break;
			default:
				m_lbState.text = "选择探索方式";
				break;
		}

		G_BuildTypeProductType proTypeList = m_buildingData.InfoAllProductType;
		for (int i = 0; i < proTypeList.iNum; i++)
		{
			int iProductID = proTypeList.iProductList[i];
			AssetBundleLoader.AddChild(m_objList, "DynamicPrefabs/BuildingPanel/ProductItemNew", null, (GameObject go) =>
			{
				go.name = iProductID.ToString();
				go.GetComponent<ProductItemNew>().InitNomal(iProductID, m_buildingData);
				GlobalMethod.RegistObjectMessage(go, gameObject, "ClickProduct", UIButtonMessage.Trigger.OnClick, true);
			});
		}
	}

	void ClickProduct(GameObject param)
	{
		ProductItemNew proItem = param.GetComponent<ProductItemNew>();
		if (!proItem.bCanProduct)
		{
			Toast.Show("洞穴正在探索中");
			return;
		}
		BuildingManager.SendProductMsg(m_buildingData.iBuildingID, proItem.iProductID);
		ClickClose();
	}

	void ClickClose()
	{
		Destroy(gameObject);
	}
}
