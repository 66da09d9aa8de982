/*
 * Sends the player's typed chat to the server and keeps a static, capped history of formatted chat
 * lines that the chat panel filters by channel. SubmitMessage cleans, length-limits and filters
 * the input field text. SendChatMessage then picks the server command from MasterChat.shortCutType
 * and records the line through ChatWholeInfo. It pushes that newest history entry into the open
 * panel with AddChatTxtToChannel and sends a separately formatted copy to TownChat. The formatting
 * methods build NGUI color-tagged strings in two shared static StringBuilders,
 * SetChatTxtToTextList rebuilds a panel from the whole history when the channel changes, and
 * Destroy clears the static state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Very simple example of how to send chat input up to the server for processing and re-broadcasting.
/// </summary>
public class ChatInput : MonoBehaviour
{
    /// <summary>
    /// Serves as two limits: the weighted byte budget passed to bSubstring for outgoing text, and
    /// the largest number of entries ChatWholeInfo keeps in wholeChat.
    /// </summary>
    private const int chatNumMax = 255;//聊天的字符限制

    /// <summary>
    /// NGUI color tags in [RRGGBB] form; every formatted line opens with one and closes with "[-]",
    /// and the name tag nested inside a line is closed before the message text continues.
    /// </summary>
    public const string COLOR_SYSTEM = "[692A00]";
    public const string COLOR_GM_SYSTEM = "[FF0000]";
    public const string COLOR_PRIVATE = "[B404AE]";
    public const string COLOR_WORLD = "[FFFFFF]";
    public const string COLOR_NAME = "[FFF600]";
    public const string COLOR_TEAM = "[187B00]";
    public const string COLOR_GM_NAME = "[2471C8]";
    public const string COLOR_GM_TXT = "[2471C8]";

    public const string COLOR_SYSTEM_TOWN = "[FF9601]";
    public const string COLOR_PRIVATE_TOWN = "[F52AD1]";
    public const string COLOR_TEAM_TOWN = "[38FF7A]";
    public const string COLOR_GM_NAME_TOWN = "[59A3FF]";
    public const string COLOR_GM_TXT_TOWN = "[59A3FF]";

    private static string privateName = null;

    /// <summary>
    /// Static history shared by every instance and read by SetChatTxtToTextList; entries hold
    /// already formatted text, and the list lives until Destroy clears it.
    /// </summary>
    public static List<WholeChat> wholeChat = new List<WholeChat>();

    /// <summary>
    /// Scratch builders reused by all the GetChat*Txt methods; each call clears them first, so only
    /// the returned string survives the next formatting call, and the initial "a" never reaches
    /// output.
    /// </summary>
    private static StringBuilder m_Name = new StringBuilder("a");
    private static StringBuilder m_ChatTxt = new StringBuilder("a");

    public UITextListEx textList;

    public bool fillWithDummyData = false;

    private UIInput mInput;

    public bool supportKeyword = true;

    void Start()
    {
        // SubmitMessage reads and clears this field, so a UIInput must sit on the same GameObject
        // and Start must have run before any submit.
        mInput = GetComponent<UIInput>();

    }

    void Update()
    {

    }

    void OnSubmit()
    {

    }
    /// <summary>
    /// 发送聊天信息
    /// </summary>
    public void SubmitMessage()
    {
        // Symbols are stripped and newlines removed before the emptiness check, so input made only
        // of those sends nothing and leaves the field untouched.
        string txt = NGUITools.StripSymbols(mInput.text);
        txt = txt.Replace("\n", string.Empty);

        if (string.IsNullOrEmpty(txt) == false)
        {
            // A nonzero bTalk means the player is muted: nothing goes to the server, and only a
            // local system notice is stored, shown in the panel and passed to TownChat.
            if (TownMain.GetMasterInfo().bTalk > 0)
            {
                txt = "您已经被禁言！";
                ChatWholeInfo(ChatChannelType.SYSTEM, txt, null, 0, null, 0, false);
                // ChatWholeInfo appends its entry last, so the final element is the one just
                // built.
                AddChatTxtToChannel(wholeChat[wholeChat.Count - 1]);
                TownChat.UpdateTownChat(GetChatSystemTxt(txt));
            }
            else
            {
                // Truncation runs before filtering; the filter swaps each match for the same
                // number of stars, so the character count set here is kept.
                txt = bSubstring(txt, chatNumMax);
                Debug.Log("限制字符串，len = " + txt.Length + "byte.len = " + UTF8Encoding.UTF8.GetBytes(txt).Length);

                txt = ReplaceIllegalString(txt);
                // With keywords off, the "<keyword>" marker that GetKeywordString uses for name
                // links is removed from typed text.
                if (!supportKeyword)
                {
                    txt = txt.Replace("<keyword>", string.Empty);
                }

                SendChatMessage(txt);
            }

            // The field is cleared and deselected in both the muted and the sending branch.
            mInput.text = string.Empty;
            mInput.selected = false;
        }
    }
    /// <summary>
    /// 发送聊天信息
    /// </summary>
    /// <param name="chatTxt"></param>
    private void SendChatMessage(string chatTxt)
    {
        // Each case sends to the server, records the line in history and shows it; the TownChat
        // copy is built with isNeedKey false, so it has no name link, while the stored copy
        // follows ChatWholeInfo's link rule. Other shortcut types send nothing.
        switch (MasterChat.shortCutType)
        {
            case ChatShortCutType.PRIVATE:
                ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_PRIVATE_CHAT, chatTxt);
                // The private entry takes its target from MasterChat.privateName with aimID 0 and
                // privateFlag false, which gives the "you said to" form.
                ChatWholeInfo(ChatChannelType.PRIVATE, chatTxt, null, 0, MasterChat.privateName, 0, false);
                AddChatTxtToChannel(wholeChat[wholeChat.Count - 1]);
                TownChat.UpdateTownChat(GetChatPrivateTxt(chatTxt, MasterChat.privateName, 0, false, false, COLOR_NAME));
                break;
            case ChatShortCutType.WORLD:
                ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_WORLD_CHAT, chatTxt);
                CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
                // The sender name comes from the nickname byte array, cut at its first NUL by
                // BytesToString.
                ChatWholeInfo(ChatChannelType.WORLD, chatTxt, BytesToString(masterInfo.cNickName), masterInfo.dwUserID, null, 0, false);
                AddChatTxtToChannel(wholeChat[wholeChat.Count - 1]);
                TownChat.UpdateTownChat(GetChatWorldTxt(chatTxt, BytesToString(masterInfo.cNickName), masterInfo.dwUserID, false, COLOR_NAME));
                break;
            case ChatShortCutType.TEAM:
                ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_FIGHTTEAM_CHAT, chatTxt);
                CMD_G_MasterData masterInfo1 = TownMain.GetMasterInfo();
                ChatWholeInfo(ChatChannelType.TEAM, chatTxt, BytesToString(masterInfo1.cNickName), masterInfo1.dwUserID, null, 0, false);
                AddChatTxtToChannel(wholeChat[wholeChat.Count - 1]);
                TownChat.UpdateTownChat(GetChatTeamTxt(chatTxt, BytesToString(masterInfo1.cNickName), masterInfo1.dwUserID, false));
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 将聊天信息加入到不同频道
    /// </summary>
    /// <param name="whole"></param>
    public static void AddChatTxtToChannel(WholeChat whole)
    {
        // Returns without touching MasterChat.textList while IsExit is false; entries already in
        // wholeChat still appear when SetChatTxtToTextList rebuilds the list.
        if (MasterChat.IsExit == false)
        {
            return;
        }

        // An entry is appended only when the panel shows its own channel or ALL; entries of any
        // other type are ignored.
        switch (whole.type)
        {
            case ChatChannelType.PRIVATE:
                if (MasterChat.channelType == ChatChannelType.PRIVATE || MasterChat.channelType == ChatChannelType.ALL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.WORLD:
                if (MasterChat.channelType == ChatChannelType.WORLD || MasterChat.channelType == ChatChannelType.ALL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.SYSTEM:
                if (MasterChat.channelType == ChatChannelType.SYSTEM || MasterChat.channelType == ChatChannelType.ALL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.TEAM:
                if (MasterChat.channelType == ChatChannelType.TEAM || MasterChat.channelType == ChatChannelType.ALL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置不同频道的聊天信息
    /// </summary>
    /// <param name="textList"></param>
    /// <param name="type"></param>
    public static void SetChatTxtToTextList(UITextListEx textList, ChatChannelType type)
    {
        Debug.Log("切换频道： " + type);
        // The list is rebuilt from the full history in order: ALL takes every entry, any other
        // type only matching ones, and the visible text is updated once after the loop.
        textList.Clear();
        foreach (WholeChat whole in wholeChat)
        {
            if (type == ChatChannelType.ALL)
            {
                textList.Add(whole.chatTxt, false);
            }
            else if (whole.type == type)
            {
                textList.Add(whole.chatTxt, false);
            }
        }
        textList.UpdateVisibleText();
    }
    /// <summary>
    /// 如果是Private类型的
    /// </summary>
    /// <param name="txt">私聊信息</param>
    /// <param name="aimName">对方名字</param>
    /// <param name="flag">私聊开关：true，对方对你说；false，你对对方说</param>
    /// <param name="color">默认对方名字的颜色：黄色</param>
    /// <returns></returns>
    public static string GetChatPrivateTxt(string txt, string aimName, uint ID, bool flag, bool isNeedKey, string color = COLOR_NAME)
    {
        // flag true gives "aimName said to you", false gives "you said to aimName", and isNeedKey
        // wraps the name with GetKeywordString. Example: txt "hi", aimName "Tom", flag false, no
        // key yields COLOR_PRIVATE + "[私聊]您对" + COLOR_NAME + "Tom[-]说: hi[-]".
        m_Name.Remove(0, m_Name.Length);
        m_ChatTxt.Remove(0, m_ChatTxt.Length);
        if (isNeedKey)
        {
            m_Name.Append(color + ChatInput.GetKeywordString(aimName, ID) + "[-]");
        }
        else
        {
            m_Name.Append(color + aimName + "[-]");
        }
        if (flag)
        {
            m_ChatTxt.Append(COLOR_PRIVATE + "[" + "私聊" + "]" + m_Name + "对您说: " + txt + "[-]");
        }
        else
        {
            m_ChatTxt.Append(COLOR_PRIVATE + "[" + "私聊" + "]" + "您对" + m_Name + "说: " + txt + "[-]");
        }
        return m_ChatTxt.ToString();
    }
    /// <summary>
    /// 如果是World类型的
    /// </summary>
    /// <param name="txt">世界聊天信息</param>
    /// <param name="name">自己的昵称</param>
    /// <param name="color">默认自己昵称的颜色：黄色</param>
    /// <returns></returns>
    public static string GetChatWorldTxt(string txt, string name, uint ID, bool isNeedKey, string color = COLOR_NAME)
    {
        // Name handling matches the private form; the line reads "[世界]" + name + ": " + txt inside
        // COLOR_WORLD.
        m_Name.Remove(0, m_Name.Length);
        m_ChatTxt.Remove(0, m_ChatTxt.Length);
        if (isNeedKey)
        {
            m_Name.Append(color + ChatInput.GetKeywordString(name, ID) + "[-]");
        }
        else
        {
            m_Name.Append(color + name + "[-]");
        }

        m_ChatTxt.Append(COLOR_WORLD + "[" + "世界" + "]" + m_Name + ": " + txt + "[-]");
        return m_ChatTxt.ToString();
    }
    /// <summary>
    /// 如果是Team类型的
    /// </summary>
    /// <param name="txt">团队的聊天信息</param>
    /// <param name="name">自己的昵称</param>
    /// <returns></returns>
    public static string GetChatTeamTxt(string txt, string name, uint ID, bool isNeedKey = true, bool isSystem = false)
    {
        m_Name.Remove(0, m_Name.Length);
        m_ChatTxt.Remove(0, m_ChatTxt.Length);

        if (isNeedKey)
        {
            m_Name.Append(COLOR_NAME + ChatInput.GetKeywordString(name, ID) + "[-]");
        }
        else
        {
            m_Name.Append(COLOR_NAME + name + "[-]");
        }

        // isSystem drops the ": " separator, so txt follows the name directly; the name color here
        // is always COLOR_NAME.
        if (!isSystem)
        {
            m_ChatTxt.Append(COLOR_TEAM + "[" + "战队" + "]" + m_Name + ": " + txt + "[-]");
        }
        else
        {
            m_ChatTxt.Append(COLOR_TEAM + "[" + "战队" + "]" + m_Name + txt + "[-]");
        }
        return m_ChatTxt.ToString();
    }
    /// <summary>
    /// 如果是System类型的
    /// </summary>
    /// <param name="txt">系统的聊天信息</param>
    /// <returns></returns>
    public static string GetChatSystemTxt(string txt)
    {
        // Only m_ChatTxt is cleared, since no name is built.
        m_ChatTxt.Remove(0, m_ChatTxt.Length);
        m_ChatTxt.Append(COLOR_SYSTEM + "[" + "系统" + "]" + txt + "[-]");
        return m_ChatTxt.ToString();
    }
    /// <summary>
    /// 将聊天信息保存为结构体
    /// </summary>
    public static void ChatWholeInfo(ChatChannelType type, string txt, string userName, uint userID, string aimName = null, uint aimID = 0, bool privateFlag = false, bool isGM = false)
    {
        // Once the history holds chatNumMax entries, the oldest is removed first, so it never
        // grows past 255.
        if (chatNumMax <= wholeChat.Count)
        {
            wholeChat.RemoveAt(0);
        }
        WholeChat whole = new WholeChat();
        whole.chatTxt = txt;
        whole.userName = userName;
        whole.userID = userID;
        whole.type = type;
        whole.aimName = aimName;
        whole.aimID = aimID;
        // chatTxt is replaced by the formatted line, and for a type outside these four cases, such
        // as ALL, the raw txt is kept. Private names always get a link, while world and team names
        // get one unless userID equals PlayerInfo.m_dwGameID. isGM switches the name color for
        // private and world, and for TEAM privateFlag is passed as isSystem.
        switch (type)
        {
            case ChatChannelType.PRIVATE:
                whole.chatTxt = ChatInput.GetChatPrivateTxt(txt, aimName, aimID, privateFlag, true, isGM ? ChatInput.COLOR_GM_NAME : COLOR_NAME);
                break;
            case ChatChannelType.WORLD:
                whole.chatTxt = ChatInput.GetChatWorldTxt(txt, userName, userID, userID == PlayerInfo.m_dwGameID ? false : true, isGM ? ChatInput.COLOR_GM_NAME : COLOR_NAME);
                break;
            case ChatChannelType.SYSTEM:
                whole.chatTxt = ChatInput.GetChatSystemTxt(txt);
                break;
            case ChatChannelType.TEAM:
                whole.chatTxt = ChatInput.GetChatTeamTxt(txt, userName, userID, userID == PlayerInfo.m_dwGameID ? false : true, privateFlag);
                break;
        }
        wholeChat.Add(whole);
    }

    public static string BytesToString(byte[] data)
    {
        if (data == null)
            return string.Empty;
        // Decodes UTF-8 and keeps only the text before the first NUL. Example: the bytes of "Tom"
        // followed by two NULs give "Tom"; null data gives an empty string.
        string[] str = Encoding.UTF8.GetString(data).Split('\0');
        if (str == null)
            return string.Empty;
        return str[0].TrimEnd('\0');
    }
    /// <summary>
    /// 限制字符串的长度
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    static string LimitChatTxtLength(string txt)
    {
        // Keeps the first 230 characters and appends a NUL character, so a cut result is 231
        // characters long.
        if (txt.Length > 230)
        {
            return txt.Remove(230) + '\0';
        }
        else
        {
            return txt;
        }
    }
    /// <summary>
    /// 剔除敏感词汇
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    static string ReplaceIllegalString(string txt)
    {
        // The sensitive word list is split on newlines and tabs, and the last character of every
        // entry is dropped before matching. Matches are starred entry by entry in list order, so
        // later entries see text already changed by earlier ones.
        string str = ToolString.strSensitiveCharacter;
        char[] c = { '\n', '\t' };
        string[] strs = str.Split(c, System.StringSplitOptions.RemoveEmptyEntries);
        string val = txt;
        foreach (string ss in strs)
        {
            string remove = ss.Remove(ss.Length - 1);
            val = val.Replace(remove, ChatInput.SetStringValue('*', remove.Length));
        }
        return val;
    }
    /// <summary>
    /// 由len个字符c构成的字符串
    /// </summary>
    /// <param name="c"></param>
    /// <param name="len"></param>
    /// <returns></returns>
    public static string SetStringValue(char c, int len)
    {
        // Builds by repeated concatenation; a len of 0 or below gives an empty string. Example:
        // ('*', 3) gives "***".
        string str = string.Empty;
        for (int i = 0; i < len; i++)
        {
            str += c;
        }
        return str;
    }
    /// <summary>
    /// 获取玩家UI的ID的"000000"此格式
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    static string GetKeyID(uint ID)
    {
        // Left-pads with '0' to six digits, and IDs of six or more digits come back unchanged.
        // Example: 42 gives "000042".
        string key = ID.ToString();
        key = ChatInput.SetStringValue('0', 6 - key.Length) + key;
        return key;
    }
    /// <summary>
    /// 处理带链接词的聊天，为关键字写法
    /// </summary>
    /// <param name="text"></param>
    /// <param name="ID"></param>
    /// <returns></returns>
    private static string GetKeywordString(string text, uint ID)
    {
        // Example: text "Tom" with ID 7 gives "<keyword><用户,7>Tom<->".
        text = "<keyword><用户" + ',' + ID + ">" + text + "<->";
        return text;
    }
    /// <summary>
    /// 从左到右截取指定byte大小的字符串,按照byte截取不会出现半个中文的情况
    /// </summary>
    /// <param name="s">待截取的字符串</param>     
    /// <param name="length">截取的字节长度</param>    
    /// <returns></returns>      
    static string bSubstring(string s, int length)
    {
        // 以unicode为准,大于255用两个字节标识  
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(s);
        // n is a weighted count over UTF-16 little-endian bytes: each code unit adds 1 at its low
        // byte, and one whose high byte is nonzero adds 2 more, so an ASCII character weighs 1 and
        // a CJK character 3.
        int n = 0; // 表示当前的字节数   
        int i = 0; // 要截取的字节数   

        // The n check runs before each byte, so the last character can push n past length.
        // Example: length 2 and "中a": byte 0 makes n 1, and byte 1 (nonzero) makes n 3, so the
        // loop stops at i 2 and only "中" is kept.
        for (; i < bytes.GetLength(0) && n < length; i++)
        {   // 偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节   
            if (i % 2 == 0)
            {
                n++;   // 在UCS2第一个字节时n加1
            }
            else
            {    // 当UCS2编码的第二个字节大于0时，该UCS2字符为汉字
                if (bytes[i] > 0)
                {
                    n += 2;  //如果是非ascii字符，则再加2
                }
            }
        }

        // ！！！请注意这里结果不是字符数，而是byte数
        // 如果i为奇数时，处理成偶数   
        if (i % 2 == 1)
        {
            // 该UCS2字符是汉字时，去掉这个截一半的汉字   
            if (bytes[i] > 0)
            {
                // Stopping on an odd index means a character's low byte was counted but its high
                // byte was not. A nonzero high byte drops that character, otherwise i moves past
                // it to keep it. Example: length 1 and "ab" stops at i 1 with high byte 0, so i
                // becomes 2 and "a" is kept; "中" gives i 0 and an empty string.
                i--;
            }
            // 该UCS2字符是字母或数字，则保留该字符    
            else
            {
                i++;
            }
        }
        return System.Text.Encoding.Unicode.GetString(bytes, 0, i);
    }
    /// <summary>
    /// 获取含中文字符的字符串byte数
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int GetBytesOfString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
        // Weighs a code unit with a zero high byte as 1 and any other as 2, unlike bSubstring's
        // weight of 3. Example: "a中" gives 3; null or empty gives 0.
        int n = 0;
        for (int i = 0; i < bytes.GetLength(0); i++)
        {
            // 偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节   
            if (i % 2 == 0)
            {
                n++;   // 在UCS2第一个字节时n加1
            }
            else
            {    // 当UCS2编码的第二个字节大于0时，该UCS2字符为汉字，一个汉字算两个字节    
                if (bytes[i] > 0)
                {
                    n++;  //如果是非ascii字符，则再加1
                }
            }
        }
        return n;
    }

    public static void Destroy()
    {
        // The history and the other chat statics outlive any ChatInput instance, so they keep
        // their contents until this is called.
        GameExit.DelObject("ChatEvent");
        wholeChat.Clear();
        ChatMessage.Destroy();
        ChatRemind.mRemindTypeMap.Clear();
    }
}
