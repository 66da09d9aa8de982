using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宠物孵化: 选择背包里的宠物蛋, 用金币或钻石孵化
/// </summary>
public class PetHatchPanel : MonoBehaviour
{
	public UILabel m_lbEgg;				// 当前选择的蛋
	public GameObject m_btNext;			// 换一个蛋
	public GameObject m_btGold;			// 金币孵化
	public GameObject m_btDiamond;		// 钻石孵化
	public GameObject m_btClose;

	// 孵化方式 (CMD_G_PetBornRequest.iType)
	const int HATCH_GOLD = 0;
	const int HATCH_DIAMOND = 1;

	List<CMD_G_ItemData> m_listEgg = new List<CMD_G_ItemData>();
	int m_iCurEgg = 0;

	public static void Create()
	{
		PetMain.CreateWindow("DynamicPrefabs/Pet/PetHatchPanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btNext, gameObject, "ClickNext", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btGold, gameObject, "ClickGold", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btDiamond, gameObject, "ClickDiamond", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btClose, gameObject, "ClickClose", UIButtonMessage.Trigger.OnClick, true);

		m_listEgg.AddRange(PetMain.GetEggData().Values);
		ShowEgg();
	}

	void ShowEgg()
	{
		if (m_listEgg.Count == 0)
		{
			m_lbEgg.text = "没有宠物蛋";
			return;
		}
		CMD_G_ItemData egg = m_listEgg[m_iCurEgg];
		m_lbEgg.text = Item.ColorName(egg.iID) + " x" + egg.iCount;
	}

	void ClickNext()
	{
		if (m_listEgg.Count > 0)
		{
			m_iCurEgg = (m_iCurEgg + 1) % m_listEgg.Count;
			ShowEgg();
		}
	}

	void ClickGold()
	{
		Hatch(HATCH_GOLD);
	}

	void ClickDiamond()
	{
		Hatch(HATCH_DIAMOND);
	}

	void Hatch(int iHatchType)
	{
		if (m_listEgg.Count == 0)
		{
			return;
		}
		if (PetMain.petData.Count >= PetMain.iMaxPetNum)
		{
			Toast.Show("宠物数量已满");
			return;
		}
		PetMain.SendPetHatch(m_listEgg[m_iCurEgg].iID, iHatchType);
		ClickClose();
	}

	void ClickClose()
	{
		Destroy(gameObject);
	}
}
