/*
 * Lays out the active children in one vertical column, cellHeight apart, ordered by ordinal name
 * comparison. AddItem and DeleteItem redo the layout at once. MoveToItem moves the grid itself so
 * the given item sits at the top.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务列表的网格: 条目按名字排序竖排 (完成的 "0..." 在前, 可快速完成的 "X..." 在后)
/// </summary>
public class NBGride : MonoBehaviour
{
	public float cellHeight = 80f;

	//条目的父节点
	public GameObject indexObj
	{
		get { return gameObject; }
	}

	public void AddItem(GameObject go)
	{
		go.transform.parent = transform;
		ReSort();
	}

	public void DeleteItem(GameObject go)
	{
		// The item is deactivated first because Destroy takes effect only at the end of the frame;
		// without this, ReSort would still count it.
		go.SetActive(false);
		Destroy(go);
		ReSort();
	}

	public void ReSort()
	{
		List<Transform> list = Items();
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(0, -i * cellHeight, list[i].localPosition.z);
	}

	//移动列表使条目显示在最上面
	public void MoveToItem(GameObject go)
	{
		int i = Items().IndexOf(go.transform);
		if (i < 0)
			return;

		Vector3 pos = transform.localPosition;
		// An item at index 3 with cellHeight 80 moves the grid to y = 240, which cancels its -240
		// offset. y is replaced outright, so any earlier scroll position is lost.
		pos.y = i * cellHeight;
		transform.localPosition = pos;
	}

	List<Transform> Items()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf)
				list.Add(t);
		}
		// Ordinal order follows character codes: digits come before uppercase letters, and
		// uppercase before lowercase, so "0…" sorts ahead of "X…".
		list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
		return list;
	}
}
