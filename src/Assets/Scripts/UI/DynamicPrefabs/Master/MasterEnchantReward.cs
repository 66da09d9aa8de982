/*
 * Shows one checkbox per enchant reward, created on demand under pnReward and named by reward
 * index. Start adds one for each claimed reward.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 附魔奖励窗口: 每个奖励一个勾选, 已领取的勾上
/// </summary>
public class MasterEnchantReward : MasterWnd2
{
	public UIPanel pnReward;

	private Dictionary<int, UICheckbox> dictReward = new Dictionary<int, UICheckbox>();

	void Start()
	{
		foreach (long key in PlayerData.MyData.GetDict(PlayerData.ENCHANTRWD).Keys)
		{
			UpdateDisplay((int)key);
		}
	}

	/// 奖励 iIndex 已领取
	public void UpdateDisplay(int iIndex)
	{
		UICheckbox box;
		if (!dictReward.TryGetValue(iIndex, out box))
		{
			GameObject go = NGUITools.AddChild(pnReward.gameObject);
			go.name = iIndex.ToString();
			box = go.AddComponent<UICheckbox>();
			dictReward.Add(iIndex, box);
		}
		// This int overload is not an override of UpdateDisplay(object), so
		// MasterWnd2.UpdateDisplay<T> does not reach it. The check state comes from stored data,
		// not from the call.
		box.isChecked = PlayerData.MyData.hasData(PlayerData.ENCHANTRWD, iIndex);
	}
}
