/*
 * Current points at the open popup, so other code such as VIPCheckPanel can call Select without
 * holding a reference.
 */
using UnityEngine;

/// <summary>
/// 弹出选择框: 点击按钮时先调 m_initFun, 再弹出 m_prefabPath 的内容 (背景图 m_bgName);
/// 选中一项 (Select) 时关闭并调 m_clickFun
/// </summary>
public class MyPopupList : MonoBehaviour
{
	public delegate void ClickFun(System.Object param);
	public delegate void InitFun(MyPopupList popup);

	public static MyPopupList Current;		//正在弹出的选择框

	public ClickFun m_clickFun;
	public InitFun m_initFun;
	public string m_prefabPath;
	public string m_bgName;

	GameObject m_goContent;

	void OnClick()
	{
		// A second click on the button closes the open popup.
		if (m_goContent != null)
		{
			Close();
			return;
		}

		Current = this;
		if (m_initFun != null)
			m_initFun(this);

		m_goContent = AssetBundleLoader.AddChild(m_prefabPath, gameObject);
		UISprite spBg = m_goContent.GetComponentInChildren<UISprite>();
		if (spBg != null)
			spBg.spriteName = m_bgName;
	}

	public void Select(System.Object param)
	{
		// Closes first, so Current is already null when the callback runs.
		Close();
		if (m_clickFun != null)
			m_clickFun(param);
	}

	void Close()
	{
		if (m_goContent != null)
			Destroy(m_goContent);
		m_goContent = null;
		if (Current == this)
			Current = null;
	}
}
