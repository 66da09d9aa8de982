/// <summary>
/// 配置表里的常量 (与表中的值对应)
/// </summary>
public class ScriptDefine
{
	//资源类型 (GWord.dictResType)
	public enum ResType
	{
		RES_DEFAULT = 0,
		RES_GOLD = 1,						//金币
		RES_DIAMOND = 2,					//钻石
		RES_PEOPLE = 3,						//工人
		RES_FOOD = 4,						//食物
		RES_ENERGY = 5,						//体力
		RES_POWER = 6,						//潜能
		RES_GRADE = 10,						//经验
		RES_CORPSADD = 11,					//声望
		RES_CONTRIBUTE = 43,				//战队贡献
		RES_TEAMRES = 44,					//战队资源
		RES_TEAMITEM = 45,					//战魂
	}

	//属性 (GWord.dictAttrType)
	public enum UnitAttr
	{
		UA_DEFAULT = 0,
		UA_BASE_HP = 13,					//生命
		UA_BASE_LIFECF = 14,				//生命 (百分比)
		UA_BASE_MP = 15,					//能量
		UA_BASE_ATTACK = 16,				//攻击
		UA_BASE_DEFENSE = 17,				//防御
		UA_BASE_POWER = 18,					//力量
		UA_BASE_AGILE = 19,					//体质
		UA_BASE_INTELLIGENCE = 20,			//精神
		UA_BASE_SPIRIT = 21,				//意志
		UA_BASE_HITRATE = 22,				//命中
		UA_BASE_DODGERATE = 23,				//闪避
		UA_BASE_CRITRATE = 24,				//暴击
		UA_BASE_TOUGHNESS = 25,				//免爆
		UA_BASE_DMG_ADD = 26,				//伤害
		UA_BASE_DMG_CUT = 27,				//免伤
		UA_BASE_HP_REG = 41,				//生命回复
		UA_BASE_MP_REG = 42,				//能量回复
	}

	//道具位置
	public enum ItemBagType
	{
		BAG_MAX = 100,						//此前为装备栏, 此后为包裹
	}

	//装备类型 (道具类型)
	public enum EquType
	{
		PUNCH = 4,							//可打孔的装备
	}

	public enum EquForgeInfo
	{
		FORGE_MAX = 2,						//洗练属性数
	}

	public enum EquGemInfo
	{
		GEM_MAX_SLOT = 6,					//宝石孔数
	}

	//天赋目标 (不是职业时)
	public enum TalentTargetType
	{
		TALENT_TYPE_NONE = 0,
		TALENT_TYPE_NOBLE = 1,				//领主
		TALENT_TYPE_GENERALS_EQ = 2,		//将领
		TALENT_TYPE_KAO = 3,				//助将
		TALENT_TYPE_SHE = 4,
		TALENT_TYPE_QILIN = 5,
	}

	//战队科技加成类型
	public enum TeammateAddition
	{
		ADDITION_TYPE_DOWNLINE = 1,			//下线 (战斗属性) 加成
	}

	//附魔奖励类型
	public enum Enchant
	{
		RT_FIGHTATTR = 1,					//战斗属性 (G_AttributesReward)
	}
}

//属性 (BattleStatus 的显示)
public enum AttrType
{
	Null = 0,
	HitRate = 22,
	DodgeRate = 23,
	CritRate = 24,
	Resilient = 25,
	DmgIncPercent = 26,
	DmgDecPercent = 27,
}

//属性 (百分比属性)
public enum EM_Attr
{
	EA_ParryRate = 23,
	EA_CritRate = 24,
	EA_CritDec = 25,
	EA_CritDmg = 26,
	EA_DmgReduce = 27,
}

//道具栏
public enum ITEM_TYPE
{
	PACKAGE = 100,							//包裹
}

//道具类型
public enum enumItemSecondType
{
	ItemSecondType_StarStoneStrengthen = 1,	//星石强化
	ItemSecondType_Earring = 2,				//耳环
	ItemSecondType_CompondGem = 5,			//宝石
}

//掉落的道具类型
public enum EItemQuality
{
	ITEMQUALITY_EQUIP = 4,					//装备
	ITEMQUALITY_ELE_EQUIP = 9,				//元素纹章
}

//选角职业
public enum LordsProfession
{
	FirePriest = 1,							//火焰祭司
}

public class ConstantData
{
	public const int INT_ACTIVITY_FULL = 100;	//活跃度上限
}
