/// <summary>
/// 工人的工作 (WorkerMain.StartWork)
/// </summary>
public enum E_WorkerMainState
{
	eCreateBuild,	// 建造, 升级建筑
	eProductFood,	// 种田
	eProductGold,	// 淘金
	eProductWood,	// 伐木
	eProductStone,	// 采石
	eProductOre,	// 采矿
	eTrainPet,		// 训练宠物, 洞穴探索
	eRedBag,		// 活动: 抢红包
}
