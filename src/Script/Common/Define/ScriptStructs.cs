using System.Runtime.InteropServices;

/// <summary>
/// 配置表的行结构 (G_*), 由 ScriptInfo 从 Resources/Config/表名.txt 读出。
/// 名字字段是 UTF-8 的 byte[] (补 0), 长度见 ExportFile。
/// </summary>

/// <summary>
/// 属性 (属性ID, 值)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct tagAttr
{
	public int								iAID;					//属性ID (ScriptDefine.UnitAttr)
	public float							fValue;					//属性值
}

/// <summary>
/// 消耗/奖励组中的资源与数量
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct TeamResoure
{
	public int								iID;					//资源类型
	public int								iNum;					//数量 (负数为消耗)
}

/// <summary>
/// 消耗/奖励组中的道具与数量
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct TeamItem
{
	public int								iID;					//道具ID
	public int								iNum;					//数量 (负数为消耗)
}

/// <summary>
/// 资源 (通用)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_Resource
{
	public int								iID;					//资源类型或道具ID
	public int								iCount;					//数量
}

/// <summary>
/// 奖励值 (类型, ID, 数量)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_NomalValue
{
	public int								iType;					//类型 (GameUtils.E_IRType)
	public int								iID;					//ID
	public int								iCount;					//数量
}

/// <summary>
/// 数值范围表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ValueRange
{
	public enum ENUM
	{
		S_ELM_CAP = 5001,											//纹章槽上限
	}

	public int								iIndex;					//ID
	public float							fMinVal;				//最小值
	public float							fMaxVal;				//最大值
}

//------------------------------------------------------------------ 道具

/// <summary>
/// 道具基础表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ItemBase
{
	public int								iID;					//道具ID
	public int								iTID;					//道具类型
	public int								iQuality;				//品质
	public int								iClass;					//职业 (0 所有职业)
	public int								iLevel;					//使用等级
	public int								iEquipSkill;			//装备技能
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							szName;					//名字
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							szIcon;					//图标
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							szDesc;					//描述
}

/// <summary>
/// 道具 Buff
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ItemBuff
{
	public int								iID;					//道具ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public tagAttr[]						Attr;					//属性
}

/// <summary>
/// 宝石
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ItemGem
{
	public int								iID;					//道具ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public tagAttr[]						Attr;					//属性
}

/// <summary>
/// 装备属性
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct tagEquipStatus
{
	public int								iSID;					//属性ID
	public float							fValue;					//基础值
	public float							fIncValue;				//每级增加
}

/// <summary>
/// 装备
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_Equipment
{
	public int								iID;					//道具ID
	public int								iEID;					//装备位
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public tagEquipStatus[]					Status;					//属性
}

/// <summary>
/// 图纸材料
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct tagMaterial
{
	public int								iMID;					//材料道具ID
	public int								iCount;					//数量
}

/// <summary>
/// 图纸
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ItemDesign
{
	public int								iID;					//图纸道具ID
	public int								iItemID;				//合成的道具
	public int								iCostGold;				//消耗金币 (负数)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public tagMaterial[]					materials;				//材料
}

/// <summary>
/// 碎片
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ItemChip
{
	public int								iID;					//碎片道具ID
	public int								iCount;					//需要数量
	public int								iItemID;				//合成的道具
	public int								iCostGold;				//消耗金币 (负数)
}

/// <summary>
/// 物品组
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_GoodsGroup
{
	public int								iGroupID;				//组ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public int[]							iGoodsID;				//物品
}

/// <summary>
/// 物品组权重
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_GoodsWeights
{
	public int								iGroupID;				//组ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public int[]							Weights;				//权重 (与 G_GoodsGroup.iGoodsID 对应)
}

/// <summary>
/// 消耗/奖励组
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_CostRewardGroup
{
	public int								iGroupID;				//组ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.TEAM_RES_CNT)]
	public TeamResoure[]						res;					//资源
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.TEAM_ITEM_CNT)]
	public TeamItem[]						item;					//道具
	public int								iItemGroup1;			//随机物品组1
	public int								iItemGroup2;			//随机物品组2
}

/// <summary>
/// 属性奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_AttributesReward
{
	public int								iID;					//奖励ID
	public int								iResType1;				//属性1
	public float							fResNum1;
	public int								iResType2;				//属性2
	public float							fResNum2;
	public int								iResType3;				//属性3
	public float							fResNum3;
	public int								iResType4;				//属性4
	public float							fResNum4;
}

//------------------------------------------------------------------ 领主, 兵种, 天赋, 技能

/// <summary>
/// 兵种
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_Army
{
	public int								iArmyID;				//兵种ID
	public int								iArmyCampGrade;			//兵营等级
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cArmyName;				//名字
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cResource;				//头像资源
}

/// <summary>
/// 兵种各等级战斗属性
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ArmyFighting
{
	public int								iArmyID;				//兵种ID
	public int								iGrade;					//等级
	public int								iBaseHP;
	public int								iBaseMP;
	public int								iBaseAttack;
	public int								iBaseDefense;
	public int								iBasePower;
	public int								iBaseAgile;
	public int								iBaseIntelligence;
	public int								iBaseSprite;
	public float							fHitRate;
	public float							fDodgeRate;
	public float							fCritRate;
	public float							fToughness;
	public float							fDmgIncPercent;
	public float							fDmgDecPercent;
	public float							fHpCeiling;
}

/// <summary>
/// 职业属性
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ClassStatus
{
	public int								iClassID;				//职业
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							strName;				//名字
	public int								iMana;
	public int								iStrength;
	public int								iAgility;
	public int								iIntellect;
	public int								iSpirit;
	public float							fHitRate;
	public float							fDodgeRate;
	public float							fCritRate;
	public float							fResilient;
}

/// <summary>
/// 职业各等级属性
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_GradeStatus
{
	public int								iClassID;				//职业
	public int								iGrade;					//等级
	public int								iHealth;
	public int								iAttack;
	public int								iDefence;
	public int								iStrength;
	public int								iAgility;
	public int								iIntellect;
	public int								iSpirit;
}

/// <summary>
/// 军衔
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_RankStatus
{
	public int								iRank;					//军衔
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							strName;				//名字
	public int								iHealth;
	public int								iMana;
	public int								iAttack;
	public int								iDefence;
	public int								iStrength;
	public int								iAgility;
	public int								iIntellect;
	public int								iSpirit;
	public float							fHitRate;
	public float							fDodgeRate;
	public float							fCritRate;
	public float							fResilient;
	public float							fDmgIncPercent;
	public float							fDmgDecPercent;
	public float							fHealthPercent;
	public int								iSalaryGold;			//俸禄金币
	public float							fFoodCoefficient;		//俸禄食物系数
}

/// <summary>
/// 领主经验
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_MasterExperience
{
	public int								iGrade;					//等级
	public int								iMaxExp;				//升级经验
}

/// <summary>
/// 天赋
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TalentStatus
{
	public int								iTalentID;				//天赋ID
	public int								iGroupID;				//天赋组
	public int								iPrevID;				//前置天赋
	public int								iTargetID;				//目标 (0 所有)
	public int								iSkillID;				//技能
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							strName;				//名字
	public int								iHealth;
	public int								iMana;
	public int								iAttack;
	public int								iDefence;
	public int								iStrength;
	public int								iAgility;
	public int								iIntellect;
	public int								iSpirit;
	public float							fHitRate;
	public float							fDodgeRate;
	public float							fCritRate;
	public float							fResilient;
	public float							fDmgIncPercent;
	public float							fDmgDecPercent;
	public float							fHealthPercent;
	public int								iHPRecover;
	public int								iMPRecover;
}

/// <summary>
/// 天赋组
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TalentGroup
{
	public int								iGroupID;				//天赋组
	public int								iPrevID;				//前置天赋
	public int								iTargetID;				//目标 (0 所有)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							strName;				//名字
	public int								iHealth;
	public int								iMana;
	public int								iAttack;
	public int								iDefence;
	public int								iStrength;
	public int								iAgility;
	public int								iIntellect;
	public int								iSpirit;
	public float							fHitRate;
	public float							fDodgeRate;
	public float							fCritRate;
	public float							fResilient;
	public float							fDmgIncPercent;
	public float							fDmgDecPercent;
	public float							fHealthPercent;
	public int								iHPRecover;
	public int								iMPRecover;
}

/// <summary>
/// 技能
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_SkillMain
{
	public int								iID;					//技能ID
	public int								iIcon;					//图标
	public int								iMpCost;				//能量消耗
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							szName;					//名字
}

/// <summary>
/// 技能效果
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_SkillAffect
{
	public int								iID;					//效果ID
	public int								iSubEffectID;			//特效
}

/// <summary>
/// 装备技能
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_EquipSkill
{
	public int								iID;					//效果ID
	public int								iSkillID;				//技能ID
}

/// <summary>
/// 阵型
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BattleArray
{
	public int								iID;					//阵型ID
	public int								iStrengthIncrease;
	public int								iDexterityIncrease;
	public int								iIntelligenceIncrease;
	public int								iSpiritIncrease;
	public float							fConstitutionIncrease;
	public float							fDamageIncrease;
	public float							fAbsorbDamageIncrease;
	public float							fAimIncrease;
	public float							fDodgeIncrease;
	public float							fCriticalHitIncrease;
}

/// <summary>
/// 伙伴品质
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_PetRare
{
	public int								iRare;					//品质
	public float							fCoefficient;			//属性系数
}

/// <summary>
/// 伙伴训练场
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_PetField
{
	public int								iType;					//训练类型
	public int								iTime;					//时间
	public int								iWorker;				//工人
}

//------------------------------------------------------------------ VIP, 充值, 商店

/// <summary>
/// VIP 等级
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_VipType
{
	public int								iGrade;					//VIP等级
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cName;					//名字
	public int								iR;						//名字颜色
	public int								iG;
	public int								iB;
	public int								iDiamod;				//钻石
	public int								iGiftID;				//礼包
}

/// <summary>
/// VIP 等级列表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_VipGradeList
{
	public int								iGradeNum;				//数量
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.VIP_GRADE_LIST)]
	public int[]							iGradeList;				//等级
}

/// <summary>
/// VIP 特权
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_VipPrivilege
{
	public int								iPriID;					//特权ID
	public int								iGrade;					//拥有此特权的VIP等级
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cDesc;					//说明
	public int								iBuildingID;			//开放的建筑 (0 为没有)
	public int								iProductID;				//开放的生产 (0 为没有)
}

/// <summary>
/// VIP 角色加成
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_VipRoleAdd
{
	public int								iPriID;					//特权ID
	public int								iStrength;
	public int								iAgility;
	public int								iIntellect;
	public int								iSpirit;
	public float							fDamage;
	public float							fDamageReduce;
	public float							fLifeCF;
}

/// <summary>
/// 充值
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ChargeData
{
	public int								iPID;					//商品ID
	public int								iRMB;					//价格
	public int								iDiamond;				//钻石
	public int								iExtern;				//赠送钻石
}

/// <summary>
/// 普通商店
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_MarketNormalGoods
{
	public int								iGoodsID;				//道具ID
	public int								iDayNum;				//每日数量
}

/// <summary>
/// 商城
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_MarketMallGoods
{
	public int								iGoodsID;				//道具ID
	public int								iDayNum;				//每日数量
}

/// <summary>
/// 黑市
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_MarketBlackGoods
{
	public int								iGoodsID;				//道具ID
	public int								iOnceNum;				//每次数量
}

//------------------------------------------------------------------ 建筑, 城市

/// <summary>
/// 建筑
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_Building
{
	public int								iBID;					//建筑ID
	public int								iBT;					//建筑类型
	public int								iMasterGrade;			//领主等级
	public int								iTaskID;				//开启所需任务
}

/// <summary>
/// 建筑升级
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BuildingUpgrade
{
	public int								iBID;					//建筑ID
	public int								iGrade;					//升到的等级
	public int								iNeedTime;				//所需时间(秒)
	public int								iProductMax;			//每分钟产量
	public int								iWorkerAdd;				//增加的工人
	public int								iOpenProduct;			//开启新的生产模式
}

/// <summary>
/// 建筑类型
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BuildingType
{
	public int								iBT;					//建筑类型
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							strName;				//名字
}

/// <summary>
/// 建筑产品
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BuildingProductInfo
{
	public int								iID;					//产品ID
	public int								iItemID;				//道具
	public int								iNeedTime;				//生产时间(秒)
}

/// <summary>
/// 建筑类型的产品列表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BuildTypeProductType
{
	public int								iBT;					//建筑类型
	public int								iNum;					//数量
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public int[]							iProductList;			//产品
}

/// <summary>
/// 文明升级
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_CivilUpgrade
{
	public int								iCivilGrade;			//文明等级
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.CIVIL_NAME_LENEX)]
	public byte[]							cCivilName;				//名字
	public int								iCivilDegree;			//文明度
	public float							fDomesticRat;			//内政收益
	public float							fWarRat;				//征战收益
}

/// <summary>
/// 功能开放
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_FunctionOpen
{
	public int								iType;					//功能 (E_OpenType)
	public int								iOpenGrade;				//开放等级
}

/// <summary>
/// 地区解锁资源
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_RegionResource
{
	public int								iRegionID;				//地区ID
	public int								iMaterL;				//领主等级
	public int								iItemID1;				//道具1
	public int								iNum1;
	public int								iItemID2;				//道具2
	public int								iNum2;
}

/// <summary>
/// 地区相邻列表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_RegionList
{
	public int								iRegionID;				//地区ID
	public int								iNum;					//数量
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.REGION_LENEX)]
	public int[]							iRegionList;			//相邻地区
}

/// <summary>
/// 祭祀类型
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_WorshipType
{
	public int								iType;					//类型
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.WORSHIP_LENEX)]
	public byte[]							cName;					//名字
}

//------------------------------------------------------------------ 任务, 日常

/// <summary>
/// 主任务
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TaskRelation
{
	public int								iTaskID;				//任务ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.TASK_NAME_LENEX)]
	public byte[]							cTaskName;				//名字
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cTaskIcon;				//图标 (图集 TaskIcon)
	public int								iFastDone;				//1: 可快速完成
}

/// <summary>
/// 子任务
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TaskSubTask
{
	public int								iTaskID;				//任务ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.TASK_NAME_LENEX)]
	public byte[]							cTaskName;				//名字
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[]							iSubID;					//子任务ID (0 为没有)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[]							iSubType;				//子任务类型 (E_TaskMsgType)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[]							iSubTimes;				//需完成次数
}

/// <summary>
/// 副本任务
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TaskDuplicate
{
	public int								iSubID;					//子任务ID
	public int								iCheckP;				//关卡 (难度*100000 + 世界*1000 + 场景)
}

/// <summary>
/// 日常任务
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_DailyQuest
{
	public int								iQuestID;				//任务ID
}

/// <summary>
/// 活跃度奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_DailyQuestReward
{
	public int								iLevel;					//档次
	public int								iFood;
	public int								iGold;
	public int								iStamina;
	public int								iTalent;
	public int								iPrestige;
	public int								iItem1Type;
	public int								iItem1Value;
	public int								iItem2Type;
	public int								iItem2Num;
	public int								iItem3Type;
	public int								iItem3Num;
	public int								iItem4Type;
	public int								iItem4Num;
}

//------------------------------------------------------------------ 副本

/// <summary>
/// 世界
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_WorldScene
{
	public int								iWorldID;				//世界ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cSceneName;				//名字
	public int								iEnterGroup;			//进入等级
	public int								iSceneNum;				//场景数量
}

/// <summary>
/// 副本场景
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_FightingScene
{
	public int								iWorldID;				//世界ID
	public int								iSceneID;				//场景ID
	public int								iDifficulty;			//难度
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cSceneName;				//名字
	public int								iDifficultyNum;			//难度数量
	public int								iMaxStar;				//最多星数
	public int								iOpenCondition;			//开启条件 (-1 未开放)
	public int								iPphysical;				//体力 (负数为消耗)
	public int								iFood;					//食物
	public int								iGoodsID;				//掉落物品组
}

/// <summary>
/// 组队副本
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TeamDuplicate
{
	public int								iSceneID;				//场景ID
	public int								iDifficulty;			//难度 (0 普通 1 精英)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cSceneName;				//名字
	public int								iOpenGrade;				//开放等级
	public int								iPowerValue;			//推荐战斗力
	public int								iCostStamina;			//消耗体力
	public int								iRewardID;				//奖励
}

/// <summary>
/// 场景奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_SceneReward
{
	public int								iSceneID;				//场景ID
	public int								iRewardID;				//奖励ID
	public int								iGoodsID;				//物品组
}

/// <summary>
/// 怪物
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_MonsterBaseInfo
{
	public int								iMonsterID;				//怪物ID
	public int								iGroupID;				//以此怪为 BOSS 的怪物组
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cName;					//名字
}

//------------------------------------------------------------------ 战队

/// <summary>
/// 战队等级
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_FightTeamUpgrade
{
	public int								iTeamGrade;				//战队等级
	public int								iPeopleNum;				//人数上限
	public int								iOpenBoss;				//开启战队BOSS
	public int								iItemGroupID;			//升级消耗组
}

/// <summary>
/// 战队科技 (祝福)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_FightTeamBless
{
	public int								iID;					//科技ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cName;					//名字
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cPicName;				//图标
	public int								iAdditionType;			//加成类型 (ScriptDefine.TeammateAddition)
	public int								iAdditionObj;			//加成对象
	public int								iAttrID;				//属性
	public float							fAttrVal;				//每级属性值
}

//------------------------------------------------------------------ 元素

/// <summary>
/// 纹章属性
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct tagElmAttr
{
	public int								iAID;					//属性ID
	public float							fMin;					//最小值
	public float							fMax;					//最大值
}

/// <summary>
/// 元素纹章
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ElmMarrow
{
	public int								iID;					//道具ID
	public int								iType;					//类型 (兵种)
	public int								iRule;					//升级规则
	public int								iBaseExp;				//基础经验 (负数为经验纹章)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public tagElmAttr[]						elmAttr;				//属性
}

/// <summary>
/// 纹章升级
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ElmUpgrade
{
	public int								iRule;					//升级规则
	public int								iLevel;					//等级
}

/// <summary>
/// 战旗
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BattleFlag
{
	public int								iLevel;					//等级
	public int								nSlot;					//纹章槽数量
	public float							fSlotFator;				//纹章加成
}

/// <summary>
/// 元素塔区域
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TowerArea
{
	public int								iAreaID;				//区域ID
	public int								iGrade;					//等级
	public int								iStartCPID;				//开始据点
	public int								iEndCPID;				//结束据点
	public int								iCPID;					//据点
}

/// <summary>
/// 元素塔据点
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TowerCheckPoint
{
	public int								iCPID;					//据点ID
	public int								iAreaID;				//区域
	public int								iType;					//类型
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cName;					//名字
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.TOWER_SLOT_NUM)]
	public int[]							iSlot;					//各槽的前置据点 (-1 为不开放)
	public int								iFirstWin;				//首胜奖励组
	public int								iNomalWin;				//胜利奖励组
	public int								iPersonRewardID;		//个人属性奖励
	public int								iTeamRewardID;			//团队奖励
	public int								iProductID;				//产出
}

/// <summary>
/// 元素塔帮助奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TowerHelpReward
{
	public int								iCPID;					//据点
	public int								iSlot;					//槽
	public int								iRewardID;				//奖励组 (G_CostRewardGroup)
}

/// <summary>
/// 元素塔团队奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TowerTeamReward
{
	public int								iTeamRewardID;			//团队奖励ID
	public int								iNum;					//人数
	public int								iRewardID;				//奖励组 (G_CostRewardGroup)
}

/// <summary>
/// 元素塔产出
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TowerProductReward
{
	public int								iProductID;				//产出ID
	public int								iSlot;					//槽
	public int								iOccupyTime;			//占领时间
	public int								iRewardID;				//奖励组 (G_CostRewardGroup)
}

/// <summary>
/// 附魔
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_EnchantData
{
	public int								iBID;					//建筑
	public int								iIDX;					//序号
	public int								iAID;					//属性
	public int								iRuleID;				//升级规则
}

/// <summary>
/// 附魔升级
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_EnchantUpgrade
{
	public int								iRuleID;				//升级规则
	public int								iGrade;					//等级
	public float							fAttrValue;				//属性值
}

/// <summary>
/// 附魔奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_EnchantReward
{
	public int								iID;					//奖励ID
	public int								iRewardType;			//类型 (ScriptDefine.Enchant)
	public int								iRewardID;				//奖励
}

//------------------------------------------------------------------ 资源点

/// <summary>
/// 资源区域
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ResourceArea
{
	public int								iAreaID;				//区域ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cName;					//名字
	public int								iFocusOccupyACTVFood;	//集中占领消耗食物
}

/// <summary>
/// 资源场景
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ResourceScene
{
	public int								iSceneID;				//场景ID
	public int								iAreaID;				//区域
}

/// <summary>
/// 资源点
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ResourceSpot
{
	public int								iSceneID;				//场景ID
	public int								iSpotID;				//点ID
	public int								iQuality;				//品质
}

/// <summary>
/// 资源点品质
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ResourceQuality
{
	public int								iQuality;				//品质
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.NAME_LENEX)]
	public byte[]							cName;					//名字
	public int								iResType;				//资源类型
	public int								iActiveResType;			//活动资源类型
	public int								iBaseNum;				//基础产量
	public float							fLevelRatio;			//等级系数
	public float							fTimeRatio;				//时间系数
	public int								iInterval;				//间隔 (秒)
}

//------------------------------------------------------------------ 活动, 转盘, 世界BOSS

/// <summary>
/// 活动
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ActiveEventData
{
	public int								iAEID;					//活动ID
	public int								iType;					//类型
	public int								iProperty1;				//参数1
	public float							fProperty2;				//参数2
}

/// <summary>
/// 活动奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ActiveEventReward
{
	public int								iAEID;					//活动ID
	public int								iGold;
	public int								iDiamod;
	public int								iFood;
	public int								iStamina;
	public int								iTalent;
	public int								iPrestige;
	public int								iXP;
	public int								iPropID1;
	public int								iPropNum1;
	public int								iPropID2;
	public int								iPropNum2;
	public int								iPropID3;
	public int								iPropNum3;
	public int								iPropID4;
	public int								iPropNum4;
}

/// <summary>
/// 活动类型
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_ActiveEventType
{
	public int								iType;					//类型
}

/// <summary>
/// 转盘
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TurntableBase
{
	public int								iTurntableID;			//转盘ID
	public int								iCountMax;				//每日次数
	public int								iGold;					//金币
	public int								iGoldCF;				//金币递增
	public int								iDiamod;				//钻石
	public int								iDiamodCF;				//钻石递增
}

/// <summary>
/// 转盘关系
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_TurntableRelation
{
	public int								iTurntableID;			//转盘ID
}

/// <summary>
/// 世界BOSS
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BossBase
{
	public int								iAEID;					//活动ID
	public int								iMonsterGroupID;		//怪物组
}

/// <summary>
/// 世界BOSS奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BossReward
{
	public int								iType;					//类型 (1 排名 3 最后一击)
	public int								iTop;					//名次
	public int								iPropID;				//道具
	public int								iPropNum;				//数量
}

/// <summary>
/// 世界BOSS出征
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BossAct
{
	public int								iActType;				//类型
	public int								iCoolTime;				//冷却时间
}

/// <summary>
/// 世界BOSS出征效果
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct G_BossActEffect
{
	public int								iActNum;				//出征次数
	public int								iAttack;				//攻击加成
	public int								iCourage;				//鼓舞次数上限
}
