/*
 * Keeps one countdown label under PanelUI. Create resets the live instance's end time, or loads
 * the prefab and sets the time in the callback. The end is measured on real time since startup.
 * The object destroys itself once less than one whole second is left, since the cast truncates.
 */
using UnityEngine;

/// <summary>
/// 活动倒计时 (万圣节活动开启时显示在主界面上, 时间到自动消失)
/// </summary>
public class TimeCountDown : MonoBehaviour
{
	const string PATH = "DynamicPrefabs/Activities/TimeCountDown";

	static TimeCountDown ms_instance = null;

	public UILabel lbTime;

	float m_fEndTime;

	public static void Create(int iSeconds)
	{
		if (ms_instance != null)
		{
			ms_instance.SetTime(iSeconds);
			return;
		}

		AssetBundleLoader.AddChild(GameObject.Find("PanelUI"), PATH, null, delegate(GameObject go)
		{
			if (go)
			{
				ms_instance = go.GetComponent<TimeCountDown>();
				ms_instance.SetTime(iSeconds);
			}
		});
	}

	void SetTime(int iSeconds)
	{
		m_fEndTime = Time.realtimeSinceStartup + iSeconds;
		Update();
	}

	void Update()
	{
		int iLeft = (int)(m_fEndTime - Time.realtimeSinceStartup);
		if (iLeft <= 0)
		{
			Destroy(gameObject);
			return;
		}

		lbTime.text = FormatTime(iLeft);
	}

	void OnDestroy()
	{
		if (ms_instance == this)
		{
			ms_instance = null;
		}
	}

	// 秒数 -> 时:分:秒
	public static string FormatTime(long iSecs)
	{
		if (iSecs < 0)
		{
			iSecs = 0;
		}
		// For example, 3725 seconds gives 01:02:05; negative values show as 00:00:00.
		return string.Format("{0:00}:{1:00}:{2:00}", iSecs / 3600, iSecs % 3600 / 60, iSecs % 60);
	}
}
