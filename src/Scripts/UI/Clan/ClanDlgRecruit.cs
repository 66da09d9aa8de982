/*
 * Recruit dialog: shows the master's diamonds and, on OK, sends a recruit command for the current
 * clan and closes at once.
 */
using UnityEngine;

/// <summary>
/// 发布战队招募 (消耗钻石, 招募信息显示在招募榜)
/// </summary>
public class ClanDlgRecruit : BaseDlg
{
	public UILabel lbDesc;
	public GameObject btnOK;

	protected override void Start()
	{
		GlobalMethod.RegistObjectMessage(btnOK, gameObject, "OnButtonOK", UIButtonMessage.Trigger.OnClick, true);
		base.Start();
	}

	public override void UpdateDisplay()
	{
		lbDesc.text = "发布英雄招募榜，所有玩家都能在招募榜中看到你的战队。\n[692A00]拥有钻石: [-][0E7300]" + TownMain.GetMasterInfo().iDiamond + "[-]";
	}

	void OnButtonOK()
	{
		CMD_G_FightTeam_Recruit cmd = new CMD_G_FightTeam_Recruit();
		cmd.dwUserID = PlayerInfo.m_dwGameID;
		cmd.dwFTID = CurrentClan.ClanID;
		ClanEventSender.Sender.SendRecruitment(cmd);

		// OnClose destroys the dialog right after sending, without waiting for the server's
		// answer.
		OnClose();
	}

	public static void Show(GameObject parent)
	{
		Open(parent, "ClanDlgRecruit");
	}
}
