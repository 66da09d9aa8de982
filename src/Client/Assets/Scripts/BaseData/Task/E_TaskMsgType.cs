/// <summary>
/// 子任务的类型 (SubTaskInfo.iType), 也是任务本地消息的类型; 按千分组
/// </summary>
public enum E_TaskMsgType
{
	//升级
	eMasterUpgrade		= 1000,		//主角升级
	eCiviliUpgrade		= 1001,		//文明升级
	eRandUpgrade		= 1002,		//座驾(称号)升级
	ePetUpgrade			= 1003,		//宝宝升级

	//副本
	eDuplicateCheckP	= 2000,		//副本独闯参与 (通关关卡)
	eDuplicateRaids		= 2001,		//副本扫荡
	eTeamDuplicate		= 2002,		//组队副本

	//道具
	eItemSubmit			= 3000,		//物品提交
	eItemOwn			= 3001,		//物品拥有
	eItemUse			= 3002,		//物品使用
	eItemEnchant		= 3003,		//道具强化(附魔)
	eItemEnlarge		= 3004,		//包裹扩大

	//战斗
	ePotentialLearn		= 4000,		//潜能学习配置
	ePotentialStrength	= 4001,		//潜能强化
	eFightBatter		= 4002,		//战术
	eFightFormation		= 4003,		//阵法
	eFightSkill			= 4004,		//技能
	eArmUpgrade			= 4005,		//兵种升级
	eArmAdv				= 4006,		//兵种进阶

	//铁匠铺
	eSmithyStrenth		= 5000,		//装备强化
	eSmithyMix			= 5001,		//装备合成
	eSmithyBuild		= 5002,		//装备打孔
	eSmithyRefine		= 5003,		//装备洗练
	eSmithyInherit		= 5004,		//装备继承
	eSmithyMosaic		= 5005,		//装备镶嵌

	//城市
	eBuildingUpgrade	= 6000,		//建筑升级
	eCityOwnBuilding	= 6001,		//建筑拥有
	eCityHavest			= 6002,		//收获资源
	eCityProduct		= 6003,		//资源生产
	eCityEvent			= 6004,		//世界事件
	eCityWorship		= 6005,		//武神膜拜
	eCityRole			= 6006,		//东方神位
	eArenaChest			= 6007,		//竞技场宝箱领取
	eArenaFight			= 6008,		//竞技场挑战
	eCityRegion			= 6009,		//区域解锁
	eClanJoin			= 6010,		//加入行会
	eClanDonate			= 6011,		//行会捐献
	eClanProduct		= 6012,		//行会生产
}
