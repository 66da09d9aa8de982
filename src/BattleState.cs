/// <summary>
/// 战斗结果
/// </summary>
public enum BattleState
{
	eVictory	= 1,		//胜利
	eFailed		= 2,		//失败
	eTerm		= 3,		//平局
}
