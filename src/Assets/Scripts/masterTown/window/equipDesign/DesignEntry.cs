/*
 * One row of the crafting list. Init loads the item's name and icon, builds m_listNeed for one
 * craft, and computes how many crafts the owned items and gold allow. A design needs one of itself
 * plus its materials; otherwise a chip recipe for the id is used. CheckDesignable hands that list
 * to MasterData.CalcLackResource, and a click selects the row and opens EquipDesignWnd.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 合成列表中的一条: 图纸或碎片, 现有材料与金币能合成的数量; 点击后在合成窗口中显示所需材料
/// </summary>
public class DesignEntry : Unit
{
	public static readonly Vector2 Size = new Vector2(260, 80);

	public UISprite spIcon;
	public UILabel lbName;
	public UILabel lbCount;

	CMD_G_ItemData m_data;
	List<LackRes> m_listNeed = new List<LackRes>();	//合成一次所需
	int m_nTarget;

	//现在能合成几个
	public int nTarget
	{
		get { return m_nTarget; }
	}

	public CMD_G_ItemData getData()
	{
		return m_data;
	}

	public void Init(PlayerData player, CMD_G_ItemData data)
	{
		m_data = data;
		lbName.text = Item.ColorName(data.iID);
		G_ItemBase itBase = Item.GetBase(data.iID);
		string strIcon = Converter.RealTrim(ref itBase.szIcon);
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", spIcon, delegate(UIAtlas atlas, UISprite sp) {
			sp.spriteName = strIcon;
		});

		m_listNeed.Clear();
		int iCost = 0;
		G_ItemDesign design = new G_ItemDesign();
		G_ItemChip chip = new G_ItemChip();
		if (itBase.iTID == (int)MasterData.ItemType.ITEM_TYPE_DESIGN && ScriptInfo.GetItemDesign(data.iID, ref design))
		{
			m_listNeed.Add(new LackRes((int)GuideLack.ELackType.ELT_ITEM, data.iID, 1));
			foreach (tagMaterial m in design.materials)
			{
				if (m.iMID != 0 && m.iCount > 0)
					m_listNeed.Add(new LackRes((int)GuideLack.ELackType.ELT_ITEM, m.iMID, m.iCount));
			}
			// The gold cost is negated here, so only a negative iCostGold adds a gold need below.
			iCost = -design.iCostGold;
		}
		else if (ScriptInfo.G_GetItemChip(data.iID, ref chip) != 0)
		{
			m_listNeed.Add(new LackRes((int)GuideLack.ELackType.ELT_ITEM, chip.iID, chip.iCount));
			iCost = -chip.iCostGold;
		}
		if (iCost > 0)
			m_listNeed.Add(new LackRes((int)GuideLack.ELackType.ELT_RES, (int)ScriptDefine.ResType.RES_GOLD, iCost));

		// Starts at int.MaxValue and keeps the minimum of have/need over all entries. For example,
		// 7 of a material with 3 needed and 1000 gold with 500 needed gives 2. With no needs the
		// result is 0.
		m_nTarget = m_listNeed.Count > 0 ? int.MaxValue : 0;
		foreach (LackRes need in m_listNeed)
		{
			int iHave = need.iType == (int)GuideLack.ELackType.ELT_RES ? TownMain.GetMasterInfo().iGold : CountItem(player, need.iID);
			if (need.iCount > 0)
				m_nTarget = Mathf.Min(m_nTarget, iHave / need.iCount);
		}
		lbCount.text = m_nTarget > 0 ? "可合成" + m_nTarget : string.Empty;
	}

	static int CountItem(PlayerData player, int iID)
	{
		int iCount = 0;
		foreach (System.ValueType v in player.GetDict((int)MasterData.ClassType.CLASS_ITEM).Values)
		{
			CMD_G_ItemData item = (CMD_G_ItemData)v;
			if (item.iID == iID)
				iCount += item.iCount;
		}
		return iCount;
	}

	//材料与金币够不够, 不够时提示缺少的
	public bool CheckDesignable()
	{
		LackRes[] reses = m_listNeed.ToArray();
		return MasterData.CalcLackResource(ref reses, true);
	}

	void OnClick()
	{
		Toggle(true);
		MasterWnd.ShowItemTip<EquipDesignWnd>(this);
	}
}
