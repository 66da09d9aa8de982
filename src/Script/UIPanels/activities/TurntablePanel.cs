/*
 * Wraps the wheel in a window. Each refresh, including the first one a frame after opening,
 * reloads the broadcast text and refreshes the wheel.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 转盘窗口: 转盘和大家的中奖广播 (打开时主城聊天不刷新)
/// </summary>
public class TurntablePanel : MasterWnd
{
	public LotteryActivitiesPanel lottery;	// 转盘
	public UILabel lbBroadcast;				// 中奖广播

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		lbBroadcast.text = TurntableData.GetBroadcast();
		lottery.Refresh();
	}
}
