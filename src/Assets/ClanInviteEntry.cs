/*
 * Entry for a team invitation. Init registers the entry under RMT_SerchFightTeamMemberInfo keyed
 * by team id, and fills in the name, its initial, members against capacity, rank, power, and the
 * first member's name as leader. The accept and refuse buttons each send a message carrying the
 * player id and the team id. Clicking the entry shows the team tip in goTemp.
 */
using UnityEngine;

public class ClanInviteEntry : ClientEntry<CMD_G_FightTeamInfo>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanInviteEntry";

	public UILabel lbFlag;
	public UILabel lbName;
	public UILabel lbPower;
	public UILabel lbLeader;
	public UILabel lbRank;
	public UILabel lbMember;

	public UIImageButton btnAccept;
	public UIImageButton btnRefuse;
	
	
	// Use this for initialization
	void Start () 
	{
		// The button clicks are routed by name to the two handlers below on this object.
		GlobalMethod.RegistObjectMessage(this.btnAccept.gameObject, this.gameObject, "OnButtonAccept", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(this.btnRefuse.gameObject, this.gameObject, "OnButtonRefuse", UIButtonMessage.Trigger.OnClick);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private void OnButtonAccept()
	{
		var data = this.getData();
		var arg = new CMD_G_FightTeam_Served();
		arg.dwUserID = PlayerInfo.m_dwGameID;
		arg.dwFTID = data.dwFTID;
		MasterMessage.Send("SendServedClan", arg);
	}

	private void OnButtonRefuse()
	{
		var data = this.getData();
		var arg = new CMD_G_FightTeam_Reject();
		arg.dwUserID = PlayerInfo.m_dwGameID;
		arg.dwFTID = data.dwFTID;
		MasterMessage.Send("SendRejectClan", arg);
	}

	private void OnClick()
	{
		BaseTip.Hide();
		var data = getData();
		// Any open tip is hidden first, so only one tip shows at a time.
		ClanTip.Show(goTemp, ref data);
	}

	public void Init(ClientData client, CMD_G_FightTeamInfo data)
	{
		base.Init (client, MessageType.RMT_SerchFightTeamMemberInfo, data.dwFTID);

		G_FightTeamUpgrade info = FightTeamStructs.GetFightTeamUpgrade(data.iGrade);
		this.lbName.text =Converter.Bytes2String( data.cFightTeamName);
		this.lbFlag.text = GlobalMethod.GetFirstChar(this.lbName.text);
		this.lbMember.text = "[692A00]人数：[-][0E7300]" + data.iCount + "/" + info.iPeopleNum + "[-]";
		this.lbRank.text = "[692A00]排名：[-][0E7300]" + data.iTop + "[-]";
		this.lbPower.text = "[692A00]战斗力：[-][0E7300]" + data.iFightingPower + "[-]";
		// The first entry of cMember is shown as the team leader.
		this.lbLeader.text = "[692A00]队长：[-][0E7300]" + Converter.Bytes2String(data.cMember[0].cName) + "[-]";
	}
}
