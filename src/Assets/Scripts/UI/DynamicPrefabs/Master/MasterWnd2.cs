/*
 * Base for second-level popups, keeping at most one instance reachable through m_instance. Create
 * instantiates a prefab from DynamicPrefabs, under MasterWnd.goRoot by default, then calls Init.
 * Init closes the previous instance, records the new one, and wires the exit button and the
 * backdrop collider. OnClose and OnDestroy both clear m_instance only if it still points to this
 * window.
 */
using UnityEngine;

/// <summary>
/// 二级弹出窗口 (聊天, 客服, 资源点弹窗...), 盖在主窗口之上, 同时只有一个
/// </summary>
public class MasterWnd2 : MonoBehaviour
{
	public static MasterWnd2 m_instance = null;
	public static MasterWnd2 InstanceEx
	{
		get { return m_instance; }
	}

	public GameObject btnExit;

	EventBlocker.EventBlockType mBlockType;

	protected virtual void Init(EventBlocker.EventBlockType blockType = EventBlocker.EventBlockType.Cancel)
	{
		// The old window's OnClose may be overridden. One that skips base.OnClose, as
		// ResourceSpotPopup does while waiting, stays on screen while m_instance moves to this
		// window.
		if (m_instance != null && m_instance != this)
			m_instance.OnClose();
		m_instance = this;
		mBlockType = blockType;

		// z -30 puts the popup in front of the windows beneath it.
		transform.localPosition = new Vector3(0, 0, -30);

		if (btnExit)
			GlobalMethod.RegistObjectMessage(btnExit, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);

		// 半透明蒙版: 挡住下面的窗口, Cancel 时点击蒙版关闭
		MasterWnd.InitCollider(gameObject, mBlockType == EventBlocker.EventBlockType.Cancel ? "OnClose" : "OnBlock");
	}

	/// <summary>
	/// An empty target, so Block-type backdrops swallow clicks without closing.
	/// </summary>
	void OnBlock()
	{
	}

	public virtual void UpdateDisplay(object obj)
	{
	}

	public virtual void OnClose()
	{
		if (m_instance == this)
			m_instance = null;
		Destroy(gameObject);
	}

	protected virtual void OnDestroy()
	{
		if (m_instance == this)
			m_instance = null;
	}

	public static void Create(string strPrefab, GameObject parent = null, object param = null, EventBlocker.EventBlockType blockType = EventBlocker.EventBlockType.Cancel)
	{
		if (parent == null)
			parent = MasterWnd.goRoot;

		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/" + strPrefab, param, delegate(GameObject go)
		{
			if (go)
			{
				// The name is the last path segment: ResourceGrab/ResourceSpotPopup gives
				// ResourceSpotPopup.
				go.name = strPrefab.Substring(strPrefab.LastIndexOf('/') + 1);
				MasterWnd2 wnd = go.GetComponent<MasterWnd2>();
				// Init runs inside the AddChild callback, after Ready and before the object's
				// Start.
				if (wnd)
					wnd.Init(blockType);
			}
		});
	}

	/// 钻石不足: 打开充值
	public static void Create()
	{
		ChargeWnd.Create();
	}

	public static void UpdateDisplay<T>(object obj) where T : MasterWnd2
	{
		// Does nothing unless the current popup is of type T.
		T t = m_instance as T;
		if (t != null)
			t.UpdateDisplay(obj);
	}
}
