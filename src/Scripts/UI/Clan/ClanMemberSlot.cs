/*
 * Member slot on the crusade page. InArray marks a member who sits in a CrusadeSlot, and each
 * change recomputes the total shown in the window. A leader's click copies the member into the
 * first empty crusade slot, and the member stays here with the marker on.
 */
using UnityEngine;

/// <summary>
/// 出阵设置页的成员槽; 队长点击把成员放到空的出阵位
/// </summary>
public class ClanMemberSlot : Slot<ClanMember, CLI_ClanMember>
{
	public GameObject goInArray;	// 已出阵标记

	bool mInArray;
	public bool InArray
	{
		get { return mInArray; }
		set
		{
			mInArray = value;
			goInArray.SetActive(value);
			ShowPower();
		}
	}

	// 出阵战斗力: 标记出阵的成员之和
	static void ShowPower()
	{
		ClanViewCrusade wnd = MasterWnd.GetInstance<ClanViewCrusade>();
		if (wnd == null)
			return;

		int power = 0;
		// Sums the fighting power of every marked slot that still holds a member, so 1200 and 800
		// give 2000.
		foreach (ClanMemberSlot slot in wnd.pnClip.GetComponentsInChildren<ClanMemberSlot>())
		{
			if (slot.InArray && slot.Obj)
				power += ClanData.GetInstance(slot.Obj.Data.ClanID).GetData<CMD_G_FightTeamMember>(ClanData.Key.MEMBER, slot.Obj.Data.UserID).iFightingPower;
		}
		wnd.lbPower.text = "[692A00]出阵战斗力: [-][0E7300]" + power + "[-]";
	}

	// 重置时出阵位的成员放回这里: 不再出阵
	public override BaseObj PutObj(BaseObj ico, GameObject parent = null, UITweener.OnFinished onTweenEnd = null)
	{
		InArray = false;
		return base.PutObj(ico, parent, onTweenEnd);
	}

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/ClanMember"; }
	}

	public override void AddObj(CLI_ClanMember data, GameObject parent = null)
	{
		base.AddObj(data, parent);
		name = data.UserID.ToString();		// 按成员命名
	}

	protected override void OnClick()
	{
		ClanViewCrusade wnd = MasterWnd.GetInstance<ClanViewCrusade>();
		// Non-leaders, empty slots and members already out are ignored.
		if (wnd == null || !wnd.IsClanLeader || !Obj || InArray)
			return;

		foreach (CrusadeSlot slot in wnd.slotCrusade)
		{
			if (!slot.Obj)
			{
				slot.AddObj(Obj.Data, null);
				InArray = true;
				return;
			}
		}
		Toast.Show("出阵位置已满");
	}
}
