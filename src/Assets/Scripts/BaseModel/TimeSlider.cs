/*
 * Countdown bar shown above a building. Create loads it and sets the remaining and total seconds,
 * and Update lowers the remaining time each frame. UpdateShow redraws the slider and label only
 * when the whole second on display changes.
 */
using UnityEngine;

/// <summary>
/// 建筑头顶的时间进度条: 显示剩余时间并自行倒计时
/// </summary>
public class TimeSlider : MonoBehaviour
{
	public UISlider m_slider;
	public UILabel m_lbTime;

	float m_fLeft = 0;			// 剩余秒数
	int m_iTotal = 1;			// 总秒数
	int m_iShowSecond = -1;		// 当前显示的秒数

	public static void Create(GameObject parent, int iCur, int iTotal, AssetBundleLoader.DelegateAdded onCreated)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Building/TimeSlider", null, delegate(GameObject go)
		{
			go.GetComponent<TimeSlider>().SetValue(iCur, iTotal);
			if (onCreated != null)
			{
				onCreated(go);
			}
		});
	}

	/// <param name="iCur">剩余秒数</param>
	/// <param name="iTotal">总秒数</param>
	public void SetValue(int iCur, int iTotal)
	{
		// Negative remaining time counts as 0 and the total is at least 1, so the ratio in
		// UpdateShow never divides by zero.
		m_fLeft = Mathf.Max(iCur, 0);
		m_iTotal = Mathf.Max(iTotal, 1);
		m_iShowSecond = -1;
		UpdateShow();
	}

	void Update()
	{
		if (m_fLeft > 0)
		{
			m_fLeft = Mathf.Max(m_fLeft - Time.deltaTime, 0);
			UpdateShow();
		}
	}

	void UpdateShow()
	{
		// Rounded up, so 59.3 seconds left shows 60; with a total of 120, the slider then sits at
		// 0.5.
		int iLeft = Mathf.CeilToInt(m_fLeft);
		if (iLeft == m_iShowSecond)
		{
			return;
		}
		m_iShowSecond = iLeft;
		m_slider.sliderValue = Mathf.Clamp01(1 - (float)iLeft / m_iTotal);
		m_lbTime.text = TimeCountDown.FormatTime(iLeft);
	}
}
