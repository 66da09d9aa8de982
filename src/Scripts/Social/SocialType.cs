/// <summary>
/// 社交列表/弹出菜单的类型
/// WndSocial 的标签页按值排列 (好友, 请求, 战队, 黑名单); 列表类型与弹出菜单类型共用同一值
/// </summary>
public enum SocialType
{
	MASTER = 0,							// 好友: 查看, 删除, 黑名单
	INVITING_MEMBER = 1,				// 好友请求: 查看
	TEAM_MATE = 2,						// 战队成员: 查看
	ROOM_MEMBER = 3,					// 黑名单: 查看, 删除
	INVITING_FRIEND = 4,				// 好友推荐: 查看, 添加好友
	CHAT = 5,							// 聊天/附近的玩家: 查看, 添加好友, 黑名单, 私聊
	RAID_KP = 6,						// 组队房间 (房主看队员): 查看, 添加好友, 黑名单, 踢出房间
	RAID_MEMBER = 7,					// 组队房间 (队员): 查看, 添加好友, 黑名单
	CLAN = 8,							// 邀请好友组队: 查看
	CLAN_APPLICATION = 9,				// 邀请战队成员组队: 查看
	InviteAuto = 10,					// 自动匹配

	Friend = MASTER,
	FriendRequest = INVITING_MEMBER,
	Team = TEAM_MATE,
	BlackList = ROOM_MEMBER,
	FriendPush = INVITING_FRIEND,
	NearbyPlayer = CHAT,
	TeamUserOnwer = RAID_KP,
	TeamUser = RAID_MEMBER,
	FightingRequest = CLAN,
	FightingClanRequest = CLAN_APPLICATION,
	InviteFriendFighting = FightingRequest,
	InviteTeamFighting = FightingClanRequest,
}
