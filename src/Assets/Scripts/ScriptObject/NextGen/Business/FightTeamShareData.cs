/// <summary>
/// 战队数据 (ClanData) 中的共享数据
/// </summary>
public class FightTeamShareData
{
	public const int baseData = (int)ClanData.Key.BASE;		//战队基本信息 (CMD_G_FightTeamBase)
}
