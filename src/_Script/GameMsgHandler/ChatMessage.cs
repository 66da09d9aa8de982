/*
 * Routes incoming game network messages about chat, city events, fight teams and worship to
 * handlers that decode each payload and post text to chat channels, the town chat line or the
 * notice banner. Each handler is stored under one long key with the main command in the upper 32
 * bits and the sub command in the lower bits, and HandleNetMsg rebuilds that key to find it. A
 * static flag keeps one live instance across scene loads, and every level load re-registers the
 * handlers after clearing the old ones. A static name-to-ID map filled from received chat lets
 * outgoing private chat find the target's ID. Static helpers pack outgoing chat packets and format
 * system tips with the same field layouts the receivers parse.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Network;
using UnityEngine;

public class ChatMessage : GameMsgHandler
{
    public const int Tag_NoneButton = 0;    // 系统公告优先级: 普通
    public const int Tag_Transmit = 1;      // 系统公告优先级: 转发 (转盘中奖)
    public const int Button_Normal = 1;     // 公告播放次数
    /// <summary>
    /// The first instance sets the static flag, survives scene changes and registers its handlers.
    /// Any instance started while the flag is set destroys its own GameObject, so only one set of
    /// registrations stays active.
    /// </summary>
    private void Start()
    {
        if (!m_bLoaded)
        {
            DontDestroyOnLoad(this);
            m_bLoaded = true;
            RegisterMsg();
        }
        else
        {
            // The destroyed duplicate never registered anything, so its OnDestroy runs
            // ClearMessage over an empty table and unregisters nothing.
            Destroy(gameObject);
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        Debug.Log("切换加载：注册消息, level = " + level);
        // RegisterMsg clears first, so re-registering on every load neither duplicates events nor
        // hits Dictionary.Add's duplicate-key exception.
        RegisterMsg();
    }

    private void OnDestroy()
    {
        ClearMessage();
    }

    /// <summary>
    /// Only resets the flag and destroys nothing; the next instance whose Start runs will register
    /// again.
    /// </summary>
    public static void Destroy()
    {
        m_bLoaded = false;
    }

    void Update()
    {

    }

    /// <summary>
    /// Example key: main 3 and sub 5 give 0x0000000300000005. Registering the same main/sub pair
    /// twice throws, because Dictionary.Add rejects duplicate keys.
    /// </summary>
    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        MesParser.Add((((long)main) << 32) + (int)sub, parser);
    }

    /// <summary>
    /// Splits each key back into its high and low 32 bits to unregister the matching net event, and
    /// only then empties the table, because the keys are needed for the loop.
    /// </summary>
    private void ClearMessage()
    {
        foreach (var parser in MesParser)
        {
            long main = parser.Key >> 32;
            long sub = (parser.Key & 0xffffffff);
            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        MesParser.Clear();
    }

    private void RegisterMsg()
    {
        ClearMessage();

        //聊天协议
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_PRIVATE_CHAT, ChatNormalPrivateInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_WORLD_CHAT, ChatNormalWorldInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_GM_MESSAGE, ChatGMInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_BROADCAST_CHAT, ChatBroadcastInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_SERVER_MESSAGE, ChatSystemInfo);	
		Regist( CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_PRIVATE_CHAT_FAIL, ChatPrivateError);
		Regist( CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_FIGHTTEAM_CHAT, ChatFightTeamInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_GMPRIVATE_CHAT, ChatGMPrivateInfo);
        Regist(CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_GMWORLD_CHAT, ChatGMWorldInfo);
        //主城事件协议
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_UPGRADE_SUC, UserTipsMasterUpgrade);
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_RANK_UPGRADE_SUC, UserTipsMasterRankUpgrade);
        
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_UPDATA_ARMY_INFO, UserTipsArmyUpgrade);
        Regist(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_CIVILUPGRADE_SUC, UserTipsCivilUpgrade);
        Regist(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_RECEIVE, UserTipsTaskReceive);
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM_BUFF, UserTipsItemBuff);
        Regist(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_LEARN_SKILL_SUC, UserTipsSkillReceive);
        Regist(CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REFRESH_BLACK, UserTipsBlackMarketRefresh);
        Regist(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_RENEWALS_SUC, UserTipsVipRenewals);
        Regist(CMD_GAME.MAIN_G_VIP_EVENT_CITY, CMD_GAME.SUB_G_VIP_INFO, UserTipsVipInfo);

        //战队事件协议
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CREATE_SUC, UserTipsFightTeamCreateSuc);
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_BASE, UserTipsFightTeamBase);
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_AGREE, UserTipsFightTeamAgree);
        // The accept message shares the agree handler, so both show the same "joined team" text.
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_S, UserTipsFightTeamAgree);
        Regist(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD, UserTipsFightTeamMemberAdd);

        //祭祀
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_STATUS_UPDATE, SacrificeStatusUpdate);
        Regist(CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COUNT_UPDATE, SacrificeVipStatusUpdate);
    }

    /// <summary>
    /// Builds the key exactly as Regist does; a main/sub pair with no registered parser is dropped
    /// silently.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        long key = (((long)netData.dwMainID) << 32) + netData.dwSubID;
        if (MesParser.ContainsKey(key))
        {
            MesParser[key](netData);
        }
    }

    private delegate void ReceiveMsg(CMD_Net_Mes nm);

    /// <summary>
    /// Per-instance table filled by RegisterMsg and emptied by ClearMessage.
    /// </summary>
    private Dictionary<long, ReceiveMsg> MesParser = new Dictionary<long, ReceiveMsg>();

    /// <summary>
    /// Static, so it outlives the component; nothing in this class removes entries.
    /// </summary>
    private static Dictionary<string, uint> userInfo = new Dictionary<string, uint>();//key是name/value是ID

    private static bool m_bLoaded = false;

    /// <summary>
    /// The first ID recorded for a name is kept, and later IDs for the same name are ignored.
    /// </summary>
    public static void CollectUserInfo(string name, uint ID)
    {
        if (!userInfo.ContainsKey(name))
        {
            userInfo.Add(name, ID);
        }
    }

    /// <summary>
    /// False while a TurntablePanel window exists. Callers pass it as the flag to
    /// SetStringToSystem, so reward tips still enter the system channel but are not echoed to the
    /// town chat while that panel is open.
    /// </summary>
    public static bool IsUpdateTownChat
    {
        get
        {
            if (MasterWnd.GetInstance<TurntablePanel>() != null)
            {
                return false;
            }
            return true;
        }
    }

    private void ChatNormalPrivateInfo(CMD_Net_Mes nm)
    {
        ChatPrivateInfo(nm);
    }

    private void ChatGMPrivateInfo(CMD_Net_Mes nm)
    {
        ChatPrivateInfo(nm, "[2471C8]", true);
    }

    /// <summary>
    /// Payload layout: sender ID (4 bytes), sender nickname (32), target ID (4), target nickname
    /// (32), then chat text to the end. Payloads shorter than these 72 header bytes are dropped.
    /// </summary>
    private void ChatPrivateInfo(CMD_Net_Mes nm, String txtColor = null, bool isGM = false)
    {
        int dataSize = GetDataSize(nm);
        if (dataSize < 36 + 36)
        {
            return;
        }
        CMD_G_PrivateChat cmdPrivateChat = new CMD_G_PrivateChat();
        int index = 0;
        index += UnpackuInt(nm.byteData, index, ref cmdPrivateChat.dwUserID);
        index += UnpackBytes(nm.byteData, index, ref cmdPrivateChat.cUserNickName, 32);
        index += UnpackuInt(nm.byteData, index, ref cmdPrivateChat.dwAimID);
        index += UnpackBytes(nm.byteData, index, ref cmdPrivateChat.cAimNickName, 32);
        // Text length is whatever remains of the clamped size: a dataSize of 80 leaves 80 - 72 = 8
        // bytes of chat.
        index += UnpackBytes(nm.byteData, index, ref cmdPrivateChat.cChat, dataSize - index);
        String name = BytesToString(cmdPrivateChat.cUserNickName);
        UInt32 id = cmdPrivateChat.dwUserID;
        String txt = BytesToString(cmdPrivateChat.cChat);

        // GM variants pass a color tag, and the "[-]" closes it after the text.
        if (txtColor != null)
        {
            txt = txtColor + txt + "[-]";
        }
        Debug.Log("收到私聊聊天，name:" + name + ", ID = " + id);

        // The following lines read the last entry of wholeChat as this message, which relies on
        // ChatWholeInfo having just appended it.
        ChatInput.ChatWholeInfo(ChatChannelType.PRIVATE, txt, null, 0, name, id, true, isGM);
        ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        TownChat.UpdateTownChat(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1].chatTxt);

        // Records the sender so a reply typed by name can resolve the ID through GetUserID.
        CollectUserInfo(name, id);

        ChatRemind.UpdateRemindIcon(ChatChannelType.PRIVATE);
        ButtonChat.SetRemind();
    }
		
	private void ChatPrivateError(CMD_Net_Mes nm)
	{
		Toast.ShowForce("私聊对象不存在或不在线", null, "DynamicPrefabs/UIToast/Toast");
	}

    private void ChatNormalWorldInfo(CMD_Net_Mes nm)
    {
        ChatWorldInfo(nm);
    }

    private void ChatGMWorldInfo(CMD_Net_Mes nm)
    {
        ChatWorldInfo(nm, "[2471C8]", true);
    }

    /// <summary>
    /// Payload layout: sender ID (4 bytes), sender nickname (32), then chat text; anything under 36
    /// bytes is dropped.
    /// </summary>
    private void ChatWorldInfo(CMD_Net_Mes nm, String txtColor = null, bool isGM = false)
    {
        Debug.Log("收到世界聊天");
        int dataSize = GetDataSize(nm);
        if (dataSize < 36)
        {
            return;
        }
        CMD_G_WorldChat cmdWorldChat = new CMD_G_WorldChat();
        int index = 0;
        index += UnpackuInt(nm.byteData, index, ref cmdWorldChat.dwUserID);
        index += UnpackBytes(nm.byteData, index, ref cmdWorldChat.cUserNickName, 32);
        index += UnpackBytes(nm.byteData, index, ref cmdWorldChat.cChat, dataSize - index);
        String name = BytesToString(cmdWorldChat.cUserNickName);
        String txt = BytesToString(cmdWorldChat.cChat);

        if (txtColor != null)
        {
            txt = txtColor + txt + "[-]";
        }

        // World chat passes the sender in the first name/ID pair, while private chat passes it in
        // the second pair with the private flag set.
        ChatInput.ChatWholeInfo(ChatChannelType.WORLD, txt, name, cmdWorldChat.dwUserID, null, 0, false, isGM);
        ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        TownChat.UpdateTownChat(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1].chatTxt);

        CollectUserInfo(name, cmdWorldChat.dwUserID);
        ButtonChat.SetRemind();
    }

    /// <summary>
    /// Uses the same layout as world chat and reuses its struct. It has no color option, and the
    /// town line is built with GetChatTeamTxt rather than taken from the stored entry.
    /// </summary>
    private void ChatFightTeamInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到战队聊天");
        int dataSize = GetDataSize(nm);
        if (dataSize < 36)
        {
            return;
        }
        CMD_G_WorldChat cmdWorldChat = new CMD_G_WorldChat();
        int index = 0;
        index += UnpackuInt(nm.byteData, index, ref cmdWorldChat.dwUserID);
        index += UnpackBytes(nm.byteData, index, ref cmdWorldChat.cUserNickName, 32);
        index += UnpackBytes(nm.byteData, index, ref cmdWorldChat.cChat, dataSize - index);
        String name = BytesToString(cmdWorldChat.cUserNickName);
        String txt = BytesToString(cmdWorldChat.cChat);

        ChatInput.ChatWholeInfo(ChatChannelType.TEAM, txt, name, cmdWorldChat.dwUserID, null, 0);
        ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        TownChat.UpdateTownChat(ChatInput.GetChatTeamTxt(txt, name, cmdWorldChat.dwUserID));

        CollectUserInfo(name, cmdWorldChat.dwUserID);
        ChatRemind.UpdateRemindIcon(ChatChannelType.TEAM);
        ButtonChat.SetRemind();
    }


    /// <summary>
    /// Has no size check and converts the whole payload to the struct. The text goes to the notice
    /// banner in red with priority 0 and an iTime of 2, where ordinary broadcasts pass 1.
    /// </summary>
    private void ChatGMInfo(CMD_Net_Mes nm)
    {        
        CMD_G_GMMessage cMD_G_GMMessage = Converter.Bytes2Struct<CMD_G_GMMessage>(nm.byteData);
        String txt = BytesToString(cMD_G_GMMessage.cGMMes);
        BroadSystemMsg("[FF0000]" + ChatBroadcast.ParseTxt(txt) + "[-]", 0, 2);
    }

    /// <summary>
    /// Payload layout: int priority, int insertTime, then text. At least 8 bytes are required.
    /// </summary>
    private void ChatBroadcastInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到广播消息");
        int dataSize = GetDataSize(nm);
        if (dataSize < 2 * Marshal.SizeOf(typeof(int)))
        {
            return;
        }
        int priorityLen = Marshal.SizeOf(typeof(int));
        //申请目标结构体大小的内存空间
        IntPtr structPtr = Marshal.AllocHGlobal(priorityLen);
        //将byte数组 copy 到分配好的内存空间
        Marshal.Copy(nm.byteData, 0, structPtr, priorityLen);
        // Marshal reads the int in the machine's native byte order.
        int priority = (int)Marshal.PtrToStructure(structPtr, typeof(int));
        Marshal.FreeHGlobal(structPtr);

        int insertTimeLen = Marshal.SizeOf(typeof(int));
        //申请目标结构体大小的内存空间
        IntPtr insertTimeStructPtr = Marshal.AllocHGlobal(insertTimeLen);
        //将byte数组 copy 到分配好的内存空间
        Marshal.Copy(nm.byteData, priorityLen, insertTimeStructPtr, insertTimeLen);
        int insertTime = (int)Marshal.PtrToStructure(insertTimeStructPtr, typeof(int));
        Marshal.FreeHGlobal(insertTimeStructPtr);

        Debug.LogError("公告：优先级=" + priority + ",时间=" + insertTime);
        // With a dataSize of 20, count is 8, so the text is the 12 bytes starting at offset 8.
        int count = priorityLen + insertTimeLen;
        byte[] chatByte = new byte[dataSize - count];
        Array.Copy(nm.byteData, count, chatByte, 0, dataSize - count);
        
        String txt = BytesToString(chatByte);
        txt = ChatBroadcast.ParseTxt(txt);
        
        BroadSystemMsg(txt, priority, 1, insertTime);
    }

    /// <summary>
    /// Thin wrapper that lets static helpers and handlers share one path to NoticeShow.
    /// </summary>
    public static void BroadSystemMsg(String strTxt, int priority, int iTime = 1, int insertTime = 0)
    {
        NoticeShow.SetNoticeEx(strTxt, priority, iTime, insertTime);
    }

    /// <summary>
    /// Does the same as SetStringToSystem with the flag true: the text is added to the system
    /// channel and echoed to the town chat.
    /// </summary>
    private void ChatSystemInfo(CMD_Net_Mes nm)
    {
        Debug.Log("收到系统消息");
        CMD_G_GMMessage cMD_G_GMMessage = Converter.Bytes2Struct<CMD_G_GMMessage>(nm.byteData);
        String txt = BytesToString(cMD_G_GMMessage.cGMMes);
        ChatInput.ChatWholeInfo(ChatChannelType.SYSTEM, txt, null, 0);        
        ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(txt));
    }

    //领主用户事件提示协议
    private void UserTipsMasterUpgrade(CMD_Net_Mes nm)
    {
        CMD_G_LevelUpgradeSuc cmd = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
        String txt = "您的等级达提升到" + cmd.iLevel + "级!";
        SetStringToSystem(txt);
        // The rebuild mark is set only when the pending scene is DuplicateScenario.
        if (Loading.NextLevelName == "DuplicateScenario")
        {
            DuplicateScenario.isUpdate = 2;
        }
    }

    private void UserTipsMasterRankUpgrade(CMD_Net_Mes nm)
    {
        // Reuses the level-upgrade struct and treats its level as the rank ID passed to
        // GetRankStatus.
        CMD_G_LevelUpgradeSuc cmd = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
        G_RankStatus rank = new G_RankStatus();
        ScriptInfo.GetRankStatus(cmd.iLevel, ref rank);
        String txt = "您获得了新的称号：" + ChatInput.BytesToString(rank.strName) + "!";
        SetStringToSystem(txt);
    }

    private void UserTipsArmyUpgrade(CMD_Net_Mes nm)
    {
        CMD_G_UpdataArmyInfo cmd = Converter.Bytes2Struct<CMD_G_UpdataArmyInfo>(nm.byteData);
        G_Army oldArmy = new G_Army();
        ScriptInfo.GetArmyBase(cmd.iOldArmyID, ref oldArmy);        
        string txt = string.Empty;
        // The same army ID means only its grade rose. A different ID means the old army advanced
        // into the new one, so both names are looked up.
        if (cmd.iOldArmyID == cmd.Armyinfo.iArmyID)
        {
            txt = BytesToString(oldArmy.cArmyName) + "等级达到" + cmd.Armyinfo.iArmyGrade + "!";
        }
        else
        {
            G_Army newArmy = new G_Army();
            ScriptInfo.GetArmyBase(cmd.Armyinfo.iArmyID, ref newArmy);
            txt = BytesToString(oldArmy.cArmyName) + "进阶" + BytesToString(newArmy.cArmyName) + "成功!";
        }        
        SetStringToSystem(txt);
    }

    public static void UserTipsNewArmy()
    {
        // PackKeyword turns "兵营" into a green clickable keyword that points at the WndArmyTrain
        // window.
        String txt = "您的" + PackKeyword("MainUI", "WndArmyTrain", "兵营", "00FF00") + "解锁了新兵种，赶快去看看吧！";
        SetStringToSystem(txt);
    }

    public static void UserTipsBuildingUpgrade(byte[] byteData)
    {
        // The building ID resolves to a building record, whose type ID resolves to the display
        // name shown.
        CMD_G_UpgradeBuildingFinish cmd = Converter.Bytes2Struct<CMD_G_UpgradeBuildingFinish>(byteData);
        G_Building building = new G_Building();
        ScriptInfo.GetBuildingData(cmd.iBID, ref building);
        G_BuildingType type = new G_BuildingType();
        ScriptInfo.GetBuildingTypeData(building.iBT, ref type);
        String txt = "您的" + ChatInput.BytesToString(type.strName) + "达到" + cmd.iGrade + "级!";
        SetStringToSystem(txt);
    }

    private void UserTipsCivilUpgrade(CMD_Net_Mes nm)
    {
        CMD_G_LevelUpgradeSuc cmd = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(nm.byteData);
        String txt = "文明等级达到" + cmd.iLevel + "!";
        SetStringToSystem(txt);
    }

    private void UserTipsTaskReceive(CMD_Net_Mes nm)
    {
        CMD_G_TaskRequest cmd = Converter.Bytes2Struct<CMD_G_TaskRequest>(nm.byteData);
        G_TaskSubTask task = new G_TaskSubTask();
        ScriptInfo.GetSubTaskInfo(cmd.iTaskID, ref task);
        String txt = "您接取了任务“" + BytesToString(task.cTaskName) + "”!";
        SetStringToSystem(txt);
    }

	public static void UserTipsTaskReward(byte[] bData)
	{
        CMD_G_TaskReward cmd = Converter.Bytes2Struct<CMD_G_TaskReward>(bData);
        G_TaskRelation oldTask = new G_TaskRelation();
        ScriptInfo.GetTaskInfo(cmd.iTaskID, ref oldTask);
		String txt = "您完成了任务" + BytesToString(oldTask.cTaskName) + "!";
		SetStringToSystem(txt);
	}

    /// <summary>
    /// Does nothing when addNum is zero or negative.
    /// </summary>
    public static void UserTipsItemReceive(int itemID, int addNum)
    {
        String txt = string.Empty;
        G_ItemBase item = new G_ItemBase();
        ScriptInfo.GetItemBase(itemID, ref item);
        if (addNum > 0)
        {
            txt = "获得【" + Item.ColorValue(ref item) + ChatMessage.PackKeyword("物品", item.iID.ToString(), ChatInput.BytesToString(item.szName)) + "[-]】";
            if (addNum > 0)
            {
                txt += "x" + addNum;
            }
            ChatMessage.SetStringToSystem(txt, ChatMessage.IsUpdateTownChat);
            Toast.Rewarded(item.iID, addNum);

            // After the gain is shown, free bag slots are checked: 0 left gives the "bag full"
            // tip, 1 to 3 gives the "almost full" tip, and more gives no extra tip.
            int left = MasterItem.CalcEmptySlot(100);
            if (left == 0)
            {
                txt = "您的背包已满，无法放置更多的物品！";
                ChatMessage.SetStringToSystem(txt);
            }
            else if (left <= 3)
            {
                txt = "您的背包空间即将不足，请及时清理，满后将不会再获得奖励物品";
                ChatMessage.SetStringToSystem(txt);
            }
        }
    }

    private void UserTipsItemBuff(CMD_Net_Mes nm)
    {
        CMD_G_UserItemBuff cmd = Converter.Bytes2Struct<CMD_G_UserItemBuff>(nm.byteData);
        G_ItemBase itemBase = new G_ItemBase();
        ScriptInfo.GetItemBase(cmd.iID, ref itemBase);
        G_ItemBuff itemBuff = new G_ItemBuff();
        ScriptInfo.GetItemBuff(cmd.iID, ref itemBuff);
        string txt = "" + ("获得");
        // Checks the four attribute slots and lists only positive ones. A value of 1 or more is
        // shown as flat, so 5 becomes "+5", while a fraction is shown as a percent, so 0.15
        // becomes "+15%".
        for (int i = 0; i < 4; ++i)
        {
            if (itemBuff.Attr[i].fValue > 0)
            {
                G_ValueRange valueRange = new G_ValueRange();
                ScriptInfo.GetValueRange(itemBuff.Attr[i].iAID, ref valueRange);
                if (itemBuff.Attr[i].fValue >= 1)
                {
                    txt += GWord.dictAttrType[itemBuff.Attr[i].iAID] + "+" + itemBuff.Attr[i].fValue + " ";
                }
                else
                {
                    txt += GWord.dictAttrType[itemBuff.Attr[i].iAID] + "+" + (itemBuff.Attr[i].fValue * 100) + "% ";
                }
            }
        }
        txt += ("效果");
        SetStringToSystem(txt);
    }

    private void UserTipsSkillReceive(CMD_Net_Mes nm)
    {
        CMD_G_LearnSkillSuc cmd = Converter.Bytes2Struct<CMD_G_LearnSkillSuc>(nm.byteData);
        G_SkillMain skill = new G_SkillMain();
        ScriptInfo.GetSkillMain(cmd.iSkillID, ref skill);
        string txt = string.Empty;
        // A skill level of 0 in the message is treated as newly learned and links to the skill
        // window; any other level is reported as a level-up.
        if (cmd.iSkillLevel == 0)
        {
            txt = "您学会了新技能-" + BytesToString(skill.szName) + "，快去" + PackKeyword("MainUI", "WndSkill", "技能界面", "00FF00") + "查看吧！";
        }
        else
        {
            txt = "技能" + BytesToString(skill.szName) + "等级提升到" + cmd.iSkillLevel;
        }
        SetStringToSystem(txt);
    }

    private void UserTipsBlackMarketRefresh(CMD_Net_Mes nm)
    {
        String txt = "黑市内的物品已刷新";
        SetStringToSystem(txt);
    }

    public static void UserTipsPetUpgrade(string name, int grade)
    {
        string txt = "宠物" + name + "等级提升到" + grade;
        SetStringToSystem(txt);
    }

    public static void UserTipsPetReceive(string name)
    {
        string txt = "获得宠物" + name;
        SetStringToSystem(txt);
    }

    private void UserTipsVipRenewals(CMD_Net_Mes nm)
    {
        CMD_G_VipRenewalSuc cmd = Converter.Bytes2Struct<CMD_G_VipRenewalSuc>(nm.byteData);
        string txt = "您新开通了vip" + cmd.iGrade + "等级，激活了多项专属权限，" + PackKeyword("MainUI", "VIP/VIPTimePanel", "点击查看", "00FF00") + "！";
        SetStringToSystem(txt);
    }

    public static void UserTipsVipTimeExpire(byte[] bData, int vipGrade)
    {
        // The expiry tip appears only when the remaining time is zero or negative; the grade shown
        // comes from the caller, not the payload.
        CMD_G_VipExpire cmd = Converter.Bytes2Struct<CMD_G_VipExpire>(bData);

        if (cmd.iTime <= 0)
        {
            string txt = "您的vip" + vipGrade + "等级已到期，多项权限已失效，" + PackKeyword("MainUI", "VIP/VIPBuyPanel", "点击购买", "00FF00") + "！";
            SetStringToSystem(txt);
        }
    }

    private void UserTipsVipInfo(CMD_Net_Mes nm)
    {
        CMD_G_VipInfo cmd = Converter.Bytes2Struct<CMD_G_VipInfo>(nm.byteData);
		// Converts seconds to days. Tips appear only in the range (0, 3]; for example, 129600 s is
		// 1.5 days, which falls in the "2天" branch.
		float day = cmd.iTime / (float)(24 * 3600);
        if (day <= 0f || day > 3f)
        {
            return;
        }

        string time = string.Empty;
        if (day <= 1)
        {
            time = "不足1天";
        }
        else if (day <= 2)
        {
            time = "2天";
        }
        else if (day <= 3)
        {
            time = "3天";
        }

        string txt = "您的vip" + cmd.iGrade + "等级还有" + time + "就到期了，" + PackKeyword("MainUI", "VIP/VIPTimePanel", "点击续费", "00FF00") + "！";
        SetStringToSystem(txt);
    }

    private void UserTipsFightTeamCreateSuc(CMD_Net_Mes nm)
    {
		if (ClanData.MyData == null)
			return;
		
		// Ignores the payload and reads the team name from the data ClanData already holds, so
		// nothing is shown until that data exists.
		CMD_G_FightTeamBase cmd = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2); 
        string txt = "您成功创建了[00FF00]" + ChatInput.BytesToString(cmd.cFightTeamName) + "[-]战队！";
        SetStringToSystem(txt);
    }

    /// <summary>
    /// Registered with an empty body, so this message reaches a handler that produces no output.
    /// </summary>
    private void UserTipsFightTeamBase(CMD_Net_Mes nm)
    {
    }

    private void UserTipsFightTeamAgree(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase cmd = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        string txt = "您的入队申请已通过，成功加入“[00FF00]" + ChatInput.BytesToString(cmd.cFightTeamName) + "[-]”！";
        SetStringToSystem(txt);
    }

    private void UserTipsFightTeamMemberAdd(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember cmd = Converter.Bytes2Struct<CMD_G_FightTeamMember>(nm.byteData);
        string txt = "新成员[00FF00]" + ChatInput.BytesToString(cmd.cNickName) + "[-]加入战队！";
        SetStringToSystem(txt);
    }

    /// <summary>
    /// Skipped before login, when no worship data is loaded, or when the first record's iXp is
    /// nonzero; only the first decoded record is examined.
    /// </summary>
    private void SacrificeStatusUpdate(CMD_Net_Mes nm)
    {
        if (!CityMain.HasLogined())
        {
            return;
        }
        CMD_G_WorshipStatusUpdate[] structs = Converter.Bytes2Structs<CMD_G_WorshipStatusUpdate>(nm.byteData, 0);
        if (SacrificeData.m_SacrificeData.Count <= 0 || structs[0].iXp != 0)
        {
            return;
        }

        G_WorshipType type = new G_WorshipType();
        ScriptInfo.GetWorshipType(structs[0].iType, ref type);
        string txt = "您执行了一次" + ChatInput.BytesToString(type.cName) + "祭祀";
        SetStringToSystem(txt);
    }

    /// <summary>
    /// Diamond variant: skipped before login, with no diamond data, or when the first record's
    /// count is zero.
    /// </summary>
    private void SacrificeVipStatusUpdate(CMD_Net_Mes nm)
    {
        if (!CityMain.HasLogined())
        {
            return;
        }
        CMD_G_WorshipCountUpdate[] structs = Converter.Bytes2Structs<CMD_G_WorshipCountUpdate>(nm.byteData, 0);
        if (SacrificeData.m_DiamondData.Count <= 0 || structs[0].iCount == 0)
        {
            return;
        }

        G_WorshipType type = new G_WorshipType();
        ScriptInfo.GetWorshipType(structs[0].iType, ref type);
        string txt = "您执行了一次" + ChatInput.BytesToString(type.cName) + "钻石祭祀!";
        SetStringToSystem(txt);
    }

    /// <summary>
    /// Compares two master snapshots and shows a tip for each positive gain in gold, food,
    /// experience and potential; losses produce no text.
    /// </summary>
    public static void UserTipsReward(CMD_G_MasterData old, CMD_G_MasterData now)
    {
        if (!CityMain.HasLogined())
        {
            return;
        }

        string txt = string.Empty;

        int value = now.iGold - old.iGold;
        if (value > 0)
        {
            txt = "获得金币x" + value;
            SetStringToSystem(txt, IsUpdateTownChat);
        }

        value = now.iFood - old.iFood;
        if (value > 0)
        {
            txt = "获得粮食x" + value;
            SetStringToSystem(txt, IsUpdateTownChat);
        }

        value = 0;
        if (old.iGrade == now.iGrade)
        {
            value = now.iGradeXp - old.iGradeXp;
        }
        else
        {
            // After a grade change, the gain is the rest of the old grade plus the new grade's XP.
            // With a max of 100, an old XP of 90 and a new XP of 15, that is 10 + 15 = 25.
            G_MasterExperience exp = new G_MasterExperience();
            ScriptInfo.GetMasterExperience(old.iGrade, ref exp);
            value = exp.iMaxExp - old.iGradeXp + now.iGradeXp;
        }

        if (value > 0)
        {
            txt = "获得经验x" + value;
            SetStringToSystem(txt, IsUpdateTownChat);
        }

        value = now.iPotential - old.iPotential;
        if (value > 0)
        {
            txt = "获得潜能x" + value;
            SetStringToSystem(txt, IsUpdateTownChat);
        }
    }	

    /// <summary>
    /// Builds payloads in the same layouts the receive handlers parse. Any sub command other than
    /// the three chat types sends nothing.
    /// </summary>
    public static void ChatSendMessage(CMD_GAME sub, String chatTxt)
    {
        byte[] Bytes;
        int index = 0;
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();

        switch (sub)
        {
            case CMD_GAME.SUB_G_PRIVATE_CHAT:
                Bytes = new byte[36 + 36 + Encoding.UTF8.GetBytes(chatTxt).Length];
                index = 0;
                index += PackuInt(ref Bytes, index, masterInfo.dwUserID);
                index += PackBytes(ref Bytes, index, masterInfo.cNickName, 32);
                // An unknown name gives ID 0, and an ID equal to the player's own game ID is also
                // replaced with 0 before packing.
                UInt32 id = GetUserID(MasterChat.privateName);
                if (id == PlayerInfo.m_dwGameID)
                {
                    Debug.LogError("私聊ID为自己");
                    id = 0;
                }
                index += PackuInt(ref Bytes, index, id);
                // The target name is copied into a zero-filled 32-byte field, so BytesToString on
                // the other side stops at the padding.
                byte[] aimName = new byte[32];
                byte[] name = Encoding.UTF8.GetBytes(MasterChat.privateName);
                Array.Copy(name, aimName, name.Length);
                index += PackBytes(ref Bytes, index, aimName, 32);
                // The text is written as raw UTF-8 with no terminator; its length is implied by
                // the total packet size.
                index += PackBytes(ref Bytes, index, Encoding.UTF8.GetBytes(chatTxt), Encoding.UTF8.GetBytes(chatTxt).Length);
                HandleGameNetMessage.PostNetData(Bytes, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_PRIVATE_CHAT);
                break;
            case CMD_GAME.SUB_G_WORLD_CHAT:
                Bytes = new byte[36 + Encoding.UTF8.GetBytes(chatTxt).Length];
                index = 0;
                index += PackuInt(ref Bytes, index, masterInfo.dwUserID);
                index += PackBytes(ref Bytes, index, masterInfo.cNickName, 32);
                index += PackBytes(ref Bytes, index, Encoding.UTF8.GetBytes(chatTxt), Encoding.UTF8.GetBytes(chatTxt).Length);
                HandleGameNetMessage.PostNetData(Bytes, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_WORLD_CHAT);
                break;
            case CMD_GAME.SUB_G_FIGHTTEAM_CHAT:
                Bytes = new byte[36 + Encoding.UTF8.GetBytes(chatTxt).Length];
                index = 0;
                index += PackuInt(ref Bytes, index, masterInfo.dwUserID);
                index += PackBytes(ref Bytes, index, masterInfo.cNickName, 32);
                index += PackBytes(ref Bytes, index, Encoding.UTF8.GetBytes(chatTxt), Encoding.UTF8.GetBytes(chatTxt).Length);
                HandleGameNetMessage.PostNetData(Bytes, CMD_GAME.MAIN_G_CHAT_CITY, CMD_GAME.SUB_G_FIGHTTEAM_CHAT);
                break;
        }
    }

    /// <summary>
    /// Returns 0 for names never seen in received chat. An ID equal to the player's own game ID is
    /// logged but still returned.
    /// </summary>
    public static UInt32 GetUserID(String name)
    {
        if (userInfo.ContainsKey(name))
        {
            Debug.Log("返回用户信息：name = " + name + ", ID = " + userInfo[name]);
            if (userInfo[name] == PlayerInfo.m_dwGameID)
            {
                Debug.LogError("用户ID相同，错误了？？？？？？？");
            }
            return userInfo[name];
        }
        Debug.Log("没有查找到合适用户名");
        return 0;
    }

    /// <summary>
    /// Linear scan that returns the first name in dictionary order holding that ID, or an empty
    /// string if none does.
    /// </summary>
    public static String GetUserName(UInt32 id)
    {
        foreach (KeyValuePair<String, UInt32> pair in userInfo)
        {
            if (pair.Value == id)
            {
                return pair.Key;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Decodes UTF-8 and keeps only the text before the first NUL, so a padded field "Tom\0\0…"
    /// yields "Tom".
    /// </summary>
    public static string BytesToString(byte[] data)
    {
        string[] split = System.Text.Encoding.UTF8.GetString(data).Split(new char[] { '\0' });
        return split[0].TrimEnd(new char[]{'\0'});
    }

    /// <summary>
    /// The text is always added to the system channel; the flag only controls whether it is echoed
    /// to the town chat.
    /// </summary>
    public static void SetStringToSystem(String txt, bool flag = true)
    {
        ChatInput.ChatWholeInfo(ChatChannelType.SYSTEM, txt, null, 0);
        ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        if (flag)
        {
            TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(txt));
        }
       
    }

    public static void SetStringToTeam(String name, UInt32 id, String txt, bool isSystem = false)
    {
        // Adds a team-channel entry under the given name and ID, then echoes it to the town chat
        // with the team formatting and the isSystem flag.
        ChatInput.ChatWholeInfo(ChatChannelType.TEAM, txt, name, id, null, 0, isSystem);
        ChatInput.AddChatTxtToChannel(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]);
        TownChat.UpdateTownChat(ChatInput.GetChatTeamTxt(txt, name, id, true, isSystem));
    }

    /// <summary>
    /// Clamps the declared size to the range [0, byteData.Length], and a null payload counts as 0.
    /// A dwDataSize of 200 with a 120-byte array yields 120, so the unpackers never read past the
    /// array.
    /// </summary>
    private static int GetDataSize(CMD_Net_Mes nm)
    {
        if (nm.byteData == null)
        {
            return 0;
        }
        return (int)Math.Min(Math.Max((long)nm.dwDataSize, 0L), (long)nm.byteData.Length);
    }

    //解析相关信息
    static int UnpackuInt(byte[] Byte, int startIndex, ref UInt32 value)
    {
        byte[] temp = new byte[sizeof(uint)];
        Array.Copy(Byte, startIndex, temp, 0, sizeof(uint));
        value = (UInt32)Converter.Bytes2Int(temp);
        return sizeof(uint);
    }

    /// <summary>
    /// Replaces the target with a new array of exactly len bytes and returns len for index
    /// advancing.
    /// </summary>
    static int UnpackBytes(byte[] Byte, int startIndex, ref byte[] aimByte, int len)
    {
        aimByte = new byte[len];
        Array.Copy(Byte, startIndex, aimByte, 0, len);
        return len;
    }

    //打包相关信息
    static int PackuInt(ref byte[] Byte, int startIndex, UInt32 value)
    {
        byte[] temp = new byte[sizeof(uint)];
        temp = Converter.Int2Bytes((int)value);
        Array.Copy(temp, 0, Byte, startIndex, sizeof(uint));
        return sizeof(uint);
    }

    /// <summary>
    /// Copies the first len bytes of the source; for nicknames this is the fixed 32-byte field.
    /// </summary>
    static int PackBytes(ref byte[] Byte, int startIndex, byte[] aimByte, int len)
    {
        Array.Copy(aimByte, 0, Byte, startIndex, len);
        return len;
    }

    /// <summary>
    /// Example: PackKeyword("MainUI", "WndSkill", "x", "00FF00") returns
    /// "[00FF00]&lt;keyword&gt;&lt;MainUI,WndSkill&gt;x&lt;-&gt;[-]". An empty color leaves the
    /// color wrapper off.
    /// </summary>
    public static String PackKeyword(String sType, String ID, String name, string color = "")
    {
        String ret = "<keyword><" + sType + "," + ID + ">" + name + "<->";
        if (color != string.Empty)
        {
            ret = "[" + color + "]" + ret + "[-]";
        }
        return ret;
    }
}
