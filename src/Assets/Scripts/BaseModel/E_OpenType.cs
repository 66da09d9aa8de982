/// <summary>
/// 按等级或任务开放的功能 (G_FunctionOpen.iType, 玩家的功能开放数据以它为键; 与 MainUI.FUNC 同一编号空间)
/// </summary>
public enum E_OpenType
{
	ET_COIN = 302,				// 点金 (基地外观随之改变)
	E_OPEN_TEAM_BOSS = 303,		// 战队BOSS
}
