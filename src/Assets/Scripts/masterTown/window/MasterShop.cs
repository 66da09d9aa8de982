/*
 * Lays out shop goods as ItemSlot cells in a grid of COLS columns, destroying and rebuilding every
 * cell on each call. ShowGoods is shared with the black market and the mall, which pass their own
 * dictionaries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 商店: 今日的商品与剩余数量
/// </summary>
public class MasterShop : ShopWnd
{
	const int COLS = 4;
	const float SLOT_WIDTH = 90f;
	const float SLOT_HEIGHT = 90f;

	protected override IEnumerator InitDisplay()
	{
		yield return 1;
		UpdateDisplay(PlayerData.GlobalData.GetDict((long)MConst.PtrID.ShopNormal));
	}

	public override void UpdateDisplay(object obj)
	{
		Dictionary<long, ValueType> dict = obj as Dictionary<long, ValueType>;
		if (dict != null)
			ShowGoods(goGoods, dict, null);
		else
			base.UpdateDisplay(obj);
	}

	/// <summary>
	/// 在 goParent 下排列商品格子, 数量是剩余数量 (减去 dictBought 中个人已买的)
	/// </summary>
	public static void ShowGoods(GameObject goParent, Dictionary<long, ValueType> dict, Dictionary<long, ValueType> dictBought)
	{
		GlobalMethod.DestroyChildren(goParent.transform);

		int n = 0;
		foreach (ValueType value in dict.Values)
		{
			if (!(value is CMD_G_ItemData))
				continue;

			CMD_G_ItemData data = (CMD_G_ItemData)value;
			ValueType bought;
			// The shown count is the stock minus the player's purchases for that item id, clamped
			// at zero; for example, 5 in stock with 3 bought shows 2.
			if (dictBought != null && dictBought.TryGetValue(data.iID, out bought) && bought is CMD_G_MarketPersonalInfo)
				data.iCount = Mathf.Max(0, data.iCount - ((CMD_G_MarketPersonalInfo)bought).iGoodsCount);

			// idx is copied per item for the callback. For example, idx 5 goes to column 1, row 1,
			// at (90, -90).
			int idx = n++;
			ItemSlot.Create(goParent, data.iIndex, data.iID, data.iCount, delegate(MSlot s) {
				s.transform.localPosition = new Vector3(idx % COLS * SLOT_WIDTH, -(idx / COLS) * SLOT_HEIGHT, 0);
			});
		}
	}
}
