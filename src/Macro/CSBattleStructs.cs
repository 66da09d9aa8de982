/// <summary>
/// Holds a single int constant, a goods count of 16.
/// </summary>
public class BattleStructs
{
    public const int GOODS_COUNT = 16;
}
