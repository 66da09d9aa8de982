//=======================================================================
//	    进入游戏时各项数据在 PlayerData / ClanData 中的存放位置
//=======================================================================

// PlayerData.MyData
public static class MY_DATA
{
	public const int MASTER = PlayerData.BASE;						//CMD_G_MasterData
	public const int BATTLE_STATUS = PlayerData.BATTLE;			//CMD_G_BattleStatusData
	public const int ITEM = PlayerData.ITEM;						//<iIndex, CMD_G_ItemData>
	public const int TALENT = PlayerData.TALENT;					//<iID, CMD_G_TalentData>
	public const int SKILL = PlayerData.SKILL;						//<iID, CMD_G_SkillData>
	public const int BUFFS = PlayerData.BUFF;						//<iGroup, CMD_G_BuffData>
	public const int EQUIP = PlayerData.EQUIP;						//<key, CMD_G_EquipData>
	public const int ARMY = PlayerData.ARMY;						//<iArmyID, CMD_G_ArmyInfo>
	public const int BATTLE_ARRAY = PlayerData.ARRAY;				//<阵位, iArmyID>
	public const int DAILY_EVERYTHING = PlayerData.SIGNIN;			//CMD_G_DailyLogin
	public const int DAILY_ACTIVE = PlayerData.ACTIVE;				//CMD_G_ActiveData
	public const int DAILY_QUEST = PlayerData.DAILY;				//<iQuestID, CMD_G_DailyQuestData>
	public const int BLACKMARKET = PlayerData.BlackShop;			//<n, CMD_G_ItemData>
	public const int COOLING_DOWNS = PlayerData.CD;				//<iType, CMD_G_CooldownData>
	public const int ENCHANT_LIST = PlayerData.ENCHANT;			//<iBID:iIDX, CMD_G_EnchantData>
	public const int ENCHANT_REWARD = PlayerData.ENCHANTRWD;		//<iIndex, iIndex>
	public const int BATTLEFLAG = PlayerData.FLAG;					//<iType, CMD_G_BattleFlag>
	public const int ELEMENTPOWER = PlayerData.ELM;				//<iIndex, CMD_G_ItemData>
	public const int ELMATTR = PlayerData.ELMATTR;					//<key, CMD_G_ElmAttr>
	public const int SCIENCE = PlayerData.BLESS;					//<iScienceID, NumberScience>
	public const int RANKING_INFO = PlayerData.RANKLIST;			//<iType, CMD_G_RankingListStatus>
	public const int SELF_MARKET = PlayerData.PersonalShop;		//<iGoodsID, CMD_G_MarketPersonalInfo>
}

// PlayerData.GlobalData
public static class GLOBAL_DATA
{
	public const int NORMALMARKET = PlayerData.G_SHOP;				//<iGoodsID, CMD_G_ItemData>
	public const int MARKETMALL = PlayerData.G_MALL;				//<iGoodsID, CMD_G_ItemData>
	public const int DEFAULT_NOTICE = PlayerData.G_ANNOUN;			//<iIndex, CMD_G_Announcement>
}

// ClanData.MyData
public static class CLANMEM_DATA
{
	public const int FIGHTTEAM_BASE = 2;							//CMD_G_FightTeamBase
	public const int HELP_SUMMON_INFO = 11;						//CMD_G_FightTeamHelpSummonInfo
	public const int BATTLE_DAMAGE_RES = 12;						//<iResType, iResNum>
	public const int BATTLE_DAMAGE_ITEM = 13;						//<iChestIndex, FightTeamSummonItem>
}
