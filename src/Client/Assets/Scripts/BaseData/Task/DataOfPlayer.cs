/// <summary>
/// 玩家数据的存放位置 (同 PlayerData 的常量)
/// </summary>
public class DataOfPlayer
{
	public enum MyDataType
	{
		ITEM_DATA	= PlayerData.ITEM,		//道具
		SKILL		= PlayerData.SKILL,		//技能
		EQUIP		= PlayerData.EQUIP,		//装备
	}
}
