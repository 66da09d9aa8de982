/// <summary>
/// 城市人物的移动状态
/// </summary>
public enum E_BaseMoveState
{
	eStay,			// 站立
	eWalk,			// 走
	eRun,			// 跑
}

/// <summary>
/// 城市人物的工作状态
/// </summary>
public enum E_BaseState
{
	eFree,			// 空闲
	eBusy,			// 工作中
}
