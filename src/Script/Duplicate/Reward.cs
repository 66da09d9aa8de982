/*
 * Shows the current scenario stars over the maximum, and clears the static isUpdate flag that
 * marks the count as stale.
 */
using UnityEngine;

/// <summary>
/// 子场景的得星进度
/// </summary>
public class Reward : MonoBehaviour
{
	//切换了世界场景, 要重新统计
	public static bool isUpdate = false;

	public UILabel labelStar;

	public void CheckReword()
	{
		isUpdate = false;
		labelStar.text = DuplicateScenario.starNumCur + "/" + DuplicateScenario.starNumMax;
	}
}
