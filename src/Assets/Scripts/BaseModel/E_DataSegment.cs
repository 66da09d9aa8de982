/// <summary>
/// 玩家数据 (PlayerData) 的数据段
/// </summary>
public enum E_DataSegment
{
	FuncOpening = PlayerData.FUNC,	// 功能开放 CMD_G_FunctionOpen, 以 E_OpenType 为键
}
