/*
 * Adds an eased glide to the draggable map. SetAimSceneID computes a clamped target that brings an
 * enemy point to the centre, Update moves toward it each frame, and any drag cancels the glide.
 */
using UnityEngine;

/// <summary>
/// 副本子场景地图: 可拖动, 可移到某个敌人点
/// </summary>
public class SceneMove : ItemMove
{
	private const float MOVE_TIME = 0.3f;

	private bool mIsMoving = false;
	private Vector3 mAimPos;

	void Update()
	{
		if (!mIsMoving)
			return;
		// Each frame covers a share of the remaining distance (deltaTime / MOVE_TIME * 3, about
		// 0.17 at 60 fps), so the motion slows near the end. Coming within 1 unit snaps it and
		// stops.
		transform.localPosition = Vector3.Lerp(transform.localPosition, mAimPos, Mathf.Clamp01(Time.deltaTime / MOVE_TIME * 3));
		if ((transform.localPosition - mAimPos).magnitude < 1.0f)
		{
			transform.localPosition = mAimPos;
			mIsMoving = false;
		}
	}

	//把子场景 sceneID 的敌人点移到屏幕中间
	public void SetAimSceneID(int sceneID)
	{
		if (DuplicateScenario.EnemyMap == null)
			return;
		Transform enemy = DuplicateScenario.EnemyMap.transform.FindChild(sceneID.ToString());
		if (enemy == null)
			return;
		// The enemy offset plus EnemyMap's offset is negated so that point lands at the origin. It
		// is then clamped so the map still covers the screen.
		Vector3 pos = DuplicateScenario.EnemyMap.transform.localPosition + enemy.localPosition;
		mAimPos = Clamp(new Vector3(-pos.x, -pos.y, transform.localPosition.z));
		mIsMoving = true;
	}

	protected override void OnDrag(Vector2 delta)
	{
		mIsMoving = false;
		base.OnDrag(delta);
	}
}
