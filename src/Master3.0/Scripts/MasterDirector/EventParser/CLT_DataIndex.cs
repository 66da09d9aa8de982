//=======================================================================
//	    领主事件更新的数据在 PlayerData.MyData 中的位置 (同 MY_DATA)
//=======================================================================
public static class CLT_DataIndex
{
	public const int MASTER_INFO = PlayerData.BASE;
	public const int MASTER_BATTLE_INFO = PlayerData.BATTLE;
	public const int MASTER_BAG = PlayerData.ITEM;
	public const int MASTER_TALENT = PlayerData.TALENT;
	public const int MASTER_SKILL = PlayerData.SKILL;
	public const int MASTER_BUFF = PlayerData.BUFF;
	public const int MASTER_EQUIP = PlayerData.EQUIP;
	public const int MASTER_ARMY = PlayerData.ARMY;
	public const int MASTER_COOLDOWN = PlayerData.CD;
	public const int MASTER_ENCHANT = PlayerData.ENCHANT;
	public const int MASTER_ENCHANT_REWARD = PlayerData.ENCHANTRWD;
	public const int MASTER_TEMPFORGE = PlayerData.ForgeTmp;		//<key, G_ForgeData>
}
