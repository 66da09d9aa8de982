/*
 * Clan science page: a column of army-category slots on the clip panel, and a three-column grid of
 * clan science (bless) entries filtered by the chosen slot. InitDisplay builds both sets from
 * script tables and player data, then clicks the remembered slot or the first one. ShowItemTip
 * takes the chosen army, stores its camp grade in the static defaultArmy shared by every instance,
 * and runs Filter. UpdateDisplay refreshes the badge, the contribution label, any science named by
 * a NumberScience callback and an open bless dialog. The guide arrow is paused in Awake and
 * resumes only at the end of InitDisplay.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ClanViewScience : ClanWndView
{
	const int COL = 3;
	
	public UIImageButton btnDescription;

	public UIPanel pnSci;
	public UILabel lbDonate;
	UIPanel pnDlg;
	
	protected Dictionary<int, ArmySlot> dictArmySlot = new Dictionary<int, ArmySlot>();

	List<ClanScience> listEntry = new List<ClanScience>();

	static int defaultArmy = 0;
	#region MonoBehaviour methods
	void Awake()
	{
		GuideArrow.Pause();
	}
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnDescription.gameObject, gameObject, "onButtonDescription", UIButtonMessage.Trigger.OnClick, true);

		// Dialogs opened from the description button are parented to this child panel, set at z
		// -10 within the page.
		pnDlg = NGUITools.AddChild<UIPanel>(gameObject);
		pnDlg.name = "pnDialog";
		pnDlg.cachedTransform.localPosition = new Vector3(0, 0, -10);

		// Passing null skips the science-callback branch and only refreshes the badge, the label
		// and the bless dialog.
		UpdateDisplay(null);
	}
	
	void Update()
	{
		
	}
	#endregion

	void onButtonDescription()
	{
		ClanDlgDescription.Show(pnDlg.gameObject);
	}

	void AlignEntry(ClanScience entry, int index)
	{
		// Row-major placement, for example index 4 gives row 1, col 1, which is position (Size.x,
		// -Size.y).
		int row = index / COL;
		int col = index % COL;
		entry.cachedTransform.localPosition = new Vector3(col * ClanScience.Size.x, -row * ClanScience.Size.y, 0);
	}

	void Filter(int type, bool bActive)
	{
		// Only shown entries consume an index, so the visible ones pack into the grid without
		// gaps.
		int index = 0;
		foreach (ClanScience entry in listEntry)
		{
			G_FightTeamBless bless = new G_FightTeamBless();
			FightTeamStructs.G_GetFightTeamBless(entry.Data, ref bless);
			if (bless.iAdditionType == 2)
			{
				// && binds tighter than ||, so an entry with object 0 shows only for the master's
				// own occupation, and an entry whose object matches shows for any type.
				if (bless.iAdditionObj == 0 && type == TownMain.GetMasterInfo().iOccupation || bless.iAdditionObj == type)
				{
					entry.gameObject.SetActive(true);
					AlignEntry(entry, index);
					++index;
				}
				else
				{
					entry.gameObject.SetActive(false);
				}
			}
			else if (bless.iAdditionType == 1)
			{
				if (type == TownMain.GetMasterInfo().iOccupation)
				{
					entry.gameObject.SetActive(true);
					AlignEntry(entry, index);
					++index;
				}
				else
				{
					entry.gameObject.SetActive(false);
				}
			}
		}
		pnSci.GetComponent<UIDraggablePanel>().ResetPosition();
	}

	protected override IEnumerator InitDisplay()
	{
		CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>();

		int[] armys = new int[100];
		int n = ScriptInfo.GetArmyList(ref armys);

		var liArmyType = new List<int>();
		var liArmyID = new List<int>();
		// Category 0 always comes first and uses the master's occupation as its display unit.
		liArmyType.Add(0);
		liArmyID.Add(md.iOccupation);
		for (int i = 0; i < n; ++i)
		{
			G_Army armyBase = new G_Army();
			// Only the first army of each camp grade is kept, which keeps the keys added to
			// dictArmySlot below distinct.
			if (ScriptInfo.GetArmyBase(armys[i], ref armyBase) && !liArmyType.Contains(armyBase.iArmyCampGrade))
			{
				liArmyType.Add(armyBase.iArmyCampGrade);
				liArmyID.Add(armys[i]);
			}
		}

		yield return 1;

		ArmySlot[] armySlots = AssetBundleLoader.AddChildren<ArmySlot>(pnClip.gameObject, "DynamicPrefabs/UIUnit/ArmySlot", liArmyType.Count);
		for (int i = 0; i < liArmyType.Count; ++i)
		{
			ArmySlot slot = armySlots[i];
			slot.AddObj(new CMD_G_ArmyInfo() { iArmyID = liArmyID[i], iArmyGrade = 1 }, null);
			// Each slot sits 100 units below the previous one, so slot k is at y = -100k.
			slot.cachedTransform.localPosition = new Vector3(0, -100 * dictArmySlot.Count, 0);
			slot.name = liArmyType[i].ToString();
			dictArmySlot.Add(liArmyType[i], slot);
		}

		Dictionary<long, ValueType> dictArmy = PlayerData.MyData.GetDict(8);
		// Owned armies go into the slot of their camp grade, and armies with no matching slot are
		// skipped.
		foreach (CMD_G_ArmyInfo info in dictArmy.Values)
		{
			G_Army armyBase = new G_Army();
			ScriptInfo.GetArmyBase(info.iArmyID, ref armyBase);

			ArmySlot slot;
			if (dictArmySlot.TryGetValue(armyBase.iArmyCampGrade, out slot))
			{
				slot.AddObj(info, null);
			}
		}

		int[] scNum = new int[100];
		n = FightTeamStructs.GetBlessList(ref scNum);

		ClanScience[] sciences = AssetBundleLoader.AddChildren<ClanScience>(pnSci.gameObject, "DynamicPrefabs/UIUnit/ClanScience", n);
		for (int i = 0; i < n; ++i)
		{
			ClanScience entry = sciences[i];
			entry.Init(scNum[i]);
			entry.name = scNum[i].ToString();
			listEntry.Add(entry);
		}

		ArmySlot slot2;
		// defaultArmy is static, so a reopened page reselects the category picked last time.
		if (dictArmySlot.TryGetValue(defaultArmy, out slot2))
		{
			slot2.SendMessage("OnClick");
		}
		else
		{
			armySlots[0].SendMessage("OnClick");
		}

		GuideArrow.Continue();
	}

	public override void ShowItemTip(object obj)
	{
		Army army = obj as Army;
		
		if (army)
		{
			int flagID = ElmWndPower.UnitID2FlagID(army.Data.iArmyID);
			// The army counts as on when its first child sprite is tinted pure white.
			bool bOn = (army.gameObject.GetComponentInChildren<UISprite>().color == Color.white) ? true : false;
			
			G_Army gArmy = new G_Army();
			if (ScriptInfo.GetArmyBase(army.Data.iArmyID, ref gArmy))
			{
				defaultArmy = gArmy.iArmyCampGrade;
			}
			Filter(flagID, bOn);
		}
	}

	public override void UpdateDisplay(object obj)
	{
		CalcStatus();
		
		CMD_G_FightTeamMember data = ClanData.MyData.GetData<CMD_G_FightTeamMember>(6, PlayerData.MyData.UserID);
		lbDonate.text = "我的贡献值：[0E7300]" + data.iContribution + "[-]";

		//科技的回调
		if (obj is NumberScience)
		{
			NumberScience number = (NumberScience)obj;
			foreach (ClanScience entry in listEntry)
			{
				// Every entry with the callback's science ID is re-initialised, so its shown data
				// reloads.
				if(entry.Data == number.iScienceID)
				{
					entry.Init(number.iScienceID);
				}
			}
		}
		
		//祝福
		ClanDlgBless bless = Unit.goTemp.GetComponentInChildren<ClanDlgBless>();
		if (bless)
		{
			bless.UpdateDisplay();
		}
	}

	public static int GetBlessIDByAttrID(int iAdditionType, int iAdditionObj, int iAtrID)
	{
		int[] blessList = new int[100];
		int count = FightTeamStructs.GetBlessList(ref blessList);

		G_FightTeamBless bless = new G_FightTeamBless();

		for (int i = 0; i < count; ++i)
		{
			FightTeamStructs.G_GetFightTeamBless(blessList[i], ref bless);

			// A zero argument acts as a wildcard, so (2, 0, 5) returns the first bless with
			// attribute 5 and addition type 2, whatever its object.
			if ((iAtrID == 0 || bless.iAttrID == iAtrID) &&
				(iAdditionType == 0 || iAdditionType == bless.iAdditionType) &&
				(iAdditionObj == 0 || iAdditionObj == bless.iAdditionObj))
			{
				return blessList[i];
			}
		}

		// With no match, the first entry of the list is returned.
		return blessList[0];
	}
}
