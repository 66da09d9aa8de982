/*
 * Turns server broadcast text into display-ready chat lines. ParseTxt(string) first calls
 * ParseTextToKeyword, which scans for angle-bracket tags such as "<1:123:Bob>" and splits each
 * into colon-separated fields. It then picks a handler from mParseFuncs by the first field, and
 * each handler looks up configuration data and usually returns colored link text built with
 * ChatMessage.PackKeyword. RestoreKeyword rebuilds each tag's exact source text so it can be
 * replaced in place. Last, every "{n}" placeholder is swapped for its fixed phrase from mTxtInfo.
 */
using System.Collections.Generic;

public class ChatBroadcast : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// One tag parsed out of broadcast text; a struct, so fields are set on a local copy before it
    /// is added to the list.
    /// </summary>
    public struct KeywordStruct
    {
        /// <summary>
        /// Index just after the opening '&lt;' of the tag.
        /// </summary>
        public int offset;
        /// <summary>
        /// Text of the last field before '&gt;'; the same string is also the last entry of
        /// sKeyType.
        /// </summary>
        public string sWord;
        /// <summary>
        /// All fields of the tag in order, including the last one. Index 0 is the type number used
        /// for dispatch, so "&lt;1:123:Bob&gt;" gives ["1","123","Bob"].
        /// </summary>
        public List<string> sKeyType;
    }

    /// <summary>
    /// Signature shared by all tag handlers: one parsed tag in, display text out, with an empty
    /// string meaning nothing could be resolved.
    /// </summary>
    delegate string ParseKeywordFunc(KeywordStruct keyword);
    /// <summary>
    /// Values match the numeric first field of a tag, so User is 1, Props is 2 and WorldBoss is 16.
    /// ValueOrString has no entry in mParseFuncs and is handled by the NULL fallback.
    /// </summary>
    public enum KeywordType
    {
        NULL = 0,
        User = 1,
        Props,
        Duplicate,
        TeamDuplicate,
        Turntable,
        ValueOrString,
        ResSpotArea,
        ResSpotSpot,
        Rank,
        ClickGiftsBag,
        Vip,
        Enchant,
        GoldGuard,
        ElementTower,
        FightTeamBoss,
        WorldBoss,
    }
    /// <summary>
    /// Fixed phrases substituted for "{n}" placeholders after all tags are resolved. Because each
    /// key ends with '}', "{1}" does not match inside "{10}".
    /// </summary>
    public static readonly Dictionary<string, string> mTxtInfo = new Dictionary<string, string>
    {
        { "{1}" ,"获得新称号："},
        { "{2}" ,"在击杀怪物时意外发现了"},
        { "{3}" ,"经过不懈的努力，终于击杀了精英难度的"},
        { "{4}" ,"通关"},
        { "{5}" ,"后，发现了妖魔的宝库，得到了"},
        { "{6}" ,"在冒险过程中意外发现了"},
        { "{7}" ,"进行祭祀时受到幸运女神眷顾，意外获得了"},
        { "{8}" ,"完成了首次充值，领取了价值"},
        { "{9}" ,"的首充礼包奖励"},
        { "{10}" ,"购买了价值"},
        { "{11}" ,"的限购礼包，实力快速提升"},
        { "{12}" ,"在转动"},
        { "{13}" ,"时，幸运的获得了"},
        { "{14}" ,"在竞技场大杀四方，达成了"},
        { "{15}" ,"连胜，谁能阻止TA！"},
        { "{16}" ,"，成功获得了"},
        { "{17}" ,"的"},
        { "{18}" ,"的占领权！"},
        { "{19}" ,"创建了"},
        { "{20}" ,"战队，欢迎大家加入！"},
        { "{21}" ,"战队发布了英雄招募榜，有兴趣的玩家快去瞧瞧吧"},
        { "{22}" ,"开启"},
        { "{23}" ,"时，幸运的获得了"},
        { "{24}" ,"合成了"},
        { "{25}" ,"实力大增"},
        { "{26}" ,"战斗力排名第"},
        { "{27}" ,"上线啦！"},
        { "{28}" ,"在竞技场蛮力爆发，达到了"},
        { "{29}" ,"连胜！"},
        { "{30}" ,"终结了"},
        { "{31}" ,"的惊人"},
        { "{32}" ,"经过浴血奋战，通过了组队副本"},
        { "{33}" ,"恭喜"},
        { "{34}" ,"成为了尊贵的"},
        { "{35}" ,"开启了"},
        { "{36}" ,"穿戴"},
        { "{37}" ,"隆重登场！"},
        { "{38}" ,"战队打败了"},
        { "{39}" ,"，成功抢夺了"},
        { "{40}" ,"位的魔化附魔，实力得到巨大的提升！"},
        { "{41}" ,"等级排名第"},
        { "{42}" ,"战队"},
        { "{43}" ,"在竞技场达到了20连胜，部落人民表示压力山大！"},
        { "{44}" ,"在竞技场大杀四方，达到了30连胜，我和我的小伙伴们都惊呆了！"},
        { "{45}" ,"在竞技场所向披靡，达到了40连胜，已经无人可挡了！"},
        { "{46}" ,"达到了50连胜，成功的主宰了竞技场，君临天下"},
        { "{47}" ,"达到了60连胜，超凡入圣，成为部落战神！"},
        { "{48}" ,"达到了"},
        { "{49}" ,"连胜，超越了神的杀戮，上天下地，唯我独尊！"},
        { "{50}" ,"攻击了你的元素塔占领点"},
        { "{51}" ,"抢占了你的元素塔占领点"},
        { "{52}" ,"快去报仇吧."},
        { "{53}" ,"打败了"},
        { "{54}" ,"成为了"},
        { "{55}" ,"经过激烈的战斗终于击败了"},
        { "{56}" ,"在击败"},
        { "{57}" ,"的战斗意外获得了"},
        { "{58}" ,"将他的"},
        { "{59}" ,"战队提升到了"},
        { "{60}" ,"级"},
        { "{61}" ,"成功击败了"},
        { "{62}" ,"的守卫怪物，威风八面！"},
        { "{63}" ,"恭喜玩家"},
        { "{64}" ,"第一个通过了"},
        { "{65}" ,"第二个通过了"},
        { "{66}" ,"第三个通过了"},
        { "{67}" ,"，真是无人可挡！"},
        { "{68}","获得了一个"},
        { "{69}","将他的战争旗帜提升到第"},
        { "{70}","成功升级到"},
        { "{71}","新的占领者，霸气外漏！"},
        { "{72}","连胜，我和我的小伙伴都震惊了！"},
        { "{73}","你的"},
        { "{74}","连胜,被"},
        { "{75}","终结了！复仇吧，少年！" },
        { "{76}","经过不断的努力终于达成了附魔全部达到"},
        { "{77}", "级，并获得了神灵的奖励"},
        { "{78}", "在" },
        { "{79}", "的带领下在与" },
        { "{80}", "战斗中坚韧不屈。对" },
        { "{81}", "造成了大量伤害，现在" },
        { "{82}", "还剩余 10% 血量。" },
        { "{83}", "战队的" },
        { "{84}", "拼死一击勇敢的击败了" },
        { "{85}", "对" },
        { "{86}", "造成了最后一击。" },
        { "{87}", "战队全体成员将获得一份神秘奖励。" },
        { "{88}", "造成了最后一击，将获得一份神秘奖励。" },
        { "{89}", "将" },
        { "{90}", "实力大幅提升！" },
        { "{91}", "实力无人能挡！" },
        { "{92}", "实力已经近神！" },
        { "{93}", "达到满级，实力已经超神！" },
        { "{94}", "土豪" },
        { "{95}", "使用" },
        { "{96}", "，祝全服玩家在马年马到成功！龙马精神！万事如意！这是" },
        { "{97}", "次送出祝福！来年会越来越红火哦~!" },
        { "{98}","的新年礼包，实力快速提升"},
    };
    /// <summary>
    /// Dispatch table from tag type to handler. The NULL entry is the fallback that ParseTxt uses
    /// for any type not listed here.
    /// </summary>
    static Dictionary<KeywordType, ParseKeywordFunc> mParseFuncs = new Dictionary<KeywordType, ParseKeywordFunc>
    {
        {KeywordType.User, ParseKeywordName},
        {KeywordType.Props, ParseKeywordProps},
        {KeywordType.Duplicate, ParseKeywordDuplicate},
        {KeywordType.TeamDuplicate, ParseKeywordTeamDuplicate},
        {KeywordType.Turntable, ParseKeywordTurntable},
        {KeywordType.ResSpotArea, ParseKeywordResSpotArea},
        {KeywordType.ResSpotSpot, ParseKeywordResSpotName},
        {KeywordType.Rank, ParseKeywordRank},
        {KeywordType.ClickGiftsBag,ParsekeywordGiftsBag},
        {KeywordType.Vip,ParseKeywordVip},
        {KeywordType.Enchant,ParseKeywordEnchant},
        {KeywordType.GoldGuard,ParseKeywordGoldGuard},
        {KeywordType.ElementTower,ParseKeywordElementTower},
        {KeywordType.FightTeamBoss,ParseKeywordFightTeamBoss},
        {KeywordType.WorldBoss,ParseKeywordWorldBoss}
        ,{KeywordType.NULL,ParseKeyword}
    };
    /// <summary>
    /// Needs at least two fields, because sKeyType[1] is read as the player's game id. For
    /// "&lt;1:123:Bob&gt;" the id is 123 and the name is "Bob". A non-numeric id leaves gameId at
    /// 0.
    /// </summary>
    public static string ParseKeywordName(KeywordStruct keyword)
    {
        int gameId = 0;
        int.TryParse(keyword.sKeyType[1], out gameId);
        // Records the name and id pair with ChatMessage before any text is built.
        ChatMessage.CollectUserInfo(keyword.sWord,(uint)gameId);
        string congratulateWord = string.Empty;
        // Other players get a packed "用户" keyword carrying their id. The local player's own name
        // gets only yellow color markup, with no link.
        if (gameId != PlayerInfo.m_dwGameID)
        {
			congratulateWord = ChatMessage.PackKeyword("用户", keyword.sKeyType[1],keyword.sWord, "FFF600");
        }
        else
        {
            congratulateWord = "[FFF600]" + keyword.sWord + "[-]";
        }
        return congratulateWord;
    }


    /// <summary>
    /// sWord is an item id. If the item is found, its name is wrapped in 【】 and colored by the
    /// item's quality color. An unknown id returns an empty string.
    /// </summary>
    public static string ParseKeywordProps(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        G_ItemBase m_ItemBase = new G_ItemBase();
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        if (ScriptInfo.GetItemBase(id, ref m_ItemBase))
        {
            mCongrulateWord = "【" + Item.ColorValue(ref m_ItemBase) + ChatMessage.PackKeyword("物品",keyword.sWord,ChatInput.BytesToString(m_ItemBase.szName), "" ) + "[-]】";
        }
        return mCongrulateWord;
    }

    /// <summary>
    /// The id packs three 1-based parts as league*100000 + scene*1000 + type. For example, 203005
    /// gives leagueType 1, sceneid 2 and nexttype 4. The lookup gets scene 3 and type 5 back in
    /// 1-based form, but the league stays 0-based.
    /// </summary>
    public static string ParseKeywordDuplicate(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        int sceneid = (id % 100000) / 1000 - 1;
        int nexttype = id % 1000 - 1;
        int leagueType = id / 100000 - 1;
        G_FightingScene m_FightingScene = new G_FightingScene();
        // A result greater than zero means the scene was found; otherwise the text stays empty.
        if (ScriptInfo.GetFightingScene(sceneid + 1, nexttype + 1, leagueType, ref m_FightingScene) > 0)
        {
			mCongrulateWord = ChatMessage.PackKeyword("其他",keyword.sWord, ChatInput.BytesToString(m_FightingScene.cSceneName), "00FF00");
        }
        return mCongrulateWord;
    }

    /// <summary>
    /// The id packs map*1000 + type, both 1-based. For example, 2001 gives mapIdx 1 and typeIdx 0,
    /// and the lookup uses these 0-based values.
    /// </summary>
    public static string ParseKeywordTeamDuplicate(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        int mapIdx = id / 1000 - 1;
        int typeIdx = id % 1000 - 1;//0：普通 1：精英
        G_TeamDuplicate cfg = new G_TeamDuplicate();
        if (ScriptInfo.GetTeamDuplicate(mapIdx, typeIdx, ref cfg) > 0)
        {
			// Any typeIdx above 0 is labeled elite (精英); 0 and below are labeled normal (普通).
			mCongrulateWord = ChatMessage.PackKeyword("其他",keyword.sWord, ChatInput.BytesToString(cfg.cSceneName) + "(" + (typeIdx > 0 ? "精英" : "普通") + ")", "00FF00");
        }
        return mCongrulateWord;
    }

    /// <summary>
    /// Only ids 0, 1 and 2 are valid, and they index the three wheel names. The link payload is the
    /// panel path, not the id, so clicking opens the turntable panel.
    /// </summary>
    public static string ParseKeywordTurntable(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        List<string> nameTable = new List<string>() { "优秀转盘", "卓越转盘", "史诗转盘" };
        if (id >= 0 && id < nameTable.Count)
        {
			mCongrulateWord = ChatMessage.PackKeyword("转盘","Activities/TurntablePanel", nameTable[id], "00FF00");
        }
        return mCongrulateWord;
    }

    /// <summary>
    /// Two chained lookups: the resource scene gives iAreaID, and the area gives the displayed
    /// name. If either lookup fails, the result is an empty string.
    /// </summary>
    public static string ParseKeywordResSpotArea(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        G_ResourceScene cfg = new G_ResourceScene();
        if (ScriptInfo.G_GetResourceScene(id, ref cfg) > 0)
        {
            G_ResourceArea Area = new G_ResourceArea();
            if (ScriptInfo.G_GetResourceArea(cfg.iAreaID, ref Area) > 0)
            {
                mCongrulateWord = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(Area.cName), "00FF00");
            }
        }
        return mCongrulateWord;
    }

    /// <summary>
    /// The id splits into a first part and a second part, so 12034 looks up (12, 34). The displayed
    /// text is the spot's quality name, not the spot's own name.
    /// </summary>
    public static string ParseKeywordResSpotName(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        G_ResourceSpot cfg = new G_ResourceSpot();
        if (ScriptInfo.G_GetResourceSpot(id / 1000, id % 1000, ref cfg) > 0)
        {
            G_ResourceQuality quality = new G_ResourceQuality();
            if (ScriptInfo.G_GetResourceQuality(cfg.iQuality, ref quality) > 0)
            {
                mCongrulateWord = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(quality.cName), "00FF00");
            }
        }
        return mCongrulateWord;
    }

    /// <summary>
    /// sWord is a rank status id, and its name is shown when GetRankStatus returns true.
    /// </summary>
    public static string ParseKeywordRank(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        G_RankStatus status = new G_RankStatus();
        if (ScriptInfo.GetRankStatus(id, ref status))
        {
            mCongrulateWord = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(status.strName), "00FF00");
        }
        return mCongrulateWord;
    }

    /// <summary>
    /// 领礼包
    /// </summary>
    public static string ParsekeywordGiftsBag(KeywordStruct keyword)
    {
        // Bag ids 1, 2 and 3 each give a link to a purchase or claim panel, with a leading comma
        // and a trailing "!" so the link joins the sentence before it. Any other id returns an
        // empty string.
        string words = string.Empty;
        int bagId = 0;
        int.TryParse(keyword.sWord , out bagId);
        if (bagId == 1)
        {
			words = "," + ChatMessage.PackKeyword("首充礼包","Activities/FirstChargePanel", "点击这里领取", "00FF00") + "!";
        }
        else if (bagId == 2)
        {
			words = "," + ChatMessage.PackKeyword("限购礼包","Activities/BuyGiftBagPanel", "点击这里购买", "00FF00") + "!";
        }
        else if (bagId == 3)
        {
			words = "," + ChatMessage.PackKeyword("新年礼包","Activities/BuyGiftBagPanel", "点击这里购买", "00FF00") + "!";			
        }

        return words;
    }

    /// <summary>
    /// Only levels 1 to 3 have a label. Any other level still returns a packed keyword, but with
    /// empty display text.
    /// </summary>
    public static string ParseKeywordVip(KeywordStruct keyword)
    {
        string sWord = string.Empty;
        int level = 0;
        int.TryParse(keyword.sWord, out level);
        string strVip = string.Empty;
        switch (level)
        {
            case 1:
                strVip = "白金VIP1";
                break;
            case 2:
                strVip = "钻石VIP2";
                break;
            case 3:
                strVip = "至尊VIP3";
                break;
            default:
                break;
        }
        sWord = ChatMessage.PackKeyword("VIP",keyword.sWord,strVip,"00FF00");
        return sWord;
    }
    /// <summary>
    /// sKeyType[1] selects the enchant type name from GWord.dictEnchantType, and an unknown index
    /// returns an empty string. The type number sKeyType[0] is passed to PackKeyword as the
    /// payload.
    /// </summary>
    public static string ParseKeywordEnchant(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        string enchant = string.Empty;
        int idx = 0;
        int.TryParse(keyword.sKeyType[1], out idx);
        if (!GWord.dictEnchantType.ContainsKey(idx))
        {
            return mCongrulateWord;
        }
        enchant = GWord.dictEnchantType[idx];
        // A third field, as in "<12:3:5>", is a 1-based index into GWord.liEnchantIdx. For
        // example, 5 reads liEnchantIdx[4]. Anything outside 1 to Count returns an empty string. A
        // two-field tag such as "<12:3>" skips this suffix.
        if (keyword.sKeyType.Count > 2)
        {
            int idx1 = 0;
            int.TryParse(keyword.sKeyType[2], out idx1);
            if (idx1 < 1 || idx1 > GWord.liEnchantIdx.Count)
            {
                return mCongrulateWord;
            }
            enchant += GWord.liEnchantIdx[idx1 - 1] + "附魔";
        }		
        mCongrulateWord = ChatMessage.PackKeyword("其他",keyword.sKeyType[0], enchant , "00FF00");
        return mCongrulateWord;
    }
	
	/// <summary>
	/// Ignores sWord and always shows the fixed gold-guard name, with the type number as payload.
	/// </summary>
	public static string ParseKeywordGoldGuard(KeywordStruct keyword)
	{
		string mCongrulateWord = string.Empty;
		mCongrulateWord = ChatMessage.PackKeyword("其他",keyword.sKeyType[0],"金矿守卫", "00FF00");
		return mCongrulateWord;
	}

    /// <summary>
    /// 元素塔名称
    /// </summary>
    public static string ParseKeywordElementTower(KeywordStruct keyword)
    {
        // sWord is a tower checkpoint id. A failed lookup is logged and returns an empty string.
        string mCongratulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        G_TowerCheckPoint cfg = new G_TowerCheckPoint();
        if(ScriptInfo.G_GetTowerCheckPoint(id,ref cfg) > 0)
        {
            mCongratulateWord = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(cfg.cName), "00FF00");
        }else
        {
            UnityEngine.Debug.LogError("元素塔cpid查找失败,id=" + keyword.sWord);
        }
        return mCongratulateWord;
    }

    /// <summary>
    /// 战队boss名称
    /// </summary>
    public static string ParseKeywordFightTeamBoss(KeywordStruct keyword)
    {
        // sWord is a monster id looked up among team bosses. A failed lookup is logged and returns
        // an empty string.
        string mCongratulateWord = string.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        G_MonsterBaseInfo cfg = new G_MonsterBaseInfo();
        if(ScriptInfo.GetMonsterGroupBossInfo(id, ref cfg) > 0){
             mCongratulateWord = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(cfg.cName), "00FF00");
        }else
        {
            UnityEngine.Debug.LogError("战队BOSS名称查找失败, id=" + id);
        }
        return mCongratulateWord;
    }

    /// <summary>
    /// Two steps: the world boss config gives iMonsterGroupID, and that id gives the monster whose
    /// name is shown. Only a failure of the first lookup is logged.
    /// </summary>
    public static string ParseKeywordWorldBoss(KeywordStruct keyword)
    {
        string mCongratulateWord = string.Empty;
        int worldBossId = 0;
        int.TryParse(keyword.sWord, out worldBossId);
        G_BossBase cfg = new G_BossBase();
        if (WorldBossStruct.GetBossBase(worldBossId,ref cfg) > 0)
        {
            G_MonsterBaseInfo baseInfo = new G_MonsterBaseInfo();
            ScriptInfo.GetMonsterGroupBossInfo(cfg.iMonsterGroupID, ref baseInfo);
            mCongratulateWord = ChatMessage.PackKeyword("其他",keyword.sWord,ChatInput.BytesToString(baseInfo.cName), "00FF00");
        }else
        {
            UnityEngine.Debug.LogError("世界boss名城查找失败,id = " + worldBossId);
        }
        return mCongratulateWord;
    }

    /// <summary>
    /// Fallback for unlisted or non-numeric types: sWord is shown as-is in green, with the type
    /// field as payload.
    /// </summary>
    public static string ParseKeyword(KeywordStruct keyword)
    {
        string mCongrulateWord = string.Empty;
        mCongrulateWord = ChatMessage.PackKeyword("其他", keyword.sKeyType[0], keyword.sWord, "00FF00");
        return mCongrulateWord;
    }

    /// <summary>
    /// Joins all fields with ':' inside '&lt;' and '&gt;'. Because sWord is already the last field,
    /// this rebuilds the exact source text, for example ["1","123","Bob"] gives
    /// "&lt;1:123:Bob&gt;".
    /// </summary>
    public static string RestoreKeyword(ChatBroadcast.KeywordStruct keyword)
    {
        string rStr = "<";
        foreach (var item in keyword.sKeyType)
        {
            rStr += item + ":";
        }
        // Removes the trailing ':' left by the loop before closing the tag.
        rStr = rStr.Remove(rStr.Length - 1) + ">";
        return rStr;
    }

    /// <summary>
    /// A null list returns null instead of text.
    /// </summary>
    public static string ParseTxt(string txt, List<KeywordStruct> keywordList)
    {
        if (keywordList == null || keywordList.Count < 0)
        {
            return null;
        }

        string rStr = txt;
        for (int i = 0; i < keywordList.Count; ++i)
        {
            int keytype = 0;
            // A first field that is not a number parses to 0 and so goes to the NULL handler.
            int.TryParse(keywordList[i].sKeyType[0], out keytype);
            string str = string.Empty;
            if (mParseFuncs.ContainsKey((KeywordType)keytype))
            {
                str = mParseFuncs[(KeywordType)keytype](keywordList[i]);
            }
            else
            {
                str = mParseFuncs[KeywordType.NULL](keywordList[i]);
            }
            string keytext = RestoreKeyword(keywordList[i]);
            // Replace changes every occurrence of this exact tag text, so a repeated tag is
            // resolved on its first pass. The later pass finds nothing left to replace.
            rStr = rStr.Replace(keytext, str);
        }


        // Placeholders are replaced only after all tags, so handler output is also checked for
        // "{n}" keys.
        foreach (var item in mTxtInfo)
        {
            rStr = rStr.Replace(item.Key, item.Value);
        }

        return rStr;
    }

    /// <summary>
    /// A single left-to-right scan. Each '&lt;' starts a tag, whose fields are read up to the next
    /// ':' or '&gt;', whichever comes first. Text outside tags is skipped one character at a time.
    /// </summary>
    public static List<KeywordStruct> ParseTextToKeyword(string txt)
    {
        List<KeywordStruct> keywordList = new List<KeywordStruct>();
        int txtLen = txt.Length;
        int pos = 0;
        while (pos < txtLen)
        {
            if (txt[pos] == '<')
            {
                ++pos;
                KeywordStruct keyword = new KeywordStruct();
                keyword.sKeyType = new List<string>();
                int keyStartPos = pos;
                while (pos < txtLen)
                {
                    // With no '>' left in the text, the tag is dropped and the scan ends.
                    int gtPos = txt.IndexOf('>', pos);
                    if (gtPos < 0)
                    {
                        pos = txtLen;
                        break;
                    }
                    int colonPos = txt.IndexOf(':', pos);
                    if (colonPos < 0)
                    {
                        // A tag with no colon at all, such as "<abc>", is skipped. Only tags with
                        // at least one ':' are kept.
                        if (keyword.sKeyType.Count == 0)
                        {
                            pos = gtPos + 1;
                            break;
                        }
                        else
                        {
                            // The text between the last ':' and '>' becomes sWord and is also
                            // appended as the final field.
                            keyword.sWord = txt.Substring(pos, gtPos - pos);
                            keyword.sKeyType.Add(keyword.sWord);
                            pos = gtPos + 1;
                            keyword.offset = keyStartPos;
                            keywordList.Add(keyword);
                            break;
                        }
                    }
                    else if (colonPos > gtPos)
                    {
                        if (keyword.sKeyType.Count > 0)
                        {
                            keyword.sWord = txt.Substring(pos, gtPos - pos);
                            keyword.sKeyType.Add(keyword.sWord);
                            pos = gtPos + 1;
                            keyword.offset = keyStartPos;
                            keywordList.Add(keyword);
                            break;
                        }
                        else
                        {
                            pos = gtPos + 1;
                            break;
                        }
                    }
                    // The field runs from the current position up to the ':'. Scanning then
                    // continues after the ':' for the next field.
                    string keyType = txt.Substring(pos, colonPos - pos);
                    keyword.sKeyType.Add(keyType);
                    pos = colonPos + 1;
                }
            }
            else
            {
                ++pos;
            }
        }
        return keywordList;
    }

    /// <summary>
    /// Convenience entry point that parses the tags, then resolves tags and placeholders in one
    /// call.
    /// </summary>
    public static string ParseTxt(string txt)
    {
        var words = ParseTextToKeyword(txt);
        return ParseTxt(txt, words);
    }
}
