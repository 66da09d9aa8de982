/// <summary>
/// 战队数据 (ClanData) 中的成员表
/// </summary>
public class ClanMemberData
{
	public const int member = (int)ClanData.Key.MEMBER;		//成员 (CMD_G_FightTeamMember, 以玩家ID为键)
}
