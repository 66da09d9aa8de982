using System.Text;

/// <summary>
/// 道具 (配置部分: 道具表, 品质的颜色与边框)
/// </summary>
public class Item
{
	//道具类型, 装备栏从 TYPE_Item + 1 开始
	public enum TYPE
	{
		TYPE_Equip = 4,						//装备
		TYPE_Gem = 5,						//宝石
		TYPE_Assist = 6,					//副宝
		TYPE_Item = 10,
	}

	public enum INVENTORY
	{
		INVENTORY_MAIN = 100,				//包裹从 INVENTORY_MAIN + 1 开始
	}

	public enum VOCATRION
	{
		VOCATRION_ALL = 0,					//所有职业
	}

	//品质边框 (按品质)
	public static readonly string[] ItemQualityBorder = { "pz_0", "pz_1", "pz_2", "pz_3", "pz_4", "pz_5" };

	//品质颜色: 白 白 绿 蓝 紫 橙
	static readonly string[] s_strQualityColor = { "FFFFFF", "FFFFFF", "00FF00", "0090FF", "C000FF", "FF8000" };

	//道具表的一行, 找不到时 iID 为 0
	public static G_ItemBase GetBase(int iID)
	{
		G_ItemBase row = new G_ItemBase();
		ScriptInfo.GetItemBase(iID, ref row);
		return row;
	}

	//品质颜色 "[RRGGBB]"
	public static string ColorValue(ref G_ItemBase itemBase)
	{
		int q = itemBase.iQuality;
		return "[" + s_strQualityColor[q >= 0 && q < s_strQualityColor.Length ? q : 0] + "]";
	}

	//带品质颜色的名字
	public static string ColorName(int iID)
	{
		G_ItemBase itemBase = GetBase(iID);
		int n = System.Array.IndexOf(itemBase.szName, (byte)0);
		string name = Encoding.UTF8.GetString(itemBase.szName, 0, n < 0 ? itemBase.szName.Length : n);
		return ColorValue(ref itemBase) + name + "[-]";
	}
}
