/*
 * Member row for the clan info page: Init draws the member from a clan record but keeps only the
 * clan and user ID, and getData fetches the record again, so the menu handlers use the data stored
 * at click time. A click on anyone but the player opens a float menu whose entries are this
 * component's method names.
 */
using UnityEngine;

/// <summary>
/// 战队信息页的成员条目
/// </summary>
public class ClanMemberEntry : Unit
{
	public static Vector2 Size = new Vector2(420, 50);

	public UILabel lbName;
	public UILabel lbGrade;
	public UILabel lbPower;
	public UILabel lbContribution;
	public UILabel lbStatus;

	protected ClanData mClan;
	protected uint mUserID;

	public CMD_G_FightTeamMember getData()
	{
		return mClan.GetData<CMD_G_FightTeamMember>(ClanData.Key.MEMBER, mUserID);
	}

	public virtual void Init(ClanData clan, CMD_G_FightTeamMember data)
	{
		mClan = clan;
		mUserID = data.dwUserID;
		name = data.dwUserID.ToString();

		// Offline members are drawn grey, and their status shows the time since iLastExitTime
		// instead of 在线.
		bool bOnline = ClientData.GetStatus((int)ClientData.TeamStatus.Online, data.iStatus);
		string color = bOnline ? "[692A00]" : "[808080]";
		string leader = clan.IsClanLeader(data.dwUserID) ? "[FF8401](队长)[-]" : string.Empty;

		lbName.text = color + Converter.Bytes2String(data.cNickName) + "[-]" + leader;
		lbGrade.text = color + "Lv." + data.iGrade + "[-]";
		lbPower.text = color + data.iFightingPower + "[-]";
		// Contribution is shown as current over total, for example 30/120.
		lbContribution.text = color + data.iContribution + "/" + data.iContributeGross + "[-]";
		lbStatus.text = color + (bOnline ? "在线" : GlobalMethod.TimeFromNow(data.iLastExitTime)) + "[-]";
	}

	protected virtual void OnClick()
	{
		if (mUserID == PlayerInfo.m_dwGameID)
			return;

		UIFloatMenu.Show(transform.parent.gameObject, transform.localPosition + new Vector3(Size.x / 2, 0, 0), gameObject,
			new string[] { "OnMenuLookUp", "OnMenuPrivateChat", "OnMenuAddFriend" },
			new string[] { "查看", "私聊", "加为好友" });
	}

	/// <summary>
	/// Protected so the management row's menu can use it too.
	/// </summary>
	protected void OnMenuLookUp()
	{
		UIFloatMenu.Close();
		WndMasterInfo.SendMessage(mUserID, false);
	}

	void OnMenuPrivateChat()
	{
		UIFloatMenu.Close();
		MasterChat.SetChatType(ChatChannelType.PRIVATE, Converter.Bytes2String(getData().cNickName));
		MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
	}

	void OnMenuAddFriend()
	{
		UIFloatMenu.Close();
		SocialData.SendAddFriend(mUserID, getData().cNickName);
	}
}
