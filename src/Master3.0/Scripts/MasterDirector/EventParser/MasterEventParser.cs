/*
 * Turns the server's master-related messages into client state and UI updates. MainMessage and
 * listSubMessages name the command group, and each listed sub-message has a handler method of
 * exactly the same name in this class. A handler decodes nm.byteData with Converter, writes the
 * result into PlayerData.MyData under a CLT_DataIndex category and key, and passes the changed
 * master record to TownMain.SetMasterInfo. It then refreshes any open window through MasterWnd.
 * Failure messages are turned into text through the readonly enum-to-string tables and shown as
 * toasts or message boxes. Several handlers act only when the packet's user ID matches the local
 * player, and timers are stored as absolute seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Its only fields are readonly error-text tables. Every change a handler makes goes to
/// PlayerData.MyData or to the UI through static members, so this class keeps no state between
/// messages.
/// </summary>
public class MasterEventParser : EventParser
{
	//------------------------------Application------------------------------
	readonly Dictionary<ENUM_LevelUpgradeFail,string>			ErrTxtUpgrade		=	new Dictionary<ENUM_LevelUpgradeFail, string> 
	{
		{ ENUM_LevelUpgradeFail.LUF_NO_XP, 		"经验值不足"},
		{ ENUM_LevelUpgradeFail.LUF_NO_NEXT_UPGRADE, 		"已经到达最高等级"},
	};
	/// <summary>
	/// Keyed by the same ENUM_LevelUpgradeFail as ErrTxtUpgrade, but with rank wording for the XP
	/// case. It is read by SUB_G_RANK_UPGRADE_FAIL, because rank and level failures arrive in the
	/// same CMD_G_LevelUpgradeFail struct.
	/// </summary>
	readonly Dictionary<ENUM_LevelUpgradeFail,string>			ErrTxtUpRank	=	new Dictionary<ENUM_LevelUpgradeFail, string> 
	{
		{ ENUM_LevelUpgradeFail.LUF_NO_XP, 		"声望不足"},
		{ ENUM_LevelUpgradeFail.LUF_NO_NEXT_UPGRADE, 		"已经到达最高等级"},
	};
	/// <summary>
	/// Read by SUB_G_LEARN_TALENT_FAIL using the packet's enFail field.
	/// </summary>
	readonly Dictionary<ENUM_LearnTalentFail,string>			ErrTxtLearnTalent		=	new Dictionary<ENUM_LearnTalentFail, string> 
	{
		{ ENUM_LearnTalentFail.ELT_DATA_ERROR, 		"数据错误"},
		{ ENUM_LearnTalentFail.ELT_NO_POINT, 		"潜能点数不足"},
		{ ENUM_LearnTalentFail.ELT_NO_PREV_TALENT, 		"前置神器未激活"},
		{ ENUM_LearnTalentFail.ELT_NO_MASTER_GRADE, 		"领主等级不足"},
		{ ENUM_LearnTalentFail.ELT_NO_NEED, 		"您已经激活了这个神器"},
	};
	/// <summary>
	/// Read by SUB_G_LEARN_SKILL_FAIL using the packet's enFail field.
	/// </summary>
	readonly Dictionary<ENUM_LearnSkillFail,string>			ErrTxtLearnSkill		=	new Dictionary<ENUM_LearnSkillFail, string> 
	{
		{ ENUM_LearnSkillFail.ELS_DATA_ERROR, 		"数据错误"},
		{ ENUM_LearnSkillFail.ELS_NO_POINT, 		"技魂点数不足"},
		{ ENUM_LearnSkillFail.ELS_NO_GRADE, 		"未达到需要等级"},
		{ ENUM_LearnSkillFail.ELS_NO_NEED, 		"您已经学会了这个技能"},
	};
	/// <summary>
	/// Read by SUB_G_SMITHING_EQUIP_FAIL, which shows the matching text as a toast.
	/// </summary>
	readonly Dictionary<ENUM_SmithingEquipFail,string>			ErrTxtSmithingEquip	=	new Dictionary<ENUM_SmithingEquipFail, string> 
	{
		{ ENUM_SmithingEquipFail.ESE_DATA_ERROR, 		"数据错误"},
		{ ENUM_SmithingEquipFail.ESE_NO_GOLD, 		"金币不足"},
		{ ENUM_SmithingEquipFail.ESE_NO_DIAMOND, 		"钻石不足"},
		{ ENUM_SmithingEquipFail.ESE_NO_ITEM, 		"强化石不足"},
		{ ENUM_SmithingEquipFail.ESE_MAX_LEVEL, 		"已经强化到最高等级"},
		{ ENUM_SmithingEquipFail.ESE_COOLDOWN, 		"冷却时间达到上限"},
	};
	/// <summary>
	/// Read by SUB_G_FORGE_EQUIP_FAIL, which shows the matching text as a toast.
	/// </summary>
	readonly Dictionary<ENUM_ForgeEquipFail,string>			ErrTxtForgeEquip	=	new Dictionary<ENUM_ForgeEquipFail, string> 
	{
		{ ENUM_ForgeEquipFail.EFE_DATA_ERROR, 		"数据错误"},
		{ ENUM_ForgeEquipFail.EFE_NO_GOLD, 		"金币不足"},
		{ ENUM_ForgeEquipFail.EFE_NO_DIAMOND, 		"钻石不足"},
		{ ENUM_ForgeEquipFail.EFE_NO_ITEM, 		"强化石不足"},
		{ ENUM_ForgeEquipFail.EFE_CANNOT_FORGE, 		"该装备无法洗练（等级不足/品质不足）"},
	};

	//打孔失败错误码提示
	readonly Dictionary<ENUM_PunchEquipFail,string>			ErrTxtPunchEquip	=	new Dictionary<ENUM_PunchEquipFail, string> 
	{
		{ ENUM_PunchEquipFail.EPE_DATA_ERROR, 		"数据错误"},
		{ ENUM_PunchEquipFail.EPE_NO_GOLD, 		"金币不足"},
		{ ENUM_PunchEquipFail.EPE_NO_DIAMOND, 		"钻石不足"},
		{ ENUM_PunchEquipFail.EPE_NO_ITEM, 		"强化石不足"},
		{ ENUM_PunchEquipFail.EPE_MAX_SLOT, 		"已经达到最多插孔数"},
	};

	//镶嵌失败错误码提示
	readonly Dictionary<ENUM_EmbedEquipFail,string>			ErrTxtEmbedEquip	=	new Dictionary<ENUM_EmbedEquipFail, string> 
	{
		{ ENUM_EmbedEquipFail.EEE_DATA_ERROR, 		"数据错误"},
        {ENUM_EmbedEquipFail.EEE_NO_SLOT, "背包已满！"},
        { ENUM_EmbedEquipFail.EEE_SAME_GEM, 		"同一种宝石只能镶嵌一颗"},
	};

	//继承失败错误码提示
	readonly Dictionary<ENUM_InheritEquipFail, string>		ErrTxtInheritEquip	=	new Dictionary<ENUM_InheritEquipFail, string> 
	{
		{ ENUM_InheritEquipFail.EIE_DATA_ERROR, 		"数据错误"},
		{ ENUM_InheritEquipFail.EIE_NO_SRC, 		"被继承装备的强化等级不足"},
		{ ENUM_InheritEquipFail.EIE_NO_DIFF, 		"继承的双方是同一件装备"},
	};

	//士兵升级错误码提示
	readonly Dictionary<ArmyReturnInfo, string> ErrTxtArmyUpgrade	=	new Dictionary<ArmyReturnInfo, string> 
	{
		{ ArmyReturnInfo.ARMY_ERROR_FOOD, 		"食物不足"},
		{ ArmyReturnInfo.ARMY_ERROR_GOLD, 		"金币不足"},
		{ ArmyReturnInfo.ARMY_ERROR_GOODS, 		"强化石不足"},
		{ ArmyReturnInfo.ARMY_ERROR_BUILD, 		"兵营等级不足"},
		{ ArmyReturnInfo.ARMY_ERROR_ARMY, 		"军队等级不足"},
		{ ArmyReturnInfo.ARMY_ERROR_DATA, 		"数据错误"},
	};

	//技能配置失败反馈错误码
	readonly Dictionary<ENUM_EquipSkillFail, string>		ErrTxtEquipSkill	=	new Dictionary<ENUM_EquipSkillFail, string> 
	{
		{ ENUM_EquipSkillFail.EES_DATA_ERROR, 		"数据错误"},
		{ ENUM_EquipSkillFail.EES_NO_SKILL, 		"未学会这个技能"},
		{ ENUM_EquipSkillFail.EES_POS_ERROR, 		"技能位置错误"},
	};

	//技能重置失败反馈错误码
	readonly Dictionary<ENUM_ResetSkillFail, string>		ErrTxtResetSkill	=	new Dictionary<ENUM_ResetSkillFail, string> 
	{
		{ ENUM_ResetSkillFail.ERS_DATA_ERROR, 		"数据错误"},
		{ ENUM_ResetSkillFail.ERS_NO_SKILL, 		"未学会这个技能"},
	};

	/// <summary>
	/// Read by SUB_G_RANK_REQ_FAIL. ERR_DATA_ERROR and ERR_NO_RANK map to the same text here, so
	/// the player cannot tell those two codes apart.
	/// </summary>
	readonly Dictionary<ENUM_RankSalaryFail, string> ErrTxtRankSalary = new Dictionary<ENUM_RankSalaryFail, string>
	{
		{ENUM_RankSalaryFail.ERR_DATA_ERROR, "数据错误"},
 		{ENUM_RankSalaryFail.ERR_NO_RANK, "数据错误"},
		{ENUM_RankSalaryFail.ERR_HAS_REQ, "已经领取"}
	};

	/// <summary>
	/// Read only by SUB_G_MASTER_CHARGE_TIMEOUT and shown in an OK message box.
	/// SUB_G_MASTER_CHARGE_FAIL shows server-supplied text instead of a code from this table.
	/// </summary>
	readonly Dictionary<ENUM_ChargeFail, string> ErrTxtCharge = new Dictionary<ENUM_ChargeFail, string>
	{
		{ENUM_ChargeFail.ECH_DATA_ERROR, "数据错误"},
		{ENUM_ChargeFail.ECH_TIMEOUT, "连接超时"}
	};

	/// <summary>
	/// Read by SUB_G_ENCHANT_FAIL for every code except EEN_FAIL, which that handler skips before
	/// the lookup.
	/// </summary>
	readonly Dictionary<ENUM_EnchantFail, string> ErrTxtEnchant = new Dictionary<ENUM_EnchantFail, string>
	{
		{ENUM_EnchantFail.EEN_DATA_ERROR, "数据错误"},
		{ENUM_EnchantFail.EEN_NO_DIAMOND, "钻石不足"},
		{ENUM_EnchantFail.EEN_NO_TALENTNUM, "潜能点数不足"},
		{ENUM_EnchantFail.EEN_NO_GRADE, "领主等级不足"},
		{ENUM_EnchantFail.EEN_NO_PREV, "前一个属性未激活"},
		{ENUM_EnchantFail.EEN_NO_NEXT, "已经到达最高等级"},
		{ENUM_EnchantFail.EEN_NO_GOLD, "金币不足"},
		{ENUM_EnchantFail.EEN_NO_ITEM, "缺少道具"},
		{ENUM_EnchantFail.EEN_FAIL, "运气真背，升级失败了！"},
		{ENUM_EnchantFail.EEN_NO_RES, "资源不足！"},
	};

	/// <summary>
	/// Read by SUB_G_ENCHANT_REWARD_FAIL after it casts the packet's enFail to
	/// ENUM_EnchantRewardFail. The table also holds an EER_SUCCESS text, so any code the server
	/// sends in a failure packet can be shown.
	/// </summary>
	readonly Dictionary<ENUM_EnchantRewardFail, string> ErrEnchantReward = new Dictionary<ENUM_EnchantRewardFail, string>
	{
		{ENUM_EnchantRewardFail.EER_DATA_ERROR, "数据错误"},
		{ENUM_EnchantRewardFail.EER_SUCCESS,	"奖励领取成功"},
		{ENUM_EnchantRewardFail.EER_RECEIVED,	"您已经领取过该奖励"},
		{ENUM_EnchantRewardFail.EER_FAIL,	"还没有达到领取条件，继续努力吧"},
	};

	/// <summary>
	/// Read by SUB_G_ERROE_BATTLE_ARRAY, which indexes the table directly with
	/// cg.iErrorBattleArray. Every text starts with the same "formation failed" prefix.
	/// </summary>
	readonly Dictionary<ErrorBattleArray, string> ErrTxtArray = new Dictionary<ErrorBattleArray, string>
	{
		{ ErrorBattleArray.BATTLEARRAY_ERROE_ARMYID, "布阵失败：错误的士兵信息" },
		{ ErrorBattleArray.BATTLEARRAY_ERROE_ARMY_CAMP, "布阵失败：错误的兵营信息" },
		{ ErrorBattleArray.BATTLEARRAY_ERROE_MASTER, "布阵失败：领主不在阵位" },
		{ ErrorBattleArray.BATTLEARRAY_ERROE_SAME, "布阵失败：重复的士兵" },
		{ ErrorBattleArray.BATTLEARRAY_ERROR_MAX, "布阵失败：上阵人数过多" },
	};

	/// <summary>
	/// The main command this parser answers to. Every sub-message in listSubMessages belongs to
	/// this group.
	/// </summary>
	public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_MASTER_EVENT_CITY; } }
	/// <summary>
	/// Builds a new list on every read, so callers may change the result without affecting later
	/// reads. Adding an entry here needs a same-named handler below.
	/// </summary>
	public override List<CMD_GAME> listSubMessages
	{
		get
		{
			List<CMD_GAME> list = new List<CMD_GAME>();

			list.Add(CMD_GAME.SUB_G_BUTTLE_STATUS_INFO);
			list.Add(CMD_GAME.SUB_G_MASTER_STAMINA_RECOVER);

			list.Add(CMD_GAME.SUB_G_MASTER_RESOURCE);
			list.Add(CMD_GAME.SUB_G_MASTER_UPGRADE_FAIL);
			list.Add(CMD_GAME.SUB_G_MASTER_UPGRADE_SUC);
			list.Add(CMD_GAME.SUB_G_LEARN_TALENT_FAIL);
			list.Add(CMD_GAME.SUB_G_LEARN_TALENT_SUC);
			list.Add(CMD_GAME.SUB_G_RANK_UPGRADE_FAIL);
			list.Add(CMD_GAME.SUB_G_RANK_UPGRADE_SUC);
			list.Add(CMD_GAME.SUB_G_RANK_SALARY_PUSH);
			list.Add(CMD_GAME.SUB_G_RANK_REQ_FAIL);

			list.Add(CMD_GAME.SUB_G_LEARN_SKILL_FAIL);
			list.Add(CMD_GAME.SUB_G_LEARN_SKILL_SUC);
			list.Add(CMD_GAME.SUB_G_RESET_SKILL_FAIL);
			list.Add(CMD_GAME.SUB_G_RESET_SKILL_SUC);
 
			list.Add(CMD_GAME.SUB_G_USE_ITEM_FAIL);
			list.Add(CMD_GAME.SUB_G_USE_ITEM_SUC);
			list.Add(CMD_GAME.SUB_G_USE_ITEM_BUFF);
			list.Add(CMD_GAME.SUB_G_USE_ITEM_LOSE_BUFF);
			list.Add(CMD_GAME.SUB_G_MOVE_ITEM_FAIL);
			list.Add(CMD_GAME.SUB_G_MOVE_ITEM_SUC);
			list.Add(CMD_GAME.SUB_G_SORT_BAG_SUC);
			list.Add(CMD_GAME.SUB_G_SELL_ITEM_FAIL);
			list.Add(CMD_GAME.SUB_G_SELL_ITEM_SUC);

			list.Add(CMD_GAME.SUB_G_SMITHING_EQUIP_FAIL);
			list.Add(CMD_GAME.SUB_G_SMITHING_EQUIP_SUC);
			list.Add(CMD_GAME.SUB_G_FORGE_EQUIP_FAIL);
			list.Add(CMD_GAME.SUB_G_FORGE_EQUIP_SUC);
			// 打孔
			list.Add(CMD_GAME.SUB_G_PUNCH_EQUIP_FAIL);
			list.Add(CMD_GAME.SUB_G_PUNCH_EQUIP_SUC);
			list.Add(CMD_GAME.SUB_G_EMBED_EQUIP_FAIL);
			list.Add(CMD_GAME.SUB_G_EMBED_EQUIP_SUC);

			list.Add(CMD_GAME.SUB_G_INHERIT_EQUIP_FAIL);
			list.Add(CMD_GAME.SUB_G_INHERIT_EQUIP_SUC);
			list.Add(CMD_GAME.SUB_G_INC_BAGSLOT_FAIL);
			list.Add(CMD_GAME.SUB_G_INC_BAGSLOT_SUC);

			list.Add(CMD_GAME.SUB_G_ARMY_RETURN_INFO);
			list.Add(CMD_GAME.SUB_G_UPDATA_ARMY_INFO);

			list.Add(CMD_GAME.SUB_G_BATTLE_ARRAY_INFO);
			list.Add(CMD_GAME.SUB_G_ERROE_BATTLE_ARRAY);
			list.Add(CMD_GAME.SUB_G_ARMY_INFO);
			list.Add(CMD_GAME.SUB_G_EQUIP_SKILL_FAIL);
			list.Add(CMD_GAME.SUB_G_EQUIP_SKILL_SUC);

			list.Add(CMD_GAME.SUB_G_CLEAR_CD_SUC);
			list.Add(CMD_GAME.SUB_G_CLEAR_CD_FAIL);

			// The timeout message carries an ENUM_ChargeFail code for ErrTxtCharge. The fail
			// message carries its own text.
			list.Add(CMD_GAME.SUB_G_MASTER_CHARGE_TIMEOUT);

			list.Add(CMD_GAME.SUB_G_MASTER_CHARGE_FAIL);
			list.Add(CMD_GAME.SUB_G_MASTER_CHARGE_SUC);

			// Both order messages start the platform payment. The _EX form also carries extra
			// trailing data, and the plain form passes an empty string in its place.
			list.Add(CMD_GAME.SUB_G_MASTER_CHARGE_ORDER);
			list.Add(CMD_GAME.SUB_G_MASTER_CHARGE_ORDER_EX);

			list.Add(CMD_GAME.SUB_G_ENCHANT_FAIL);
			list.Add(CMD_GAME.SUB_G_ENCHANT_SUC);

			list.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_ATTR);
			list.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_FAIL);
			list.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_SUC);
			list.Add(CMD_GAME.SUB_G_MASTER_SKILLSLOT_INC);

			list.Add(CMD_GAME.SUB_G_MASTER_ANOTHER_INFO);

			list.Add(CMD_GAME.SUB_G_CHEST_ITEM);

			list.Add(CMD_GAME.SUB_G_USE_ITEM_BROADCAST);

			list.Add(CMD_GAME.SUB_G_CD_DATA);

			return list;
		}
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Replaces the stored battle status with the decoded struct, then refreshes the master item
	/// view and the main UI. MainUI.Singleton can be null when the main UI does not exist, so that
	/// refresh is guarded.
	/// </summary>
	void SUB_G_BUTTLE_STATUS_INFO(CMD_Net_Mes nm)
	{
		PlayerData.MyData[CLT_DataIndex.MASTER_BATTLE_INFO] =
			  Converter.Bytes2Struct<CMD_G_BattleStatusData>(nm.byteData);

        MasterWnd.UpdateDisplay<MasterItem>(null);

		MainUI mainUi=MainUI.Singleton;

		if(mainUi!=null)
		{
			mainUi.UpdateDisplay();
		}

		// Shows the change from ToastPowerChange.Current to the fighting power computed now.
		ToastPowerChange.Show(ToastPowerChange.Current, MasterData.CalcMasterFightingPower());
	}

	/// <summary>
	/// Full resource sync. Each listed field of the master record is overwritten with the server's
	/// value. Fields not in the packet, such as iBagSlot, iSkillSlot and iOccupation, keep what was
	/// stored.
	/// </summary>
	void SUB_G_MASTER_RESOURCE(CMD_Net_Mes nm)
	{

		// 如果UI界面里面有领主信息显示框，则需要更新。
		CMD_G_MasterResourceData cg = Converter.Bytes2Struct<CMD_G_MasterResourceData>(nm.byteData);
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		master.iCiviliNum = cg.iCiviliNum;
		master.iCiviliGrade = cg.iCiviliGrade;
		master.iGrade = cg.iGrade;
		master.iGradeXp = cg.iGradeXp;
		master.iRank = cg.iRank;
		master.iRankXp = cg.iRankXp;
		master.iGold = cg.iGold;
		master.iDiamond = cg.iDiamond;
		master.iFood = cg.iFood;
		// The packet calls this value iTalentNum and the master record stores it as iPotential.
		// SUB_G_LEARN_TALENT_SUC and SUB_G_ENCHANT_SUC use the same mapping.
		master.iPotential = cg.iTalentNum;
		master.iSkillSoul = cg.iSkillSoul;
		master.iStamina = cg.iStamina;
		master.iFightingPower = cg.iFightingPower;
		// Unlike the other handlers here, this call passes false as a second argument to
		// SetMasterInfo.
		TownMain.SetMasterInfo(master,false);
		// The (bool) cast uses Unity's object truth test, so a window that has been destroyed
		// counts as absent and is not refreshed.
		if ((bool)MasterWnd.Wnd)
		{
			MasterWnd.Wnd.UpdateDisplay();
		}
	}

	/// <summary>
	/// Applies the stamina value only when the packet's dwUserID equals PlayerInfo.m_dwGameID. A
	/// packet for another ID is logged as an error and changes nothing.
	/// </summary>
	void SUB_G_MASTER_STAMINA_RECOVER(CMD_Net_Mes nm)
	{
		CMD_G_MasterStamina cg = Converter.Bytes2Struct<CMD_G_MasterStamina>(nm.byteData);
		if (cg.dwUserID == PlayerInfo.m_dwGameID)
		{
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
			master.iStamina = cg.iStamina;
			TownMain.SetMasterInfo(master);
		}
		else
		{
			Debug.LogError("Wrong User ID!!");
		}
	}

	/// <summary>
	/// Uses the same own-user check as the stamina handler, but updates only the master's skill
	/// slot count.
	/// </summary>
	void SUB_G_MASTER_SKILLSLOT_INC(CMD_Net_Mes nm)
	{
		CMD_G_MasterSkillSlot cg = Converter.Bytes2Struct<CMD_G_MasterSkillSlot>(nm.byteData);
		if (cg.dwUserID == PlayerInfo.m_dwGameID)
		{
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
			master.iSkillSlot = cg.iSkillSlot;
			TownMain.SetMasterInfo(master);
		}
		else
		{
			Debug.LogError("Wrong User ID!!");
		}
	}

	void SUB_G_MASTER_UPGRADE_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_LevelUpgradeFail cg = Converter.Bytes2Struct<CMD_G_LevelUpgradeFail>(nm.byteData);
		Toast.Show(ErrTxtUpgrade[cg.ucf]);
	}

	/// <summary>
	/// Writes the new level and XP into the master record and refreshes the town display. It then
	/// shows the level-up toast, resyncs and re-lays out the main UI, prompts for chests that the
	/// new level unlocks, and refreshes the building skins.
	/// </summary>
	void SUB_G_MASTER_UPGRADE_SUC(CMD_Net_Mes nm)
	{
		CMD_G_LevelUpgradeSuc cg = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		master.iGrade = cg.iLevel;
		master.iGradeXp = cg.iXp;
		TownMain.SetMasterInfo(master);
		Toast.MasterUpgrade(cg.iLevel);
        MainUI.SyncFunc(0);
        MainUI.UpdateLayout();

        // 升级宝箱解锁
        GuidePrompt.PromptChestGifts();
        BuildingDataInfo.UpdateAllBuildingSkin();
	}

	void SUB_G_LEARN_TALENT_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_LearnTalentFail cg = Converter.Bytes2Struct<CMD_G_LearnTalentFail>(nm.byteData);
		Toast.Show(ErrTxtLearnTalent[cg.enFail]);
	}

	/// <summary>
	/// A newly learned talent is stored as a new record with status 0 under its own ID. The
	/// master's remaining potential is set from the packet's iTalentNum.
	/// </summary>
	void SUB_G_LEARN_TALENT_SUC(CMD_Net_Mes nm)
	{
		CMD_G_LearnTalentSuc cg = Converter.Bytes2Struct<CMD_G_LearnTalentSuc>(nm.byteData);
		CMD_G_TalentData talent = new CMD_G_TalentData();
		talent.iID = cg.iTalentID;
		talent.iStatus = 0;
		PlayerData.MyData[CLT_DataIndex.MASTER_TALENT, talent.iID] = talent;
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		master.iPotential = cg.iTalentNum;
		TownMain.SetMasterInfo(master);
		MasterWnd.UpdateDisplay<MasterTalent>(talent.iID);

		// The `as` cast gives null when the open window is not the talent window, so the gain
		// animation plays only there.
		MasterTalent Wnd = MasterWnd.Wnd as MasterTalent;
		if (Wnd != null) Wnd.AnimationGainTalent(talent.iID);
	}

	void SUB_G_RANK_UPGRADE_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_LevelUpgradeFail cg = Converter.Bytes2Struct<CMD_G_LevelUpgradeFail>(nm.byteData);
		Toast.Show(ErrTxtUpRank[cg.ucf]);
	}

	/// <summary>
	/// Follows the same steps as the master level-up handler but writes iRank and iRankXp,
	/// refreshes the rank window with the new rank, and plays the rank-up sound.
	/// </summary>
	void SUB_G_RANK_UPGRADE_SUC(CMD_Net_Mes nm)
	{
		CMD_G_LevelUpgradeSuc cg = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);

		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);

		master.iRank = cg.iLevel;
		master.iRankXp = cg.iXp;

		TownMain.SetMasterInfo(master);
		MasterWnd.UpdateDisplay<MasterRank>(master.iRank);

		Toast.RankUpgrade(master.iRank);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_RANK_UP, AudioMain.STYLE.New);
		MainUI.UpdateLayout();
	}

	/// <summary>
	/// Gold and food are assigned from the packet, not added, so the stored amounts become exactly
	/// the server's figures.
	/// </summary>
	void SUB_G_RANK_SALARY_PUSH(CMD_Net_Mes nm)
	{
		CMD_G_RankSalary cg = Converter.Bytes2Struct<CMD_G_RankSalary>(nm.byteData);
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		master.iGold = cg.iGold;
		master.iFood = cg.iFood;
		TownMain.SetMasterInfo(master);
	}

	void SUB_G_RANK_REQ_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_RankSalaryFail cg = Converter.Bytes2Struct<CMD_G_RankSalaryFail>(nm.byteData);
		Toast.Show(ErrTxtRankSalary[cg.enFail]);
	}

	void SUB_G_LEARN_SKILL_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_LearnSkillFail cg = Converter.Bytes2Struct<CMD_G_LearnSkillFail>(nm.byteData);
		Toast.Show(ErrTxtLearnSkill[cg.enFail]);
	}

	/// <summary>
	/// Handles only the local player's packets and ignores others without logging. The record's
	/// iSkillSoul field receives cg.iSkillLevel, while the master's iSkillSoul receives the
	/// packet's pool value. For example, a skill learned at level 2 with 15 points left stores 2 on
	/// the skill and 15 on the master.
	/// </summary>
	void SUB_G_LEARN_SKILL_SUC(CMD_Net_Mes nm)
	{
		CMD_G_LearnSkillSuc cg = Converter.Bytes2Struct<CMD_G_LearnSkillSuc>(nm.byteData);
		if (cg.dwUserID == PlayerInfo.m_dwGameID)
		{
			CMD_G_SkillData skill = new CMD_G_SkillData();
			skill.iID = cg.iSkillID;
			skill.iSkillSoul = cg.iSkillLevel;
			skill.Used = cg.iUsed;
			PlayerData.MyData[CLT_DataIndex.MASTER_SKILL, skill.iID] = skill;
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
			master.iSkillSoul = cg.iSkillSoul;
			TownMain.SetMasterInfo(master);
			MasterWnd.UpdateDisplay<MasterSkill>(skill);

			GuidePrompt.PromptNewSkill(skill.iID);
		}
	}

	void SUB_G_RESET_SKILL_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_ResetSkillFail cg = Converter.Bytes2Struct<CMD_G_ResetSkillFail>(nm.byteData);
		Toast.Show(ErrTxtResetSkill[cg.enFail]);
	}

	void SUB_G_RESET_SKILL_SUC(CMD_Net_Mes nm)
	{
		CMD_G_ResetSkillSuc cg = Converter.Bytes2Struct<CMD_G_ResetSkillSuc>(nm.byteData);
		// A skill missing from MASTER_SKILL falls back to the struct's default record before it is
		// reset.
		object obj = PlayerData.MyData[CLT_DataIndex.MASTER_SKILL, cg.iSkillID];
		CMD_G_SkillData skill = obj != null ? (CMD_G_SkillData)obj : default(CMD_G_SkillData);
		// Clears the per-skill value that SUB_G_LEARN_SKILL_SUC filled from iSkillLevel. The
		// master's skill point pool is then taken from the packet.
		skill.iSkillSoul = 0;
		PlayerData.MyData[CLT_DataIndex.MASTER_SKILL, skill.iID] = skill;
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		master.iSkillSoul = cg.iSkillSoul;
		TownMain.SetMasterInfo(master);
		MasterWnd.UpdateDisplay<MasterSkill>(skill);
	}

	void SUB_G_USE_ITEM_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_UseItemFail cg = Converter.Bytes2Struct<CMD_G_UseItemFail>(nm.byteData);
		// Item-use, move and sell failures all go through the shared GSTR.dictErrorInfo table, not
		// through the tables in this class.
		Toast.Error<ENUM_UseItemFail>(GSTR.dictErrorInfo, cg.enFail);
	}

	void SUB_G_USE_ITEM_SUC(CMD_Net_Mes nm)
	{
		CMD_G_UseItemSuc cg = Converter.Bytes2Struct<CMD_G_UseItemSuc>(nm.byteData);

		CMD_G_ItemData item = new CMD_G_ItemData();
		item.key = cg.key;
		item.iIndex = cg.iIndex;

		item.iID = cg.iItemID;
		item.iCount = cg.iCount;

		// The count is read before the bag is changed, so the later difference measures exactly
		// this update.
		int old_count = MasterItem.GetItemCount(item.iID);

		// An item ID of 0 or a count of 0 means the slot was emptied. The bag entry at iIndex is
		// cleared, and so is any MASTER_EQUIP entry under the item's key.
		if (item.iID==0 || item.iCount == 0)
		{
            PlayerData.MyData[CLT_DataIndex.MASTER_BAG, item.iIndex] = null;
            PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, item.key] = null;
        }
		else
		{
			PlayerData.MyData[CLT_DataIndex.MASTER_BAG, item.iIndex] = item;
		}
		// The shop window is left alone. Every other open master window gets the updated item.
		if (MasterWnd.Wnd != null && !(MasterWnd.Wnd is ShopWnd))
		{
                MasterWnd.Wnd.UpdateDisplay(item);
        }

		// Example: holding 3 of an item and receiving an update to 5 gives new_count 2, which is
		// passed to the chat tip. Using up the last one gives 1 before and 0 after, so new_count
		// is -1.
		int new_count = MasterItem.GetItemCount(item.iID) - old_count;
		ChatMessage.UserTipsItemReceive(item.iID, new_count);

		WndBase.UpdateDisplay<WndSacrificeSub>(item);

		G_ItemBase baseItem = new G_ItemBase();
		ScriptInfo.GetItemBase(item.iID, ref baseItem);
		// A base item with iTID 4 and a count above zero triggers the new-equipment prompt.
		if (baseItem.iTID == 4 && item.iCount > 0)
		{
			GuidePrompt.PromptNewEquip(item);
		}

		// The growth-gift prompt is removed only when exactly one gift item was used up (new_count
		// -1, count 0) and its ID is in GuidePrompt.listGifts.
		if (new_count == -1 && item.iCount == 0 && GuidePrompt.listGifts.Contains(item.iID))
		{
			GuidePrompt.RemovePrompt("成长礼包");
		}

		MainUI.UpdateLayout(); // 宝箱与礼包相关
	
		Debug.Log("Update Item:" + item.iIndex + ", " + item.iID + ", " + item.iCount + "(" + new_count + ")");
	}

	void SUB_G_USE_ITEM_BUFF(CMD_Net_Mes nm)
	{
		CMD_G_UserItemBuff cg = Converter.Bytes2Struct<CMD_G_UserItemBuff>(nm.byteData);

		CMD_G_BuffData buff = new CMD_G_BuffData();
		buff.iGroup = cg.iGroup;
		buff.iID = cg.iID;
		// The server sends seconds remaining, and the client stores an absolute deadline. Example:
		// 300 seconds left while CalcTotalSeconds(now) is 1000 stores 1300.
		buff.leftTime = cg.leftTime + GlobalMethod.CalcTotalSeconds(DateTime.Now);

		// Buffs are keyed by group, so a new buff in an occupied group replaces the previous one.
		PlayerData.MyData[CLT_DataIndex.MASTER_BUFF, buff.iGroup] = buff;

		ToastSingle.Show("[00FF00]获得[-]" + Item.ColorName(cg.iID) + "效果");
		MainUI.UpdateLayout();

		// CheckBossBuff takes an array, so the single new buff is wrapped in a one-element array.
		WndBossEffect.CheckBossBuff(new CMD_G_BuffData[] { buff });

		MasterWnd.UpdateDisplay<BuffList>(buff);
	}

	void SUB_G_USE_ITEM_LOSE_BUFF(CMD_Net_Mes nm)
	{
		CMD_G_UserItemBuff cg = Converter.Bytes2Struct<CMD_G_UserItemBuff>(nm.byteData);
		// Removes the buff by group, matching how SUB_G_USE_ITEM_BUFF stores it.
		PlayerData.MyData[CLT_DataIndex.MASTER_BUFF, cg.iGroup] = null;
		ToastSingle.Show("[FF0000]失去[-]" + Item.ColorName(cg.iID) + "效果");
		MainUI.UpdateLayout();
	}

	void SUB_G_MOVE_ITEM_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_UseItemFail cg = Converter.Bytes2Struct<CMD_G_UseItemFail>(nm.byteData);
		Toast.Error<ENUM_UseItemFail>(GSTR.dictErrorInfo, cg.enFail);
		// After a failed move, PutItemBack is called so the bag UI does not show the item in a
		// place the server rejected.
		MasterItem.PutItemBack();
	}

	void SUB_G_MOVE_ITEM_SUC(CMD_Net_Mes nm)
	{
		CMD_G_MoveItemSuc cg = Converter.Bytes2Struct<CMD_G_MoveItemSuc>(nm.byteData);

		// Reads both bag slots, gives each item the other's index and stores them swapped. A
		// record with ID 0 is stored as null. Example: a sword at 5 moved to an empty slot 8
		// leaves slot 5 null and stores the sword at 8 with iIndex 8.
		CMD_G_ItemData itemSrc = PlayerData.MyData.GetData<CMD_G_ItemData>(CLT_DataIndex.MASTER_BAG, cg.iIdxSrc);
		CMD_G_ItemData itemDst = PlayerData.MyData.GetData<CMD_G_ItemData>(CLT_DataIndex.MASTER_BAG, cg.iIdxDst);
		itemDst.iIndex = cg.iIdxSrc;
		itemSrc.iIndex = cg.iIdxDst;
		PlayerData.MyData[CLT_DataIndex.MASTER_BAG, cg.iIdxSrc] = itemDst.iID == 0 ? null : (ValueType)itemDst;
		PlayerData.MyData[CLT_DataIndex.MASTER_BAG, cg.iIdxDst] = itemSrc.iID == 0 ? null : (ValueType)itemSrc;

		BagSlot slotSrc = MasterItem.SearchItemSlot(cg.iIdxSrc);
		BagSlot slotDst = MasterItem.SearchItemSlot(cg.iIdxDst);
		// The visual slots are swapped only after the data has been swapped.
		MasterItem.SwapItem(slotSrc, slotDst);

		GuidePrompt.RemovePrompt("新装备！");
		// The equip sound plays when either non-empty item's new index is below 100.
		if ((itemSrc.iID != 0 && itemSrc.iIndex < 100) || (itemDst.iID != 0 && itemDst.iIndex < 100))
		{
			AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_EQUIP_SUC, AudioMain.STYLE.New);
		}
	}

	void SUB_G_SORT_BAG_SUC(CMD_Net_Mes nm)
	{
		// Rebuilds the whole bag from the packet, keyed by each item's iIndex, and replaces the
		// stored category. A null array gives an empty bag, and Dictionary.Add throws if two items
		// share an index.
		CMD_G_ItemData[] cg = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData, 0);
		Dictionary<long, ValueType> dict = new Dictionary<long, ValueType>();
		if(cg != null)
			for (int i = 0; i < cg.Length; i++) dict.Add(cg[i].iIndex, cg[i]);
		PlayerData.MyData[CLT_DataIndex.MASTER_BAG] = dict;
		// The open master window is asked to redraw everything through Unity's SendMessage
		// "ShowAll".
		MasterWnd.Wnd.gameObject.SendMessage("ShowAll");
		GuidePrompt.RemovePrompt("新装备！");
	}

	void SUB_G_SELL_ITEM_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_SellItemFail cg = Converter.Bytes2Struct<CMD_G_SellItemFail>(nm.byteData);
		Toast.Error<ENUM_UseItemFail>(GSTR.dictErrorInfo, cg.enFail);
	}

	void SUB_G_SELL_ITEM_SUC(CMD_Net_Mes nm)
	{
		// Only gold changes on a sale, and it is set to the server's value. The bag itself is
		// updated by other messages.
		CMD_G_SellItemSuc cg = Converter.Bytes2Struct<CMD_G_SellItemSuc>(nm.byteData);
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		master.iGold = cg.iGold;
		TownMain.SetMasterInfo(master);
	}

	//装备强化失败错误码提示
	void SUB_G_SMITHING_EQUIP_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_SmithingEquipFail cg = Converter.Bytes2Struct<CMD_G_SmithingEquipFail>(nm.byteData);
		Toast.Show(ErrTxtSmithingEquip[cg.enFail]);
	}

    //装备强化成功
	void SUB_G_SMITHING_EQUIP_SUC(CMD_Net_Mes nm)
	{
		// If an equipment record exists, only its level changes. Otherwise a new record is built
		// with the key and level.
		CMD_G_SmithingEquipSuc cg = Converter.Bytes2Struct<CMD_G_SmithingEquipSuc>(nm.byteData);
		object obj = PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, cg.key];
		CMD_G_EquipData equip = new CMD_G_EquipData();
		if (obj != null)
		{
			equip = (CMD_G_EquipData)obj;
			equip.iLevel = cg.iLevel;
		}
		else
		{
			// New equipment records get a six-entry Gem array and a two-entry Forge array, the
			// same shape the punch, embed, inherit and forge handlers give a record they create.
			equip.Gem = new int[6];
			equip.Forge = new CMD_G_Forge[2];
			equip.key = cg.key;
			equip.iLevel = cg.iLevel;
		}

        PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, equip.key] = equip;

		MasterWnd.UpdateDisplay<MasterSmithing>(equip);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STRENGTHEN_SUC, AudioMain.STYLE.New);
        // The smithing window instance is fetched again to play its success animation after the
        // display refresh.
        MasterWnd.GetInstance<MasterSmithing>().PlayAnimation();
    }

	//装备洗练失败错误码提示
	void SUB_G_FORGE_EQUIP_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_ForgeEquipFail cg = Converter.Bytes2Struct<CMD_G_ForgeEquipFail>(nm.byteData);
		Toast.Show(ErrTxtForgeEquip[cg.enFail]);
	}

	void SUB_G_FORGE_EQUIP_SUC(CMD_Net_Mes nm)
	{
		// The confirm flag chooses between four outcomes: replace, pending result, cancel and
		// delete. Any other flag value changes nothing.
		CMD_G_ForgeEquipSuc cg = Converter.Bytes2Struct<CMD_G_ForgeEquipSuc>(nm.byteData);
		if (cg.confirmFlag == ENUM_ForgeEquipConfirm.EFEC_REPLACE)
		{
			// Replace first drops the pending forge result for this key, then writes the packet's
			// Forge values into the stored equipment.
			PlayerData.MyData[CLT_DataIndex.MASTER_TEMPFORGE, cg.key] = null;
			CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, cg.key);
			equip.key = cg.key;
			equip.Forge = cg.Forge;
			// A stored record may have no Gem array, so one is created before storing to keep the
			// six-entry shape.
			if (equip.Gem == null)
			{
				equip.Gem = new int[6];
			}
			PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, cg.key] = equip;
			MasterWnd.UpdateDisplay<MasterForge>(equip);
			AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STRENGTHEN_SUC, AudioMain.STYLE.New);
        }
        else if (cg.confirmFlag == ENUM_ForgeEquipConfirm.EFEC_TEMP_SUCCESS)
		{
			// A pending result is kept in MASTER_TEMPFORGE under the equipment key until a later
			// replace or cancel message clears it.
			G_ForgeData Forge = new G_ForgeData();
			Forge.key = cg.key;
			Forge.Forge = cg.Forge;
			PlayerData.MyData[CLT_DataIndex.MASTER_TEMPFORGE, cg.key] = Forge;

			CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, cg.key);// 如果是一键洗练，这时候对应的e=equip还是Key为0的空对象
			// Key 0 is how these handlers recognise that no equipment record was stored. In that
			// case a record with the standard arrays is created before the display is refreshed.
			if (equip.key != 0)
			{
				MasterWnd.UpdateDisplay<MasterForge>(equip);
			}
			else
			{
				equip.key = cg.key;
				equip.Gem = new int[6];
				equip.Forge = new CMD_G_Forge[2];
				PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, cg.key] = equip;
				MasterWnd.UpdateDisplay<MasterForge>(equip);
			}

			Toast.Success(CMD_GAME.SUB_G_FORGE_EQUIP_SUC);
		}
		else if (cg.confirmFlag == ENUM_ForgeEquipConfirm.EFEC_CANCLE)
		{
			PlayerData.MyData[CLT_DataIndex.MASTER_TEMPFORGE, cg.key] = null;
			MasterWnd.UpdateDisplay<MasterForge>(PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, cg.key));
		}
		else if (cg.confirmFlag == ENUM_ForgeEquipConfirm.EFEC_DELETE)
		{
			// Delete clears the whole MASTER_TEMPFORGE category, not just one key.
			PlayerData.MyData[CLT_DataIndex.MASTER_TEMPFORGE] = null;
		}


	}

	//装备打孔失败错误码提示
	void SUB_G_PUNCH_EQUIP_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_PunchEquipFail cg = Converter.Bytes2Struct<CMD_G_PunchEquipFail>(nm.byteData);
		Toast.Show(ErrTxtPunchEquip[cg.enFail]);
	}

	void SUB_G_PUNCH_EQUIP_SUC(CMD_Net_Mes nm)
	{
		CMD_G_PunchEquipSuc cg = Converter.Bytes2Struct<CMD_G_PunchEquipSuc>(nm.byteData);
		// Sets the slot count on the stored equipment, or creates a record with the standard
		// arrays if key 0 shows none exists.
		CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, cg.key);
		if (equip.key != 0)
		{
			equip.nSlot = cg.nSlot;
		}
		else
		{
			equip.Gem = new int[6];
			equip.Forge = new CMD_G_Forge[2];
			equip.key = cg.key;
			equip.nSlot = cg.nSlot;
		}

		PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, equip.key] = equip;
		MasterWnd.UpdateDisplay<MasterEmbed>(equip);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_PUNCH_SUC, AudioMain.STYLE.New);
	}

	//装备镶嵌失败错误码提示
	void SUB_G_EMBED_EQUIP_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_EmbedEquipFail cg = Converter.Bytes2Struct<CMD_G_EmbedEquipFail>(nm.byteData);
		Toast.Show(ErrTxtEmbedEquip[cg.enFail]);
	}

	void SUB_G_EMBED_EQUIP_SUC(CMD_Net_Mes nm)
	{
		CMD_G_EmbedEquipSuc cg = Converter.Bytes2Struct<CMD_G_EmbedEquipSuc>(nm.byteData);
		CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, cg.key);
		// Writes the gem ID into Gem[cg.iSlot]. On a newly created record the array has six
		// entries, so only slots 0 to 5 fit.
		if (equip.key != 0)
		{
			equip.Gem[cg.iSlot] = cg.iGemID;
		}
		else
		{
			equip.Gem = new int[6];
			equip.Forge = new CMD_G_Forge[2];
			equip.key = cg.key;
			equip.Gem[cg.iSlot] = cg.iGemID;
		}

		PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, equip.key] = equip;
		MasterWnd.UpdateDisplay<MasterEmbed>(equip);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_PUNCH_SUC, AudioMain.STYLE.New);
		// Only a nonzero gem ID shows the success toast.
		if (cg.iGemID != 0) Toast.Success(CMD_GAME.SUB_G_EMBED_EQUIP_SUC);
    }

	//继承失败错误码提示
	void SUB_G_INHERIT_EQUIP_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_InheritEquipFail cg = Converter.Bytes2Struct<CMD_G_InheritEquipFail>(nm.byteData);
		Toast.Show(ErrTxtInheritEquip[cg.enFail]);
	}

	void SUB_G_INHERIT_EQUIP_SUC(CMD_Net_Mes nm)
	{
		CMD_G_InheritEquipSuc cg = Converter.Bytes2Struct<CMD_G_InheritEquipSuc>(nm.byteData);
		// The source equipment must already be stored. If it is missing, the handler logs and
		// returns before writing anything, so the destination is also left unchanged.
		CMD_G_EquipData equip = PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, cg.keySrc);
		if (equip.key != 0)
		{
			equip.iLevel = cg.iLvSrc;
		}
		else
		{
			Debug.LogError("Data Error!");
			return;
		}
		
		PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, equip.key] = equip;

		// The same variable is reused for the destination. A missing destination record is created
		// with the standard arrays and its new level.
		equip = PlayerData.MyData.GetData<CMD_G_EquipData>(CLT_DataIndex.MASTER_EQUIP, cg.keyDst);
		if (equip.key != 0)
		{
			equip.iLevel = cg.iLvDst;
		}
		else
		{
			equip.Gem = new int[6];
			equip.Forge = new CMD_G_Forge[2];
			equip.key = cg.keyDst;
			equip.iLevel = cg.iLvDst;
		}

		PlayerData.MyData[CLT_DataIndex.MASTER_EQUIP, equip.key] = equip;

		MasterWnd.UpdateDisplay<MasterInherit>();
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_PUNCH_SUC, AudioMain.STYLE.New);
		// The toast is chosen from the incoming message's own sub ID.
		Toast.Success((CMD_GAME)nm.dwSubID);
	}

	void SUB_G_INC_BAGSLOT_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_IncBagSlotFail cg = Converter.Bytes2Struct<CMD_G_IncBagSlotFail>(nm.byteData);
		// Bag-slot failures use the GSTR.ErrTxtIncBagSlot table and an OK message box instead of a
		// toast.
		MessageBox.Show(MessageBox.MB.OK, GSTR.ErrTxtIncBagSlot[cg.enFail]);
	}

	void SUB_G_INC_BAGSLOT_SUC(CMD_Net_Mes nm)
	{
		CMD_G_IncBagSlotSuc cg = Converter.Bytes2Struct<CMD_G_IncBagSlotSuc>(nm.byteData);
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		// Both the new slot count and the diamond balance are taken from the server.
		master.iBagSlot = cg.nSlot;
		master.iDiamond = cg.iDiamond;
		TownMain.SetMasterInfo(master);
		MasterWnd.UpdateDisplay<MasterItem>();
	}

	void SUB_G_ARMY_INFO(CMD_Net_Mes nm)
	{
		// Stores only armies that are not already in MASTER_ARMY. Each new one gets a prompt and a
		// chat tip, and existing entries are never overwritten. A null array does nothing.
		CMD_G_ArmyInfo[] cg = Converter.Bytes2Structs<CMD_G_ArmyInfo>(nm.byteData, 0);
		if (cg != null)
		{
			CMD_G_ArmyInfo info = new CMD_G_ArmyInfo();
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
			info.iArmyID = master.iOccupation;
			info.iArmyGrade = master.iGrade;
			foreach (CMD_G_ArmyInfo army in cg)
			{
				if (!PlayerData.MyData.hasData(CLT_DataIndex.MASTER_ARMY, army.iArmyID))
				{
					PlayerData.MyData[CLT_DataIndex.MASTER_ARMY, army.iArmyID] = army;
					GuidePrompt.PromptNewArmy(army.iArmyID);
					ChatMessage.UserTipsNewArmy();
				}
			}
		}
	}

	void SUB_G_ARMY_RETURN_INFO(CMD_Net_Mes nm)
	{
		CMD_G_ArmyReturnInfo cg = Converter.Bytes2Struct<CMD_G_ArmyReturnInfo>(nm.byteData);
		// The packet carries a plain integer, which is cast to ArmyReturnInfo before the lookup.
		Toast.Show(ErrTxtArmyUpgrade[(ArmyReturnInfo)cg.iArmyInfo]);
	}


	void SUB_G_UPDATA_ARMY_INFO(CMD_Net_Mes nm)
	{
		CMD_G_UpdataArmyInfo cg = Converter.Bytes2Struct<CMD_G_UpdataArmyInfo>(nm.byteData);
		CMD_G_ArmyInfo info = new CMD_G_ArmyInfo
		{
			iArmyID = cg.Armyinfo.iArmyID,
			iArmyGrade = cg.Armyinfo.iArmyGrade
		};
		// The old army entry is cleared before the new one is written. When both IDs are equal,
		// this order leaves the upgraded entry in place, whereas the reverse order would erase it.
		PlayerData.MyData[CLT_DataIndex.MASTER_ARMY, cg.iOldArmyID] = null;
		PlayerData.MyData[CLT_DataIndex.MASTER_ARMY, info.iArmyID] = info;
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		master.iFood = cg.iFood;
		master.iGold = cg.iGold;
		TownMain.SetMasterInfo(master);
		// An unchanged army ID means the army levelled up in place and plays the training
		// animation. A changed ID means it advanced, which shows a toast.
		if (cg.iOldArmyID == cg.Armyinfo.iArmyID)
		{
			MasterWnd.GetInstance<ArmyTrainWnd>().PlayAnimation();
		}
		else
		{
			Toast.Show("军队进阶成功！");
		}

		MasterWnd.UpdateDisplay<ArmyTrainWnd>(info);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_ARMYUP, AudioMain.STYLE.New);
    }

	void SUB_G_ERROE_BATTLE_ARRAY(CMD_Net_Mes nm)
	{
		CMD_G_ErrorBattleArray cg = Converter.Bytes2Struct<CMD_G_ErrorBattleArray>(nm.byteData);
		Toast.Show(ErrTxtArray[cg.iErrorBattleArray]);
	}

	void SUB_G_BATTLE_ARRAY_INFO(CMD_Net_Mes nm)
	{
		// The battle array data is parsed by MasterMessage as if it came under MAIN_G_ENTER_ENV.
		// The array window is then refreshed with no particular item.
		MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_BATTLE_ARRAY_INFO, nm);

		MasterWnd.UpdateDisplay<MasterArray>((object)null);
	}

	void SUB_G_EQUIP_SKILL_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_EquipSkillFail cg = Converter.Bytes2Struct<CMD_G_EquipSkillFail>(nm.byteData);
		MessageBox.Show(MessageBox.MB.OK, ErrTxtEquipSkill[cg.enFail]);
	}

	void SUB_G_EQUIP_SKILL_SUC(CMD_Net_Mes nm)
	{
		CMD_G_EquipSkillSuc cg = Converter.Bytes2Struct<CMD_G_EquipSkillSuc>(nm.byteData);
		Dictionary<int, CMD_G_SkillData> dirtySkill = new Dictionary<int, CMD_G_SkillData>();
		// Gives each listed skill a slot number, counting from 1, and stops at the first 0.
		// Example: IDs {12, 7, 0} give skill 12 Used 1 and skill 7 Used 2. An ID after a 0 gets no
		// number but still counts as listed in the second pass.
		int index = 1;
		foreach (int iSkillID in cg.iSkillID)
		{
			if (iSkillID == 0) break;
			CMD_G_SkillData skill = PlayerData.MyData.GetData<CMD_G_SkillData>(CLT_DataIndex.MASTER_SKILL, iSkillID);
			skill.Used = index++;
			PlayerData.MyData[CLT_DataIndex.MASTER_SKILL, iSkillID] = skill;
		}
		Dictionary<long, ValueType> dict = PlayerData.MyData.GetDict(CLT_DataIndex.MASTER_SKILL);
		// isLose becomes true when the stored skill appears in the packet's list. Every skill not
		// in the list with a nonzero Used is reset to 0.
		foreach (CMD_G_SkillData skill in dict.Values)
		{
			bool isLose = false;
			foreach (int iSkillID in cg.iSkillID)
			{
				if (skill.iID == iSkillID)
				{
					isLose = true;
					break;
				}
			}
			if (!isLose)
			{
				if (skill.Used != 0)
				{
					CMD_G_SkillData newSkill = skill;
					newSkill.Used = 0;
					dirtySkill.Add(newSkill.iID, newSkill);
				}
			}
		}
		// The resets are gathered in dirtySkill and written after the scan, so the dictionary
		// being enumerated is not written to during the loop.
		foreach (CMD_G_SkillData skill in dirtySkill.Values)
			PlayerData.MyData[CLT_DataIndex.MASTER_SKILL, skill.iID] = skill;
		MasterWnd.UpdateDisplay<MasterSkill>(null);
		Toast.Show("技能配置成功");
	}

	void SUB_G_CLEAR_CD_SUC(CMD_Net_Mes nm)
	{
		CMD_G_ClearCDSuc c = Converter.Bytes2Struct<CMD_G_ClearCDSuc>(nm.byteData);
		// For the local player only, the cooldown entry of this type is removed and the diamond
		// cost is applied by taking the server's balance.
		if (c.dwUserID == PlayerInfo.m_dwGameID)
		{
			PlayerData.MyData[CLT_DataIndex.MASTER_COOLDOWN, c.iType] = null;
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
			master.iDiamond = c.iDiamond;
			TownMain.SetMasterInfo(master);
			MasterWnd.UpdateDisplay<MasterSmithing>();
		}
	}

	void SUB_G_CLEAR_CD_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_ClearCDFail c = Converter.Bytes2Struct<CMD_G_ClearCDFail>(nm.byteData);
		// Only the not-enough-diamonds code shows a message. Other failure codes are ignored.
		if (c.enFail == ENUM_ClearCDFail.ECC_NO_DIAMOND)
		{
			Toast.Show("钻石不足");
		}
	}

	void SUB_G_MASTER_CHARGE_TIMEOUT(CMD_Net_Mes nm)
	{
		CMD_G_ChargeFail c = Converter.Bytes2Struct<CMD_G_ChargeFail>(nm.byteData);
		if (c.dwUserID == PlayerInfo.m_dwGameID)
		{
			MessageBox.Show(MessageBox.MB.OK, ErrTxtCharge[c.enFail]);
		}
	}

	void SUB_G_MASTER_CHARGE_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_ChargeFailDesc c = Converter.Bytes2Struct<CMD_G_ChargeFailDesc>(nm.byteData);
		// The failure text comes from the server as bytes and is shown as an error message box.
		MessageBox.Show(MessageBox.MB.ERR, Converter.Bytes2String(c.cFailDesc));
	}

	void SUB_G_MASTER_CHARGE_SUC(CMD_Net_Mes nm)
	{
		CMD_G_ChargeSuc c = Converter.Bytes2Struct<CMD_G_ChargeSuc>(nm.byteData);
		if (c.dwUserID == PlayerInfo.m_dwGameID)
		{
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
			// The old balance is kept to show how much was gained. Example: going from 100 to 160
			// reports 60 diamonds.
			int oldDiamond = master.iDiamond;
			master.iDiamond = c.iDiamond;
			TownMain.SetMasterInfo(master);
			MasterWnd.UpdateDisplay<ChargeWnd>();
			MessageBox.Show(MessageBox.MB.OK, "充值成功!\0" + "您获得了[00FF00]" + (master.iDiamond - oldDiamond) + "[-]钻石！");
		}
	}

	void SUB_G_MASTER_CHARGE_ORDER(CMD_Net_Mes nm)
	{
		CMD_G_ChargeOrder c = Converter.Bytes2Struct<CMD_G_ChargeOrder>(nm.byteData);
		if (c.dwUserID == PlayerInfo.m_dwGameID)
		{
			// RealTrim takes the order bytes by ref and returns them as a string, which goes with
			// the product ID to the payment entry.
			string order = Converter.RealTrim(ref c.cOrder);
			Debug.Log("Order Confirm: " + order);
			ChargeWnd.CallPayEntry(c.iPID, order, string.Empty);
		}
	}

	void SUB_G_MASTER_CHARGE_ORDER_EX(CMD_Net_Mes nm)
	{
		// Unpack takes the struct off the front of nm.byteData by ref. Whatever bytes remain are
		// then read as the extra string ex.
		CMD_G_ChargeOrder c = Converter.Unpack<CMD_G_ChargeOrder>(ref nm.byteData);
		string ex = Converter.Bytes2String(nm.byteData);
		if (c.dwUserID == PlayerInfo.m_dwGameID)
		{
			string order = Converter.RealTrim(ref c.cOrder);
			Debug.Log("Order Confirm: " + order + ":" + ex);
			ChargeWnd.CallPayEntry(c.iPID, order, ex);
		}
	}

	void SUB_G_ENCHANT_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_EnchantFail c = Converter.Bytes2Struct<CMD_G_EnchantFail>(nm.byteData);
		// EEN_FAIL gets no toast here. Every other code is looked up in ErrTxtEnchant.
		if (c.enFail != ENUM_EnchantFail.EEN_FAIL)
		{
			Toast.Show(ErrTxtEnchant[c.enFail]);
		}
	}

	void SUB_G_ENCHANT_SUC(CMD_Net_Mes nm)
	{
		CMD_G_EnchantSuc c = Converter.Bytes2Struct<CMD_G_EnchantSuc>(nm.byteData);

		//获取对应值得key
		long key = GlobalMethod.CombineInt32(c.iBID, c.iIDX);
		CMD_G_EnchantData enchant;
		// A slot not stored yet starts at grade -1, so any grade of 0 or more from the server
		// counts as a rise.
		if (!PlayerData.MyData.tryGetData(CLT_DataIndex.MASTER_ENCHANT, key, out enchant))
		{
			enchant.iBID = c.iBID; enchant.iIDX = c.iIDX; enchant.iGrade = -1;
		}
		//如果附魔等级大于之前的
		if (c.iGrade > enchant.iGrade)
		{
			enchant.iFailCount = 0;
			enchant.iGrade = c.iGrade;
			MasterEnchant menchant = MasterWnd.Wnd as MasterEnchant;
			if (menchant)
			{
				menchant.PlayAnimation();
				MasterEnchantSuc.Create(menchant.gameObject, enchant); // 附魔成功动画特效
			}
			// 如果激活的是第一个附魔位（一级附魔位），在消息栏中提示
			if (enchant.iIDX == 1 && enchant.iGrade == 0)
			{
				ToastSingle.Show("新的附魔位激活！[00FF00]【" + GWord.dictEnchantType[enchant.iBID] + "】[-]");
			}
		}
		else
		{
			enchant.iFailCount++;
			Toast.EnchantFail();
		}

		//更新对应位置的值
		PlayerData.MyData[CLT_DataIndex.MASTER_ENCHANT, key] = enchant;

		//更新领主资源
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(CLT_DataIndex.MASTER_INFO);
		// Diamonds, gold and potential are replaced with the server's values after every attempt,
		// whether the grade rose or not.
		master.iDiamond = c.iDiamond;
		master.iGold = c.iGold;
		master.iPotential = c.iTalentNum;
		TownMain.SetMasterInfo(master);
		//更新数据
		MasterWnd.UpdateDisplay<MasterEnchant>(enchant);

		Debug.Log(string.Format("Enchant: {0}.{1} Lv{2}; FAIL:{3}", enchant.iBID, enchant.iIDX, enchant.iGrade, enchant.iFailCount));
	}

	void SUB_G_ENCHANT_REWARD_FAIL(CMD_Net_Mes nm)
	{
		CMD_G_EnchantReward_Fail cg = Converter.Bytes2Struct<CMD_G_EnchantReward_Fail>(nm.byteData);
		Toast.Show(ErrEnchantReward[(ENUM_EnchantRewardFail)cg.enFail]);
	}

	void SUB_G_ENCHANT_REWARD_SUC(CMD_Net_Mes nm)
	{
		CMD_G_EnchantReward_Suc cg = Converter.Bytes2Struct<CMD_G_EnchantReward_Suc>(nm.byteData);
		//更新数据
		PlayerData.MyData[CLT_DataIndex.MASTER_ENCHANT_REWARD, cg.iIndex] = cg.iIndex;

		TowerNetMsg.SetNomalReward(cg.resReward);

		MasterEnchant enchant = MasterWnd.Wnd as MasterEnchant;
		if (enchant)
		{
			enchant.PlayAnimationAchieve();
			enchant.InitBody();//刷新小人
		}

		// The reward list is looked for through MasterWnd2.InstanceEx, separately from
		// MasterWnd.Wnd, and is refreshed only if it is open.
		MasterEnchantReward reward = MasterWnd2.InstanceEx as MasterEnchantReward;
		if (reward)
		{
			//更新UI
			reward.UpdateDisplay(cg.iIndex);
		}
	}

	void SUB_G_ENCHANT_REWARD_ATTR(CMD_Net_Mes nm)
	{
		// Marks the reward as obtained and plays the mystery animation. A zero index stores
		// nothing and plays nothing.
		CMD_G_EnchantReward_Attr cg = Converter.Bytes2Struct<CMD_G_EnchantReward_Attr>(nm.byteData);
		//奖励为0表示没有获取奖励或者玩家没有达到领取的条件
		if (cg.iIndex != 0)
		{
			//更新数据
			PlayerData.MyData[CLT_DataIndex.MASTER_ENCHANT_REWARD, cg.iIndex] = cg.iIndex;

			MasterEnchant enchant = MasterWnd.Wnd as MasterEnchant;
			if (enchant)
			{
				enchant.PlayAnimationMystery();
			}
		}
	}

	void SUB_G_MASTER_ANOTHER_INFO(CMD_Net_Mes nm)
	{
		// Starts from a default PVPUserInfo, so a message with a nonzero dwDataSize but an empty
		// byteData still opens the info window with empty fields.
		PVPUserInfo info= new PVPUserInfo();

		// A size of zero means the server found no such player. The handler shows a toast and
		// opens nothing.
		if (nm.dwDataSize == 0)
		{
			Toast.Show("玩家信息不存在");
			return;
		}
		if (nm.byteData.Length != 0)
			info = Converter.Bytes2Struct<PVPUserInfo>(nm.byteData);
		// If WndMasterInfo.mIsMove is set, the existing window is shown with an offset: -15 when
		// the "WndSocial" window exists, otherwise 0. If it is not set, a new info window is
		// created.
		if (WndMasterInfo.mIsMove)
		{
			int mMoveDistance = 0;
			if (SocialWnd.GetWndClass("WndSocial") != null)
			{
				mMoveDistance = -15;
			}
			WndMasterInfo.Show(mMoveDistance, info);
		}
		else
		WndMasterInfo.Create(info, null, null);
	}

	void SUB_G_CHEST_ITEM(CMD_Net_Mes nm)
	{
		// Packet layout: an int chest type followed by LackRes records until no bytes are left.
		// Each Unpack call shortens data through ref, which is what ends the loop.
		byte[] data = nm.byteData;
		int type = Converter.Unpack<int>(ref data);
		List<LackRes> list=new List<LackRes>();
		while (data.Length > 0)
		{
			list.Add(Converter.Unpack<LackRes>(ref data));
		}
		MasterEventSender.AnimationChest = 0;//领取的时候重置该值，防止后端没收到动画播完的消息而不能取消Mask
		LackRes[] arry = list.ToArray();
		switch (type)
		{
			case 1: //魔石宝箱
				OpeningMagicBox.Create(arry);
				break;
			case 2: //符石宝箱
				OpeningRuneBag.Create(arry);
				break;
			// Any other type dequeues one toast and returns early, so ClearQueue is not called on
			// this path.
			default:
				Toast.Dequeue();
				return;
		}
		Toast.ClearQueue();
	}

	void SUB_G_CD_DATA(CMD_Net_Mes nm)
	{
		// The remaining seconds become an absolute deadline before storing. Example: leftTime 60
		// at CalcTotalSeconds 5000 is stored as 5060, and the log prints 60 again by subtracting
		// sec.
		CMD_G_CooldownData cd = Converter.Bytes2Struct<CMD_G_CooldownData>(nm.byteData);
		long sec = GlobalMethod.CalcTotalSeconds(DateTime.Now);
		cd.leftTime += sec;
		PlayerData.MyData[CLT_DataIndex.MASTER_COOLDOWN, cd.iType] = cd;
		Debug.Log(string.Format("CD:{0}, Time:{1}", cd.iType, cd.leftTime - sec));

		// Unity's object truth test skips the refresh when no master window is open or it has been
		// destroyed.
		if (MasterWnd.Wnd) MasterWnd.Wnd.UpdateDisplay(cd);
	}

	void SUB_G_USE_ITEM_BROADCAST(CMD_Net_Mes nm)
	{
		// The uint user ID and then the int item entry are read in that order from the front of
		// nm.byteData.
		uint uid = Converter.Unpack<uint>(ref nm.byteData);
		int itemEntry = Converter.Unpack<int>(ref nm.byteData);
		Debug.Log(string.Format("Player {0} use {1}", uid, itemEntry));
		float scale = 1.0f;
		// Items with iQuality of 2 or less get fireworks at 0.8 scale. Higher qualities use full
		// scale.
		if (Item.GetBase(itemEntry).iQuality <= 2) scale = 0.8f;
		FxCivilUpgrade.AddFireWork(scale);

		// The local player's own broadcast also closes the current master window. This check uses
		// PlayerData.MyData.UserID rather than PlayerInfo.m_dwGameID.
		if (uid == PlayerData.MyData.UserID) MasterWnd.CloseCurWnd();
	}
}
