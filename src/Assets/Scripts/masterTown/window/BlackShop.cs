/*
 * Shows black-market goods from the player's ShopBlack dictionary one frame after opening, with no
 * purchase record; other updates go to ShopWnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 黑市: 刷新出的商品
/// </summary>
public class BlackShop : ShopWnd
{
	protected override IEnumerator InitDisplay()
	{
		yield return 1;
		UpdateDisplay(PlayerData.MyData.GetDict((long)MConst.PtrID.ShopBlack));
	}

	public override void UpdateDisplay(object obj)
	{
		Dictionary<long, ValueType> dict = obj as Dictionary<long, ValueType>;
		if (dict != null)
			MasterShop.ShowGoods(goGoods, dict, null);
		else
			base.UpdateDisplay(obj);
	}
}
