using System.Collections;
using UnityEngine;

/// <summary>
/// 转盘窗口: 显示转盘的中奖广播 (转盘本身由 LotteryActivitiesPanel 处理)
/// </summary>
public class TurntablePanel : MasterWnd
{
	public UILabel lbBroadcast;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		lbBroadcast.text = TurntableData.GetBroadcast();
	}
}
