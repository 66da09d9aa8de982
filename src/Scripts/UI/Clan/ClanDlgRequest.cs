/*
 * Join-request dialog: one row per REQ_LIST entry, keyed by user ID, shows name, level, class name
 * and fighting power, with agree and refuse buttons whose handlers read the key back through
 * RowKey.
 */
using UnityEngine;

/// <summary>
/// 入队申请: 队长同意或拒绝
/// </summary>
public class ClanDlgRequest : BaseDlg
{
	public GameObject pnList;

	public override void UpdateDisplay()
	{
		GlobalMethod.DestroyChildren(pnList.transform);

		int index = 0;
		foreach (CMD_G_FightTeamMember data in CurrentClan.GetDict(ClanData.Key.REQ_LIST).Values)
		{
			G_ClassStatus cls = new G_ClassStatus();
			ScriptInfo.GetClassStatus(data.iOccupation, ref cls);

			string text = "[692A00]" + Converter.Bytes2String(data.cNickName) + "[-]  Lv." + data.iGrade
				+ "  " + Converter.Bytes2String(cls.strName) + "  [0E7300]" + data.iFightingPower + "[-]";
			AddRow(pnList, index++, data.dwUserID, text,
				new string[] { "OnButtonAgree", "OnButtonDisagree" }, new string[] { "同意", "拒绝" });
		}
	}

	void OnButtonAgree(GameObject btn)
	{
		CMD_G_FightTeamBase data = CurrentClan.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
		// The member limit comes from the current grade's upgrade row; with 20 members and
		// iPeopleNum 20 the toast shows and nothing is sent.
		if (data.nMember >= FightTeamStructs.GetFightTeamUpgrade(data.iGrade).iPeopleNum)
		{
			Toast.Show(GSTR.dictClanErrorTxt[ENUM_FightTeamFail.FT_FULL]);
			return;
		}

		CMD_G_FightTeam_Employ cmd = new CMD_G_FightTeam_Employ();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		// RowKey returns a long, which is narrowed to the command's uint field.
		cmd.dwPlayerID = (uint)RowKey(btn);
		ClanEventSender.Sender.SendClanEmploy(cmd);
	}

	void OnButtonDisagree(GameObject btn)
	{
		CMD_G_FightTeam_Disagree cmd = new CMD_G_FightTeam_Disagree();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		cmd.dwPlayerID = (uint)RowKey(btn);
		ClanEventSender.Sender.SendClanDisagree(cmd);
	}

	public static void Show(GameObject parent)
	{
		Open(parent, "ClanDlgRequest");
	}
}
