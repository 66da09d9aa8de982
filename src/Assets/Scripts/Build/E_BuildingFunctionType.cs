/// <summary>
/// 建筑功能面板上的按钮 (按钮按数值排序)
/// </summary>
public enum E_BuildingFunctionType
{
	eErrorType = 0,
	eUpgrade,				// 升级
	eSeeDetails,			// 查看详情
	eProductFood,			// 生产粮食
	eProductWood,			// 生产木材
	eProductOre,			// 生产矿石
	eProductStone,			// 生产石材
	eProductGold,			// 生产金币
	eTrainSoldier,			// 训练士兵
	eAdvancedSoldier,		// 士兵进阶
	eSacrifice,				// 祭天
	eCaveSearch,			// 洞穴探索
	eItemStrenght,			// 装备强化
	eItemWash,				// 装备洗练
	eItemInherit,			// 装备传承
	eItemMosaic,			// 镶嵌
	eItemMix,				// 合成
	eFight,					// 元素塔: 挑战
	eEntryShop,				// 进入商店
	eSeeCivili,				// 查看文明
	ePetHatch,				// 宠物孵化
	ePetTrain,				// 宠物训练
	eEnchat,				// 附魔
	eWorldBoss,				// 世界BOSS
}
