/*
 * Adds to the same static class GSTR lookup tables that turn server failure codes from three enums
 * into display text, plus a list of per-level fight-team descriptions. Rows reuse GSTR constants
 * by simple name where the text is shared, so editing such a constant changes every row that
 * points to it. Those constants are const, so they are compile-time values. That keeps these
 * initializers safe whatever order the fields of the two partial declarations are initialised in.
 */
using System.Collections.Generic;

public static partial class GSTR
{
    /// <summary>
    /// Keyed by the bag-expansion failure enum. Codes with no row are absent: an indexer lookup
    /// throws KeyNotFoundException, while TryGetValue returns false. The no-diamond row uses an
    /// inline literal rather than a constant.
    /// </summary>
    public static readonly Dictionary<ENUM_IncBagSlotFail, string> ErrTxtIncBagSlot = new Dictionary<ENUM_IncBagSlotFail, string>
	{
         { ENUM_IncBagSlotFail.EIB_DATA_ERROR,		    ERR_NET_MSG_DATA_ERROR },
	     { ENUM_IncBagSlotFail.EIB_NO_DIAMOND,          "钻石不足" },
         { ENUM_IncBagSlotFail.EIB_NO_MORE,             ERR_NET_MSG_MAX_BAG_SLOT },
    };


    /// <summary>
    /// Item-use, emblem and battle-flag failures share this one table. Collection initializers call
    /// Add, so a repeated key throws during static initialization and makes the whole GSTR type
    /// unusable. Repeated values are fine; EUI_DIFF_ID and EUI_DIFF_EXIST both map to the
    /// data-error text.
    /// </summary>
    public static readonly Dictionary<ENUM_UseItemFail, string> dictErrorInfo = new Dictionary<ENUM_UseItemFail, string>
	{
		 { ENUM_UseItemFail.EUI_DATA_ERROR,		        ERR_NET_MSG_DATA_ERROR },
		 { ENUM_UseItemFail.EUI_NO_EXIST, 			    "物品不存在" },
		 { ENUM_UseItemFail.EUI_ERR_INFO, 			    "错误的物品信息" },
		 { ENUM_UseItemFail.EUI_UNUSABLE, 			    "物品不能使用" },
		 { ENUM_UseItemFail.EUI_NO_SLOT,  			    "背包已满！" },
         { ENUM_UseItemFail.EUI_NO_COUNT, 			    "缺少物品" },
           { ENUM_UseItemFail.EUI_CANNOT_USE, 		    "未达到使用条件" },
		 { ENUM_UseItemFail.EUI_CANNOT_EQUIP, 		    "未达到装备等级" },
		 { ENUM_UseItemFail.EUI_MAX_HP, 			    "生命值已满" },
		 { ENUM_UseItemFail.EUI_MAX_MP, 			    "法力值已满" },
		 { ENUM_UseItemFail.EUI_NO_PRIORITY, 			"您已经获得更强大的效果" },
		 { ENUM_UseItemFail.EUI_NO_TYPE, 		        "类型不对" },
		 { ENUM_UseItemFail.EUI_NO_INBAG, 		        ERR_NET_MSG_ITEM_MUST_INBAG },
		 { ENUM_UseItemFail.EUI_NO_GOLD, 		        "金币不足" },
		 { ENUM_UseItemFail.EUI_NO_SELL, 			    ERR_NET_MSG_ITEM_CANNOT_SELL },
        { ENUM_UseItemFail.EUI_ELM_NO_PRIORITY,         "无法吞噬更高级的纹章" },
        { ENUM_UseItemFail.EUI_ELM_LEVEL_MAX,           "纹章等级已经达到最高级" },
        { ENUM_UseItemFail.EUI_ELM_LEVEL_LOW,           "纹章等级不够" },
        { ENUM_UseItemFail.EUI_ELM_TYPE_CONFLICT,       "装备失败，不可装备同类型纹章" },
        { ENUM_UseItemFail.EUI_ELM_TYPE_ERROR,          "类型错误" },
         
		 { ENUM_UseItemFail.EUI_BATTLE_FLAG_UNEXIST,    "战旗不存在" },//进行纹章进阶、吞噬等操作时的判断
         { ENUM_UseItemFail.EUI_BATTLE_FLAG_SLOT_ERR,   "战旗孔位未开启" },//装上纹章的判断
         { ENUM_UseItemFail.EUI_BATTLE_FLAG_MAX,        "战旗已达到最高等级" },//战旗升级的判断
         { ENUM_UseItemFail.EUI_BATTLE_FLAG_NO_ITEM,    "道具不足" },//战旗升级时的判断

        { ENUM_UseItemFail.EUI_NOT_FOUND_ELM,               "指定元素不存在" },
        { ENUM_UseItemFail.EUI_ELM_RUBBLE,                  "元素微粒不能进行吞噬" },
        { ENUM_UseItemFail.EUI_ELM_LACK_OF_COST,            "缺少资源" },
        { ENUM_UseItemFail.EUI_ELM_UNDEFINE_COST,           "未定义的消耗资源" },
        { ENUM_UseItemFail.EUI_ELM_NO_EAT,                  "背包中没有可以键吞噬的纹章" },
        { ENUM_UseItemFail.EUI_ELM_EAT_CONFLICT,            "吞噬错误" },
        { ENUM_UseItemFail.EUI_NO_ELM_SLOT,                 "纹章包已满！" },
        { ENUM_UseItemFail.EUI_MORE_BAG_FOR_MAGIC_BOX,      "开启魔盒至少需要两个背包格子" },	

		{ ENUM_UseItemFail.EUI_NOT_ACTIVE,                  "附魔未激活" },
		{ ENUM_UseItemFail.EUI_INVALID_USE,                 "不符合使用条件" },
		{ ENUM_UseItemFail.EUI_USE_NO_EFFECT,               "某些部位不符合使用条件" },
		{ ENUM_UseItemFail.EUI_DIFF_ID,               		ERR_NET_MSG_DATA_ERROR },
		{ ENUM_UseItemFail.EUI_DIFF_EXIST,               	ERR_NET_MSG_DATA_ERROR },
    };
    /// <summary>
    /// Despite the enum's name, success results such as FT_UP_GRADE_SUC, FT_SUMMON_SUC and
    /// FT_SUMMON_REWARD_SUC have rows, so the table covers both outcomes. The FT_LEAVE_TIME text
    /// ends with a label and no placeholder, so a remaining-time value has to be appended after it
    /// rather than formatted in.
    /// </summary>
    public static readonly Dictionary<ENUM_FightTeamFail, string> dictClanErrorTxt = new Dictionary<ENUM_FightTeamFail, string>
	{
        { ENUM_FightTeamFail.FT_NO_GRADE, "等级不够" },
        { ENUM_FightTeamFail.FT_NO_GOLD, "费用不够" },
        { ENUM_FightTeamFail.FT_NAME_INVALID, "非法名称！" },
        { ENUM_FightTeamFail.FT_HAS_EXIST, "战队已存在" },
        { ENUM_FightTeamFail.FT_NO_FIND, "战队未找到" },
        { ENUM_FightTeamFail.FT_FULL, "战队已满员" },
        { ENUM_FightTeamFail.FT_HAVE_FT, "玩家已加入别的战队" },
        { ENUM_FightTeamFail.FT_NO_PLAY, "玩家不存在" },
        { ENUM_FightTeamFail.FT_BOSS_ELITE, "队长必须出战" },
        { ENUM_FightTeamFail.FT_ELITE_DUP, "精英队员重复" },
        { ENUM_FightTeamFail.FT_MEMBER_INVALID, "非本队队员" },
        { ENUM_FightTeamFail.FT_NO_FOOD, "粮食不够" },
        { ENUM_FightTeamFail.FT_NO_DIAMOND, "钻石不足" },
        { ENUM_FightTeamFail.FT_CANNOT_FIRE, "不能踢出" },
        { ENUM_FightTeamFail.FT_NO_ITEM, "道具不足" },
        { ENUM_FightTeamFail.FT_UP_GRADE_SUC, "升级成功" },
        { ENUM_FightTeamFail.FT_DATA_ERROR, ERR_NET_MSG_DATA_ERROR },
		{ ENUM_FightTeamFail.FT_NO_NUM, "今天的捐献次数已达到上限" },
        { ENUM_FightTeamFail.FT_NO_BOSS, "不是队长" },
		{ ENUM_FightTeamFail.FT_SCIENCE_UP_GRADE_SUC, "[00FF00]恭喜你！科技升级成功[-]" },
		{ ENUM_FightTeamFail.FT_SCIENCE_UP_GRADE_FAIL, "[FF0000]科技升级失败，继续努力[-]" },
		{ ENUM_FightTeamFail.FT_NO_SCIENCE, "没有此科技" },
		{ ENUM_FightTeamFail.FT_GRADE_FAIL, "战队等级不足" },
		{ ENUM_FightTeamFail.FT_NO_CONTRIB, "贡献不足" },
		
		{ ENUM_FightTeamFail.FT_SUMMON_SUC, "召唤成功" },
		{ ENUM_FightTeamFail.FT_SUMMON_NO_NUM, "召唤次数不足" },
		{ ENUM_FightTeamFail.FT_SUMMON_NO_BOSS, "无召唤BOSS" },
		{ ENUM_FightTeamFail.FT_SUMMON_NO_FREE, "已协助" },
		{ ENUM_FightTeamFail.FT_SUMMON_REWARD, "奖励已领取" },
		{ ENUM_FightTeamFail.FT_SUMMON_REWARD_SUC, "奖励领取成功" },
		{ ENUM_FightTeamFail.FT_SUMMON_REWARD_MAX, "奖励领取次数" },
		{ ENUM_FightTeamFail.FT_SUMMON_HELP_SUC, "助阵成功" },
		{ ENUM_FightTeamFail.FT_SUMMON_MAX, "协助人满" },
		{ ENUM_FightTeamFail.FT_NO_SUMMON, "没有召唤" },
		{ ENUM_FightTeamFail.FT_NO_BAG_ROOM, ERR_NET_BAG_NO_SPACE },
		{ ENUM_FightTeamFail.FT_NO_SUMMON_NEMBER, "不是召唤成员" },
		{ ENUM_FightTeamFail.FT_SUMMON_WIN, "召唤战斗胜利" },
		{ ENUM_FightTeamFail.FT_SCIENCE_OBJ_OWN, "还没拥有此建筑/士兵" },
		{ ENUM_FightTeamFail.FT_NO_VIP, "您不是VIP" },
		{ ENUM_FightTeamFail.FT_LEAVE_TIME,	"现在暂时不能创建或加入战队！\n剩余冷却时间：" },
		{ ENUM_FightTeamFail.FT_NO_PASS_BOSS, "没有通过BOSS！" },
		{ ENUM_FightTeamFail.FT_SCIENCE_MAX, "科技已经达到等级上限" },
	};
	
	/// <summary>
	/// Index n holds the description for fight-team level n, with ten entries covering 0 to 9.
	/// Indexing 10 or above throws ArgumentOutOfRangeException. Entry 3, for example, adds one more
	/// mine slot and opens a new boss. Unlike the tables above, the field is not readonly, so it
	/// can be reassigned as well as edited.
	/// </summary>
	public static List<string> listFightTeamSciDes = new List<string>
	{
		#region 0-9级科技描述
		"1、战队可在资源矿点占领一个矿点。\n2、战队开放粮食捐献、战魂捐献。",
		"1、开放新的战队科技内容：农田科技与金矿科技。\n2、农田科技开放等级为[00FF00]7[-]级。\n3、金矿科技开放等级为[00FF00]7[-]级。",
		"1、农田科技开放等级提升至[00FF00]8[-]级。\n2、金矿科技开放等级提升至[00FF00]8[-]级。\n3、开放造物主遗迹BOSS：巨蝎。",
		"1、战队可占领资源矿点数量[00FF00]+1[-]。\n2、农田科技开放等级提升至[00FF00]9[-]级。\n3、金矿科技开放等级提升至[00FF00]9[-]级。\n4、开放造物主遗迹BOSS:唤炎法师。",
		"1、开放新的战队科技内容：\n   1）领主力量与守护祝福，开放等级为[00FF00]5[-]级。\n   2）军队力量与守护祝福，开放等级为[00FF00]5[-]级。\n2、农田科技开放等级提升至[00FF00]10[-]级。\n3、金矿科技开放等级提升至[00FF00]10[-]级。\n4、开放造物主遗迹BOSS:骷髅领主。",
		"1、开放新的战队科技内容：\n   1）领主坚韧祝福，开放等级为[00FF00]6[-]级。\n   2）军队坚韧祝福，开放等级为[00FF00]6[-]级。\n   3）资源场科技。\n2、科技能力等级上限提升：\n   1）领主坚韧与守护祝福，开放等级提升至[00FF00]6[-]级。\n   2）军队坚韧与守护祝福，开放等级提升至[00FF00]6[-]级。\n3、开放造物主遗迹BOSS:黑骑士。",
		"1、战队可占领资源矿点数量+1。\n2、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]7[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]7[-]级。\n3、开放造物主遗迹BOSS:黑法师。",
		"1、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]8[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]8[-]级。\n2、开放造物主遗迹BOSS:双头龙。",
		"1、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]9[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]9[-]级。\n2、开放造物主遗迹BOSS:雪猿。",
		"[00FF00]恭喜您，您的战队已达到最高等级！[-]\n1、科技能力等级上限提升：\n   1）领主坚韧、守护与力量祝福，开放等级提升至[00FF00]10[-]级。\n   2）军队坚韧、守护与力量祝福，开放等级提升至[00FF00]10[-]级。\n2、开放造物主遗迹BOSS:寒冰怪。",
		#endregion		
	};	
}
