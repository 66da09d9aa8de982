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
		}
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
