/*
 * Reads item-table rows by ID, turns an item's quality into a border sprite name and a color tag,
 * and, as a grid object, shows one held item. Init takes the item record, loads its icon
 * asynchronously, picks the quality border and shows the count. Base re-reads the table row from
 * Data.iID on every access, so the row is never cached. ToolTip and ColorName reuse the same row
 * lookup. TryEat combines the table with per-player emblem level data to decide whether one emblem
 * may consume another.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 道具 (配置部分: 道具表, 品质的颜色与边框; 对象部分: 格子中的道具图标)
/// </summary>
public class Item : BaseObj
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
		// An out-of-range quality falls back to index 0, so quality 7 or -1 gives the first color;
		// callers add the closing "[-]".
		return "[" + s_strQualityColor[q >= 0 && q < s_strQualityColor.Length ? q : 0] + "]";
	}

	//带品质颜色的名字
	public static string ColorName(int iID)
	{
		G_ItemBase itemBase = GetBase(iID);
		// The name is a fixed byte buffer: text ends at the first zero byte, or takes the whole
		// buffer when IndexOf finds none and returns -1.
		int n = System.Array.IndexOf(itemBase.szName, (byte)0);
		string name = Encoding.UTF8.GetString(itemBase.szName, 0, n < 0 ? itemBase.szName.Length : n);
		return ColorValue(ref itemBase) + name + "[-]";
	}

	//==================== 格子中的道具 ====================
	public UISprite spIcon;					//图标
	public UISprite spBorder;				//品质边框
	public UILabel lbCnt;					//数量

	public object ExtraData;				//附加数据 (装备信息, 纹章属性...)

	public CMD_G_ItemData Data
	{
		// When Val is null, the type's default value is returned instead of casting.
		get { return Val != null ? (CMD_G_ItemData)Val : default(CMD_G_ItemData); }
	}

	public G_ItemBase Base
	{
		get { return GetBase(Data.iID); }
	}

	public override void Init(System.ValueType data)
	{
		base.Init(data);

		// The row is read once here, and the icon callback captures this local.
		G_ItemBase itemBase = Base;
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", spIcon, (atlas, sp) =>
		{
			sp.spriteName = Converter.RealTrim(ref itemBase.szIcon);
			sp.MakePixelPerfect();
		});

		int q = itemBase.iQuality;
		spBorder.spriteName = ItemQualityBorder[q >= 0 && q < ItemQualityBorder.Length ? q : 0];
		// A count of 0 or 1 leaves the label empty.
		lbCnt.text = Data.iCount > 1 ? Data.iCount.ToString() : string.Empty;
	}

	/// 道具说明 (显示在 parent 下, 挨着 target)
	public void ToolTip(GameObject parent, Transform target, bool bButton)
	{
		// Every existing tip is destroyed first, not only tips under parent.
		BaseTip.Hide(null);

		G_ItemBase itemBase = Base;
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIUnit/ItemTip", Data, delegate(GameObject go)
		{
			// The loader may pass null, and then nothing is shown.
			if (go == null)
				return;
			go.GetComponent<BaseTip>().lbText.text = ColorName(itemBase.iID) + "\n" + Converter.Bytes2String(itemBase.szDesc);
			BaseTip.AdjustPosition(go.transform, target);
		});
	}

	public void Refresh()
	{
		// Re-runs Init with the stored record, which reloads icon, border and count.
		Init(Val);
	}

	//纹章吞噬: 能否吃掉另一枚纹章或微粒 (本纹章可以升级; 微粒 (类型 10) 都可吞噬, 纹章 (类型 9) 品质不高于本纹章)
	public bool TryEat(Item other)
	{
		// An item can never eat itself.
		if (other == null || other == this)
		{
			return false;
		}

		G_ItemBase otherBase = other.Base;
		// For example, type 9 with quality 3 against this item's quality 2 is rejected, while type
		// 10 passes whatever its quality.
		if ((otherBase.iTID != 9 && otherBase.iTID != 10) || (otherBase.iTID == 9 && otherBase.iQuality > Base.iQuality))
		{
			return false;
		}

		G_ElmMarrow marrow = ElmPowerStructs.GetElmMarrow(Data.iID);
		CMD_G_ElmAttr attr = PlayerData.MyData.GetData<CMD_G_ElmAttr>((int)PlayerData.DataType.DATA_ELM_MARROW_VALUE, Data.key);
		G_ElmUpgrade upgrade = new G_ElmUpgrade();
		// Two checks must pass: the upgrade row for the next level (current level + 1) must be
		// found (a non-zero result), and the eaten item's marrow base experience must not be
		// negative.
		return ElmPowerStructs.G_GetElmUpgrade(marrow.iRule, attr.iLevel + 1, ref upgrade) != 0
			&& ElmPowerStructs.GetElmMarrow(other.Data.iID).iBaseExp >= 0;
	}
}
