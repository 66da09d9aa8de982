using System.Collections.Generic;

/// <summary>
/// 祭祀 (膜拜) 数据: 祭祀窗口打开后记录各类型的状态与钻石祭祀次数
/// </summary>
public class SacrificeData
{
	public static Dictionary<int, CMD_G_WorshipStatusUpdate> m_SacrificeData = new Dictionary<int, CMD_G_WorshipStatusUpdate>();	// <iType, 状态>
	public static Dictionary<int, CMD_G_WorshipCountUpdate> m_DiamondData = new Dictionary<int, CMD_G_WorshipCountUpdate>();		// <iType, 剩余次数>
}
