/*
 * Clan level-up dialog: UpdateDisplay reads the current grade from the clan's base data and the
 * table row for the next grade, and only the leader gets a working upgrade button.
 * CheckFightTeamBoss is a static check that tells callers whether the current grade needs a boss
 * kill before upgrading.
 */
using UnityEngine;

/// <summary>
/// 战队升级: 显示下一级的人数与消耗, 队长发起升级
/// </summary>
public class ClanDlgFightTeamUpgrade : BaseDlg
{
	public UILabel lbGrade;
	public UILabel lbMember;
	public UILabel lbCost;
	public UIImageButton btnUpgrade;

	protected override void Start()
	{
		if (CurrentClan.IsClanLeader(PlayerInfo.m_dwGameID))
		{
			GlobalMethod.RegistObjectMessage(btnUpgrade.gameObject, gameObject, "OnButtonUpgrade", UIButtonMessage.Trigger.OnClick, true);
		}
		else
		{
			// Non-leaders get a grey skin, a disabled collider and no click handler.
			GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_hui", "bt_hui", "bt_hui");
			btnUpgrade.GetComponent<BoxCollider>().enabled = false;
		}
		base.Start();
	}

	public override void UpdateDisplay()
	{
		CMD_G_FightTeamBase data = CurrentClan.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);

		G_FightTeamUpgrade next = new G_FightTeamUpgrade();
		// A 0 return means there is no row for the next grade, shown as max level; otherwise grade
		// 5 with a row for 6 shows "5 → 6".
		if (FightTeamStructs.G_GetFightTeamUpgrade(data.iGrade + 1, ref next) == 0)
		{
			lbGrade.text = "[692A00]等级: [-][0E7300]" + data.iGrade + "[-] (已满级)";
			lbMember.text = string.Empty;
			lbCost.text = string.Empty;
			return;
		}

		lbGrade.text = "[692A00]等级: [-][0E7300]" + data.iGrade + " → " + next.iTeamGrade + "[-]";
		lbMember.text = "[692A00]人数上限: [-][0E7300]" + next.iPeopleNum + "[-]";
		lbCost.text = "[692A00]消耗: [-]" + GlobalMethod.CalcCostString(next.iItemGroupID);
	}

	void OnButtonUpgrade()
	{
		CMD_G_FightTeam_UpGrade cmd = new CMD_G_FightTeam_UpGrade();
		cmd.dwFTID = CurrentClan.ClanID;
		ClanEventSender.Sender.SendClanUpGrade(cmd);
	}

	/// 当前等级要先击败战队BOSS才能升级时, 给出提示
	public static bool CheckFightTeamBoss(bool bShowTip)
	{
		if (ClanData.MyData == null)
			return false;

		CMD_G_FightTeamBase data = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.Key.BASE);
		G_FightTeamUpgrade grade = FightTeamStructs.GetFightTeamUpgrade(data.iGrade);
		// An iOpenBoss of 0 means this grade has no boss gate.
		if (grade.iOpenBoss == 0)
			return false;

		if (bShowTip)
		{
			MessageBox.Show(MessageBox.MB.ERR, "[FF8401]战队升级[-]" + '\0' + "需要先在造物主遗迹击败战队BOSS，才能继续升级战队。");
		}
		return true;
	}

	public static void Create(GameObject parent)
	{
		Open(parent, "ClanDlgFightTeamUpgrade");
	}
}
