using System.Runtime.InteropServices;

/// <summary>
/// BUFF信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BuffData
{
	public int								iID;						//BUFF ID
	public int								iGroup;						//组
	public long								leftTime;					//结束时间(秒)
}

/// <summary>
/// Learn Skill Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnSkillSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iSkillID;					//技能ID
	public int								iSkillLevel;
	public int								iSkillSoul;					//技能之魂
	public int								iUsed;
}

/// <summary>
/// Level Upgrade Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LevelUpgradeSuc
{
	public int								iLevel;						//等级
	public int								iXp;						//经验
}

/// <summary>
/// 领主信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterData
{
	public uint								dwUserID;					//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					//昵称
	public int								bTalk;						//禁言
	public int								iOccupation;				//职业
	public int								iGrade;						//等级
	public int								iGradeXp;					//经验
	public int								iRank;						//军衔
	public int								iRankXp;					//声望
	public int								iGold;						//金币
	public int								iFood;						//粮食
	public int								iDiamond;					//钻石
	public int								iStamina;					//体力
	public int								iPotential;					//天赋之魂
	public int								iSkillSoul;					//技能之魂
	public int								iCiviliNum;					//文明度
	public int								iCiviliGrade;				//文明等级
	public int								iWorker;					//工人
	public int								iMaxWorker;					//最大工人数
	public int								iFightingPower;				//战斗力
	public int								iBagSlot;					//背包格数
	public int								iElmSlot;					//纹章格数
	public int								iSkillSlot;					//技能栏数
	public int								iTeamDuplicateFightingTimes;	//组队副本已战斗次数
}

/// <summary>
/// 兵种升级信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpdataArmyInfo
{
	public int								iOldArmyID;					//原兵种ID
	public CMD_G_ArmyInfo					Armyinfo;					//新的兵种信息
	public int								iGold;						//剩余金币
	public int								iFood;						//剩余粮食
}

/// <summary>
/// 使用道具获得BUFF
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UserItemBuff
{
	public int								iID;						//BUFF ID
	public int								iGroup;						//组
	public long								leftTime;					//剩余时间(秒)
}

/// <summary>
/// 冷却信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_CooldownData
{
	public int								iType;						//类型
	public long								leftTime;					//结束时间(秒)
}

/// <summary>
/// Item Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ItemData
{
	public uint								key;						//物品键值
	public int								iCount;						//数量
	public int								iID;						//ID
	public int								iIndex;						//位置
}

/// <summary>
/// Use Item Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UseItemSuc
{
	public uint								key;						//物品键值
	public int								iCount;						//数量
	public int								iIndex;						//位置
	public int								iItemID;					//道具ID
}

/// <summary>
/// Army Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ArmyInfo
{
	public int								iArmyGrade;
	public int								iArmyID;
}

/// <summary>
/// 装备信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipData
{
	public uint								key;						//物品键值
	public int								iLevel;						//强化等级
	public int								nSlot;						//孔数
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public int[]							Gem;						//镶嵌的宝石
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public CMD_G_Forge[]					Forge;						//洗练属性
}

/// <summary>
/// 洗练属性
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Forge
{
	public int								iAID;						//属性ID
	public float							fValue;						//属性值
}

/// <summary>
/// Army Return Info
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ArmyReturnInfo
{
	public int								iArmyInfo;
}

/// <summary>
/// 布阵信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BattleArrayInfo
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[]							iPosition;					//各阵位上的兵种
}

/// <summary>
/// Battle Status Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_BattleStatusData
{
	public int								iAttack;
	public int								iDefence;
	public int								iMaxHP;
	public int								iMaxMP;
	public int								iFightingPower;				//战斗力
}

/// <summary>
/// Charge Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ChargeFail
{
	public uint								dwUserID;					//玩家ID
	public ENUM_ChargeFail					enFail;
}

/// <summary>
/// 充值失败描述
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ChargeFailDesc
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cFailDesc;					//失败描述
}

/// <summary>
/// 充值订单
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ChargeOrder
{
	public uint								dwUserID;					//玩家ID
	public int								iPID;						//充值项ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cOrder;						//订单号
}

/// <summary>
/// Charge Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ChargeSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iDiamond;					//钻石
}

/// <summary>
/// Clear CDFail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ClearCDFail
{
	public ENUM_ClearCDFail					enFail;
}

/// <summary>
/// Clear CDSuc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ClearCDSuc
{
	public uint								dwUserID;					//玩家ID
	public int								iDiamond;					//钻石
	public int								iType;						//类型
}

/// <summary>
/// Embed Equip Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EmbedEquipFail
{
	public ENUM_EmbedEquipFail				enFail;
}

/// <summary>
/// Embed Equip Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EmbedEquipSuc
{
	public uint								key;						//物品键值
	public int								iGemID;
	public int								iSlot;
}

/// <summary>
/// Enchant Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantData
{
	public int								iBID;						//建筑ID
	public int								iFailCount;
	public int								iGrade;						//等级
	public int								iIDX;
}

/// <summary>
/// Enchant Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantFail
{
	public ENUM_EnchantFail					enFail;
}

/// <summary>
/// Enchant Reward Attr
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantReward_Attr
{
	public int								iIndex;						//位置
}

/// <summary>
/// Enchant Reward Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantReward_Fail
{
	public int								enFail;
}

/// <summary>
/// 附魔奖励领取成功
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantReward_Suc
{
	public int								iIndex;						//奖励位置
	public G_NomalValue						resReward;					//获得的奖励
}

/// <summary>
/// Enchant Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EnchantSuc
{
	public int								iBID;						//建筑ID
	public int								iDiamond;					//钻石
	public int								iGold;						//金币
	public int								iGrade;						//等级
	public int								iIDX;
	public int								iTalentNum;					//天赋之魂
}

/// <summary>
/// Equip Skill Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipSkillFail
{
	public ENUM_EquipSkillFail				enFail;
}

/// <summary>
/// 装备技能成功
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_EquipSkillSuc
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[]							iSkillID;					//装备的技能
}

/// <summary>
/// 布阵错误
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ErrorBattleArray
{
	public ErrorBattleArray					iErrorBattleArray;			//错误码
}

/// <summary>
/// Forge Equip Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ForgeEquipFail
{
	public ENUM_ForgeEquipFail				enFail;
}

/// <summary>
/// 洗练成功
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ForgeEquipSuc
{
	public uint								key;						//物品键值
	public ENUM_ForgeEquipConfirm			confirmFlag;				//确认标志
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public CMD_G_Forge[]					Forge;						//洗练属性
}

/// <summary>
/// 洗练的临时结果(等待确认), 存在 PlayerData 的 ForgeTmp 中
/// </summary>
public struct G_ForgeData
{
	public uint								key;						//物品键值
	public CMD_G_Forge[]					Forge;						//洗练属性
}

/// <summary>
/// Inherit Equip Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_InheritEquipFail
{
	public ENUM_InheritEquipFail			enFail;
}

/// <summary>
/// Inherit Equip Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_InheritEquipSuc
{
	public uint								keySrc;						//源装备键值
	public uint								keyDst;						//目标装备键值
	public int								iLvDst;
	public int								iLvSrc;
}

/// <summary>
/// Learn Skill Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnSkillFail
{
	public ENUM_LearnSkillFail				enFail;
}

/// <summary>
/// Learn Talent Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnTalentFail
{
	public ENUM_LearnTalentFail				enFail;
}

/// <summary>
/// Learn Talent Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LearnTalentSuc
{
	public int								iTalentID;
	public int								iTalentNum;					//天赋之魂
}

/// <summary>
/// 升级失败
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_LevelUpgradeFail
{
	public ENUM_LevelUpgradeFail			ucf;						//失败原因
}

/// <summary>
/// Master Resource Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterResourceData
{
	public int								iCiviliGrade;				//文明等级
	public int								iCiviliNum;					//文明度
	public int								iDiamond;					//钻石
	public int								iFightingPower;				//战斗力
	public int								iFood;						//粮食
	public int								iGold;						//金币
	public int								iGrade;						//等级
	public int								iGradeXp;					//经验
	public int								iRank;						//军衔
	public int								iRankXp;					//声望
	public int								iSkillSoul;					//技能之魂
	public int								iStamina;					//体力
	public int								iTalentNum;					//天赋之魂
}

/// <summary>
/// Master Skill Slot
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterSkillSlot
{
	public uint								dwUserID;					//玩家ID
	public int								iSkillSlot;					//技能栏数
}

/// <summary>
/// Master Stamina
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MasterStamina
{
	public uint								dwUserID;					//玩家ID
	public int								iStamina;					//体力
}

/// <summary>
/// Move Item Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_MoveItemSuc
{
	public int								iIdxDst;
	public int								iIdxSrc;
}

/// <summary>
/// Punch Equip Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PunchEquipFail
{
	public ENUM_PunchEquipFail				enFail;
}

/// <summary>
/// Punch Equip Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PunchEquipSuc
{
	public uint								key;						//物品键值
	public int								nSlot;
}

/// <summary>
/// Rank Salary
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RankSalary
{
	public int								iFood;						//粮食
	public int								iGold;						//金币
}

/// <summary>
/// Rank Salary Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RankSalaryFail
{
	public ENUM_RankSalaryFail				enFail;
}

/// <summary>
/// Ranking List Status
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_RankingListStatus
{
	public int								iType;						//类型
}

/// <summary>
/// Reset Skill Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResetSkillFail
{
	public ENUM_ResetSkillFail				enFail;
}

/// <summary>
/// Reset Skill Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ResetSkillSuc
{
	public int								iSkillID;					//技能ID
	public int								iSkillSoul;					//技能之魂
}

/// <summary>
/// Sell Item Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SellItemFail
{
	public ENUM_UseItemFail					enFail;
}

/// <summary>
/// Sell Item Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SellItemSuc
{
	public int								iGold;						//金币
}

/// <summary>
/// 技能信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SkillData
{
	public int								iID;						//技能ID
	public int								iSkillSoul;					//技能等级
	public int								Used;						//装备位置(0未装备)
}

/// <summary>
/// Smithing Equip Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SmithingEquipFail
{
	public ENUM_SmithingEquipFail			enFail;
}

/// <summary>
/// Smithing Equip Suc
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_SmithingEquipSuc
{
	public uint								key;						//物品键值
	public int								iLevel;						//等级
}

/// <summary>
/// Talent Data
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TalentData
{
	public int								iID;						//ID
	public int								iStatus;					//状态
}

/// <summary>
/// Use Item Fail
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UseItemFail
{
	public ENUM_UseItemFail					enFail;
}

/// <summary>
/// 纹章技能信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct EnuipSkillInfo
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public int[]							iSkillEquip;				//装备的技能
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public int[]							iSkillCount;				//技能次数
}

/// <summary>
/// 特殊资源点活动信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ResActive
{
	public int								iFocusOccupyACTVNum;
	public int								iFocusOccupyACTVType;
	public int								iProductNum;
	public int								iProductTime;
	public int								iProductType;
	public int								iProtectTime;
	public int								iResEffect;
	public int								iResID;
	public int								iSceneID;					//场景ID
	public int								iSpot;
}

/// <summary>
/// 使用道具失败原因
/// </summary>
public enum ENUM_UseItemFail
{
	EUI_NO_SLOT								= 1,		//背包已满！
	EUI_DATA_ERROR							= 2,
	EUI_NO_EXIST							= 3,		//物品不存在
	EUI_ERR_INFO							= 4,		//错误的物品信息
	EUI_UNUSABLE							= 5,		//物品不能使用
	EUI_NO_COUNT							= 6,		//缺少物品
	EUI_CANNOT_USE							= 7,		//未达到使用条件
	EUI_CANNOT_EQUIP						= 8,		//未达到装备等级
	EUI_MAX_HP								= 9,		//生命值已满
	EUI_MAX_MP								= 10,		//法力值已满
	EUI_NO_PRIORITY							= 11,		//您已经获得更强大的效果
	EUI_NO_TYPE								= 12,		//类型不对
	EUI_NO_INBAG							= 13,
	EUI_NO_GOLD								= 14,		//金币不足
	EUI_NO_SELL								= 15,
	EUI_ELM_NO_PRIORITY						= 16,		//无法吞噬更高级的纹章
	EUI_ELM_LEVEL_MAX						= 17,		//纹章等级已经达到最高级
	EUI_ELM_LEVEL_LOW						= 18,		//纹章等级不够
	EUI_ELM_TYPE_CONFLICT					= 19,		//装备失败，不可装备同类型纹章
	EUI_ELM_TYPE_ERROR						= 20,		//类型错误
	EUI_BATTLE_FLAG_UNEXIST					= 21,		//战旗不存在
	EUI_BATTLE_FLAG_SLOT_ERR				= 22,		//战旗孔位未开启
	EUI_BATTLE_FLAG_MAX						= 23,		//战旗已达到最高等级
	EUI_BATTLE_FLAG_NO_ITEM					= 24,		//道具不足
	EUI_NOT_FOUND_ELM						= 25,		//指定元素不存在
	EUI_ELM_RUBBLE							= 26,		//元素微粒不能进行吞噬
	EUI_ELM_LACK_OF_COST					= 27,		//缺少资源
	EUI_ELM_UNDEFINE_COST					= 28,		//未定义的消耗资源
	EUI_ELM_NO_EAT							= 29,		//背包中没有可以键吞噬的纹章
	EUI_ELM_EAT_CONFLICT					= 30,		//吞噬错误
	EUI_NO_ELM_SLOT							= 31,		//纹章包已满！
	EUI_MORE_BAG_FOR_MAGIC_BOX				= 32,		//开启魔盒至少需要两个背包格子
	EUI_NOT_ACTIVE							= 33,		//附魔未激活
	EUI_INVALID_USE							= 34,		//不符合使用条件
	EUI_USE_NO_EFFECT						= 35,		//某些部位不符合使用条件
	EUI_DIFF_ID								= 36,
	EUI_DIFF_EXIST							= 37,
}

/// <summary>
/// 充值失败原因
/// </summary>
public enum ENUM_ChargeFail
{
	ECH_DATA_ERROR							= 1,		//数据错误
	ECH_TIMEOUT								= 2,		//连接超时
}

/// <summary>
/// 清除冷却失败原因
/// </summary>
public enum ENUM_ClearCDFail
{
	ECC_NO_DIAMOND							= 1,
}

/// <summary>
/// 镶嵌失败原因
/// </summary>
public enum ENUM_EmbedEquipFail
{
	EEE_DATA_ERROR							= 1,		//数据错误
	EEE_NO_SLOT								= 2,		//背包已满！
	EEE_SAME_GEM							= 3,		//同一种宝石只能镶嵌一颗
}

/// <summary>
/// 附魔失败原因
/// </summary>
public enum ENUM_EnchantFail
{
	EEN_DATA_ERROR							= 1,		//数据错误
	EEN_NO_DIAMOND							= 2,		//钻石不足
	EEN_NO_TALENTNUM						= 3,		//潜能点数不足
	EEN_NO_GRADE							= 4,		//领主等级不足
	EEN_NO_PREV								= 5,		//前一个属性未激活
	EEN_NO_NEXT								= 6,		//已经到达最高等级
	EEN_NO_GOLD								= 7,		//金币不足
	EEN_NO_ITEM								= 8,		//缺少道具
	EEN_FAIL								= 9,		//运气真背，升级失败了！
	EEN_NO_RES								= 10,		//资源不足！
}

/// <summary>
/// 附魔奖励领取结果
/// </summary>
public enum ENUM_EnchantRewardFail
{
	EER_DATA_ERROR							= 1,		//数据错误
	EER_SUCCESS								= 2,		//奖励领取成功
	EER_RECEIVED							= 3,		//您已经领取过该奖励
	EER_FAIL								= 4,		//还没有达到领取条件，继续努力吧
}

/// <summary>
/// 装备技能失败原因
/// </summary>
public enum ENUM_EquipSkillFail
{
	EES_DATA_ERROR							= 1,		//数据错误
	EES_NO_SKILL							= 2,		//未学会这个技能
	EES_POS_ERROR							= 3,		//技能位置错误
}

/// <summary>
/// 洗练确认标志
/// </summary>
public enum ENUM_ForgeEquipConfirm
{
	EFEC_TEMP_SUCCESS						= 1,		//洗练成功(临时属性)
	EFEC_REPLACE							= 2,		//替换属性
	EFEC_CANCLE								= 3,		//取消
	EFEC_DELETE								= 4,		//删除临时属性
}

/// <summary>
/// 洗练失败原因
/// </summary>
public enum ENUM_ForgeEquipFail
{
	EFE_DATA_ERROR							= 1,		//数据错误
	EFE_NO_GOLD								= 2,		//金币不足
	EFE_NO_DIAMOND							= 3,		//钻石不足
	EFE_NO_ITEM								= 4,		//强化石不足
	EFE_CANNOT_FORGE						= 5,		//该装备无法洗练（等级不足/品质不足）
}

/// <summary>
/// 强化继承失败原因
/// </summary>
public enum ENUM_InheritEquipFail
{
	EIE_DATA_ERROR							= 1,		//数据错误
	EIE_NO_SRC								= 2,		//被继承装备的强化等级不足
	EIE_NO_DIFF								= 3,		//继承的双方是同一件装备
}

/// <summary>
/// 学习技能失败原因
/// </summary>
public enum ENUM_LearnSkillFail
{
	ELS_DATA_ERROR							= 1,		//数据错误
	ELS_NO_POINT							= 2,		//技魂点数不足
	ELS_NO_GRADE							= 3,		//未达到需要等级
	ELS_NO_NEED								= 4,		//您已经学会了这个技能
}

/// <summary>
/// 学习天赋失败原因
/// </summary>
public enum ENUM_LearnTalentFail
{
	ELT_DATA_ERROR							= 1,		//数据错误
	ELT_NO_POINT							= 2,		//潜能点数不足
	ELT_NO_PREV_TALENT						= 3,		//前置神器未激活
	ELT_NO_MASTER_GRADE						= 4,		//领主等级不足
	ELT_NO_NEED								= 5,		//您已经激活了这个神器
}

/// <summary>
/// 升级失败原因
/// </summary>
public enum ENUM_LevelUpgradeFail
{
	LUF_NO_XP								= 1,		//经验值不足
	LUF_NO_NEXT_UPGRADE						= 2,		//已经到达最高等级
}

/// <summary>
/// 打孔失败原因
/// </summary>
public enum ENUM_PunchEquipFail
{
	EPE_DATA_ERROR							= 1,		//数据错误
	EPE_NO_GOLD								= 2,		//金币不足
	EPE_NO_DIAMOND							= 3,		//钻石不足
	EPE_NO_ITEM								= 4,		//强化石不足
	EPE_MAX_SLOT							= 5,		//已经达到最多插孔数
}

/// <summary>
/// 领取军饷失败原因
/// </summary>
public enum ENUM_RankSalaryFail
{
	ERR_DATA_ERROR							= 1,		//数据错误
	ERR_NO_RANK								= 2,		//数据错误
	ERR_HAS_REQ								= 3,		//已经领取
}

/// <summary>
/// 重置技能失败原因
/// </summary>
public enum ENUM_ResetSkillFail
{
	ERS_DATA_ERROR							= 1,		//数据错误
	ERS_NO_SKILL							= 2,		//未学会这个技能
}

/// <summary>
/// 强化失败原因
/// </summary>
public enum ENUM_SmithingEquipFail
{
	ESE_DATA_ERROR							= 1,		//数据错误
	ESE_NO_GOLD								= 2,		//金币不足
	ESE_NO_DIAMOND							= 3,		//钻石不足
	ESE_NO_ITEM								= 4,		//强化石不足
	ESE_MAX_LEVEL							= 5,		//已经强化到最高等级
	ESE_COOLDOWN							= 6,		//冷却时间达到上限
}

/// <summary>
/// 布阵错误码
/// </summary>
public enum ErrorBattleArray
{
	BATTLEARRAY_ERROE_ARMYID				= 1,		//布阵失败：错误的士兵信息
	BATTLEARRAY_ERROE_ARMY_CAMP				= 2,		//布阵失败：错误的兵营信息
	BATTLEARRAY_ERROE_MASTER				= 3,		//布阵失败：领主不在阵位
	BATTLEARRAY_ERROE_SAME					= 4,		//布阵失败：重复的士兵
	BATTLEARRAY_ERROR_MAX					= 5,		//布阵失败：上阵人数过多
}
