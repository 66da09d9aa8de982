/*
 * Keeps a draggable large map from showing anything outside it. Each drag delta is added to the
 * local position, and the result goes through Clamp. Clamp works out the allowed range from the
 * map size, half of the AutoScale screen size, and where the map's origin sits.
 */
using UnityEngine;

/// <summary>
/// 可拖动的大图 (地图): 拖动时不让屏幕露出图外
/// </summary>
public class ItemMove : MonoBehaviour
{
	//图的原点在图的哪里
	public enum PositionType
	{
		Center,			//中心
		Buttom_Left,	//左下角
	}

	public PositionType m_PositionType = PositionType.Center;
	public float mapWidth = 0;
	public float mapHeight = 0;

	protected virtual void OnDrag(Vector2 delta)
	{
		transform.localPosition = Clamp(transform.localPosition + new Vector3(delta.x, delta.y, 0));
	}

	//把图的位置限制在屏幕不露出图外的范围
	protected Vector3 Clamp(Vector3 pos)
	{
		float halfW = AutoScale.iManualWidth / 2.0f;
		float halfH = AutoScale.iManualHeight / 2.0f;
		float minX, maxX, minY, maxY;
		if (m_PositionType == PositionType.Buttom_Left)
		{
			minX = halfW - mapWidth;
			maxX = -halfW;
			minY = halfH - mapHeight;
			maxY = -halfH;
		}
		else
		{
			minX = halfW - mapWidth / 2.0f;
			maxX = mapWidth / 2.0f - halfW;
			minY = halfH - mapHeight / 2.0f;
			maxY = mapHeight / 2.0f - halfH;
		}
		//图比屏幕小时居中
		float x = minX > maxX ? (minX + maxX) / 2.0f : Mathf.Clamp(pos.x, minX, maxX);
		float y = minY > maxY ? (minY + maxY) / 2.0f : Mathf.Clamp(pos.y, minY, maxY);
		return new Vector3(x, y, pos.z);
	}
}
