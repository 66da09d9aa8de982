/*
 * Shows an icon and an amount for a value. Resources take their sprite from CRes.dictIconName,
 * while items load their icon from an item atlas asynchronously.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 奖励/数值条目: 图标加数量. G_NomalValue.iType 为 1 时 iID 是资源类型, 否则是道具ID
/// </summary>
public class PropItem : MonoBehaviour
{
	const int TYPE_RES = 1;

	//资源的名字
	public static Dictionary<E_PropItemType, string> m_itemName = new Dictionary<E_PropItemType, string>();

	static PropItem()
	{
		// Resource names are copied from GWord.dictResType, with the int keys cast to
		// E_PropItemType.
		foreach (KeyValuePair<int, string> kv in GWord.dictResType)
			m_itemName[(E_PropItemType)kv.Key] = kv.Value;
	}

	public UISprite m_spIcon;
	public UILabel m_labelNum;

	/// <summary>
	/// iWidth/iHeight 大于 0 时按此大小调整图标; strPrefix 加在数量前; bShowX 时数量前加 "x"
	/// </summary>
	public void SetInfoNew(G_NomalValue value, int iWidth = 0, int iHeight = 0, string strPrefix = "", bool bShowX = false)
	{
		if (value.iType == TYPE_RES)
		{
			string strIcon;
			// An unknown resource type keeps the previous sprite name.
			if (CRes.dictIconName.TryGetValue(value.iID, out strIcon))
				m_spIcon.spriteName = strIcon;
			AdjustIcon(iWidth, iHeight);
		}
		else
		{
			G_ItemBase itBase = Item.GetBase(value.iID);
			string strIcon = Converter.RealTrim(ref itBase.szIcon);
			// The sprite name and resizing are applied in the load callback, possibly after the
			// amount label is set.
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", m_spIcon, delegate(UIAtlas atlas, UISprite sp) {
				sp.spriteName = strIcon;
				AdjustIcon(iWidth, iHeight);
			});
		}

		// A prefix of "+" with bShowX gives "+x" before the formatted count.
		m_labelNum.text = strPrefix + (bShowX ? "x" : string.Empty) + GlobalMethod.FormatValue(value.iCount);
	}

	void AdjustIcon(int iWidth, int iHeight)
	{
		if (iWidth > 0 && iHeight > 0)
			GlobalMethod.AdjustIconSize(m_spIcon, iWidth, iHeight);
	}
}
