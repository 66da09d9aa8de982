using UnityEngine;

/// <summary>
/// 商店窗口 (商店 MasterShop, 商城 MasterMall, 黑市 BlackShop) 的基类: 货物格子放在 goGoods 下, 一件货物的数量变了就重新显示
/// </summary>
public class ShopWnd : MasterWnd
{
	public GameObject goGoods;

	public override void UpdateDisplay(object obj)
	{
		if (obj is CMD_G_ItemData)
			StartCoroutine(InitDisplay());
	}
}
