/*
 * Handles the burst of sub-messages the server sends under the enter-environment main message.
 * Each handler deserializes one payload with Converter and stores it in a slot of
 * PlayerData.MyData, PlayerData.GlobalData or ClanData.MyData. Most handlers build a fresh
 * dictionary per slot, so a repeated message replaces earlier data instead of merging with it.
 * Some handlers read what others stored: the army handler reads MASTER data, the summon handlers
 * write into the ClanData that SUB_G_FIGHTTEAM_BASE creates, and SUB_G_ENTER_FINISH reads battle
 * status and clan data. Those handlers rely on that earlier data already being in place.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 進入遊戲資訊分析
/// </summary>
public class MasterEnterParser : EventParser
{
	public MasterEnterParser()
	{
	}

	/// <summary>
	/// The main message this parser answers to; each entry of listSubMessages is a sub-message
	/// under it, and each has a handler below with the same name.
	/// </summary>
	public override CMD_GAME MainMessage
	{
		get { return CMD_GAME.MAIN_G_ENTER_ENV; }
	}
	
	public override List<CMD_GAME> listSubMessages
	{
		get
		{
			// A new list is built on every read, so each caller gets its own copy.
			List<CMD_GAME> ls = new List<CMD_GAME>();
			
			ls.Add(CMD_GAME.SUB_G_SIGN_INFO);
			ls.Add(CMD_GAME.SUB_G_MASTER_INFO);
			ls.Add(CMD_GAME.SUB_G_SKILL_INFO);
			ls.Add(CMD_GAME.SUB_G_TALENT_INFO);
			ls.Add(CMD_GAME.SUB_G_ITEM_INFO);
			ls.Add(CMD_GAME.SUB_G_ARMY_INFO);
			ls.Add(CMD_GAME.SUB_G_BUFF_INFO);
			ls.Add(CMD_GAME.SUB_G_COOLDOWN_INFO);
			ls.Add(CMD_GAME.SUB_G_EQUIP_INFO);
			ls.Add(CMD_GAME.SUB_G_BATTLE_ARRAY_INFO);
			ls.Add(CMD_GAME.SUB_G_ACTIVE_DATA);
			ls.Add(CMD_GAME.SUB_G_DAILY_QUEST);
			ls.Add(CMD_GAME.SUB_G_SHOPPING_INFO);
			ls.Add(CMD_GAME.SUB_G_SHOPPING_MALL_INFO);
			ls.Add(CMD_GAME.SUB_G_SHOPPING_BLACKMARKET_INFO);
			ls.Add(CMD_GAME.SUB_G_BLACK_MARKET_REFRESH_TIME);
			ls.Add(CMD_GAME.SUB_G_MARKET_PARSONAL);
			ls.Add(CMD_GAME.SUB_G_ENCHANT_DATA);
			ls.Add(CMD_GAME.SUB_G_BUTTLE_STATUS_INFO);
			ls.Add(CMD_GAME.SUB_G_FIGHTTEAM_BASE);
			ls.Add(CMD_GAME.SUB_G_ENCHANT_REWARD_DATA);
			ls.Add(CMD_GAME.SUB_G_BATTLEFLAG_INFO);
			ls.Add(CMD_GAME.SUB_G_ELMPOWER_INFO);
			ls.Add(CMD_GAME.SUB_G_ELMATTR_INFO);
			ls.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO);
			ls.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO);
			ls.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM);
			ls.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_INFO);
			ls.Add(CMD_GAME.SUB_G_RANKINGLIST_INFO);
			ls.Add(CMD_GAME.SUB_G_ANNOUNCEMENT);
			// Kept last in the list because its handler reads data that the other handlers store.
			ls.Add(CMD_GAME.SUB_G_ENTER_FINISH);
			
			return ls;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void SUB_G_SIGN_INFO(CMD_Net_Mes nm)
	{
		CMD_G_DailyLogin data = Converter.Bytes2Struct<CMD_G_DailyLogin>(nm.byteData);
		// This is the only handler here that checks MyData for null; the others index it directly.
		if(PlayerData.MyData == null)
		{
			Debug.LogError("MyData is null?!");
		}
		else
		{
			PlayerData.MyData[(int)MY_DATA.DAILY_EVERYTHING] = data;
			// MainUI may not be created yet while entering, so the UI refresh is skipped when the
			// singleton is missing.
			if(MainUI.Singleton)
			{
				MainUI.Singleton.CalcDailyStatus();
			}
			Debug.Log("SignIn: " + data.iCurrent + "/" + data.iFinish + " " + data.bReward);
		}
	}
	
	void SUB_G_MASTER_INFO(CMD_Net_Mes nm)
	{
		CMD_G_MasterData data = Converter.Bytes2Struct<CMD_G_MasterData>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.MASTER] = data;
		if(MainUI.Singleton)
		{
			MainUI.Singleton.UpdateDisplay();
		}
	}
	
	void SUB_G_TALENT_INFO(CMD_Net_Mes nm)
	{
		CMD_G_TalentData[] data = Converter.Bytes2Structs<CMD_G_TalentData>(nm.byteData);
		// The slot is reset before the null check, so an empty payload leaves an empty talent
		// table rather than stale talents. Entries are assigned through the indexer, so a repeated
		// iID keeps the last one.
		PlayerData.MyData[(int)MY_DATA.TALENT] = new Dictionary<long, System.ValueType>();
		if(data == null)
		{
			return;
		}
		for(int i = 0; i < data.Length; i ++)
		{
			PlayerData.MyData[(int)MY_DATA.TALENT, data[i].iID] = data[i];
		}
	}
	
	void SUB_G_SKILL_INFO(CMD_Net_Mes nm)
	{
		CMD_G_SkillData[] data = Converter.Bytes2Structs<CMD_G_SkillData>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.SKILL] = new Dictionary<long, System.ValueType>();
		int iShown = 0;
		if(data != null)
		{
			for(int i = 0; i < data.Length; i ++)
			{
				PlayerData.MyData[(int)MY_DATA.SKILL, data[i].iID] = data[i];
				iShown ++;
			}
		}
	}
	
	void SUB_G_ITEM_INFO(CMD_Net_Mes nm)
	{
		CMD_G_ItemData[] data = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData);
		// Items are keyed by iIndex, not iID, so two stacks of the same item stay separate.
		PlayerData.MyData[(int)MY_DATA.ITEM] = new Dictionary<long, System.ValueType>();
		
		if(data != null)
		{
			for(int i = 0; i < data.Length; i ++)
			{
				PlayerData.MyData[(int)MY_DATA.ITEM, data[i].iIndex] = data[i];
			}
		}
	}
	
	void SUB_G_BUFF_INFO(CMD_Net_Mes nm)
	{
		CMD_G_BuffData[] data = Converter.Bytes2Structs<CMD_G_BuffData>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.BUFFS] = new Dictionary<long, System.ValueType>();
		int iShown = 0;
		if(data != null)
		{
			for(int i = 0; i < data.Length; i ++)
			{
				// The struct is copied before editing, so data[i] keeps the relative time that is
				// later passed to WndBossEffect.
				CMD_G_BuffData buff = data[i];
				// Turns the remaining seconds into an absolute moment. For example, 60 seconds
				// left at current total seconds T becomes T + 60.
				buff.leftTime += GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
				// Keyed by iGroup, so a later buff in the same group replaces an earlier one.
				PlayerData.MyData[(int)MY_DATA.BUFFS, data[i].iGroup] = buff;
				iShown ++;
			}
		}
		
		// The buff list function is enabled only when at least one buff was stored.
		MainUI.SetFunc(MainUI.FUNC.BuffList, iShown > 0);
		WndBossEffect.CheckBossBuff(data);
	}
	
	void SUB_G_COOLDOWN_INFO(CMD_Net_Mes nm)
	{
		CMD_G_CooldownData[] data = Converter.Bytes2Structs<CMD_G_CooldownData>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		
		// Read once, so every cooldown shares the same base time.
		long time = GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
		// There is no null check here; a null array throws in foreach, and a repeated iType throws
		// in result.Add.
		foreach(CMD_G_CooldownData q in data)
		{
			Debug.Log("CDINFO: " + (CD_DATATYPE)(q.iType) + " = " + q.leftTime);
			// The foreach variable is read-only, so a copy is needed before leftTime is changed.
			CMD_G_CooldownData qq = q;
			qq.leftTime += time;
			result.Add(qq.iType, qq);
		}
		
		PlayerData.MyData[(int)MY_DATA.COOLING_DOWNS] = result;
	}
	
	void SUB_G_EQUIP_INFO(CMD_Net_Mes nm)
	{
		CMD_G_EquipData[] data = Converter.Bytes2Structs<CMD_G_EquipData>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.EQUIP] = new Dictionary<long, System.ValueType>();
		
		if(data != null)
		{
			for(int i = 0; i < data.Length; i ++)
			{
				PlayerData.MyData[(int)MY_DATA.EQUIP, data[i].key] = data[i];
			}
		}
	}
	
	void SUB_G_BATTLE_ARRAY_INFO(CMD_Net_Mes nm)
	{
		CMD_G_BattleArrayInfo data = Converter.Bytes2Struct<CMD_G_BattleArrayInfo>(nm.byteData);
		
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		// Maps five formation positions to keys 1 to 5. For example, iPosition[0] is stored under
		// key 1. iPosition must hold at least five entries.
		for(int i = 0; i < 5; i ++)
		{
			result.Add(i + 1, data.iPosition[i]);
		}
		
		PlayerData.MyData[(int)MY_DATA.BATTLE_ARRAY] = result;
	}
	
	void SUB_G_ARMY_INFO(CMD_Net_Mes nm)
	{
		CMD_G_ArmyInfo[] data = Converter.Bytes2Structs<CMD_G_ArmyInfo>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.ARMY] = new Dictionary<long, System.ValueType>();
		
		if(data != null)
		{
			// Requires SUB_G_MASTER_INFO to have stored MASTER already.
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(MY_DATA.MASTER);
			// 自己的職業 ArmyInfo 怪怪
			CMD_G_ArmyInfo info = new CMD_G_ArmyInfo();
			// The player's own class is added as an army entry from the master data's occupation
			// and grade. It is written first, so a server entry with the same iArmyID overwrites
			// it.
			info.iArmyID = master.iOccupation;
			info.iArmyGrade = master.iGrade;
			
			PlayerData.MyData[(int)MY_DATA.ARMY, info.iArmyID] = info;
			int iShown = 1;
			for(int i = 0; i < data.Length; i ++)
			{
				PlayerData.MyData[(int)MY_DATA.ARMY, data[i].iArmyID] = data[i];
				iShown ++;
			}
		}
	}
	
	void SUB_G_ACTIVE_DATA(CMD_Net_Mes nm)
	{
		CMD_G_ActiveData data = Converter.Bytes2Struct<CMD_G_ActiveData>(nm.byteData);
		
		// The whole struct is stored as one value, not as a dictionary.
		PlayerData.MyData[(int)MY_DATA.DAILY_ACTIVE] = data;
		
		for(int i = 0; i < data.bReward.Length; i ++)
		{
		}
	}
	
	void SUB_G_DAILY_QUEST(CMD_Net_Mes nm)
	{
		CMD_G_DailyQuestData[] data = Converter.Bytes2Structs<CMD_G_DailyQuestData>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.DAILY_QUEST] = new Dictionary<long, System.ValueType>();
		
		foreach(CMD_G_DailyQuestData q in data)
		{
			PlayerData.MyData[(int)MY_DATA.DAILY_QUEST, q.iQuestID] = q;
		}
	}
	
	void SUB_G_SHOPPING_INFO(CMD_Net_Mes nm)
	{
		CMD_G_MarketGoodsInfo[] data = Converter.Bytes2Structs<CMD_G_MarketGoodsInfo>(nm.byteData);
		PlayerData.GlobalData[(int)GLOBAL_DATA.NORMALMARKET] = new Dictionary<long, System.ValueType>();
		
		foreach(CMD_G_MarketGoodsInfo q in data)
		{
			CMD_G_ItemData item = new CMD_G_ItemData();
			// Market goods are stored as item structs: iIndex carries the market type, iID the
			// goods id and iCount the amount.
			item.iIndex = q.iMarketType;
			item.iID = q.iGoodsID;
			item.iCount = q.iNum;
			
			// Keyed by goods id, so a repeated goods id keeps the last entry.
			PlayerData.GlobalData[(int)GLOBAL_DATA.NORMALMARKET, q.iGoodsID] = item;
		}
		// Called after the slot is filled, so it can build the normal market data from the stored
		// goods.
		MasterData.InitMarketNormalData();
	}
	
	void SUB_G_SHOPPING_MALL_INFO(CMD_Net_Mes nm)
	{
		CMD_G_MarketGoodsInfo[] data = Converter.Bytes2Structs<CMD_G_MarketGoodsInfo>(nm.byteData);
		PlayerData.GlobalData[(int)GLOBAL_DATA.MARKETMALL] = new Dictionary<long, System.ValueType>();
		
		foreach(CMD_G_MarketGoodsInfo q in data)
		{
			CMD_G_ItemData item = new CMD_G_ItemData();
			item.iIndex = q.iMarketType;
			item.iID = q.iGoodsID;
			item.iCount = q.iNum;
			
			PlayerData.GlobalData[(int)GLOBAL_DATA.MARKETMALL, q.iGoodsID] = item;
		}
		MasterData.InitMarketMallData();
	}
	
	void SUB_G_SHOPPING_BLACKMARKET_INFO(CMD_Net_Mes nm)
	{
		CMD_G_MarketGoodsInfo[] data = Converter.Bytes2Structs<CMD_G_MarketGoodsInfo>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.BLACKMARKET] = new Dictionary<long, System.ValueType>();
		int iShown = 1;
		foreach(CMD_G_MarketGoodsInfo q in data)
		{
			// Zero goods ids are skipped. Entries that remain get consecutive keys starting at 1.
			// For example, goods ids [5, 0, 7] are stored under keys 1 and 2.
			if(q.iGoodsID != 0)
			{
				CMD_G_ItemData item = new CMD_G_ItemData();
				item.iIndex = q.iMarketType;
				item.iID = q.iGoodsID;
				item.iCount = q.iNum;
				
				PlayerData.MyData[(int)MY_DATA.BLACKMARKET, iShown ++] = item;
			}
		}
		// Spawns the black market NPC model after the goods are stored.
		NPCRole.Born("ProfiteerModel");
	}
	
	void SUB_G_MARKET_PARSONAL(CMD_Net_Mes nm)
	{
		CMD_G_MarketPersonalInfo[] data = Converter.Bytes2Structs<CMD_G_MarketPersonalInfo>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		foreach(CMD_G_MarketPersonalInfo q in data)
		{
			if(q.iGoodsID != 0)
			{
				// Zero goods ids are skipped; a repeated nonzero id makes Add throw.
				result.Add(q.iGoodsID, q);
			}
		}
		PlayerData.MyData[(int)MY_DATA.SELF_MARKET] = result;
	}

	void SUB_G_BLACK_MARKET_REFRESH_TIME(CMD_Net_Mes nm)
	{
	}
	
	void SUB_G_ENCHANT_DATA(CMD_Net_Mes nm)
	{
		CMD_G_EnchantData[] data = Converter.Bytes2Structs<CMD_G_EnchantData>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.ENCHANT_LIST] = new Dictionary<long, System.ValueType>();
		
		foreach(CMD_G_EnchantData q in data)
		{
			// Keyed by the value GlobalMethod.CombineInt32 builds from iBID and iIDX.
			PlayerData.MyData[(int)MY_DATA.ENCHANT_LIST, GlobalMethod.CombineInt32(q.iBID, q.iIDX)] = q;
		}
	}
	
	void SUB_G_ENCHANT_REWARD_DATA(CMD_Net_Mes nm)
	{
		int[] data = Converter.Bytes2Structs<int>(nm.byteData);
		PlayerData.MyData[(int)MY_DATA.ENCHANT_REWARD] = new Dictionary<long, System.ValueType>();
		
		foreach(int q in data)
		{
			// Each int is both key and value, so the slot works as a set and duplicates collapse.
			PlayerData.MyData[(int)MY_DATA.ENCHANT_REWARD, q] = q;
		}
	}
	
	void SUB_G_BUTTLE_STATUS_INFO(CMD_Net_Mes nm)
	{
		// SUB_G_ENTER_FINISH later reads iFightingPower from this struct.
		PlayerData.MyData[(int)MY_DATA.BATTLE_STATUS] = Converter.Bytes2Struct<CMD_G_BattleStatusData>(nm.byteData);
	}
	
	void SUB_G_FIGHTTEAM_BASE(CMD_Net_Mes nm)
	{
		CMD_G_FightTeamBase data = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
		// A new ClanData is created for dwFTID on every message, replacing any earlier clan data;
		// the summon handlers below write into it.
		ClanData.MyData = new ClanData(data.dwFTID);
		ClanData.MyData[(int)CLANMEM_DATA.FIGHTTEAM_BASE] = data;
	}
	
	void SUB_G_BATTLEFLAG_INFO(CMD_Net_Mes nm)
	{
		CMD_G_BattleFlag[] data = Converter.Bytes2Structs<CMD_G_BattleFlag>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		foreach(CMD_G_BattleFlag flag in data)
		{
			// Unlike the indexer-based handlers, the first entry for each key is kept here and
			// later duplicates are ignored; the elemental and science handlers below do the same.
			if(!result.ContainsKey(flag.iType))
				result.Add(flag.iType, flag);
		}
		
		PlayerData.MyData[(int)MY_DATA.BATTLEFLAG] = result;
	}
	
	void SUB_G_ELMPOWER_INFO(CMD_Net_Mes nm)
	{
		CMD_G_ItemData[] data = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		foreach(CMD_G_ItemData ep in data)
		{
			if(!result.ContainsKey(ep.iIndex))
				result.Add(ep.iIndex, ep);
		}
		
		PlayerData.MyData[(int)MY_DATA.ELEMENTPOWER] = result;
	}
	
	void SUB_G_ELMATTR_INFO(CMD_Net_Mes nm)
	{
		CMD_G_ElmAttr[] data = Converter.Bytes2Structs<CMD_G_ElmAttr>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		foreach(CMD_G_ElmAttr ep in data)
		{
			if(!result.ContainsKey(ep.key))
				result.Add(ep.key, ep);
		}
		
		PlayerData.MyData[(int)MY_DATA.ELMATTR] = result;
	}
	
	void SUB_G_FIGHTTEAM_SCIENCE_INFO(CMD_Net_Mes nm)
	{
		NumberScience[] data = Converter.Bytes2Structs<NumberScience>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		foreach(NumberScience ep in data)
		{
			if(!result.ContainsKey(ep.iScienceID))
				result.Add(ep.iScienceID, ep);
		}
		
		PlayerData.MyData[(int)MY_DATA.SCIENCE] = result;
	}
	
	void SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO(CMD_Net_Mes nm)
	{
		CMD_G_FightTeamHelpSummonInfo data = Converter.Bytes2Struct<CMD_G_FightTeamHelpSummonInfo>(nm.byteData);
		
		// Writes into ClanData.MyData, which must already exist from SUB_G_FIGHTTEAM_BASE.
		ClanData.MyData[(int)CLANMEM_DATA.HELP_SUMMON_INFO] = data;
	}

	void SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO(CMD_Net_Mes nm)
	{
		CMD_G_FightTeamSummonRewardInfo data = Converter.Bytes2Struct<CMD_G_FightTeamSummonRewardInfo>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		
		// Starts from the dictionary ResetPlayerRes returns, then writes four type/amount pairs
		// into it. If two pairs share a type, the later amount wins.
		Dictionary<int, int> controlResult = MasterData.ResetPlayerRes();
		controlResult[data.Res.iResType0] = data.Res.iResNum0;
		controlResult[data.Res.iResType1] = data.Res.iResNum1;
		controlResult[data.Res.iResType2] = data.Res.iResNum2;
		controlResult[data.Res.iResType3] = data.Res.iResNum3;
		foreach(KeyValuePair<int, int> kvp in controlResult)
		{ 
			// Only nonzero amounts are kept. For example, types (1, 2, 1, 3) with amounts (10, 0,
			// 5, 0) leave type 1 at 5 and types 2 and 3 at 0, so only type 1 is kept, plus any
			// nonzero entries from the reset dictionary.
			if(kvp.Value != 0)
			{
				result.Add(kvp.Key, kvp.Value);
				Debug.Log("BOSS RES: " + kvp.Key + ", " + kvp.Value);
			}
		}
		
		ClanData.MyData[(int)CLANMEM_DATA.BATTLE_DAMAGE_RES] = result;
	}
	
	void SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM(CMD_Net_Mes nm)
	{
		FightTeamSummonItem[] data = Converter.Bytes2Structs<FightTeamSummonItem>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		
		foreach(FightTeamSummonItem ep in data)
		{
			// Keeps the first item for each chest index.
			if(!result.ContainsKey(ep.iChestIndex))
			{
				result.Add(ep.iChestIndex, ep);
				Debug.Log("BOSS ITEM: " + ep.dwUserID + ", " + ep.iChestIndex + ", " + ep.iItemID + "," + ep.iCount);
			}
		}
		
		ClanData.MyData[(int)CLANMEM_DATA.BATTLE_DAMAGE_ITEM] = result;
	}
	
	void SUB_G_RANKINGLIST_INFO(CMD_Net_Mes nm)
	{
		CMD_G_RankingListStatus[] data = Converter.Bytes2Structs<CMD_G_RankingListStatus>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		
		foreach(CMD_G_RankingListStatus ep in data)
		{
			// A repeated ranking type is logged as an error and skipped, so the first entry wins.
			if(result.ContainsKey((int)ep.iType))
			{
				Debug.LogError("error ranking type = " + ep.iType);
			}else{
				result.Add((int)ep.iType, ep);
			}
		}
		
		PlayerData.MyData[(int)MY_DATA.RANKING_INFO] = result;
	}
	
	void SUB_G_ANNOUNCEMENT(CMD_Net_Mes nm)
	{
		CMD_G_Announcement[] data = Converter.Bytes2Structs<CMD_G_Announcement>(nm.byteData);
		Dictionary<long, System.ValueType> result = new Dictionary<long, System.ValueType>();
		
		foreach(CMD_G_Announcement ep in data)
		{
			// Add throws if two announcements share an iIndex.
			result.Add(ep.iIndex, ep);
			Debug.Log(Converter.Bytes2String(ep.cContent));
		}
		
		// Stored in GlobalData, not MyData, like the normal market and mall goods.
		PlayerData.GlobalData[(int)GLOBAL_DATA.DEFAULT_NOTICE] = result;
	}

	/// <summary>
	/// 进入游戏完成后要做的
	/// </summary>
	void SUB_G_ENTER_FINISH(CMD_Net_Mes nm) {
	    // Fighting power is calculated locally from the stored data and used as the starting value
	    // for ToastPowerChange. The log prints it next to the server's value from battle status.
	    ToastPowerChange.Current = MasterData.CalcMasterFightingPower();
        Debug.Log("Fighting Power: >>> " + ToastPowerChange.Current + "/" + PlayerData.MyData.GetData<CMD_G_BattleStatusData>(MY_DATA.BATTLE_STATUS).iFightingPower);

        // A player with no clan asks for the invite list. A clan leader asks for the resume list.
        // Other members send nothing.
        if (null == ClanData.MyData) {
            ClanEventSender.Sender.SendClanListInvite();
        }
        else {
            if (ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID)) {
                ClanEventSender.Sender.SendClanListResume();
            }
        }
	}
}
