/*
 * Shows one bless by ID with the player's level, its attribute bonus and the player's own
 * contribution, and sends an upgrade request for it. Show must set mBlessID when the prefab is
 * added, because UpdateDisplay, run from base.Start, reads it.
 */
using UnityEngine;

/// <summary>
/// 战队科技 (祝福) 详情与升级, 用个人贡献值升级
/// </summary>
public class ClanDlgBless : BaseDlg
{
	public BlessEntry bless;
	public UILabel lbLevel;
	public UILabel lbAttr;
	public UILabel lbContribution;
	public GameObject btnUpgrade;

	int mBlessID;

	protected override void Start()
	{
		GlobalMethod.RegistObjectMessage(btnUpgrade, gameObject, "OnButtonUpgrade", UIButtonMessage.Trigger.OnClick, true);
		base.Start();
	}

	public override void UpdateDisplay()
	{
		G_FightTeamBless row = new G_FightTeamBless();
		FightTeamStructs.G_GetFightTeamBless(mBlessID, ref row);
		NumberScience science = PlayerData.MyData.GetData<NumberScience>(PlayerData.Key.SCIENCE_LIST, mBlessID);

		bless.Init(mBlessID);
		lbLevel.text = "[692A00]等级: [-][0E7300]" + science.iScienceGrade + "[-]";

		string attr;
		if (!GWord.dictAttrType.TryGetValue(row.iAttrID, out attr))
			attr = string.Empty;
		// The total bonus is the per-level value times the level: fAttrVal 1.5 at level 4 shows +6
		// (每级+1.5); an unknown attribute type leaves the name blank.
		lbAttr.text = attr + " [0E7300]+" + (row.fAttrVal * science.iScienceGrade) + "[-] (每级+" + row.fAttrVal + ")";

		// Contribution comes from the player's own member record, keyed by
		// PlayerData.MyData.UserID.
		CMD_G_FightTeamMember me = CurrentClan.GetData<CMD_G_FightTeamMember>(ClanData.Key.MEMBER, PlayerData.MyData.UserID);
		lbContribution.text = "[692A00]我的贡献值: [-][0E7300]" + me.iContribution + "[-]";
	}

	void OnButtonUpgrade()
	{
		CMD_G_FightTeamScienceUpGrade cmd = new CMD_G_FightTeamScienceUpGrade();
		cmd.dwFTID = CurrentClan.ClanID;
		cmd.iScienceID = mBlessID;
		ClanEventSender.Sender.SendClanBlessUpGrade(cmd);
	}

	public static void Show(GameObject parent, int blessID)
	{
		Open(parent, "ClanDlgBless", delegate(GameObject go)
		{
			if (go)
			{
				go.transform.localPosition = new Vector3(0, 0, -10);
				go.GetComponent<ClanDlgBless>().mBlessID = blessID;
			}
		});
	}
}
