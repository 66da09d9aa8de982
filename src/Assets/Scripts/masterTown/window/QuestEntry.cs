/*
 * Fills a daily quest row. It counts as done only when a positive goal is reached, which turns the
 * progress green and shows goDone.
 */
using UnityEngine;

/// <summary>
/// 活跃度窗口中的日常任务条目: 进度与完成标记
/// </summary>
public class QuestEntry : MonoBehaviour
{
	public UILabel lbName;
	public UILabel lbProgress;
	public GameObject goDone;

	public void Init(CMD_G_DailyQuestData data)
	{
		bool bDone = data.iFinish > 0 && data.iCurrent >= data.iFinish;

		lbName.text = "日常任务 " + data.iQuestID;
		lbProgress.text = data.iCurrent + "/" + data.iFinish;
		lbProgress.color = bDone ? Color.green : Color.white;
		goDone.SetActive(bDone);
	}
}
