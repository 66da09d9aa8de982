/// <summary>
/// 关卡里的单位
/// </summary>
public class LevelManager
{
	//单位ID段: 主角职业ID不大于 PLAYER, 兵种ID大于 PLAYER
	public enum LevelUnitType
	{
		NONE = 0,
		PLAYER = 100,
	}
}
