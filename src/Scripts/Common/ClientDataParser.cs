/*
 * Applies the server's data-sync messages, sent under main code MAIN_G_SYNC_DATA, to the local
 * player. A player-data message starts with a user id and then holds type-tagged records until its
 * bytes run out. SyncPlayerData writes resource records into a working copy of the master data,
 * and SyncItem writes item records into player storage. After the loop, the old and new master
 * data are compared to show reward and upgrade toasts. The new data is then stored, and the main
 * UI and master window are redrawn.
 */
using UnityEngine;
using System;

public class ClientDataParser : EventParser
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override CMD_GAME MainMessage
    {
        get { return CMD_GAME.MAIN_G_SYNC_DATA; }
    }

    /// <summary>
    /// A new list is built on every read, naming the two sub codes this parser takes.
    /// </summary>
    public override System.Collections.Generic.List<CMD_GAME> listSubMessages
    {
        get
        {
            System.Collections.Generic.List<CMD_GAME> submsgs = new System.Collections.Generic.List<CMD_GAME>();
            submsgs.Add(CMD_GAME.SUB_G_PLAYER_DATA);
            submsgs.Add(CMD_GAME.SUB_G_FIGHTTEAM_DATA);
            return submsgs;
        }
    }

    enum ST_DType
    {
        E_RES = 0,
        E_TALENT = 1,
        E_BUILD = 2,
        E_ITEM = 3,
        E_GRADE = 4,
        E_ARMY = 5,
        E_SKILL = 6,
    };

    /// <summary>
    /// Converter.Unpack reads this struct directly from the message bytes, so its two ints, in this
    /// order, form the resource record layout.
    /// </summary>
    struct ST_ResData
    {
        public int id;
        public int count;
    };

    /// <summary>
    /// Each resource id from 1 to 12 overwrites one master-data field with the sent count rather
    /// than adding to it. For example, id 4 with count 250 sets iFood to 250. Any other id is
    /// logged as an error and leaves md unchanged.
    /// </summary>
    private void SyncPlayerData(ref CMD_G_MasterData md, ref ST_ResData res)
    {
        switch (res.id)
        {
            case 1:
                md.iGold = res.count;
                break;
            case 2:
                md.iDiamond = res.count;
                break;
            case 3:
                md.iWorker = res.count;
                break;
            case 4:
                md.iFood = res.count;
                break;
            case 5:
                md.iStamina = res.count;
                break;
            case 6:
                md.iPotential = res.count;
                break;
            case 7:
                md.iGrade = res.count;
                break;
            case 8:
                md.iRank = res.count;
                break;
            case 9:
                md.iCiviliGrade = res.count;
                break;
            case 10:
                md.iGradeXp = res.count;
                break;
            case 11:
                md.iRankXp = res.count;
                break;
            case 12:
                md.iCiviliNum = res.count;
                break;
            default:
                Debug.LogError("error type = " + res.id);
                break;
        }
    }

    private void SyncItem(ref CMD_G_ItemData it)
    {
        G_ItemBase itbase = Item.GetBase(it.iID);
        // Items whose base type is 9 or 10 are kept in store 22 and counted by ElmWndPower. All
        // other items are kept in store 3 and counted by MasterItem.
        bool isElm = itbase.iTID == 9 || itbase.iTID == 10;
        CMD_G_ItemData dit = new CMD_G_ItemData();
        if (isElm)
            dit = PlayerData.MyData.GetData<CMD_G_ItemData>(22, it.iIndex);
        else
            dit = PlayerData.MyData.GetData<CMD_G_ItemData>(3, it.iIndex);
        // The slot is written only when it is empty (iID 0) or already holds the same item. If a
        // different item is in the slot, the record is dropped without notice.
        if (dit.iID == 0 || dit.iID == it.iID)
        {
            int oldnum = 0;

            if (dit.iID != 0)
            {
                if (isElm)
                    oldnum = ElmWndPower.GetElmCount(dit.iID);
                else
                    oldnum = MasterItem.GetItemCount(dit.iID);
            }
            int newnum = 0;
            if (isElm)
            {
                PlayerData.MyData[22, it.iIndex] = it;
                newnum = ElmWndPower.GetElmCount(it.iID);
            }
            else
            {
                PlayerData.MyData[3, it.iIndex] = it;
                newnum = MasterItem.GetItemCount(it.iID);
            }

            // The count is taken before and after the write. For example, an old count of 3 and a
            // new count of 5 shows a receive tip for 2, while a drop or no change shows nothing.
            if (newnum > oldnum)
            {
                ChatMessage.UserTipsItemReceive(it.iID, newnum - oldnum);
            }
        }
    }

    void SUB_G_PLAYER_DATA(CMD_Net_Mes nm)
    {
        CMD_G_MasterData oldmd = PlayerData.MyData.GetData<CMD_G_MasterData>();
        CMD_G_MasterData md = oldmd;
        byte[] arg = nm.byteData;
        uint uid = Converter.Unpack<uint>(ref arg);
        // Messages for any other user are ignored.
        if (uid == PlayerData.MyData.UserID)
        {
            // Each Unpack consumes bytes from arg, which is what ends this loop. Types other than
            // resource and item read no payload, so the bytes that follow are read as the next
            // type tag.
            while (arg.Length > 0)
            {
                int type = Converter.Unpack<int>(ref arg);
                switch ((GuideLack.ELackType)type)
                {
                    case GuideLack.ELackType.ELT_RES:
                        ST_ResData resdata = Converter.Unpack<ST_ResData>(ref arg);
                        SyncPlayerData(ref md, ref resdata);
                        break;
                    case GuideLack.ELackType.ELT_ITEM:
                        CMD_G_ItemData itemdata = Converter.Unpack<CMD_G_ItemData>(ref arg);
                        // A record with item id 0 is read off the buffer but not applied.
                        if (itemdata.iID != 0)
                        {
                            SyncItem(ref itemdata);
                        }
                        break;
                }
            }
            // Reward toasts and chat tips are built from the before and after values, and only
            // then is md stored into slot 1.
            Toast.Rewarded(ref oldmd, ref md);
            ChatMessage.UserTipsReward(oldmd, md);
            PlayerData.MyData[1] = md;
            if (MainUI.Singleton)
            {
                MainUI.Singleton.UpdateDisplay();
            }
            // Upgrade toasts appear only when grade or rank has risen, not when it stayed the same
            // or fell.
            if (md.iGrade > oldmd.iGrade)
            {
                Toast.MasterUpgrade(md.iGrade);
            }
            if (md.iRank > oldmd.iRank)
            {
                Toast.RankUpgrade(md.iRank);
            }
            MasterWnd.UpdateDisplay<MasterWnd>(null);
        }
    }

    /// <summary>
    /// This sub code is listed as handled, but the method has no body, so fight team sync messages
    /// have no effect here.
    /// </summary>
    void SUB_G_FIGHTTEAM_DATA(CMD_Net_Mes nm)
    {

    }
}
