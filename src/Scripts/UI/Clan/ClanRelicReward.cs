/*
 * Boss reward window: CHEST_NUM chests are built once and then only updated, each taking the
 * player ID of the BOSS_ITEM entry at its index, and the label lists every BOSS_RES entry as a
 * resource name and amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战队BOSS奖励: 宝箱 (普通/VIP) 与获得的资源
/// </summary>
public class ClanRelicReward : MasterWnd
{
	const int CHEST_NUM = 12;	// 前 6 个普通宝箱, 后 6 个 VIP 宝箱

	public UILabel lbRes;
	public GameObject pnChest;

	List<RelicRewardEntry> listChest = new List<RelicRewardEntry>();

	protected override IEnumerator InitDisplay()
	{
		yield return null;

		if (listChest.Count == 0)
		{
			RelicRewardEntry[] chests = AssetBundleLoader.AddChildren<RelicRewardEntry>(pnChest, "DynamicPrefabs/UIUnit/RelicRewardEntry", CHEST_NUM);
			for (int i = 0; i < chests.Length; ++i)
			{
				chests[i].index = i;
				chests[i].type = i < CHEST_NUM / 2 ? RelicRewardEntry.TYPE.Normal : RelicRewardEntry.TYPE.VIP;
				chests[i].name = i.ToString();
				// Six chests per row, so chest 7 goes to column 1 of the VIP row at y = -130.
				chests[i].cachedTransform.localPosition = new Vector3((i % (CHEST_NUM / 2)) * RelicRewardEntry.Width, i < CHEST_NUM / 2 ? 0 : -130, 0);
				listChest.Add(chests[i]);
			}
		}

		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		if (ClanData.MyData == null)
			return;

		foreach (RelicRewardEntry chest in listChest)
		{
			FightTeamSummonItem item = ClanData.MyData.GetData<FightTeamSummonItem>(ClanData.Key.BOSS_ITEM, chest.index);
			chest.dwPlayer = item.dwUserID;
		}

		string res = string.Empty;
		foreach (KeyValuePair<long, System.ValueType> pair in ClanData.MyData.GetDict(ClanData.Key.BOSS_RES))
		{
			// The dictionary key is used as the resource type index into GWord.dictResType.
			res += GWord.dictResType[(int)pair.Key] + "[0E7300]+" + pair.Value + "[-]  ";
		}
		lbRes.text = "[692A00]获得: [-]" + res;
	}
}
