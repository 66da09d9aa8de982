// 曲线运动结束时的回调
public delegate void CurveMovementMsg(CurveMovement param);
