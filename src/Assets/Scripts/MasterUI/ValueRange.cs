/// <summary>
/// 数值表 (G_ValueRange) 的编号
/// </summary>
public static class ValueRange
{
	public const int MaxItemNum = 31;			//背包格子上限 (fMaxVal)
}
