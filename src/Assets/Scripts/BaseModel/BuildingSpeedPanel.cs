/*
 * Shared base of the upgrade and production speed-up panels. Subclasses supply the seconds left,
 * the state being sped up and the diamond-cost request. This class wires the button, redraws the
 * countdown, and closes the panel once the building leaves that state.
 */
using UnityEngine;

/// <summary>
/// 加速面板 (ProductSpeedPanel, UpgradeSpeedPanel): 剩余时间与加速 (询问所需钻石后确认加速)
/// </summary>
public abstract class BuildingSpeedPanel : BaseBuildingPanel
{
	public UILabel m_lbTime;			// 剩余时间
	public GameObject m_btSpeed;		// 加速

	protected abstract int TimeLeft { get; }				// 剩余秒数
	protected abstract BuildingMainState SpeedState { get; }	// 加速中的状态
	protected abstract void SendSpeedInfo();				// 询问所需钻石

	protected override void ExtraDataInit()
	{
		GlobalMethod.RegistObjectMessage(m_btSpeed, gameObject, "ClickSpeed", UIButtonMessage.Trigger.OnClick, true);
		UpdateTime();
	}

	void Update()
	{
		// Redrawn every frame because TimeLeft is derived from a stored end time rather than
		// pushed by messages.
		if (m_Bulding != null)
		{
			UpdateTime();
		}
	}

	void UpdateTime()
	{
		int iTime = TimeLeft;
		m_lbTime.text = "剩余时间 " + TimeCountDown.FormatTime(iTime);
	}

	private void ClickSpeed()
	{
		SendSpeedInfo();
	}

	// 完成 (或加速完成) 后关闭
	public override void UpdateDisplay(object obj)
	{
		if (m_Bulding != null && m_Bulding.mainState != SpeedState)
		{
			OnButtonExit(null);
		}
	}
}
