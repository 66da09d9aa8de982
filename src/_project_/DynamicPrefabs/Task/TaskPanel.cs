using UnityEngine;
using System.Collections;

/// <summary>
/// 任务详情窗口: 任务名, 图标与完成状态
/// </summary>
public class TaskPanel : MasterWnd
{
	public UILabel lbName;
	public UISprite spIcon;
	public GameObject goDone;

	TaskData m_taskData;

	public static void Create(TaskData taskData, AssetBundleLoader.DelegateAdded onCreated)
	{
		MasterWnd.Create("Task/TaskPanel", taskData, delegate(GameObject go) {
			go.GetComponent<TaskPanel>().m_taskData = taskData;
			if (onCreated != null)
				onCreated(go);
		});
	}

	protected override IEnumerator InitDisplay()
	{
		yield return 1;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		if (m_taskData == null)
			return;

		lbName.text = m_taskData.strMainTaskName;
		goDone.SetActive(m_taskData.bIsDone);
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/TaskIcon", spIcon, delegate(UIAtlas atlas, UISprite sp) {
			sp.spriteName = m_taskData.strMainTaskIcon;
		});
	}
}
