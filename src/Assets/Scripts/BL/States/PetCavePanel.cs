/*
 * Lists the player's pets in a text label and sends pet actions for the selected one. The list is
 * rebuilt from PetMain on each refresh and sorted by index. The selection is a position in that
 * sorted list, clamped after every change, so it can shift when pets are added or removed. Refresh
 * runs on display updates, on the selection buttons and every 30 frames so countdowns advance.
 * Most actions need an idle pet; speed-up needs a training pet, and rename checks the input and a
 * rename card.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 宠物洞穴: 所有宠物 (等级, 经验, 状态, 饱食度, 出战); 选中的宠物可出战/休息, 训练, 加速, 喂食, 洗练, 改名, 放生
/// </summary>
public class PetCavePanel : WndPet
{
	public UILabel lbPets;				// 宠物列表
	public GameObject btnPrev;
	public GameObject btnNext;
	public GameObject btnFight;			// 出战 / 休息
	public GameObject btnTrain;
	public GameObject btnSpeed;			// 钻石加速训练
	public GameObject btnFeed;
	public GameObject btnWash;
	public GameObject btnRename;
	public UIInput inputName;
	public GameObject btnRelease;

	int m_iCur = 0;						// 选中的宠物 (列表中的序号)

	public static void Create()
	{
		CreateNew("Pet/PetCavePanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnPrev, gameObject, "OnButtonPrev", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnNext, gameObject, "OnButtonNext", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnFight, gameObject, "OnButtonFight", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnTrain, gameObject, "OnButtonTrain", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnSpeed, gameObject, "OnButtonSpeed", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnFeed, gameObject, "OnButtonFeed", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnWash, gameObject, "OnButtonWash", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRename, gameObject, "OnButtonRename", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRelease, gameObject, "OnButtonRelease", UIButtonMessage.Trigger.OnClick, true);
	}

	void Update()
	{
		// 孵化 / 训练倒计时
		if (Time.frameCount % 30 == 0)
		{
			Refresh();
		}
	}

	List<PetBaseInfo> GetPets()
	{
		// A fresh copy on each call, so sorting never reorders PetMain's collection.
		List<PetBaseInfo> list = new List<PetBaseInfo>(PetMain.petData.Values);
		list.Sort((a, b) => a.iIndex.CompareTo(b.iIndex));
		return list;
	}

	PetBaseInfo GetCurPet()
	{
		List<PetBaseInfo> list = GetPets();
		// Returns null when there are no pets or the selection is out of range.
		return m_iCur >= 0 && m_iCur < list.Count ? list[m_iCur] : null;
	}

	protected override void Refresh()
	{
		List<PetBaseInfo> list = GetPets();
		// With 3 pets, m_iCur 5 becomes 2 and -1 becomes 0; with no pets it is 0.
		m_iCur = Mathf.Clamp(m_iCur, 0, Mathf.Max(0, list.Count - 1));

		if (list.Count == 0)
		{
			lbPets.text = "亲，你还没有宠物！";
			return;
		}

		StringBuilder sb = new StringBuilder();
		sb.Append("宠物 ").Append(list.Count).Append('/').Append(PetMain.iMaxPetNum).Append('\n');
		for (int i = 0; i < list.Count; i++)
		{
			PetBaseInfo pet = list[i];
			// The selected row is marked with a leading arrow.
			sb.Append(i == m_iCur ? "> " : "  ").Append(pet.strName).Append(" Lv").Append(pet.iGrade);
			sb.Append("  经验").Append(pet.iXp).Append("  饱食度").Append(pet.iHunger).Append("  品质").Append(pet.iAptitude);
			switch (pet.iBaseState)
			{
			case PetBaseInfo.STATE_BORN:
				sb.Append("  孵化中 ").Append(TimeCountDown.FormatTime(pet.GetLeftTime()));
				break;
			case PetBaseInfo.STATE_TRAIN:
				sb.Append("  训练中 ").Append(TimeCountDown.FormatTime(pet.GetLeftTime()));
				break;
			default:
				break;
			}
			if (pet.iFightState == 1)
			{
				sb.Append("  [00FF00]出战[-]");
			}
			sb.Append('\n');
		}
		lbPets.text = sb.ToString();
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

	// 空闲的宠物才能操作
	PetBaseInfo GetIdlePet()
	{
		PetBaseInfo pet = GetCurPet();
		if (pet == null)
		{
			Toast.Show("亲，你还没有宠物！");
			return null;
		}
		if (pet.iBaseState != PetBaseInfo.STATE_IDLE)
		{
			// Any non-idle state other than hatching is reported as training.
			Toast.Show(pet.iBaseState == PetBaseInfo.STATE_BORN ? "宠物正在孵化中" : "宠物正在训练中");
			return null;
		}
		return pet;
	}

	void OnButtonFight()
	{
		PetBaseInfo pet = GetIdlePet();
		if (pet == null)
		{
			return;
		}

		// Works as a toggle: a pet that is fighting is sent to rest, and any other pet is sent to
		// fight.
		if (pet.iFightState == 1)
		{
			PetMain.SendPetEndFight(pet.iIndex);
		}
		else
		{
			PetMain.SendPetFight(pet.iIndex);
		}
	}

	void OnButtonTrain()
	{
		PetBaseInfo pet = GetIdlePet();
		if (pet == null)
		{
			return;
		}

		// Only one pet may train at a time.
		if (PetMain.GetTrainPet() != null)
		{
			Toast.Show("已有宠物在训练中");
			return;
		}

		List<G_PetField> fields = ScriptInfo.Table<G_PetField>();
		// Uses the first training-field type, or 1 when the table is empty.
		PetMain.SendPetTrain(pet.iIndex, fields.Count > 0 ? fields[0].iType : 1);
	}

	void OnButtonSpeed()
	{
		PetBaseInfo pet = GetCurPet();
		// Speed-up needs a training pet, so it skips the idle check.
		if (pet == null || pet.iBaseState != PetBaseInfo.STATE_TRAIN)
		{
			Toast.Show("宠物没有在训练");
			return;
		}

		PetMain.SendPetSpeedTrain(pet.iIndex);
	}

	void OnButtonFeed()
	{
		PetBaseInfo pet = GetIdlePet();
		if (pet != null)
		{
			PetMain.SendPetFeed(pet.iIndex, 1);
		}
	}

	void OnButtonWash()
	{
		PetBaseInfo pet = GetIdlePet();
		if (pet != null)
		{
			PetMain.SendPetWash(pet.iIndex);
		}
	}

	void OnButtonRename()
	{
		// Renaming does not require an idle pet.
		PetBaseInfo pet = GetCurPet();
		if (pet == null)
		{
			return;
		}

		string strName = inputName.text.Trim();
		if (strName.Length == 0)
		{
			Toast.Show("请输入宠物的新名字");
			return;
		}

		int iCardID = 0;
		// The card ID is fetched only to check that one exists; it is not sent.
		if (!PetMain.GetNameCard(ref iCardID))
		{
			Toast.Show("改名需要改名卡");
			return;
		}

		PetMain.SendNewName(pet.iIndex, strName);
	}

	void OnButtonRelease()
	{
		PetBaseInfo pet = GetIdlePet();
		if (pet != null)
		{
			// The confirm box calls DoRelease by name with the pet index, so the method name must
			// match.
			MessageBox.Show(MessageBox.MB.CONFIRM, "确定放生" + pet.strName + "吗？", gameObject, "DoRelease", pet.iIndex);
		}
	}

	void DoRelease(int iIndex)
	{
		PetMain.SendPetFree(iIndex);
	}
}
