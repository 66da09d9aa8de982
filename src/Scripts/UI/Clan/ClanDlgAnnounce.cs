/*
 * Lets the clan edit its announcement: Start fills the input with the stored description before
 * base.Start, and OK sends the cleaned text and closes without waiting for a reply.
 */
using UnityEngine;

/// <summary>
/// 战队宣言 (队长设置)
/// </summary>
public class ClanDlgAnnounce : BaseDlg
{
	const int ANNOUNCE_LEN = 256;

	public UIInput inAnnounce;
	public GameObject btnOK;

	protected override void Start()
	{
		GlobalMethod.RegistObjectMessage(btnOK, gameObject, "OnButtonOK", UIButtonMessage.Trigger.OnClick, true);

		CMD_G_FightTeamBase data = CurrentClan.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
		inAnnounce.text = Converter.Bytes2String(data.cDescription);

		base.Start();
	}

	void OnButtonOK()
	{
		// Symbols and line breaks are removed, and ToBytes then keeps at most 255 UTF-8 bytes.
		string txt = NGUITools.StripSymbols(inAnnounce.text).Replace("\n", string.Empty);

		CMD_G_FightTeam_Announce cmd = new CMD_G_FightTeam_Announce();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		cmd.dwFTID = CurrentClan.ClanID;
		cmd.cAnnounce = ToBytes(txt, ANNOUNCE_LEN);
		ClanEventSender.Sender.SendClanAnnounce(cmd);

		OnClose();
	}

	public static void Show(GameObject parent)
	{
		Open(parent, "ClanDlgAnnounce");
	}
}
