/*
 * SetUpdate marks the grid. On the next Update, the active children are laid out once in name
 * order, each cell offset by cellWidth to the right and cellHeight downward.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 网格: 子节点 (条目异步载入) 按名字排序, 在下一帧排列
/// </summary>
public class MyGrid : MonoBehaviour
{
	public float cellWidth = 0f;
	public float cellHeight = 100f;

	bool m_bUpdate;

	public void SetUpdate()
	{
		m_bUpdate = true;
	}

	void Update()
	{
		if (!m_bUpdate)
			return;

		m_bUpdate = false;
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf)
				list.Add(t);
		}
		// Ordinal order puts "10" before "2", so names need equal length to sort in numeric order.
		list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(i * cellWidth, -i * cellHeight, list[i].localPosition.z);
	}
}
