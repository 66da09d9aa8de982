/// <summary>
/// 通用定义
/// </summary>
public class GameUtils
{
	//奖励的类型 (G_NomalValue.iType)
	public enum E_IRType
	{
		ETROP = 1,			//资源 (iID 为资源类型 E_PropItemType)
		ETITEM = 2,			//道具 (iID 为道具ID)
	}
}
