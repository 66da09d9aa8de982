using System.Collections.Generic;

/// <summary>
/// 城市的固定资源: 失火事件, 建筑与地区操作失败的提示 (按服务器的失败码)
/// </summary>
public static class CityResourceInfo
{
	// 失火的建筑事件ID (建筑上显示火焰)
	public static readonly List<int> m_fireEventID = new List<int>() { 1, 2, 3 };

	// 建筑升级失败 (CMD_G_UpgradeBuildingFail.cbfCode)
	public static readonly string[] m_upgradeError = new string[]
	{
		"数据错误",
		"金币不足",
		"粮食不足",
		"工人不足",
		"钻石不足",
		"建筑已达到最高等级",
		"领主等级不足",
		"文明等级不足",
		"建筑正忙",
		"区域尚未解锁",
		"需要完成指定任务",
	};

	// 建筑生产失败 (CMD_G_ProductFail.pf)
	public static readonly string[] m_strProductFail = new string[]
	{
		"数据错误",
		"建筑正忙",
		"工人不足",
		"体力不足",
		"金币不足",
		"粮食不足",
		"钻石不足",
		"生产模式尚未开启",
		"背包已满",
	};

	// 地区解锁失败 (CMD_G_RegionUnlockFail.enFail)
	public static readonly string[] m_strRegionUnlockFail = new string[]
	{
		"数据错误",
		"金币不足",
		"钻石不足",
		"领主等级不足",
		"请先解锁邻接区域",
		"该区域已经解锁",
	};
}
