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
		m_lbNeedTime.text = string.Format("建造时间 {0:D2}:{1:D2}:{2:D2}", iTime / 3600, iTime / 60 % 60, iTime % 60);
	}

	private void ClickBuild()
	{
		bool bOpen = false;
		BuildingOpenCheckPanel.Create(m_Bulding.iBuildingID, ref bOpen);
		if (!bOpen)
		{
			return;
		}
		BuildingManager.SendUpGradeMsg(m_Bulding.iBuildingID);
		OnButtonExit(null);
	}
}
