/*
 * Shows one task's details from the TaskData handed to Create: its name, its icon and one
 * done/total line per sub-task. While the task is unfinished, the Go button leads to the first
 * sub-task still short of its total. Once the task is done, the Reward button sends the claim
 * through TaskNetMsg and closes the window.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 任务详情窗口: 任务名, 图标, 子任务进度与完成状态; 前往引导到未完成的子任务, 完成后领取奖励
/// </summary>
public class TaskPanel : MasterWnd
{
	public UILabel lbName;
	public UILabel lbProgress;
	public UISprite spIcon;
	public GameObject goDone;
	public GameObject btnGo;
	public GameObject btnReward;

	TaskData m_taskData;

	public static void Create(TaskData taskData, AssetBundleLoader.DelegateAdded onCreated)
	{
		MasterWnd.Create("Task/TaskPanel", taskData, delegate(GameObject go) {
			// The data is set in the load callback, after the window exists; until then
			// UpdateDisplay returns early on null.
			go.GetComponent<TaskPanel>().m_taskData = taskData;
			if (onCreated != null)
				onCreated(go);
		});
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnGo, gameObject, "OnButtonGo", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnReward, gameObject, "OnButtonReward", UIButtonMessage.Trigger.OnClick, true);
	}

	protected override IEnumerator InitDisplay()
	{
		// Waits one frame before the first display.
		yield return 1;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		if (m_taskData == null)
			return;

		lbName.text = m_taskData.strMainTaskName;
		lbProgress.text = string.Empty;
		// Each sub-task adds a line such as 2/5 and a newline, so the label ends with a trailing
		// newline.
		foreach (SubTaskInfo sub in m_taskData.subTaskList)
			lbProgress.text += sub.iDoneTime + "/" + sub.iTotalTime + "\n";
		goDone.SetActive(m_taskData.bIsDone);
		// Go and Reward are exclusive; goDone is shown together with Reward.
		btnGo.SetActive(!m_taskData.bIsDone);
		btnReward.SetActive(m_taskData.bIsDone);
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/TaskIcon", spIcon, delegate(UIAtlas atlas, UISprite sp) {
			// The icon name is read from m_taskData when the atlas finishes loading.
			sp.spriteName = m_taskData.strMainTaskIcon;
		});
	}

	//引导到第一个未完成的子任务
	void OnButtonGo()
	{
		foreach (SubTaskInfo sub in m_taskData.subTaskList)
		{
			// If every sub-task is complete, the click does nothing.
			if (sub.iDoneTime < sub.iTotalTime)
			{
				SubTaskItem.FindDestination(sub.iType, sub.iSubID);
				return;
			}
		}
	}

	void OnButtonReward()
	{
		TaskNetMsg.SendTaskReward(m_taskData.iMainTaskID);
		OnButtonExit(null);
	}
}
