using UnityEngine;

/// <summary>
/// 升级中的建筑: 剩余时间与加速 (询问所需钻石后确认加速)
/// </summary>
public class UpgradeSpeedPanel : BaseBuildingPanel
{
	public UILabel m_lbTime;			// 剩余时间
	public GameObject m_btSpeed;		// 加速

	public static void Create(int iBuildingID)
	{
		CreateNew("BuildingPanel/UpgradeSpeedPanel", null, (GameObject go) =>
		{
			go.GetComponent<UpgradeSpeedPanel>().InitBaseInfo(iBuildingID);
		});
	}

	protected override void ExtraDataInit()
	{
		GlobalMethod.RegistObjectMessage(m_btSpeed, gameObject, "ClickSpeed", UIButtonMessage.Trigger.OnClick, true);
		UpdateTime();
	}

	void Update()
	{
		if (m_Bulding != null)
		{
			UpdateTime();
		}
	}

	void UpdateTime()
	{
		int iTime = m_Bulding.iUpGradeTimeLeft;
		m_lbTime.text = string.Format("剩余时间 {0:D2}:{1:D2}:{2:D2}", iTime / 3600, iTime / 60 % 60, iTime % 60);
	}

	private void ClickSpeed()
	{
		BuildingManager.SendUpgradeSpeedInfoMsg(m_Bulding.iBuildingID);
	}

	// 升级完成 (或加速完成) 后关闭
	public override void UpdateDisplay(object obj)
	{
		if (m_Bulding != null && m_Bulding.mainState != BuildingMainState.eUpGrading)
		{
			OnButtonExit(null);
		}
	}
}
