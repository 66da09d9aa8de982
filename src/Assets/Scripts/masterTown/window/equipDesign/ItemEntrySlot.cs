/*
 * An item slot with a name label; a click runs the base click, then shows the item in ForgeWnd.
 */
using UnityEngine;

/// <summary>
/// 列表中的道具条目: 道具格子加名字, 点击后交给当前窗口显示
/// </summary>
public class ItemEntrySlot : ItemSlot
{
	public UILabel lbName;

	void Awake()
	{
		MvToggle = MoveToggle.None;
	}

	void Start()
	{
		if (Obj)
			lbName.text = Item.ColorName(Obj.Data.iID);
	}

	protected override void OnClick()
	{
		base.OnClick();
		MasterWnd.ShowItemTip<ForgeWnd>(this);
	}
}
