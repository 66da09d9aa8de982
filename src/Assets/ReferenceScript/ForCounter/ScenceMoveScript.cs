/*
 * Drags the object it sits on through NGUI press and drag events, clamped to a rectangle around
 * the origin, and tweens it so that a named child ends up at the center. The last awakened
 * instance is kept statically for the centering call. A press resets the accumulated drag. The
 * object moves only after the net drag vector exceeds the threshold, and the static flag stays set
 * until the next press.
 */
using UnityEngine;

/// <summary>
/// 拖动城市场景 (挂在城市的根物体上, 接收 NGUI 的 OnPress/OnDrag).
/// 拖动超过一定距离时 m_bDrag 为真, 直到下次按下, 此间点击建筑无效
/// </summary>
public class ScenceMoveScript : MonoBehaviour
{
	public static bool m_bDrag = false;

	public Vector2 m_vMoveRange = new Vector2(400, 250);	// 场景中心可偏移的范围
	public float m_fDragMin = 10;							// 算作拖动的距离
	public float m_fMoveTime = 0.5f;						// 移到中心所用的时间

	static ScenceMoveScript m_hInstance = null;
	Vector2 m_vDragTotal = Vector2.zero;

	void Awake()
	{
		m_hInstance = this;
	}

	void OnDestroy()
	{
		if (m_hInstance == this)
		{
			m_hInstance = null;
		}
	}

	void OnPress(bool bPressed)
	{
		if (bPressed)
		{
			m_bDrag = false;
			m_vDragTotal = Vector2.zero;
		}
	}

	void OnDrag(Vector2 delta)
	{
		m_vDragTotal += delta;
		if (!m_bDrag && m_vDragTotal.magnitude > m_fDragMin)
		{
			m_bDrag = true;
		}
		if (m_bDrag)
		{
			transform.localPosition = ClampPosition(transform.localPosition + new Vector3(delta.x, delta.y, 0));
		}
	}

	Vector3 ClampPosition(Vector3 pos)
	{
		pos.x = Mathf.Clamp(pos.x, -m_vMoveRange.x, m_vMoveRange.x);
		pos.y = Mathf.Clamp(pos.y, -m_vMoveRange.y, m_vMoveRange.y);
		return pos;
	}

	/// <summary>
	/// 移动场景, 使 strPath 处的子物体位于屏幕中心
	/// </summary>
	public static void MoveChildeToCenter(string strPath, UITweener.OnFinished onFinished)
	{
		GameObject child = GameObject.Find(strPath);
		if (m_hInstance == null || child == null)
		{
			return;
		}
		Transform root = m_hInstance.transform;
		Vector3 offset = Vector3.zero;
		// Sums local positions up to the root, with scale and rotation ignored; the root then
		// moves to the negative of that sum, clamped.
		for (Transform t = child.transform; t != null && t != root; t = t.parent)
		{
			offset += t.localPosition;
		}
		Vector3 to = m_hInstance.ClampPosition(new Vector3(-offset.x, -offset.y, root.localPosition.z));
		TweenPosition tween = TweenPosition.Begin(root.gameObject, m_hInstance.m_fMoveTime, to);
		tween.onFinished = onFinished;
	}
}
