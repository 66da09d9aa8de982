/// <summary>
/// 玩家数据类型 (PlayerData 的存放位置)
/// </summary>
public enum DATATYPE : byte
{
	Item = PlayerData.ITEM,				//道具
}
