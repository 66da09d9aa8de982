/*
 * SetTime shows the given seconds, and Update counts them down each frame until they reach zero.
 */
using UnityEngine;

/// <summary>
/// 倒计时标签: 设定剩余秒数后每帧递减显示
/// </summary>
public class CityTime : MonoBehaviour
{
	public E_TimeType m_eTimeType = E_TimeType.ett_ss_ff_mm;
	public UILabel m_lbTime;

	float m_fLeftTime;

	public void SetTime(long lSeconds)
	{
		m_fLeftTime = lSeconds;
		ShowTime();
	}

	void Update()
	{
		if (m_fLeftTime <= 0)
			return;

		m_fLeftTime = Mathf.Max(0, m_fLeftTime - Time.deltaTime);
		ShowTime();
	}

	void ShowTime()
	{
		int i = (int)m_fLeftTime;
		if (m_eTimeType == E_TimeType.ett_ss_ff)
			m_lbTime.text = string.Format("{0:00}:{1:00}", i / 3600, i % 3600 / 60);
		else
			m_lbTime.text = TimeCountDown.FormatTime(i);
	}
}
