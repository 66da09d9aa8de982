using UnityEngine;

/// <summary>
/// 开符石宝箱: 弹出开出的物品, 点击关闭
/// </summary>
public class OpeningRuneBag : PopupWnd
{
	public const string Prefab = "DynamicPrefabs/UIEffects/OpeningRuneBag";

	public UILabel lbItems;

	public static void Create(LackRes[] items)
	{
		PopupWnd.Create(Prefab, items);
	}

	protected override void Init(object param)
	{
		base.Init(param);
		lbItems.text = OpeningMagicBox.FormatItems((LackRes[])param);
	}

	void OnClick()
	{
		Dequeue();
		OnClose();
	}
}
