/*
 * Runs the synthesis window: two scroll panels list the player's blueprint items and chip items,
 * and the selected one fills the material slots, the result slot and the gold cost. UpdateDisplay
 * loads the entry prefab and then calls updateDisplay, which rebuilds both lists by reusing
 * entries, hides unused ones, sorts them and either restores or clears the selection. ShowItemTip
 * stores the selected entry in mEntry and fills the slots; OnButtonDesign sends a use-item request
 * for that entry and ClearDesign resets it all. An item update whose ID matches the result slot
 * plays a success effect. AutoSelected lets InitDisplay click one entry by item ID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class EquipDesignWnd : ForgeWnd
{
	public MaterialSlot[] slotMaterials;
	public ItemSlot slotTarget;
	public UIImageButton btnDesign;
	public UIPanel pnDesion;
	public IconValue ivGold;
	/// <summary>
	/// Item ID to preselect; when nonzero, InitDisplay clicks the matching blueprint entry, or
	/// failing that the matching chip entry.
	/// </summary>
	public int AutoSelected;
	
	/// <summary>
	/// The current selection; null means none. ShowItemTip sets it and ClearDesign resets it.
	/// </summary>
	private DesignEntry mEntry;
	private UICheckbox[] eqTypes = null;
	/// <summary>
	/// Entry pools for the two panels; updateDisplay reuses them by position and hides the surplus
	/// instead of destroying it.
	/// </summary>
	private List<DesignEntry> listDesign = new List<DesignEntry>();
	private List<DesignEntry> listChip = new List<DesignEntry>();
	
	public DesignEntry Selected{
		get { return mEntry; }
	}
	
	void Awake()
	{
		WindowName.text = "合成";
		GlobalMethod.RegistObjectMessage(btnDesign.gameObject, gameObject, "OnButtonDesign", UIButtonMessage.Trigger.OnClick);
	}

	void Start ()
	{
		CheckSmithyFunc();
		foreach(MaterialSlot slot in slotMaterials)
		{
			slot.goMark.SetActive(false);
			slot.lbCount.text = string.Empty;
		}
		
		// The design button stays grey until a selection is made in ShowItemTip.
		GlobalMethod.SetImageButtonSkin(btnDesign, "bt_hui", "bt_hui", "bt_hui");
		ivGold.Init(GuideLack.ELackType.ELT_RES, 1, 0, string.Empty, null);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	protected override IEnumerator InitDisplay()
	{
		yield return 1;
		
		UpdateDisplay(null);


		if (AutoSelected != 0)
		{
			// directly find the equip entry
			DesignEntry autoEntry = null;
			foreach (DesignEntry e in listDesign)
			{
				if (e.getData().iID == AutoSelected)
				{
					autoEntry = e;
					break;
				}
			}
			// not found, then find the chip entry
			if (!autoEntry)
			{
				foreach (DesignEntry e in listChip)
				{
					if (e.getData().iID == AutoSelected)
					{
						autoEntry = e;
						break;
					}
				}
			}

			if (autoEntry)
			{
				// Sends OnClick to the entry, so it runs the same handler as a tap.
				autoEntry.SendMessage("OnClick");
			}
		}
	}
	
	void OnButtonDesign()
	{
		if (mEntry != null)
		{
			// When the entry reports it cannot be crafted, the click does nothing more here.
			if(!mEntry.CheckDesignable())
				return;
			
			List<CMD_G_ItemData> itemlist = new List<CMD_G_ItemData>();
			// Collects the player's stacks of the selected item ID and sends the first one found
			// as the item to use.
			MasterItem.SearchItemData(mEntry.getData().iID, itemlist);
			MasterMessage.Send("SendUseItem", itemlist[0]);
		}
		else
		{
			Toast.Show("请选择一个合成图纸或者符文", null, "DynamicPrefabs/UIToast/Toast");
		}
	}
	
	void ClearDesign()
	{
		mEntry = null;
		
		// Each material slot gets blank item data, then the result slot, gold display and button
		// skin are reset and any pressed entry is untoggled.
		foreach (MaterialSlot slot in slotMaterials)
			slot.AddObj(new CMD_G_ItemData(), null);
		slotTarget.RemoveObj(null);
		ivGold.Init(0, string.Empty);
		
		GlobalMethod.SetImageButtonSkin(btnDesign, "bt_hui", "bt_hui", "bt_hui");
		if (DesignEntry.goPressed)
		{
			DesignEntry.goPressed.Toggle(false);
		}
	}
	
	protected override void AsignSlot(ItemSlot slot, int idx)
	{
		// One column spaced 75 units instead of the base grid, e.g. idx 2 sits at y = -150.
		float itemSizeY = 75;
		slot.transform.localPosition = new Vector3(0, -itemSizeY*idx, 0);
	}
	
	/// <summary>
	/// Each list is laid out in two passes, entries with nTarget above zero first, then those at
	/// zero, each in list order; e.g. nTarget values 0, 2, 0, 1 place the second, fourth, first and
	/// third entries from the top. Both lists start at the top.
	/// </summary>
	void SortEntries(int nEquip, int nChip)
	{
		int idx = 0;
		for (int i = 0; i < nEquip; ++i)
		{
			if (listDesign[i].nTarget > 0)
			{
				listDesign[i].cachedTransform.localPosition = new Vector3(0, -idx * DesignEntry.Size.y, 0);
				++idx;
			}
		}
		for (int i = 0; i < nEquip; ++i)
		{
			if (listDesign[i].nTarget == 0)
			{
				listDesign[i].cachedTransform.localPosition = new Vector3(0, -idx * DesignEntry.Size.y, 0);
				++idx;
			}
		}

		idx = 0;
		for (int i = 0; i < nChip; ++i)
		{
			if (listChip[i].nTarget > 0)
			{
				listChip[i].cachedTransform.localPosition = new Vector3(0, -idx * DesignEntry.Size.y, 0);
				++idx;
			}
		}
		for (int i = 0; i < nChip; ++i)
		{
			if (listChip[i].nTarget == 0)
			{
				listChip[i].cachedTransform.localPosition = new Vector3(0, -idx * DesignEntry.Size.y, 0);
				++idx;
			}
		}
	}
	void updateDisplay()
	{
		// The selected entry's name is taken before entries are renamed, so the check at the end
		// can see whether it still shows the same item.
		string preName = mEntry ? mEntry.name : "";
		
		
		Dictionary<long, ValueType> dict = PlayerData.MyData.GetDict((int)MasterData.ClassType.CLASS_ITEM);
		int idx = 0;
		int chipidx = 0;
		///////////////////////////filter the list.
		List<int> filterlist = new List<int>();


		CMD_G_MasterData master = TownMain.GetMasterInfo();
		foreach(CMD_G_ItemData data in dict.Values)
		{
			// Items are skipped if made for another occupation (0 means any), above the master's
			// grade, or an ID already seen, so each item ID gets at most one entry.
			G_ItemBase item = Item.GetBase(data.iID);
			//判断职业
			if(item.iClass != 0 && item.iClass != master.iOccupation)
				continue;
			
			//check level limit
			if(item.iLevel > master.iGrade)
				continue;

			//判断同一物品闪不显示
			if(filterlist.Contains(data.iID))
				continue;

			filterlist.Add(data.iID);

			// Type 1 goes to the blueprint panel; types 3 and 5 go to the chip panel only when
			// chip data exists for them.
			if(item.iTID == 1)
			{
				DesignEntry node = null;
				// Reuses the entry at this position when there is one, else creates one and hooks
				// it to the panel's drag scrolling.
				if(idx < listDesign.Count)
				{
					node = listDesign[idx];
					node.gameObject.SetActive(true);
				}
				else
				{
					GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/DesignEntry", pnDesion.gameObject);
					node = go.GetComponent<DesignEntry>();
					node.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnDesion.GetComponent<UIDraggablePanel>();
					listDesign.Add(node);
				}
				node.name = data.iID.ToString();
				node.Init(PlayerData.MyData, data);
				idx ++;
			}
			else if(item.iTID == 3 || item.iTID == 5)
			{
				G_ItemChip chipitem = new G_ItemChip();
				if (ScriptInfo.G_GetItemChip(item.iID, ref chipitem) != 0)
				{
					DesignEntry node = null;
					if(chipidx < listChip.Count)
					{
						node = listChip[chipidx];
						node.gameObject.SetActive(true);
					}
					else
					{
						GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/DesignEntry", pnChip.gameObject);
						node = go.GetComponent<DesignEntry>();
						node.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnChip.GetComponent<UIDraggablePanel>();
						listChip.Add(node);
					}
					node.name = data.iID.ToString();
					node.Init(PlayerData.MyData, data);
					chipidx ++;
				}
			}
		}
		
		// Entries past the used count are hidden, not destroyed, so the next rebuild can reuse
		// them.
		for(int i = idx; i < listDesign.Count; i ++)
		{
			listDesign[i].gameObject.SetActive(false);
		}

		for(int i = chipidx; i < listChip.Count; i ++)
		{
			listChip[i].gameObject.SetActive(false);
		}

		
		SortEntries(idx, chipidx);
		pnDesion.GetComponent<UIDraggablePanel>().ResetPosition();
		pnChip.GetComponent<UIDraggablePanel>().ResetPosition();
		if (mEntry)
		{
			//recovery the state after update.
			if(mEntry.gameObject.activeSelf && mEntry.name == preName)
			{
				ShowItemTip(mEntry);
			}
			else
			{
				ClearDesign();
			}
		}
	}
	
	public override void UpdateDisplay(object obj)
	{
		// An item update for the ID in the result slot plays the success effect; every call then
		// rebuilds the lists after the prefab load.
		if(obj is CMD_G_ItemData)
		{
			CMD_G_ItemData chipdata = (CMD_G_ItemData)obj;
			if(slotTarget.Obj != null)
			{
				if(slotTarget.Obj.Data.iID == chipdata.iID)
				{
					PlayAnimation();
				}
			}
			
		}
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/DesignEntry", delegate(GameObject go)
            {
                updateDisplay();
            });
	}
	
	public override void ShowItemTip(object obj)
	{
		if (obj is DesignEntry)
		{
			// The button turns green only when the selection goes from none to an entry.
			if (mEntry == null)
			{
				GlobalMethod.SetImageButtonSkin(btnDesign, "bt_lv", "bt_lv", "bt_cheng");
			}
			
			mEntry = obj as DesignEntry;
			
			CMD_G_ItemData dropItem = new CMD_G_ItemData();
			
			CMD_G_ItemData mData = mEntry.getData();
			int id = mData.iID;
			int cost = 0;
			
			G_ItemBase baseData = new G_ItemBase();
			if (ScriptInfo.GetItemBase(id, ref baseData))
			{
				if (baseData.iTID == (int)MasterData.ItemType.ITEM_TYPE_DESIGN)//item design;
				{
					G_ItemDesign data = new G_ItemDesign();
					if (ScriptInfo.GetItemDesign(id, ref data))
					{
						// Each blueprint material fills the slot of the same index, so
						// slotMaterials must hold at least as many slots as the blueprint has
						// materials.
						for(int i = 0; i < data.materials.Length; i ++)
						{
							CMD_G_ItemData mitem = new CMD_G_ItemData();
							mitem.iID = data.materials[i].iMID;
							mitem.iCount = data.materials[i].iCount;
							
							slotMaterials[i].AddObj(mitem, null);
						}
						
						dropItem.iID = data.iItemID;
						dropItem.iCount = 1;
						// The gold cost is passed to ivGold negated, e.g. iCostGold 500 gives
						// -500.
						cost = -data.iCostGold;
					}
				}
				else if(baseData.iTID == (int)MasterData.ItemType.ITEM_TYPE_CHIP || baseData.iTID == (int)MasterData.ItemType.ITEM_TYPE_EQUIP_CHIP )
				{
					G_ItemChip data = new G_ItemChip();
					if (ScriptInfo.G_GetItemChip(id, ref data) != 0)
					{
						CMD_G_ItemData mitem = new CMD_G_ItemData();
						mitem.iID = data.iID;
						mitem.iCount = data.iCount;
						
						// A chip uses only the first material slot; the others are emptied.
						slotMaterials[0].AddObj(mitem, null);

						//clear other slots
						CMD_G_ItemData empty = new CMD_G_ItemData();
						for( int i = 1; i < slotMaterials.Length; ++ i)
						{
							slotMaterials[i].AddObj(empty, null);
						}
						
						dropItem.iID = data.iItemID;
						dropItem.iCount = 1;
						cost = -data.iCostGold;
					}
				}
				// If the type matches neither branch or its lookup fails, the result slot gets
				// default item data and the cost stays 0.
				slotTarget.AddObj(dropItem, null);
				ivGold.Init(GuideLack.ELackType.ELT_RES, 1, cost, string.Empty, null);
				ivGold.lbValue.color = cost > TownMain.GetMasterInfo().iGold ? Color.red : NGUIMath.HexToColor(0x692a00ff);
			}
			else
			{
				// An item with no base data clears the whole selection.
				ClearDesign();
			}
		}

	}
	
	public void PlayAnimation()
	{
		// Plays the success sound and an effect on the result slot.
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STRENGTHEN_SUC, AudioMain.STYLE.New);
		GlobalMethod.CreateEffectAnimation(slotTarget.gameObject, "DynamicPrefabs/UIEffects/ui_5024", "5024_", true, 1.0f);
	}
}
