/// <summary>
/// 建筑贴图的序号 (DynamicPrefabs/Building/皮肤/皮肤+序号):
/// 0~2 为新建施工中的三个阶段, 3 为建成的贴图
/// </summary>
public enum E_BuildingUpgradeType
{
	CANBUILD = 4,	// 可新建
	NEWEST = 5,		// 最新的外观
}
