/*
 * Decides whether an incoming main and sub ID pair is a server push message. A static list of
 * rules is built once, and each rule matches on the main ID only, the sub ID only, or both.
 * IsPushMsg scans the rules in order and returns true as soon as any one matches, otherwise false.
 */
using System.Collections.Generic;

internal class CmdPushMsg
{
    /// <summary>
    /// Selects which stored IDs a rule compares. The unused ID of a MAIN or SUB rule is stored as 0
    /// and ignored.
    /// </summary>
    public enum TYPE
    {
        BOTH = 0,
        MAIN = 1,
        SUB = 2,
    }

    private TYPE type;
    private CMD_GAME main;
    private CMD_GAME sub;

    /// <summary>
    /// Filled once by the static constructor; the class exposes no method that changes it.
    /// </summary>
    private static List<CmdPushMsg> PushList;

    public CmdPushMsg(TYPE t, CMD_GAME m, CMD_GAME s)
    {
        type = t;
        main = m;
        sub = s;
    }

    /// <summary>
    /// The literal 0 converts implicitly to CMD_GAME and fills the unused side of MAIN and SUB
    /// rules. Order does not change the result, only how soon the scan stops.
    /// </summary>
    static CmdPushMsg()
    {
        PushList = new List<CmdPushMsg>(){
            new CmdPushMsg(TYPE.MAIN, CMD_GAME.MAIN_G_HEART_BEAT, 0),
            new CmdPushMsg(TYPE.MAIN, CMD_GAME.MAIN_G_CHAT_CITY, 0),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_GM_MESSAGE),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_EVENT),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_USE_ITEM_LOSE_BUFF),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_USE_ITEM_BROADCAST),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_MARKET_PUSH_MALL),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_MARKET_PUSH_BLACK),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_MARKET_REFRESH),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_MARKET_REFRESH_BLACK),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_UPGRADE_BUILD_FINISH),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_BUILDING_PRODUCT_CAN_HARVEST),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_FRIEND_REQUEST),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_FRIEND_ACCEPT),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_FRIEND_REJECT),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_FRIEND_DELETE),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_TEAMDUPLICATE_UPDATROOMINFO),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_TEAMDUPLICATE_ROOMINFO),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEINFO),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_TEAMDUPLICATE_REFUSE),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_COOL),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_WORLD_BOSS_REVIVE),
            new CmdPushMsg(TYPE.SUB, 0, CMD_GAME.SUB_G_WORLD_BOSS_CURR_INFO),
			
			//公共种类消息
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_TASK_EVENT_CITY,    CMD_GAME.SUB_G_TASK_UPDATE),			// 更新单个任务进度
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_EVENT_CITY,         CMD_GAME.SUB_G_TIMEOUT_EVENT),		// 玩家超时未操作迷雾事件变更
            new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_INVITE),	//邀请玩家加入战队结果
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_AGREE),		// 战队邀请|审核申请回复
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE),	//战队邀请|申请回复 玩家不同意
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER),	//战队主转让
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_DISBAND),	//战队解散
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD),	//战队添加队员
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_DEL),	//战队踢出队员
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_REQUEST),	//战队申请
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE),	//从战队里开除玩家
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT),	//自动审核
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE),	//增加自己的战队贡献值
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT),	//战队邀请推送   
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC),	//推送自己已设置的宣言
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_GUARD),	//战队护法通知广播
			new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT,    CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_LINE),	//战队成员离线通知
        };
    }

    /// <summary>
    /// Returns the stored main ID, which is 0 for SUB rules.
    /// </summary>
    public CMD_GAME Main
    {
        get { return main; }
    }
    public CMD_GAME Sub
    {
        get { return sub; }
    }

    /// <summary>
    /// Takes raw unsigned IDs and compares them with each rule's enum values cast to uint. For
    /// example, main MAIN_G_HEART_BEAT with any sub matches its MAIN rule, and sub SUB_G_EVENT
    /// matches whatever the main ID is. SUB_G_TASK_UPDATE counts only together with
    /// MAIN_G_TASK_EVENT_CITY.
    /// </summary>
    public static bool IsPushMsg(uint m, uint s)
    {
        foreach (CmdPushMsg e in PushList)
        {
            // Reset for each rule so that a result never carries into the next. A type outside the
            // switch leaves it false.
            bool isPush = false;
            switch (e.type)
            {
                case TYPE.MAIN: isPush = (m == (uint)e.main); break;
                case TYPE.SUB: isPush = (s == (uint)e.sub); break;
                // BOTH needs both IDs to match. The fight team rules share one main ID and differ
                // only in sub ID.
                case TYPE.BOTH: isPush = (m == (uint)e.main && s == (uint)e.sub); break;
            }

            if (isPush == true)
            {
                return true;
            }
        }
        // Reached only when no rule matched, including when the list is empty.
        return false;
    }
}
