/*
 * Loads the dialog prefab under the master window root and steps through a list of lines. Each
 * click runs the current line's onEnd, advances the index and redraws. Running past the last line,
 * or pressing skip, destroys the dialog and performs the after action. Skip jumps the index past
 * the end, so the remaining onEnd callbacks are never called. The after action reads param as a
 * task ID, or as a MainUI.FUNC for UnlockFunction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 剧情对话框: 依次显示人物 (半身像) 说的话, 点击下一句; 说完后做 after 指定的事
/// </summary>
public class GuideDialog : MonoBehaviour
{
	public const string PATH = "DynamicPrefabs/Guide/GuideDialog";

	//对话之后
	public enum AfterDlg
	{
		None,
		GuideTask,					//引导任务 (param: 任务ID)
		PromptTask,					//提示任务
		GuidePerformTask,			//引导执行任务
		PromptPerformTask,			//提示执行任务
		GuideFinishTask,			//引导完成任务
		PromptFinishTask,			//提示完成任务
		GuideTaskReward,			//引导领取任务
		PromptTaskReward,			//提示领取任务
		StartBattle,				//启动战斗
		UnlockFunction,				//开启功能 (param: MainUI.FUNC)
		OpeningBattleAnimation,		//开场战斗动画
		CreateRole,					//创建角色
		EnterDuplicate,				//进入副本
	}

	public delegate void DialogEnd();

	//一句话
	public class Dialog
	{
		public string strName;
		public string strTexture;		//半身像 (空为没有)
		public string strContent;
		public DialogEnd onEnd;			//这句说完
	}

	public class Param
	{
		public List<Dialog> dlgList;
		public AfterDlg after;
		public int param;
	}

	public UILabel lbName;
	public UILabel lbContent;
	public UITexture texBust;
	public GameObject btnSkip;

	/// <summary>
	/// Set in the load callback before the first ShowDialog. OnClick and Finish read it, so the
	/// dialog must be opened through Show.
	/// </summary>
	Param m_param;
	int m_iIndex;

	public static Dialog CreateDialog(string strName, string strTexture, string strContent, DialogEnd onEnd = null)
	{
		Dialog dlg = new Dialog();
		dlg.strName = strName;
		dlg.strTexture = strTexture;
		dlg.strContent = strContent;
		dlg.onEnd = onEnd;
		return dlg;
	}

	//bSkip: 可以跳过余下的对话
	public static void Show(Param param, bool bSkip)
	{
		AssetBundleLoader.AddChild(MasterWnd.goRoot, PATH, null, delegate(GameObject go) {
			GuideDialog dlg = go.GetComponent<GuideDialog>();
			dlg.m_param = param;
			dlg.btnSkip.SetActive(bSkip);
			// Routes the skip button's click to OnSkip on the dialog object.
			GlobalMethod.RegistObjectMessage(dlg.btnSkip, go, "OnSkip", UIButtonMessage.Trigger.OnClick, true);
			dlg.ShowDialog();
		});
	}

	void ShowDialog()
	{
		// An empty list finishes at once, so the after action runs without any line being shown.
		if (m_iIndex >= m_param.dlgList.Count)
		{
			Finish();
			return;
		}

		Dialog dlg = m_param.dlgList[m_iIndex];
		lbName.text = dlg.strName;
		lbContent.text = dlg.strContent;
		texBust.gameObject.SetActive(!string.IsNullOrEmpty(dlg.strTexture));
		// The bust texture is loaded by path with Resources.Load. A path that does not resolve
		// leaves a null texture.
		if (!string.IsNullOrEmpty(dlg.strTexture))
			texBust.mainTexture = Resources.Load(dlg.strTexture) as Texture;
	}

	void OnClick()
	{
		// The index check guards a click that arrives when the index is already past the end.
		if (m_iIndex < m_param.dlgList.Count && m_param.dlgList[m_iIndex].onEnd != null)
			m_param.dlgList[m_iIndex].onEnd();
		m_iIndex++;
		ShowDialog();
	}

	void OnSkip()
	{
		m_iIndex = m_param.dlgList.Count;
		Finish();
	}

	void Finish()
	{
		// Destroy takes effect only at the end of the frame, so the after action below still runs
		// on this object.
		Destroy(gameObject);

		TaskData task;
		// task stays null when param is not a known task ID. The prompt and perform branches check
		// for that.
		TASKS.m_taskData.TryGetValue(m_param.param, out task);
		switch (m_param.after)
		{
			case AfterDlg.GuideTask:
			case AfterDlg.GuideFinishTask:
			case AfterDlg.GuideTaskReward:
				TaskItem item;
				// The guide branches look the task up in the task list panel instead. They send
				// OnGuide to its item and point an arrow at it.
				if (TaskListPanel.m_taskList.TryGetValue(m_param.param, out item) && item != null)
				{
					item.SendMessage("OnGuide", null);
					GuideConfig.Arrow(item.gameObject);
				}
				break;
			case AfterDlg.PromptTask:
			case AfterDlg.PromptPerformTask:
			case AfterDlg.PromptFinishTask:
			case AfterDlg.PromptTaskReward:
				if (task != null)
					TaskPanel.Create(task, null);
				break;
			case AfterDlg.GuidePerformTask:
				if (task != null)
				{
					foreach (SubTaskInfo sub in task.subTaskList)
					{
						// Finds the destination of the first subtask, in list order, that is not
						// yet done.
						if (sub.iDoneTime < sub.iTotalTime)
						{
							SubTaskItem.FindDestination(sub.iType, sub.iSubID);
							break;
						}
					}
				}
				break;
			case AfterDlg.StartBattle:
				DuplicateMessage.LoadBattle();
				break;
			case AfterDlg.UnlockFunction:
				MainUI.UnlockFunc((MainUI.FUNC)m_param.param);
				break;
			case AfterDlg.EnterDuplicate:
				DuplicateScenario.Create();
				break;
			//开场战斗动画与创建角色属于新手场景, 这个客户端从登录直接进入城镇
		}
	}
}
