/// <summary>
/// 世界场景 (0 到 WorldSceneNum - 1)
/// </summary>
public enum EWorldSceneID
{
	WorldSceneNum = 6,			//世界场景数
}

/// <summary>
/// 一个世界场景里的子场景 (关卡)
/// </summary>
public enum ESceneID
{
	SceneNum = 40,				//子场景数上限
}

/// <summary>
/// 关卡难度
/// </summary>
public enum EDifficulty
{
	Normal,						//普通
	Hard,						//精英
	DifficultyNum,				//难度数
}

/// <summary>
/// 服务器开放的关卡难度
/// </summary>
public enum EODifficulty
{
	ONormal,					//普通
	OHard,						//精英
	ODifficultyNum,				//难度数
}

/// <summary>
/// 扫荡状态
/// </summary>
public enum TrusteeshipState
{
	NULL,						//没有扫荡
	PLAYING,					//本次扫荡计时中
	END,						//本次计时结束, 要请求奖励
	WAIT,						//等服务器的奖励
	STOP,						//中止
	CANCLE,						//取消
}

/// <summary>
/// 子场景地图上敌人点的状态
/// </summary>
public enum EnemyState
{
	INVISIBLE,					//看不见
	VISIBLE,					//看得见, 未开启
	VISIBLE_CAN_FIGHTING,		//可以打
	VISIBLE_AND_FOUGHT,			//已通关
}
