/*
 * Tracks every live tip in a static list, so Hide can destroy all tips or only those under a
 * parent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 提示框 (物品 / 资源等的说明): 点击别处时隐藏
/// </summary>
public class BaseTip : MonoBehaviour
{
	static List<BaseTip> m_listTip = new List<BaseTip>();

	public UILabel lbText;

	protected virtual void Awake()
	{
		m_listTip.Add(this);
	}

	protected virtual void OnDestroy()
	{
		m_listTip.Remove(this);
	}

	/// <summary>隐藏 parent 下的提示框 (parent 为 null 时隐藏所有)</summary>
	public static void Hide(GameObject parent = null)
	{
		// Iterates a copy because the loop removes entries from the list.
		foreach (BaseTip tip in m_listTip.ToArray())
		{
			if (tip != null && (parent == null || tip.transform.IsChildOf(parent.transform)))
			{
				m_listTip.Remove(tip);
				Destroy(tip.gameObject);
			}
		}
	}

	/// <summary>把提示框放到目标的旁边 (目标在右半边时放左边)</summary>
	public static void AdjustPosition(Transform tip, Transform target)
	{
		Vector3 pos = target.position;
		Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(tip);
		float dx = bnd.size.x * tip.lossyScale.x / 2;
		// The tip is offset by half its world width: a target at x > 0 puts it to the left,
		// otherwise it goes to the right.
		tip.position = new Vector3(pos.x > 0 ? pos.x - dx : pos.x + dx, pos.y, tip.position.z);
	}
}
