//=======================================================================
//	    ClientEntry 读取的数据类型 (即 ClanData.Key 的数据ID)
//=======================================================================
public enum MessageType
{
	RMT_FightTeamInfo				= ClanData.Key.INFO,				// 战队列表 <dwFTID, CMD_G_FightTeamInfo>
	RMT_SerchFightTeamMemberInfo	= ClanData.Key.INVITE_LIST,			// 邀请我的战队 <dwFTID, CMD_G_FightTeamInfo>
	RMT_FightTeamMemberInfo			= ClanData.Key.MEMBER,				// 战队成员 <dwUserID, CMD_G_FightTeamMember>
}
