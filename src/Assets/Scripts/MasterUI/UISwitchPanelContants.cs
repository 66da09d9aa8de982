/*
 * Forwards press and drag events from a page's content to the enclosing paged panel, which is
 * looked up among the parents when not set. A disabled component forwards nothing.
 */
using UnityEngine;

/// <summary>
/// 分页面板中的内容: 把拖动交给所在的分页面板
/// </summary>
public class UISwitchPanelContants : MonoBehaviour
{
	public UISwitchablePanel switchablePanel;

	void Start()
	{
		if (switchablePanel == null)
		{
			switchablePanel = NGUITools.FindInParents<UISwitchablePanel>(gameObject);
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && switchablePanel != null)
		{
			switchablePanel.Press(pressed);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && switchablePanel != null)
		{
			switchablePanel.Drag(delta);
		}
	}
}
