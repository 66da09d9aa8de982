/*
 * Shows mall goods with the player's remaining purchase counts, keeping the last goods and
 * purchase dictionaries it was given.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 商城: 商品与个人还可购买的数量
/// </summary>
public class MasterMall : ShopWnd
{
	Dictionary<long, ValueType> m_dictGoods;
	Dictionary<long, ValueType> m_dictBought;

	protected override IEnumerator InitDisplay()
	{
		yield return 1;
		m_dictBought = PlayerData.MyData.GetDict((long)MConst.PtrID.Personality_Shopping);
		UpdateDisplay(PlayerData.GlobalData.GetDict((long)MConst.PtrID.ShopMall));
	}

	//商品列表或个人购买记录
	public override void UpdateDisplay(object obj)
	{
		Dictionary<long, ValueType> dict = obj as Dictionary<long, ValueType>;
		if (dict == null)
		{
			base.UpdateDisplay(obj);
			return;
		}

		// Only the first value is checked: a CMD_G_MarketPersonalInfo marks a purchase record and
		// anything else a goods list. An empty dictionary changes neither.
		foreach (ValueType value in dict.Values)
		{
			if (value is CMD_G_MarketPersonalInfo)
				m_dictBought = dict;
			else
				m_dictGoods = dict;
			break;
		}

		if (m_dictGoods != null)
			MasterShop.ShowGoods(goGoods, m_dictGoods, m_dictBought);
	}
}
