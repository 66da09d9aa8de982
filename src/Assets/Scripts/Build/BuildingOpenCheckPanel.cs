/*
 * Decides whether a building is unlocked and, if it is not, shows a panel that names the first
 * requirement the building fails. Create sets the caller's flag to true and returns only when the
 * building is unlocked. Otherwise the flag keeps the caller's value, and the loaded panel runs
 * Check. Check fills in the name and icon, then tests region, master level, civilization level,
 * task and VIP in that order, and stops at the first failure. The OK button only closes the panel.
 */
using UnityEngine;

public class BuildingOpenCheckPanel : MasterWnd
{
    public UILabel m_lbOpenBuilding;
    public UISprite m_spIcon;
    public UILabel m_lbTip;
    public GameObject m_btOK;

    private BuildingDataInfo m_buildingData;

    //检查建筑的开启状态
    public static void Create(int iBuildingID,ref bool bOpen)
    {
        // bOpen is written only on this path. Callers must initialise it to false to detect a
        // locked building.
        if (BuildingManager.GetBuildingData(iBuildingID).BeUnlocked())
        {
            bOpen = true;
            return;
        }
        Create("BuildingPanel/BuildingOpenCheckPanel", null,(GameObject go)=>
        {
            go.GetComponent<BuildingOpenCheckPanel>().Check(iBuildingID);
        });
    }

    private bool Check(int iBuildingID)
    {
        m_buildingData = BuildingManager.GetBuildingData(iBuildingID);
        // Wires the OK button by the name of its handler method, ClickOK.
        GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick, true);

        m_lbOpenBuilding.text = "开启" + m_buildingData.strBuildingName;
        m_buildingData.GetBuildingAtlas((object atlas) => { m_spIcon.atlas = (UIAtlas)atlas; });
        GlobalMethod.AdjustIconSize(m_spIcon, 120, 120);

        int iRegion = 0;
        // GetRegionOpened reports the required region number through iRegion, which the tip shows.
        if (!m_buildingData.GetRegionOpened(ref iRegion))
        {
            m_lbTip.text = "需要接受区域[ff0000]" + iRegion + "[-]";
            return false;
        }

        int iMasterLevel = 0;
        int iCiviliLevel = 0;
        if (!m_buildingData.GetOpenState(ref iMasterLevel, ref iCiviliLevel))
        {
            // The master level takes precedence over the civilization level. If the check fails
            // with both values at 0, the tip is left unchanged.
            if (iMasterLevel != 0)
            {
                m_lbTip.text = "需要领主等级[ff0000]" + iMasterLevel + "[-]级";
                return false;
            }
            else if (iCiviliLevel != 0)
            {
                m_lbTip.text = "需要文明等级[ff0000]" + iCiviliLevel + "[-]级";
                return false;
            }

            return false;
        }

        int iTaskId = m_buildingData.GetFinishTaskID();
        // A task id of 0 is treated as the unmet task condition.
        if (0 == iTaskId)
        {
            m_lbTip.text = "需要完成指定任务";
            return false;
        }

        int iVipLevel = 0;
        if (!VIPMain.CheckBuildingOpenOr(iBuildingID,ref iVipLevel))
        {
            m_lbTip.text = "需要VIP";
            return false;
        }
        return true;
    }

    //点击按钮
    private void ClickOK()
    {
        OnClose();
    }
}
