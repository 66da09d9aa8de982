using UnityEngine;

/// <summary>
/// 开魔石宝箱: 弹出开出的物品, 点击关闭
/// </summary>
public class OpeningMagicBox : PopupWnd
{
	public const string Prefab = "DynamicPrefabs/UIEffects/OpeningMagicBox";

	public UILabel lbItems;

	public static void Create(LackRes[] items)
	{
		PopupWnd.Create(Prefab, items);
	}

	protected override void Init(object param)
	{
		base.Init(param);
		lbItems.text = FormatItems((LackRes[])param);
	}

	/// 开出的物品, 一行一个
	public static string FormatItems(LackRes[] items)
	{
		string str = string.Empty;
		foreach (LackRes res in items)
		{
			string strName;
			if (res.iType != (int)GuideLack.ELackType.ELT_RES || !GWord.dictResType.TryGetValue(res.iID, out strName))
				strName = Item.ColorName(res.iID);
			str += strName + " x" + res.iCount + "\n";
		}
		return str;
	}

	void OnClick()
	{
		Dequeue();
		OnClose();
	}
}
