/*
 * Window for the clan boss summon: InitDisplay waits a frame and draws the stored BOSS_INFO, and
 * UpdateDisplay accepts only a CMD_G_FightTeamHelpSummonInfo while the player has a clan. Helper
 * slots are created to match the helper array and reused afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战队BOSS召唤法阵: BOSS 与协助召唤的成员
/// </summary>
public class ClanRelicFight : MasterWnd
{
	public UILabel lbBoss;
	public UILabel lbHelper;
	public GameObject pnHelper;

	List<ClanRelicSlot> listSlot = new List<ClanRelicSlot>();

	protected override IEnumerator InitDisplay()
	{
		yield return null;

		UpdateDisplay(ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(ClanData.Key.BOSS_INFO));
	}

	public override void UpdateDisplay(object obj)
	{
		if (!(obj is CMD_G_FightTeamHelpSummonInfo) || ClanData.MyData == null)
			return;

		CMD_G_FightTeamHelpSummonInfo info = (CMD_G_FightTeamHelpSummonInfo)obj;

		G_MonsterBaseInfo boss = new G_MonsterBaseInfo();
		lbBoss.text = ScriptInfo.GetMonsterGroupBossInfo(info.iBossIndex, ref boss) > 0 ? Converter.Bytes2String(boss.cName) : string.Empty;

		// The slot list only grows: with 2 slots and 4 helper entries, two new slots go to x = 260
		// and x = 390, and each is placed before it is added.
		if (listSlot.Count < info.dwHelpSummonID.Length)
		{
			ClanRelicSlot[] slots = AssetBundleLoader.AddChildren<ClanRelicSlot>(pnHelper, "DynamicPrefabs/UIUnit/ClanRelicSlot", info.dwHelpSummonID.Length - listSlot.Count);
			foreach (ClanRelicSlot slot in slots)
			{
				slot.cachedTransform.localPosition = new Vector3(130 * listSlot.Count, 0, 0);
				listSlot.Add(slot);
			}
		}

		int n = 0;
		for (int i = 0; i < info.dwHelpSummonID.Length; ++i)
		{
			// An ID of 0 is an empty seat; the counter shows filled seats over all seats, for
			// example 3/4.
			if (info.dwHelpSummonID[i] != 0)
			{
				listSlot[i].AddObj(new CLI_ClanMember(ClanData.MyData.ClanID, info.dwHelpSummonID[i]), null);
				++n;
			}
			else
			{
				listSlot[i].RemoveObj(null);
			}
		}
		lbHelper.text = "[692A00]协助召唤: [-][0E7300]" + n + "/" + info.dwHelpSummonID.Length + "[-]";
	}

	public static void Create()
	{
		MasterWnd.CreateNew("WndClanRelicFight");
	}
}
