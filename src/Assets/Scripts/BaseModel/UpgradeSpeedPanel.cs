/*
 * Speed-up panel for an upgrading building. It reads the upgrade time left, closes once the
 * building is no longer eUpGrading, and asks BuildingManager for the upgrade speed-up cost.
 */
using UnityEngine;

/// <summary>
/// 升级中的建筑: 剩余时间与加速
/// </summary>
public class UpgradeSpeedPanel : BuildingSpeedPanel
{
	public static void Create(int iBuildingID)
	{
		CreateNew("BuildingPanel/UpgradeSpeedPanel", null, (GameObject go) =>
		{
			go.GetComponent<UpgradeSpeedPanel>().InitBaseInfo(iBuildingID);
		});
	}

	protected override int TimeLeft { get { return m_Bulding.iUpGradeTimeLeft; } }
	protected override BuildingMainState SpeedState { get { return BuildingMainState.eUpGrading; } }

	protected override void SendSpeedInfo()
	{
		BuildingManager.SendUpgradeSpeedInfoMsg(m_Bulding.iBuildingID);
	}
}
