/*
 * Runs a static list of guide steps. Each shown step finds its target by path, or the master
 * window's exit button when the path is empty, adds an arrow sprite as the target's child, and
 * adds a GuideArrow component to the target that holds the step's message. Clicking a target whose
 * message is "OnClick" advances to the next step, and after the last step the list is cleared.
 * Pause and Continue nest through a counter, and the arrow reappears only once each Pause has been
 * matched by a Continue.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 引导箭头: 按步骤指向界面上的对象, 对象收到指定消息 (如 OnClick) 后进入下一步。
/// 打开窗口等时暂停 (Pause), 之后继续 (Continue)。
/// </summary>
public class GuideArrow : MonoBehaviour
{
	class Step
	{
		public GuideStatus status;
		public string strPath;				// 目标对象 (空为当前窗口的关闭按钮)
		public string strMsg;				// 完成这一步的消息
		public object param;
		public float fTime;
		public GuideMark.ArrowLayout layout;
	}

	static List<Step> m_listStep = new List<Step>();
	static int m_iStep;
	/// <summary>
	/// Nesting depth of Pause calls; while it is above zero, ShowArrow shows nothing.
	/// </summary>
	static int m_iPause;

	public static GameObject mArrow;		// 当前显示的箭头

	public static void Clear()
	{
		m_listStep.Clear();
		m_iStep = 0;
		HideArrow();
	}

	public static void Insert(GuideStatus status, string strPath, string strMsg, object param, float fTime, GuideMark.ArrowLayout layout)
	{
		Step step = new Step();
		step.status = status;
		step.strPath = strPath;
		step.strMsg = strMsg;
		step.param = param;
		step.fTime = fTime;
		step.layout = layout;
		m_listStep.Add(step);
	}

	/// 步骤已插入, 从头开始
	public static void Ready()
	{
		Launch(0);
	}

	public static void Launch(int iStep)
	{
		m_iStep = iStep;
		ShowArrow();
	}

	/// 只有一步的引导
	public static void RunSingle(GuideStatus status, string strPath, string strMsg, object param, float fTime, GuideMark.ArrowLayout layout)
	{
		Clear();
		Insert(status, strPath, strMsg, param, fTime, layout);
		Ready();
	}

	public static void Pause()
	{
		m_iPause++;
		HideArrow();
	}

	public static void Continue()
	{
		if (m_iPause > 0)
			m_iPause--;

		if (m_iPause == 0)
			ShowArrow();
	}

	static void HideArrow()
	{
		if (mArrow != null)
		{
			// The GuideArrow that ShowArrow added sits on the arrow's parent, the target.
			// Destroying it stops the old step from reacting to clicks.
			GuideArrow guide = mArrow.transform.parent != null ? mArrow.transform.parent.GetComponent<GuideArrow>() : null;
			if (guide != null)
				Destroy(guide);
			Destroy(mArrow);
		}
		mArrow = null;
	}

	static void ShowArrow()
	{
		HideArrow();

		// Paused, or past the last step: the arrow stays hidden. If the target is not found, the
		// current step stays unshown until Launch, Continue or Next calls ShowArrow again.
		if (m_iPause > 0 || m_iStep >= m_listStep.Count)
			return;

		Step step = m_listStep[m_iStep];
		GameObject target = null;
		if (string.IsNullOrEmpty(step.strPath))
		{
			if (MasterWnd.Wnd != null)
				target = MasterWnd.Wnd.btnExit;
		}
		else
		{
			target = GameObject.Find(step.strPath);
		}

		if (target == null)
			return;

		mArrow = NGUITools.AddChild(target);
		mArrow.name = "GuideArrow";
		// A horizontal layout puts the arrow 60 units to the left of the target, a vertical one 60
		// units above it, both at z -10.
		mArrow.transform.localPosition = step.layout == GuideMark.ArrowLayout.Hori ? new Vector3(-60, 0, -10) : new Vector3(0, 60, -10);
		UISprite sp = NGUITools.AddWidget<UISprite>(mArrow);
		sp.spriteName = step.layout == GuideMark.ArrowLayout.Hori ? "guide_arrow_h" : "guide_arrow_v";

		// This instance on the target only waits for its message; the static fields hold the step
		// list.
		target.AddComponent<GuideArrow>().m_strMsg = step.strMsg;
	}

	static void Next()
	{
		m_iStep++;
		if (m_iStep < m_listStep.Count)
			ShowArrow();
		else
			Clear();
	}

	// 目标对象上: 等待完成这一步的消息
	string m_strMsg;

	void OnClick()
	{
		if (m_strMsg == "OnClick")
			Next();
	}
}
