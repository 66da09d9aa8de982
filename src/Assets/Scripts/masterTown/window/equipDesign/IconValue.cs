/*
 * Shows an icon with a formatted value and optional prefix text. Item icons load from the item
 * atlas, and resource icons come from CRes.dictIconName when the id is known. A click calls the
 * callback given to Init, if any.
 */
using UnityEngine;

/// <summary>
/// 图标加数值 (如合成花费的金币): 数值不够时可点图标去获取
/// </summary>
public class IconValue : MonoBehaviour
{
	public UISprite spIcon;
	public UILabel lbValue;

	UIEventListener.VoidDelegate m_onClick;

	//eType 与 iID 决定图标: 资源 (ScriptDefine.ResType) 或道具
	public void Init(GuideLack.ELackType eType, int iID, int iValue, string strText = "", UIEventListener.VoidDelegate onClick = null)
	{
		m_onClick = onClick;

		if (eType == GuideLack.ELackType.ELT_ITEM)
		{
			G_ItemBase itBase = Item.GetBase(iID);
			string strIcon = Converter.RealTrim(ref itBase.szIcon);
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", spIcon, delegate(UIAtlas atlas, UISprite sp) {
				sp.spriteName = strIcon;
			});
		}
		else
		{
			string strIcon;
			if (CRes.dictIconName.TryGetValue(iID, out strIcon))
				spIcon.spriteName = strIcon;
		}

		Init(iValue, strText);
	}

	/// <summary>
	/// Updates only the text, leaving the icon and callback unchanged.
	/// </summary>
	public void Init(int iValue, string strText)
	{
		lbValue.text = strText + GlobalMethod.FormatValue(iValue);
	}

	void OnClick()
	{
		if (m_onClick != null)
			m_onClick(gameObject);
	}
}
