using System.Collections.Generic;

// 全局文字表
public static class GWord
{
    // 物品类型
    public static readonly Dictionary<int, string> dictItemType = new Dictionary<int, string>
    {
        { 0, "材料" },
        { 1, "图纸" },
        { 2, "卷轴" },
        { 3, "碎片" },
        { 4, "装备" },
        { 5, "符文" },
        { 6, "宝箱" },
        { 7, "补给" },
        { 8, "宠物蛋" },
    };

    // 装备类型
    public static readonly Dictionary<int, string> dictEquipType = new Dictionary<int, string>
    {
        { 11, "衣服" },
        { 13, "项链" },
        { 12, "勋章" },
        { 14, "戒指" },
        { 15, "武器" },
        { 16, "帽子" },
    };

    // 附魔类型
    public static readonly Dictionary<int, string> dictEnchantType = new Dictionary<int, string>
    {
        { 1, "宙斯" },
        { 2, "波塞冬" },
        { 3, "阿瑞斯" },
        { 4, "哈迪斯" },
        { 5, "赫拉" },
        { 6, "雅典娜" },
    };

    // 附魔等级
    public static List<string> liEnchantIdx = new List<string>
    {
        "愤怒",
        "狂暴",
        "魔化",
    };

    // 属性类型
    public static readonly Dictionary<int, string> dictAttrType = new Dictionary<int, string>
    {
        { 0, string.Empty },
        { 13, "生命" },
        { 14, "生命" },
        { 15, "能量" },
        { 16, "攻击" },
        { 17, "防御" },
        { 18, "力量" },
        { 19, "体质" },
        { 20, "精神" },
        { 21, "意志" },
        { 22, "命中" },
        { 23, "闪避" },
        { 24, "暴击" },
        { 25, "免爆" },
        { 26, "伤害" },
        { 27, "免伤" },
        { 41, "生命回复" },
        { 42, "能量回复" },
        { 34, "内政收益" },
        { 35, "征战收益" },
        { 5, "体力" },
    };

    // 资源类型
    public static readonly Dictionary<int, string> dictResType = new Dictionary<int, string>
    {
        { 0, string.Empty },
        { 1, "金币" },
        { 2, "钻石" },
        { 4, "食物" },
        { 6, "潜能" },
        { 10, "经验" },
        { 11, "声望" },
        { 5, "体力" },
        { 43, "贡献" },
        { 44, "资源" },
        { 45, "战魂" },
    };
}
