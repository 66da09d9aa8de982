/*
 * List entry for a fight team in the team browser. Init registers the entry with ClientData under
 * RMT_FightTeamInfo and the team id, then fills in the name, its initial, the member count against
 * the grade's capacity, and the rank. Start wires up the join button. OnButtonJoin checks that the
 * player is in no team and meets a level limit before it sends a join request. Clicking the entry
 * shows the team tip.
 */
using UnityEngine;

public class ClanEntry : ClientEntry<CMD_G_FightTeamInfo>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanEntry";
	public static Vector2 Size = new Vector2(170, 190);

	public UILabel lbFlag;
	public UILabel lbName;
	public UILabel lbMember;
	public UILabel lbRank;
	public UIImageButton btnJoin;

	// Use this for initialization
	void Start () 
	{
		GlobalMethod.RegistObjectMessage(this.btnJoin.gameObject, this.gameObject, "OnButtonJoin", UIButtonMessage.Trigger.OnClick);
		if (ClanData.MyData != null)
		{
			// A player already in a team sees a greyed button; it stays clickable and the handler
			// shows a toast.
			GlobalMethod.SetImageButtonSkin(btnJoin, "bt_hui", "bt_hui", "bt_hui");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private void OnButtonJoin()
	{
		if (ClanData.MyData == null)
		{
            var limitJoinLv = new G_ValueRange(); 
            // The limit is the maximum value of value-range record 909. A player grade below it
            // stops the request and shows a toast.
            ScriptInfo.GetValueRange(909, ref limitJoinLv);
			int lv = (int)limitJoinLv.fMaxVal;
			var mInfo = TownMain.GetMasterInfo();

			if(lv > mInfo.iGrade)
			{
				Toast.Show("需要领主等级达到" + (int)limitJoinLv.fMaxVal);
				return;
			}

			// The request is built from the team data stored for this entry.
			var bi = this.getData();
			var cmdArg = new CMD_G_FightTeam_ARG ();
			cmdArg.dwUserID = PlayerInfo.m_dwGameID;
			cmdArg.dwFTID = bi.dwFTID;
			cmdArg.cFightTeamName = bi.cFightTeamName;
			MasterMessage.Send("SendJoinClan", cmdArg);
		}
		else
		{
			Toast.Show("你已经在一个战队中了");
		}
	}

	private void OnClick()
	{
		BaseTip.Hide();

		var bi = this.getData();
		ClanTip.Show(Unit.goTemp, ref bi);
	}

	/// <summary>
	/// Full when the member count reaches or passes the people limit for the team's grade.
	/// </summary>
	public bool isFull()
	{
		var bi = this.getData ();
		var info = FightTeamStructs.GetFightTeamUpgrade (bi.iGrade);

		return bi.iCount >= info.iPeopleNum;
	}

	public void Init(ClientData client, CMD_G_FightTeamInfo data)
	{
		base.Init (client, MessageType.RMT_FightTeamInfo, data.dwFTID);

		// 获取族徽和族名
		this.lbName.text = Converter.RealTrim(ref data.cFightTeamName);
		// The flag shows the first character of the trimmed name.
		this.lbFlag.text = GlobalMethod.GetFirstChar(this.lbName.text);

		G_FightTeamUpgrade info = FightTeamStructs.GetFightTeamUpgrade(data.iGrade);
		this.lbMember.text = "[692A00]人数：[-][0E7300]" + data.iCount + "/" + info.iPeopleNum + "[-]";
		this.lbRank.text = "[692A00]排名：[-][0E7300]" + data.iTop + "[-]";
		// A non-zero iIcon disables the button's collider, greys it out and replaces its label
		// text.
		if (data.iIcon != 0)
		{
			this.btnJoin.GetComponent<BoxCollider>().enabled = false;
			GlobalMethod.SetImageButtonSkin(btnJoin, "bt_hui", "bt_hui", "bt_hui");
			this.btnJoin.GetComponentInChildren<UILabel>().text = "已申请";
		}
	}
}
