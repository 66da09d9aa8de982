/*
 * Lists clans that invited the player: InitDisplay draws the cached INVITE_LIST and then asks the
 * server for it again. UpdateDisplay ignores its argument and rebuilds once the entry prefab is
 * loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 邀请我加入的战队: 接受或拒绝
/// </summary>
public class ClanSeekInvitation : ClanWndSeek
{
	const float HEIGHT = 110;

	protected override IEnumerator InitDisplay()
	{
		yield return null;

		UpdateDisplay(ClanData.GlobalData.GetDict(ClanData.Key.INVITE_LIST));
		ClanEventSender.Sender.SendClanListInvite();
	}

	public override void UpdateDisplay(object obj)
	{
		CalcStatus();

		AssetBundleLoader.LoadPrefab(ClanInviteEntry.PATH, delegate(GameObject go)
		{
			InitList();
		});
	}

	void InitList()
	{
		nEntry = 0;
		// Entries are pooled: existing ones are reused in order, new ones are added with drag
		// support, and spares are hidden, so with 5 pooled and 3 invites, entries 3 and 4 are
		// hidden.
		foreach (CMD_G_FightTeamInfo info in ClanData.GlobalData.GetDict(ClanData.Key.INVITE_LIST).Values)
		{
			ClanInviteEntry entry = null;
			if (nEntry < listEntry.Count)
			{
				entry = listEntry[nEntry] as ClanInviteEntry;
				entry.gameObject.SetActive(true);
			}
			else
			{
				GameObject go = AssetBundleLoader.AddChild(ClanInviteEntry.PATH, pnClip.gameObject);
				entry = go.GetComponent<ClanInviteEntry>();
				entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
				listEntry.Add(entry);
			}

			entry.Init(ClanData.GlobalData, info);
			entry.name = info.dwFTID.ToString();
			entry.cachedTransform.localPosition = new Vector3(0, -nEntry * HEIGHT, 0);
			++nEntry;
		}

		for (int i = nEntry; i < listEntry.Count; ++i)
		{
			listEntry[i].gameObject.SetActive(false);
		}
	}
}
