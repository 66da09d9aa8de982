/*
 * Crusade position holding one clan member: AddObj fills the name and power labels, and a leader's
 * click on anyone but the clan leader empties the slot and clears the matching member slot's
 * InArray marker.
 */
using UnityEngine;

/// <summary>
/// 出阵位; 队长点击把成员撤下 (队长必须出战)
/// </summary>
public class CrusadeSlot : Slot<ClanMember, CLI_ClanMember>
{
	public UILabel lbName;
	public UILabel lbPower;

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/ClanMember"; }
	}

	public override void AddObj(CLI_ClanMember data, GameObject parent = null)
	{
		base.AddObj(data, parent);

		// Labels are set only when the object is placed in this slot itself.
		if (parent == null || parent == gameObject)
		{
			CMD_G_FightTeamMember info = ClanData.GetInstance(data.ClanID).GetData<CMD_G_FightTeamMember>(ClanData.Key.MEMBER, data.UserID);
			lbName.text = Converter.Bytes2String(info.cNickName);
			lbPower.text = "[692A00]战斗力: [-][0E7300]" + info.iFightingPower + "[-]";
		}
	}

	protected override void OnClick()
	{
		ClanViewCrusade wnd = MasterWnd.GetInstance<ClanViewCrusade>();
		if (wnd == null || !wnd.IsClanLeader || !Obj)
			return;

		CLI_ClanMember data = Obj.Data;
		if (ClanData.GetInstance(data.ClanID).IsClanLeader(data.UserID))
		{
			Toast.Show(GSTR.dictClanErrorTxt[ENUM_FightTeamFail.FT_BOSS_ELITE]);
			return;
		}

		ClanMemberSlot member = wnd.FindSlot(data.UserID);
		// Clearing InArray also updates the window's total power.
		if (member)
			member.InArray = false;

		RemoveObj(null);
		lbName.text = string.Empty;
		lbPower.text = string.Empty;
	}
}
