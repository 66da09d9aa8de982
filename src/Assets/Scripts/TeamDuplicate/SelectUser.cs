/// <summary>
/// 房间里被长按拖动中的玩家 (刷新房间时跳过他的阵位)
/// </summary>
public class SelectUser
{
	public uint userID;
}
