/*
 * Invite dialog: Start draws whatever PLAY_LIST already holds and then asks the server for the
 * list, and UpdateDisplay rebuilds every row from it. Players with the HasInvited status bit get a
 * row with no button; the others get an 邀请 button keyed by player ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 邀请玩家加入战队 (服务器给出可邀请的玩家列表)
/// </summary>
public class ClanDlgInvite : BaseDlg
{
	const int NAME_LEN = 32;

	public GameObject pnList;

	protected override void Start()
	{
		base.Start();
		ClanEventSender.Sender.SendClanListPlayer();
	}

	public override void UpdateDisplay()
	{
		GlobalMethod.DestroyChildren(pnList.transform);

		int index = 0;
		foreach (CMD_G_PlayerData data in CurrentClan.GetDict(ClanData.Key.PLAY_LIST).Values)
		{
			bool invited = ClientData.GetStatus((int)ClientData.PlayerStatus.HasInvited, data.iF_Status);
			string text = "[692A00]" + Converter.Bytes2String(data.cNickName) + "[-]  Lv." + data.iGrade;
			if (invited)
				AddRow(pnList, index++, data.dwPlayerID, text + "  [0E7300]已邀请[-]", new string[0], new string[0]);
			else
				AddRow(pnList, index++, data.dwPlayerID, text, new string[] { "OnButtonInvite" }, new string[] { "邀请" });
		}
	}

	void OnButtonInvite(GameObject btn)
	{
		// The row key is the player ID that AddRow stored, so this reads the same PLAY_LIST entry.
		CMD_G_PlayerData data = CurrentClan.GetData<CMD_G_PlayerData>(ClanData.Key.PLAY_LIST, RowKey(btn));

		CMD_G_FightTeamMember_ARG cmd = new CMD_G_FightTeamMember_ARG();
		cmd.dwPlayerID = data.dwPlayerID;
		// The nickname goes into a fresh NAME_LEN buffer, and longer names are cut to 32 bytes.
		cmd.cNickName = new byte[NAME_LEN];
		Array.Copy(data.cNickName, cmd.cNickName, Math.Min(data.cNickName.Length, NAME_LEN));
		ClanEventSender.Sender.SendInvitation(cmd);
	}

	public static void Show(GameObject parent)
	{
		Open(parent, "ClanDlgInvite");
	}
}
