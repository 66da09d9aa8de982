/*
 * One city-map point: its ID, a position with z fixed at 0, and the IDs of its adjacent points.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 城市地图上的点: ID, 位置, 相邻点
/// </summary>
public class NodeDataEx
{
	public int iID;
	public Vector3 position;
	public List<int> AdjacencyPointID = new List<int>();

	public NodeDataEx()
	{
	}

	public NodeDataEx(int id, float x, float y)
	{
		iID = id;
		position = new Vector3(x, y, 0);
	}
}
