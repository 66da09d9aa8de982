/// <summary>
/// 城里全局数据 (PlayerData.GlobalData) 的下标
/// </summary>
public class CityGlobalData
{
	public const int E_WorldBoss = PlayerData.WorldBoss;		//世界BOSS (WorldBossData)
}

/// <summary>
/// 全局数据下标 (同 CityGlobalData)
/// </summary>
public enum E_GlobalData
{
	EGD_WorldBoss = PlayerData.WorldBoss,						//世界BOSS (WorldBossData)
}

/// <summary>
/// 世界BOSS活动状态
/// </summary>
public enum WorldBossActivityState
{
	Waiting,		//等待开启
	Open,			//进行中
	Close,			//已结束
}
