/*
 * Base for forge windows: places item slots in a paged two-column grid in pnChip, fills it with
 * the player's items of the given type IDs, and asks for confirmation before closing while forge
 * data is held. InitEquipments walks each type ID over all items and hands matches to
 * InsertSiftItem, which creates a slot and, in its creation callback, positions it and records it
 * in dictItemEntry by item index. The exit confirmation names ButtonExit as its callback, which
 * sends the forge confirm and then closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ForgeWnd : MasterWnd 
{
	// slots seattings.
	private const int slotCols = 2;
	private const int slotRows = 4;
	public UIPanel pnChip;
	protected UISwitchablePanel switchablePanel;
	
	protected Dictionary<int, ItemSlot> dictItemEntry = new Dictionary<int, ItemSlot>();
	
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected void InsertSiftItem<T>( CMD_G_ItemData data ) where T : ItemSlot 
	{
		// The layout index is the dictionary size when the call is made, not when the slot is
		// created.
		int index = dictItemEntry.Count;
		Slot<Item, CMD_G_ItemData>.Create<T>( pnChip.gameObject, data, "DynamicPrefabs/UIUnit/ItemEntrySlot", delegate( MSlot s ) {
			T e = s as T;
			e.name = data.iIndex.ToString();
			e.bActivate = true;
			
			AsignSlot(e, index);
			dictItemEntry.Add(data.iIndex, e);
		} );
	}
	
	protected virtual void AsignSlot(ItemSlot slot, int idx)
	{
		float slotWidth = 175;
		float slotHeight = 76;
		float colMarginLeft = 10;
		float colMarginRight = 10;
		
		// Eight slots form a page 370 units wide; e.g. idx 11 is on page 1, column 1, row 1,
		// giving x = 10 + 370 + 175 = 555 and y = -76.
		int nThreshold = idx / (slotCols*slotRows);
		float totalSlotWidth = colMarginLeft + 2*slotWidth + colMarginRight;
		float thresholdOffset = nThreshold * totalSlotWidth;
		
		slot.transform.localPosition = new Vector3(colMarginLeft + thresholdOffset + ((idx%slotCols)*slotWidth),
		                                           -((idx%(slotCols*slotRows))/slotCols)*slotHeight,
		                                           slot.transform.localPosition.z);
	}

	protected virtual void InitEquipments(params int[] TIDs)
	{
		switchablePanel = pnChip.GetComponent<UISwitchablePanel>();

		Dictionary<long, ValueType> dictItem = PlayerData.MyData.GetDict((int)MasterData.ClassType.CLASS_ITEM);

		for ( int i = 0; i < TIDs.Length; ++ i )
		{
			// Every item of the first type ID is inserted before any of the next, so slot order
			// follows the order of TIDs.
			foreach( CMD_G_ItemData d in dictItem.Values )
			{
				G_ItemBase baseData = new G_ItemBase();
				ScriptInfo.GetItemBase((int)d.iID, ref baseData);

				//同类型
				if(baseData.iTID == TIDs[i])
				{
					InsertSiftItem<ItemEntrySlot>(d);
				}
			}
		}
		switchablePanel.ResetPosition();
	}

	public override void  OnButtonExit (GameObject go)
	{
		// Confirmation appears only when forge data exists and the close came from a real object;
		// a null go closes at once.
		if (PlayerData.MyData.hasData((int)MasterData.ClassType.CLASS_FORGE) && go)
		{
			MessageBox.Show(MessageBox.MB.CONFIRM,
			                "提醒\0[FF0000]装备洗练的属性并没有替换，\n若确定离开该窗口，\n则该次装备的洗练并不保存！[-]",
			                gameObject,
			                "ButtonExit",
			                null, null, null, null);
		}
		else
		{
			base.OnButtonExit(go);
		}
	}

	private void ButtonExit()
	{
		MasterMessage.Send("SendForgeEquipConfirm", gameObject);
		
		// Closes through the base class with null, so it does not run this class's confirmation
		// again.
		base.OnButtonExit(null);
	}
}
