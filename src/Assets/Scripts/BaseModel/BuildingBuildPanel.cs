/*
 * Panel for building a new structure. Once its base info is set up, it shows the build time and
 * wires the build button. That button checks the opening conditions, sends the upgrade request and
 * closes the panel.
 */
using UnityEngine;

/// <summary>
/// 新建建筑面板: 建造时间, 建造按钮 (未开启时显示开启条件) 发送建造 (0级升级) 请求
/// </summary>
public class BuildingBuildPanel : BaseBuildingPanel
{
	public UILabel m_lbNeedTime;		// 建造所需时间
	public GameObject m_btBuild;

	public static void Create(int iBuildingID)
	{
		CreateNew("BuildingPanel/CreateBuildingPanel", null, (GameObject go) =>
		{
			go.GetComponent<BuildingBuildPanel>().InitBaseInfo(iBuildingID);
		});
	}

	protected override void ExtraDataInit()
	{
		GlobalMethod.RegistObjectMessage(m_btBuild, gameObject, "ClickBuild", UIButtonMessage.Trigger.OnClick, true);

		int iTime = m_Bulding.InfoBuildingUpgrade.iNeedTime;
		m_lbNeedTime.text = "建造时间 " + TimeCountDown.FormatTime(iTime);
	}

	private void ClickBuild()
	{
		bool bOpen = false;
		BuildingOpenCheckPanel.Create(m_Bulding.iBuildingID, ref bOpen);
		// If the building is not open yet, no request is sent and the panel stays.
		if (!bOpen)
		{
			return;
		}
		BuildingManager.SendUpGradeMsg(m_Bulding.iBuildingID);
		OnButtonExit(null);
	}
}
