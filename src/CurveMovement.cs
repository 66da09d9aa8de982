/*
 * Moves an object's local position from a start point along x = v·t + a·t²/2 on each axis, with z
 * left as it started. AnyMovement reuses or adds the component and resets its state. Update clamps
 * the elapsed time to the total, so the last frame lands exactly on the end point, then disables
 * itself and invokes the callback.
 */
using UnityEngine;

// 曲线运动：物体按初速度和恒定加速度（如重力）运动一段时间，到时停在终点并回调
public class CurveMovement : MonoBehaviour
{
	float m_fVx, m_fVy;		// 初速度
	float m_fAx, m_fAy;		// 加速度
	float m_fTime;			// 总时长
	float m_fCurTime;		// 已运动时长
	Vector3 m_vStart;		// 起点（本地坐标）
	CurveMovementMsg m_onEnd;

	// 让物体从当前位置开始运动，已有的运动被替换；ePosType 说明改哪种坐标，现在只有本地坐标
	public static void AnyMovement(GameObject go, float fVx, float fVy, float fAx, float fAy, float fTime,
		E_PositionType ePosType, CurveMovementMsg onEnd)
	{
		CurveMovement cm = go.GetComponent<CurveMovement>();
		if (cm == null)
		{
			cm = go.AddComponent<CurveMovement>();
		}
		cm.m_fVx = fVx;
		cm.m_fVy = fVy;
		cm.m_fAx = fAx;
		cm.m_fAy = fAy;
		cm.m_fTime = fTime;
		cm.m_fCurTime = 0;
		cm.m_vStart = go.transform.localPosition;
		cm.m_onEnd = onEnd;
		cm.enabled = true;
	}

	void Update()
	{
		// Example: with a total of 1.0 s, an elapsed 0.98 s and a delta of 0.05 s, the time is
		// clamped to 1.0 s.
		m_fCurTime = Mathf.Min(m_fCurTime + Time.deltaTime, m_fTime);
		float t = m_fCurTime;
		transform.localPosition = m_vStart + new Vector3(m_fVx * t + 0.5f * m_fAx * t * t, m_fVy * t + 0.5f * m_fAy * t * t, 0);
		if (m_fCurTime >= m_fTime)
		{
			// 回调里可以接着开始下一段运动
			enabled = false;
			if (m_onEnd != null)
			{
				m_onEnd(this);
			}
		}
	}
}
