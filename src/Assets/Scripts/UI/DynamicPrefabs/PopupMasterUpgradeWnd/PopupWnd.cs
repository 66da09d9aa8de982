using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 弹出窗口: 同一时间只显示一个 (Instance); 已有弹窗或在战斗中时排队, 由 Dequeue 依次弹出
/// </summary>
public class PopupWnd : BaseWnd
{
	public const string strRoot = "PanelUI 2 MessageBox";

	static PopupWnd m_instance;
	static Queue<KeyValuePair<string, object>> m_queue = new Queue<KeyValuePair<string, object>>();

	public static PopupWnd Instance
	{
		get { return m_instance; }
	}

	public static void Create(string strPrefab, object param = null)
	{
		if (m_instance != null || MasterData.Status != MasterData.MasterStatus.STAT_TOWN)
		{
			m_queue.Enqueue(new KeyValuePair<string, object>(strPrefab, param));
			return;
		}

		Show(strPrefab, param);
	}

	/// 弹出排队中的下一个
	public static void Dequeue()
	{
		if (m_queue.Count > 0)
		{
			KeyValuePair<string, object> kv = m_queue.Dequeue();
			Show(kv.Key, kv.Value);
		}
	}

	static void Show(string strPrefab, object param)
	{
		AssetBundleLoader.AddChild(GameObject.Find(strRoot), strPrefab, param, delegate(GameObject go)
		{
			PopupWnd wnd = go != null ? go.GetComponent<PopupWnd>() : null;
			if (wnd != null)
			{
				m_instance = wnd;
				wnd.Init(param);
				wnd.OnOpen();
			}
		});
	}

	protected virtual void Init(object param)
	{
		mParam = param;
	}

	protected virtual void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
}
