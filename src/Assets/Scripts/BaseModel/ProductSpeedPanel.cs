/*
 * Speed-up panel for a producing building. It reads the production time left, closes once the
 * building is no longer eProducting, and asks BuildingManager for the production speed-up cost.
 */
using UnityEngine;

/// <summary>
/// 生产中的建筑: 剩余时间与加速
/// </summary>
public class ProductSpeedPanel : BuildingSpeedPanel
{
	public static void Create(int iBuildingID)
	{
		CreateNew("BuildingPanel/ProductSpeed", null, (GameObject go) =>
		{
			go.GetComponent<ProductSpeedPanel>().InitBaseInfo(iBuildingID);
		});
	}

	protected override int TimeLeft { get { return m_Bulding.iProductTimeLeft; } }
	protected override BuildingMainState SpeedState { get { return BuildingMainState.eProducting; } }

	protected override void SendSpeedInfo()
	{
		BuildingManager.SendProductSpeedInfoMsg(m_Bulding.iBuildingID);
	}
}
