/*
 * Base of the upgrade panels. After the building is set, it shows the upgrade time for the next
 * grade and lets subclasses add their gains through InitOthers. Its button sends the upgrade
 * request and closes the panel at once, without waiting for a reply.
 */
using UnityEngine;

/// <summary>
/// 建筑升级面板: 升级所需时间, 各类建筑的升级收益 (子类的 InitOthers), 升级按钮发送升级请求
/// </summary>
public class BuildingUpgradePanel : BaseBuildingPanel
{
	public UILabel m_lbNeedTime;		// 升级所需时间
	public GameObject m_btUpgrade;

	protected BuildingDataInfo m_buildingData;

	public static void Create(int iBuildingID, string strPrefab)
	{
		CreateNew(strPrefab, null, (GameObject go) =>
		{
			go.GetComponent<BuildingUpgradePanel>().InitBaseInfo(iBuildingID);
		});
	}

	protected override void ExtraDataInit()
	{
		// Stored in a protected field for subclasses; InitOthers runs after it is set.
		m_buildingData = m_Bulding;
		GlobalMethod.RegistObjectMessage(m_btUpgrade, gameObject, "ClickUpgrade", UIButtonMessage.Trigger.OnClick, true);

		int iTime = m_buildingData.InfoBuildingUpgrade.iNeedTime;
		m_lbNeedTime.text = "升级时间 " + TimeCountDown.FormatTime(iTime);

		InitOthers();
	}

	// 各类建筑的升级收益
	protected virtual void InitOthers()
	{
	}

	private void ClickUpgrade()
	{
		BuildingManager.SendUpGradeMsg(m_buildingData.iBuildingID);
		OnButtonExit(null);
	}
}
