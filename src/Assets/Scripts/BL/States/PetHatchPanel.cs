/*
 * Lists egg items from PetMain with a selection marker and, while a pet is hatching, its
 * countdown. The two hatch buttons send the selected egg with a normal or diamond type. They first
 * check that an egg is selected, that nothing is already hatching and that the pet limit isn't
 * reached. The list is refreshed every 30 frames and after each selection change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 宠物孵化: 背包里的宠物蛋, 选一个普通孵化或钻石孵化
/// </summary>
public class PetHatchPanel : WndPet
{
	const int HATCH_NOMAL = 0;			// 普通孵化
	const int HATCH_DIAMOND = 1;		// 钻石孵化

	public UILabel lbEggs;				// 宠物蛋
	public GameObject btnPrev;
	public GameObject btnNext;
	public GameObject btnHatch;
	public GameObject btnHatchDiamond;

	int m_iCur = 0;

	public static void Create()
	{
		CreateNew("Pet/PetHatchPanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnPrev, gameObject, "OnButtonPrev", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnNext, gameObject, "OnButtonNext", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnHatch, gameObject, "OnButtonHatch", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnHatchDiamond, gameObject, "OnButtonHatchDiamond", UIButtonMessage.Trigger.OnClick, true);
	}

	List<CMD_G_ItemData> GetEggs()
	{
		// Order follows the collection's enumeration, and the selection index refers to this
		// order.
		return new List<CMD_G_ItemData>(PetMain.GetEggData().Values);
	}

	protected override void Refresh()
	{
		List<CMD_G_ItemData> eggs = GetEggs();
		// Clamped the same way as the pet list: 0 when there are no eggs.
		m_iCur = Mathf.Clamp(m_iCur, 0, Mathf.Max(0, eggs.Count - 1));

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < eggs.Count; i++)
		{
			sb.Append(i == m_iCur ? "> " : "  ").Append(Item.ColorName(eggs[i].iID)).Append('x').Append(eggs[i].iCount).Append('\n');
		}

		PetBaseInfo pet = PetMain.GetBorningPet();
		if (pet != null)
		{
			sb.Append("孵化中 ").Append(TimeCountDown.FormatTime(pet.GetLeftTime()));
		}
		// The empty message shows only when there are no eggs and nothing is hatching.
		lbEggs.text = eggs.Count > 0 || pet != null ? sb.ToString() : "亲，你还没有宠物蛋！";
	}

	void Update()
	{
		if (Time.frameCount % 30 == 0)
		{
			Refresh();
		}
	}

	void OnButtonPrev()
	{
		m_iCur--;
		Refresh();
	}

	void OnButtonNext()
	{
		m_iCur++;
		Refresh();
	}

	void OnButtonHatch()
	{
		Hatch(HATCH_NOMAL);
	}

	void OnButtonHatchDiamond()
	{
		Hatch(HATCH_DIAMOND);
	}

	void Hatch(int iType)
	{
		List<CMD_G_ItemData> eggs = GetEggs();
		// With no eggs m_iCur is 0, so this check catches the empty case.
		if (m_iCur >= eggs.Count)
		{
			Toast.Show("亲，你还没有宠物蛋！");
			return;
		}
		if (PetMain.GetBorningPet() != null)
		{
			Toast.Show("已有宠物在孵化中");
			return;
		}
		if (PetMain.petData.Count >= PetMain.iMaxPetNum)
		{
			Toast.Show("宠物数量已达上限");
			return;
		}

		PetMain.SendPetHatch(eggs[m_iCur].iID, iType);
	}
}
