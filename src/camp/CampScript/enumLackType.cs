/// <summary>
/// 缺少资源的种类 (LackRes.iType, 同 GuideLack.ELackType)
/// </summary>
public enum enumLackType
{
	enumLackType_MasterItem = (int)GuideLack.ELackType.ELT_RES,		// 领主的资源
}

/// <summary>
/// 领主的资源 (LackRes.iID, 同 ScriptDefine.ResType)
/// </summary>
public enum enumMasterItem
{
	enumMasterItem_Gold = (int)ScriptDefine.ResType.RES_GOLD,		// 金币
	enumMasterItem_Diamond = (int)ScriptDefine.ResType.RES_DIAMOND,	// 钻石
}
