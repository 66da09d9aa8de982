/*
 * Shows popups one at a time from a static FIFO queue. Create queues a prefab path and parameter,
 * then calls Dequeue. Dequeue instantiates the next entry only when no popup is showing and passes
 * the entry's parameter to Init. OnClose clears the current popup and calls Dequeue, so the next
 * one appears at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 弹出窗口: 同一时间只显示一个,其余排队,关掉当前的再弹出下一个
/// </summary>
public class PopupWnd : MonoBehaviour
{
	struct PopupInfo
	{
		public string strPrefab;
		public object param;
	}

	static Queue<PopupInfo> m_queue = new Queue<PopupInfo>();
	static PopupWnd m_instance = null;

	/// <summary>
	/// 正在显示的弹窗
	/// </summary>
	public static PopupWnd Instance
	{
		get { return m_instance; }
	}

	/// <summary>
	/// 排队弹出 strPrefab,显示时以 param 调用 Init
	/// </summary>
	public static void Create(string strPrefab, object param = null)
	{
		PopupInfo info;
		info.strPrefab = strPrefab;
		info.param = param;
		m_queue.Enqueue(info);
		Dequeue();
	}

	/// <summary>
	/// 当前没有弹窗时,弹出排队中的下一个
	/// </summary>
	public static void Dequeue()
	{
		while (m_instance == null && m_queue.Count > 0)
		{
			PopupInfo info = m_queue.Dequeue();
			GameObject prefab = Resources.Load(info.strPrefab) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("Popup not found: " + info.strPrefab);
				// A missing prefab is logged and skipped, and the loop tries the next entry.
				continue;
			}
			// The popup is instantiated at the scene root, not under a parent.
			GameObject go = (GameObject)Instantiate(prefab);
			go.name = prefab.name;
			m_instance = go.GetComponent<PopupWnd>();
			m_instance.Init(info.param);
		}
	}

	protected virtual void Init(object param)
	{
	}

	/// <summary>
	/// 关闭当前弹窗,弹出下一个
	/// </summary>
	protected void OnClose()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
		Destroy(gameObject);
		Dequeue();
	}

	protected virtual void OnDestroy()
	{
		// Covers destruction by other means. It does not call Dequeue, so waiting entries stay
		// queued until the next Create or close.
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
}
