/*
 * Shifts this background on x only, to the negated local x of child iSceneID - 1 under EnemyMap
 * (child 0 when iSceneID is 0). If no such child is found, nothing moves.
 */
using UnityEngine;

/// <summary>
/// 副本地图背景的移动: 移到目标场景 (EnemyMap/场景序号) 使其居中
/// </summary>
public class MapMove : MonoBehaviour
{
	public void SetAimSceneID(int iSceneID)
	{
		GameObject goScene = GameObject.Find("EnemyMap/" + (iSceneID == 0 ? 0 : iSceneID - 1));
		if (goScene == null)
			return;

		Vector3 pos = transform.localPosition;
		pos.x = -goScene.transform.localPosition.x;
		transform.localPosition = pos;
	}
}
