/*
 * Clan browser with search and create: InitDisplay draws the cached INFO and then requests a fresh
 * list, and UpdateDisplay rebuilds a three-column grid once the entry prefab is loaded. Subclasses
 * change which clans appear by overriding ListClan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战队列表: 查找战队, 申请加入, 创建战队
/// </summary>
public class ClanSeekList : ClanWndSeek
{
	const int COL = 3;
	const int NAME_LEN = 32;
	const int DESC_LEN = 256;

	public UIInput inSeek;
	public GameObject btnSeek;
	public UIInput inCreate;
	public GameObject btnCreate;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnSeek, gameObject, "OnButtonSeek", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnCreate, gameObject, "OnButtonCreate", UIButtonMessage.Trigger.OnClick, true);
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;

		UpdateDisplay(ClanData.GlobalData.GetDict(ClanData.Key.INFO));
		ClanEventSender.Sender.SendClanListRequest();
	}

	/// 要显示的战队
	protected virtual List<CMD_G_FightTeamInfo> ListClan()
	{
		List<CMD_G_FightTeamInfo> list = new List<CMD_G_FightTeamInfo>();
		foreach (CMD_G_FightTeamInfo info in ClanData.GlobalData.GetDict(ClanData.Key.INFO).Values)
		{
			list.Add(info);
		}
		return list;
	}

	public override void UpdateDisplay(object obj)
	{
		CalcStatus();

		AssetBundleLoader.LoadPrefab(ClanEntry.PATH, delegate(GameObject go)
		{
			InitList();
		});
	}

	void InitList()
	{
		nEntry = 0;
		foreach (CMD_G_FightTeamInfo info in ListClan())
		{
			ClanEntry entry = null;
			if (nEntry < listEntry.Count)
			{
				entry = listEntry[nEntry] as ClanEntry;
				entry.gameObject.SetActive(true);
			}
			else
			{
				GameObject go = AssetBundleLoader.AddChild(ClanEntry.PATH, pnClip.gameObject);
				entry = go.GetComponent<ClanEntry>();
				entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
				listEntry.Add(entry);
			}

			entry.Init(ClanData.GlobalData, info);
			entry.name = info.dwFTID.ToString();

			// 满员的战队不再提供
			if (entry.isFull())
			{
				entry.gameObject.SetActive(false);
				continue;
			}

			// Three per row, so the fifth shown clan (nEntry 4) sits at column 1, row 1.
			entry.cachedTransform.localPosition = new Vector3((nEntry % COL) * ClanEntry.Size.x, -(nEntry / COL) * ClanEntry.Size.y, 0);
			++nEntry;
		}

		for (int i = nEntry; i < listEntry.Count; ++i)
		{
			listEntry[i].gameObject.SetActive(false);
		}
	}

	void OnButtonSeek()
	{
		string name = inSeek.text.Trim();
		if (string.IsNullOrEmpty(name))
		{
			ClanEventSender.Sender.SendClanListRequest();
			return;
		}

		CMD_G_FightTeam_Seek cmd = new CMD_G_FightTeam_Seek();
		uint id = 0;
		// The same text goes as both a clan ID and a name: "1024" sends ID 1024, while non-numeric
		// text sends ID 0.
		uint.TryParse(name, out id);
		cmd.dwFITD = id;
		cmd.cFightTeamName = BaseDlg.ToBytes(name, NAME_LEN);
		ClanEventSender.Sender.SendSeekClan(cmd);
	}

	void OnButtonCreate()
	{
		if (ClanData.MyData != null)
		{
			Toast.Show("你已经在一个战队中了");
			return;
		}

		// Symbols are removed and the name is trimmed; ToBytes keeps at most NAME_LEN - 1 bytes.
		string name = NGUITools.StripSymbols(inCreate.text).Trim();
		if (string.IsNullOrEmpty(name))
		{
			Toast.Show(GSTR.dictClanErrorTxt[ENUM_FightTeamFail.FT_NAME_INVALID]);
			return;
		}

		CMD_G_FightTeam_Create cmd = new CMD_G_FightTeam_Create();
		cmd.cFightTeamName = BaseDlg.ToBytes(name, NAME_LEN);
		cmd.cDescription = BaseDlg.ToBytes(string.Empty, DESC_LEN);
		ClanEventSender.Sender.SendCreateClan(cmd);
	}
}
