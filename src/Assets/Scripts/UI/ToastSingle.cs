/*
 * Shows one-line messages under the "PanelUI 2 MessageBox" object, each removed after Duration
 * seconds. Outside the town, text is queued until Dequeue shows all of it with bQueue false.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 单行提示: 在消息层显示一行文字, 片刻后消失; 战斗中的提示排队, 回到城镇后 (Dequeue) 显示
/// </summary>
public class ToastSingle : MonoBehaviour
{
	public const float Duration = 2.0f;

	static Queue<string> m_queue = new Queue<string>();
	static int m_iShown;

	public static void Show(string strText, bool bQueue = true)
	{
		if (bQueue && MasterData.Status != MasterData.MasterStatus.STAT_TOWN)
		{
			m_queue.Enqueue(strText);
			return;
		}

		GameObject go = NGUITools.AddChild(GameObject.Find("PanelUI 2 MessageBox"));
		go.name = "ToastSingle";
		// Rows cycle through five heights: 100, 60, 20, -20, -60, then repeat.
		go.transform.localPosition = new Vector3(0, 100 - 40 * (m_iShown++ % 5), -50);
		go.AddComponent<ToastSingle>();
		UILabel lb = NGUITools.AddWidget<UILabel>(go);
		lb.text = strText;
		Destroy(go, Duration);
		Debug.Log("Toast: " + strText);
	}

	/// 显示排队中的提示
	public static void Dequeue()
	{
		while (m_queue.Count > 0)
		{
			Show(m_queue.Dequeue(), false);
		}
	}
}
