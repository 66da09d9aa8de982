/// <summary>
/// 战队数据 (ClanData) 的数据段
/// </summary>
public enum E_ClanItem
{
	MyFightBase = ClanData.Key.BASE,	// 战队基本信息 CMD_G_FightTeamBase
}
