/*
 * Shows one node per configured talent in a grid under pnTalent, plus the lord's potential points
 * and a detail line for the picked talent. TalentIDs gives the sorted, distinct IDs from the
 * talent table. InitDisplay creates missing nodes named by ID, and UpdateDisplay reads each node's
 * ID back from its name before refreshing it. GetNextTalentNum walks the same order to find the
 * first talent that can be gained.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 神器 (天赋) 窗口: 每个天赋一个节点 (名字为天赋ID), 显示激活状态与潜能点
/// </summary>
public class MasterTalent : MasterWnd
{
	public UIPanel pnTalent;
	public UILabel lbPotential;
	public UILabel lbInfo;

	/// 配置中的天赋, 按ID
	static List<int> TalentIDs()
	{
		List<int> ids = new List<int>();
		foreach (G_TalentStatus st in ScriptInfo.Table<G_TalentStatus>())
		{
			// The table can hold more than one row per talent, so duplicates are dropped.
			if (!ids.Contains(st.iTalentID))
				ids.Add(st.iTalentID);
		}
		ids.Sort();
		return ids;
	}

	/// 下一个可激活天赋的消耗 (负数, 每个天赋一点潜能), iCrystal 为该天赋ID (没有为 0)
	public static int GetNextTalentNum(out int iCrystal)
	{
		iCrystal = 0;
		foreach (int id in TalentIDs())
		{
			if (PlayerData.MyData.hasData(PlayerData.TALENT, id))
				continue;

			// The first row's prerequisite decides: a talent is open when it has no prerequisite
			// or the player owns it. Example: with IDs 1, 2 and 3, owning 1, and talent 2
			// requiring 1, the result is iCrystal 2 and a return of -1.
			int iPrev = Talent.getBase(id)[0].iPrevID;
			if (iPrev == 0 || PlayerData.MyData.hasData(PlayerData.TALENT, iPrev))
			{
				iCrystal = id;
				return -1;
			}
		}
		return 0;
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;

		int n = 0;
		foreach (int id in TalentIDs())
		{
			if (pnTalent.transform.Find(id.ToString()) == null)
			{
				GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/Talent", pnTalent.gameObject);
				// A missing prefab stops creation of the remaining nodes.
				if (go == null)
					break;
				go.name = id.ToString();
				// Five nodes per row, 100 apart, so n 7 sits at (200, -100). n also counts
				// existing nodes, so positions follow ID order.
				go.transform.localPosition = new Vector3(n % 5 * 100, -(n / 5) * 100, 0);
			}
			n++;
		}

		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		foreach (Talent talent in pnTalent.GetComponentsInChildren<Talent>())
		{
			// Node names must be numeric IDs, since int.Parse throws otherwise.
			talent.ID = int.Parse(talent.name);
			talent.Refresh();
		}

		lbPotential.text = TownMain.MasterInfo.iPotential.ToString();
	}

	public override void ShowItemTip(object obj)
	{
		Talent talent = obj as Talent;
		if (talent != null)
		{
			lbInfo.text = Talent.GetNameByID(talent.ID) + "\n" + talent.lbState.text;
		}
	}

	/// 获得天赋的动画
	public void AnimationGainTalent(int iTalentID)
	{
		Transform t = pnTalent.transform.Find(iTalentID.ToString());
		if (t != null)
		{
			t.localScale = new Vector3(1.5f, 1.5f, 1);
			TweenScale.Begin(t.gameObject, 0.3f, Vector3.one);
		}
	}
}
