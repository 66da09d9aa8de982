/// <summary>
/// 商店货物在 CMD_G_ItemData.iIndex 中的来源标记
/// </summary>
public enum E_DATASTORE
{
	DS_TEMPMARKETNORMALGOODS = 1,		//普通商店 (脚本默认)
	DS_TEMPMARKETMALLGOODS = 2,			//商城 (脚本默认)
	DS_TEMPMARKETDEFAULGOODS = 3,		//黑市 (脚本默认)
}
