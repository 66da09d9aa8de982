/*
 * Member row for the management page: a click on another member opens a float menu, and only the
 * clan leader gets transfer and fire as well as 查看. Both actions build their command and hand it
 * to a confirm box along with the name of the ClanEventSender method to run, so nothing is sent
 * directly from here.
 */
using UnityEngine;

/// <summary>
/// 战队管理页的成员条目: 队长可转让队长, 开除成员
/// </summary>
public class ClanMemberDEntry : ClanMemberEntry
{
	/// <summary>
	/// Hides the base Size with the same 420 × 50, so the menu opens 210 to the right of the row.
	/// </summary>
	public static new Vector2 Size = new Vector2(420, 50);

	protected override void OnClick()
	{
		if (mUserID == PlayerInfo.m_dwGameID)
			return;

		Vector3 pos = transform.localPosition + new Vector3(Size.x / 2, 0, 0);
		if (mClan.IsClanLeader(PlayerInfo.m_dwGameID))
		{
			UIFloatMenu.Show(transform.parent.gameObject, pos, gameObject,
				new string[] { "OnMenuLookUp", "OnMenuTransfer", "OnMenuFire" },
				new string[] { "查看", "转让队长", "开除" });
		}
		else
		{
			UIFloatMenu.Show(transform.parent.gameObject, pos, gameObject,
				new string[] { "OnMenuLookUp" }, new string[] { "查看" });
		}
	}

	void OnMenuTransfer()
	{
		UIFloatMenu.Close();
		CMD_G_FightTeamMember_Transfer cmd = new CMD_G_FightTeamMember_Transfer();
		cmd.dwPlayerID = mUserID;
		MessageBox.Show(MessageBox.MB.CONFIRM, "[FF8401]转让队长[-]" + '\0' + "确定把队长转让给[00FF00]" + Converter.Bytes2String(getData().cNickName) + "[-]吗？",
						ClanEventSender.Sender.gameObject, "SendTransferClan", cmd);
	}

	void OnMenuFire()
	{
		UIFloatMenu.Close();
		CMD_G_FightTeamMember_Fire cmd = new CMD_G_FightTeamMember_Fire();
		cmd.dwPlayerID = mUserID;
		MessageBox.Show(MessageBox.MB.CONFIRM, "[FF8401]开除队员[-]" + '\0' + "确定把[00FF00]" + Converter.Bytes2String(getData().cNickName) + "[-]开除出战队吗？",
						ClanEventSender.Sender.gameObject, "SendFireClanMember", cmd);
	}
}
