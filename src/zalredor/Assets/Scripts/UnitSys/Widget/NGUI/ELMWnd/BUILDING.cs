/// <summary>
/// 功能建筑在建筑表 (G_Building.iBID) 中的编号
/// </summary>
public enum BUILDING
{
	FLAG = 109,				//战旗 (开启所需领主等级)
}
