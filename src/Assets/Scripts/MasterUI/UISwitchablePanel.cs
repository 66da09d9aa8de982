/*
 * Paged panel: content forwards drags here and the horizontal distance is summed. On release,
 * SwitchToPage moves the panel by whole page widths from the position saved in Awake.
 */
using UnityEngine;

/// <summary>
/// 分页面板: 内容按 switchSize 宽度分页, 拖动松手后翻到上一页 / 下一页
/// </summary>
public class UISwitchablePanel : MonoBehaviour
{
	public delegate void OnDragStarted();
	public delegate void OnSwitchFinished(int page);

	public OnDragStarted onDragStarted;
	public OnSwitchFinished onSwitchFinished;

	public float switchSize = 360.0f;	// 一页的宽度

	private Vector3 mStart;
	private int mPage;
	private bool mDragging;
	private float mDragX;

	void Awake()
	{
		mStart = transform.localPosition;
	}

	/// 页数 (按内容的宽度)
	int PageCount
	{
		get
		{
			Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(transform);
			// For example, content reaching x 800 with 360-wide pages gives ceil(2.22) = 3; there
			// is always at least one page.
			return Mathf.Max(1, Mathf.CeilToInt(bnd.max.x / switchSize));
		}
	}

	public void SwitchToPage(int page)
	{
		mPage = Mathf.Clamp(page, 0, PageCount - 1);

		Vector3 pos = mStart - new Vector3(mPage * switchSize, 0, 0);
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			// 移动面板时裁剪区域反向移动, 显示的区域不变
			Vector4 clip = panel.clipRange;
			// Going from page 0 to page 1 shifts x by -360, so clip.x grows by 360.
			clip.x -= pos.x - transform.localPosition.x;
			panel.clipRange = clip;
		}
		transform.localPosition = pos;

		if (onSwitchFinished != null)
		{
			onSwitchFinished(mPage);
		}
	}

	public void ResetPosition()
	{
		SwitchToPage(0);
	}

	/// 内容变化后重新分页
	public void Refresh()
	{
		SwitchToPage(mPage);
	}

	// 由面板中的内容 (UISwitchPanelContants) 转来的拖动
	public void Drag(Vector2 delta)
	{
		if (!mDragging)
		{
			mDragging = true;
			mDragX = 0;
			if (onDragStarted != null)
			{
				onDragStarted();
			}
		}
		mDragX += delta.x;
	}

	public void Press(bool pressed)
	{
		if (!pressed && mDragging)
		{
			mDragging = false;
			// Needs a drag of more than an eighth of a page (45 for 360). Dragging left goes to
			// the next page, and SwitchToPage clamps at both ends.
			if (Mathf.Abs(mDragX) > switchSize / 8)
			{
				SwitchToPage(mDragX < 0 ? mPage + 1 : mPage - 1);
			}
		}
	}
}
