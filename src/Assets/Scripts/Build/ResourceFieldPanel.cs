/*
 * Shows the production choices of building 104, one ProductItemNew slot per production type. The
 * slot for each type is picked by the product's item id through m_productDefine. Start calls
 * InitPanel, which stores the building and runs UpdateDisplay. UpdateDisplay fills the slots and
 * wires their clicks to ClickProduct. A click sends a production request only when the VIP check
 * passes and the item can produce, and then closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceFieldPanel : MasterWnd
{
    /// <summary>
    /// Maps product item ids to the indexes of the m_productItem slots, 0 to 2.
    /// </summary>
    private Dictionary<int, int> m_productDefine = new Dictionary<int, int>()
    {
        {12003,0},
        {12004,1},
        {12005,2},
    };

    public ProductItemNew[] m_productItem;

    private BuildingDataInfo m_buildingData;

    public static void Create()
    {
        MasterWnd.Create("BuildingPanel/ResourceFieldPanel");
    }
  
    private void InitPanel()
    {
        m_buildingData = BuildingManager.GetBuildingData(104);
        UpdateDisplay(null);

    }

	// Use this for initialization
	void Start ()
    {
        InitPanel();
	}

    public override void UpdateDisplay(object obj)
    {
      
        // A building whose main state is anything other than None makes the panel close itself.
        if (m_buildingData.mainState != SBuildingMainState.None)
        {
            OnClose();
        }

        G_BuildTypeProductType proTypeList = m_buildingData.InfoAllProductType;

        // Only the first iNum entries of the product list are valid.
        for (int i = 0; i < proTypeList.iNum; i++)
        {
            G_BuildingProductInfo proInfo = new G_BuildingProductInfo();
            ScriptInfo.GetProductInfo(proTypeList.iProductList[i], ref proInfo);

            int index = 0;
            if (!m_productDefine.TryGetValue(proInfo.iItemID, out index))
            {
                Debug.LogError("error product id = " + proInfo.iItemID);
            }

            m_productItem[index].InitNomal(proInfo.iID, m_buildingData);
            // The click passes the slot's own GameObject, which ClickProduct uses to find the
            // ProductItemNew it belongs to.
            GlobalMethod.RegistObjectMessage(m_productItem[index].gameObject, 
                gameObject, "ClickProduct", UIButtonMessage.Trigger.OnClick, true);
        }
    }

    private void ClickProduct(GameObject param)
    {
        ProductItemNew proItem = param.GetComponent<ProductItemNew>();
        // When the VIP check fails, nothing is sent and the panel stays open.
        if (!VIPMain.CheckProductOpenOr(proItem.iProductID))
        {
            return;
        }
        // A request is sent, and the panel closed, only when the item reports that it can produce.
        if (proItem.bCanProduct)
        {
            BuildingManager.SendProductMsg(m_buildingData.iBuildingID, proItem.iProductID);
            OnClose();
        }
    }
}
