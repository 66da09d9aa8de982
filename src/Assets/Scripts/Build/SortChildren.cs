/*
 * Lays out children in one centered row ordered by name, and sorts again whenever the child count
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 把子物体按名字排序, 以固定宽度横向居中排成一行 (子物体异步加入, 数量变化时重排)
/// </summary>
public class SortChildren : MonoBehaviour
{
	public int m_iItemWight = 90;		// 每项宽度
	public int m_iItemHeight = 90;		// 每项高度

	/// <summary>
	/// Starts at -1 so the first Update always sorts, even when there are no children.
	/// </summary>
	int m_iSortedCount = -1;

	void Update()
	{
		if (transform.childCount != m_iSortedCount)
		{
			Sort();
		}
	}

	public void Sort()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			children.Add(transform.GetChild(i));
		}
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		// Centers the row: three children at width 90 start at -90 and land at -90, 0 and 90,
		// keeping each child's z.
		float fStartX = -(children.Count - 1) * m_iItemWight / 2f;
		for (int i = 0; i < children.Count; i++)
		{
			children[i].localPosition = new Vector3(fStartX + i * m_iItemWight, 0, children[i].localPosition.z);
		}
		m_iSortedCount = children.Count;
	}
}
