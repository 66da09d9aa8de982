/*
 * Receives the server's friend, friend-request and blacklist messages, decodes their byte payloads
 * and keeps the shared SocialData dictionaries up to date, then refreshes any open social windows
 * through SocialWnd. Start registers every handled main/sub command pair with the base handler and
 * records a matching handler in MesParser. HandleNetMsg rebuilds the same 64-bit key from each
 * incoming message and calls the handler stored under it. The handlers move a user id between the
 * friends, requests, blacklist and push dictionaries, record nicknames with
 * ChatMessage.CollectUserInfo, and show toasts for server results.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SocialMessage : GameMsgHandler
{
    static public GameObject mGo = null;

    private delegate void ReceiveMsg(CMD_Net_Mes nm);
    /// <summary>
    /// Keyed by the main command id in the high 32 bits plus the sub command id in the low 32 bits,
    /// so one flat lookup covers every registered pair.
    /// </summary>
    private Dictionary<long, ReceiveMsg> MesParser = new Dictionary<long, ReceiveMsg>();


    void Start()
    {
        // Stored in a static so other code can reach this handler's GameObject once Start has run.
        mGo = this.gameObject;
        RegisterMsg();
    }

    void Update()
    {
    }

    void RegisterMsg()
    {
        // Unregisters and empties anything registered earlier, so calling RegisterMsg again does
        // not make Dictionary.Add throw on a duplicate key. On the first call the dictionary is
        // empty and nothing is unregistered.
        ClearMessage();
        // The three list replies sent on entering share one handler, which chooses the target
        // dictionary from the sub id.
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FRIEND_INFO, EnterFriendInfo);
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FRIEND_REQ, EnterFriendInfo);
        Regist(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FRIEND_BLACKNAME, EnterFriendInfo);
        
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LIMIT, FriendLimit);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_NO_FOUND, FriendNotFound);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST, FriendRequest);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ACCEPT, FriendAccept);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REJECT, FriendReject);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_DELETE, FriendDelete); 
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_LIMIT, BlackLimit);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK, BlackRequestSuc);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_DELETE, BlackDelete);

        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_PUSH, FriendPush);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_LINE, FriendOnLine);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REQUEST_S, FriendRequestSuc);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_ACCEPT_S, FriendAcceptSuc);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_REJECT_S, FriendRejectSuc);
        Regist(CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_DELETE_S, FriendDeletePush);
    }

    void Regist(CMD_GAME main, CMD_GAME sub, ReceiveMsg parser)
    {
        RegisterNetEvent(main, sub);
        // For example, main 3 and sub 5 give 0x0000000300000005. Registering the same pair twice
        // throws, because Dictionary.Add rejects an existing key.
        this.MesParser.Add(((long)main << 32) + (long)sub, parser);
    }

    void ClearMessage()
    {
        foreach (KeyValuePair<long, ReceiveMsg> kvp in this.MesParser)
        {
            // Reverses the packing in Regist: shifting right recovers the main id, and masking the
            // low 32 bits recovers the sub id.
            long main = kvp.Key >> 32;
            long sub = kvp.Key & 0x0ffffffff;

            UnregisterNetEvent((CMD_GAME)main, (CMD_GAME)sub);
        }
        this.MesParser.Clear();
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Built exactly as in Regist. A message whose pair was never registered matches no key and
        // is dropped silently.
        long dwKey = ((long)netData.dwMainID << 32) + (long)netData.dwSubID;
        if (this.MesParser.ContainsKey(dwKey))
        {
            this.MesParser[dwKey](netData);
        }
    }


    ////////

    void FriendInfo(ref Dictionary<UInt32, CMD_G_FriendData> data, CMD_Net_Mes nm)
    {
        CMD_G_FriendData[] friends = Converter.Bytes2Structs<CMD_G_FriendData>(nm.byteData);

        foreach (CMD_G_FriendData f in friends)
        {
            // Merges into the existing entries instead of replacing the dictionary. A record whose
            // id is already present overwrites it, and entries missing from this payload stay.
            if (data.ContainsKey(f.dwF_UID))
            {
                data[f.dwF_UID] = f;
            }
            else
            {
                data.Add(f.dwF_UID, f);
            }
            ChatMessage.CollectUserInfo(ChatInput.BytesToString(f.cF_NickName), f.dwF_UID);
        }
    }

    void EnterFriendInfo(CMD_Net_Mes nm)
    {
        switch (nm.dwSubID)
        {
            // The switch compares the raw sub id with the int values of the enum members. A sub id
            // that matches none of the three cases changes nothing.
            case (int)CMD_GAME.SUB_G_FRIEND_INFO:  
                // The ref argument is the static dictionary itself, so FriendInfo fills the shared
                // SocialData list directly.
                FriendInfo(ref SocialData.mFriends, nm);
                break;
            case (int)CMD_GAME.SUB_G_FRIEND_REQ: 
                FriendInfo(ref SocialData.mFriendsRequest, nm);
                break;
            case (int)CMD_GAME.SUB_G_FRIEND_BLACKNAME:
                FriendInfo(ref SocialData.mBlacklist, nm);
                break;
        }
    }

    void FriendLimit(CMD_Net_Mes nm)
    {
        
    }

    void FriendNotFound(CMD_Net_Mes nm)
    {
		
        CMD_G_Friend_ARG _fr = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);
        Toast.Show("用户不存在", null, "DynamicPrefabs/UIToast/Toast");
        // Drops the unknown id from the pushed list so the push window no longer offers it.
        SocialData.mFriendsPush.Remove(_fr.dwF_UID);
        SocialWnd.UpdateDisplayEx("WndFriendPush");
    }

    void FriendRequest(CMD_Net_Mes nm)
    {
		
        CMD_G_FriendData _f = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);
        // Adds a new incoming request or replaces a stored one for the same id.
        // MainUI.UpdateLayout afterwards lets the main screen reflect the new request count.
        if (SocialData.mFriendsRequest.ContainsKey(_f.dwF_UID))
        {
            SocialData.mFriendsRequest[_f.dwF_UID] = _f;
        }
        else
        {
            SocialData.mFriendsRequest.Add(_f.dwF_UID, _f);
        }
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.FriendRequest);
        ChatMessage.CollectUserInfo(ChatInput.BytesToString(_f.cF_NickName), _f.dwF_UID);
        MainUI.UpdateLayout();
    }

    void FriendAccept(CMD_Net_Mes nm)
    {
		
        CMD_G_FriendData _f = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);
        Debug.LogError("用户id=" + _f.dwF_UID + "接受好友申请");

        // The accepted user becomes a friend, and any pending request from that user is removed so
        // the id does not sit in both lists.
        if (SocialData.mFriends.ContainsKey(_f.dwF_UID))
        {
            SocialData.mFriends[_f.dwF_UID] = _f;
        }
        else
        {
            SocialData.mFriends.Add(_f.dwF_UID, _f);
        }
        if (SocialData.mFriendsRequest.ContainsKey(_f.dwF_UID))
        {
            SocialData.mFriendsRequest.Remove(_f.dwF_UID);
        }
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Friend);
        ChatMessage.CollectUserInfo(ChatInput.BytesToString(_f.cF_NickName), _f.dwF_UID);
    }

    void FriendReject(CMD_Net_Mes nm)
    {
        CMD_G_FriendData _f = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);
        Debug.LogError("用户id =" + _f.dwF_UID + "拒绝好友申请");
        ChatMessage.CollectUserInfo(ChatInput.BytesToString(_f.cF_NickName), _f.dwF_UID);
    }

    void FriendDelete(CMD_Net_Mes nm)
    {
        CMD_G_Friend_ARG args = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);
        Debug.LogError("删除好友, id = " + args.dwF_UID);

        // Dictionary.Remove on a missing key returns false without throwing, so deleting an id
        // that is in neither list does nothing.
        if (SocialData.mFriends.ContainsKey(args.dwF_UID))
        {
            SocialData.mFriends.Remove(args.dwF_UID);
        }
        SocialData.mFriendsRequest.Remove(args.dwF_UID);
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Friend);
    }

    void FriendDeletePush(CMD_Net_Mes nm)
    {
        // A delete sent by the server is processed exactly like a local delete confirmation.
        FriendDelete(nm);
    }

    void BlackLimit(CMD_Net_Mes nm)
    {
        Toast.Show("黑名单已满", null, "DynamicPrefabs/UIToast/Toast");
    }

    void BlackRequestSuc(CMD_Net_Mes nm)
    {
        CMD_G_FriendData args = Converter.Bytes2Struct<CMD_G_FriendData>(nm.byteData);
        Debug.LogError("添加黑名单成功，id=" + args.dwF_UID);
        // Blacklisting keeps the id in the blacklist alone: it is stored there and removed from
        // both the friends and the requests lists.
        if (SocialData.mBlacklist.ContainsKey(args.dwF_UID))
        {
            SocialData.mBlacklist[args.dwF_UID] = args;
        }
        else
        {
            SocialData.mBlacklist.Add(args.dwF_UID, args);
        }
        SocialData.mFriends.Remove(args.dwF_UID);
        SocialData.mFriendsRequest.Remove(args.dwF_UID);
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.BlackList);
    }

    void BlackDelete(CMD_Net_Mes nm)
    {
        CMD_G_Friend_ARG args = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);
        Debug.LogError("删除黑名单成功，id=" + args.dwF_UID);
        if (SocialData.mBlacklist.ContainsKey(args.dwF_UID))
        {
            SocialData.mBlacklist.Remove(args.dwF_UID);
        }
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.BlackList);
    }

    void FriendPush(CMD_Net_Mes nm)
    {
        CMD_G_FriendData[] args = Converter.Bytes2Structs<CMD_G_FriendData>(nm.byteData);
        // Each push replaces the whole suggestion list. The indexer assignment means a duplicate
        // id in one payload keeps its last record.
        SocialData.mFriendsPush.Clear();
        Debug.LogError("好友推送, 人数=" + args.Length);
        foreach (CMD_G_FriendData _f in args)
        {
            SocialData.mFriendsPush[_f.dwF_UID] = _f;
            ChatMessage.CollectUserInfo(ChatInput.BytesToString(_f.cF_NickName), _f.dwF_UID);
        }
        SocialWnd.UpdateDisplayEx("WndFriendPush");
    }
    void FriendOnLine(CMD_Net_Mes nm)
    {
        CMD_G_FriendDataLine[] args = Converter.Bytes2Structs<CMD_G_FriendDataLine>(nm.byteData);
        foreach(CMD_G_FriendDataLine line in args)
        {
            if (SocialData.mFriends.ContainsKey(line.dwF_UID))
            {
                CMD_G_FriendData fd = SocialData.mFriends[line.dwF_UID];
                // Stamps the last exit time only when a friend goes from online (status above 0)
                // to offline (0). For example, status 2 changing to 0 sets it, while 0 staying at
                // 0 leaves the stored time unchanged.
                if (fd.iF_Status > 0 && line.iF_Status == 0)
                {
                    fd.iLastExitTime = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                }
                fd.iF_FightingPower = line.iF_FightingPower;
                fd.iF_Grade = line.iF_Grade;
                fd.iF_Status = line.iF_Status;
                
                // The modified record is stored back under the same id, so the dictionary holds
                // the new power, grade and status.
                SocialData.mFriends[line.dwF_UID] = fd;
            }
            else
            {
                // Status updates for ids that are not friends are logged and discarded; none are
                // added to the list.
                Debug.LogError("玩家在线信息，不在好友列表中, id=" + line.dwF_UID);
            }   
        }
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Friend);
        WndBase.UpdateDisplay<WndInvite>(null);
    }

    void FriendRequestSuc(CMD_Net_Mes nm)
    {
		
        CMD_G_Friend_RSP[] args = Converter.Bytes2Structs<CMD_G_Friend_RSP>(nm.byteData);
        foreach (CMD_G_Friend_RSP _fr in args)
        {
            // Result codes 0 to 3 each show a toast; any other code shows nothing. In every case
            // the id leaves the push list, and the push window is refreshed once per entry.
            switch(_fr.iResult)
            {
                case 0:
                    Toast.Show(ChatInput.BytesToString(_fr.cF_NickName) + ":好友请求成功", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 1:
                    Toast.Show(ChatInput.BytesToString(_fr.cF_NickName) + "好友请求失败,已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 2:
                    Toast.Show(ChatInput.BytesToString(_fr.cF_NickName) + "好友请求失败,对方已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 3:
                    Toast.Show(ChatInput.BytesToString(_fr.cF_NickName) + "不存在", null, "DynamicPrefabs/UIToast/Toast");
                    break;
            }
            SocialData.mFriendsPush.Remove(_fr.dwF_UID);
            SocialWnd.UpdateDisplayEx("WndFriendPush");
        }
    }

    void FriendAcceptSuc(CMD_Net_Mes nm)
    {
		
        CMD_G_Friend_RSP[] args = Converter.Bytes2Structs<CMD_G_Friend_RSP>(nm.byteData);
        foreach (CMD_G_Friend_RSP _fr in args)
        {
            switch(_fr.iResult)
            {
                case 0:
                    Debug.Log("接受对方为好友， id=" + _fr.dwF_UID);
                    // On success the stored request record is copied into the friends list before
                    // it is removed from the requests. If the id has no stored request, nothing
                    // moves.
                    if (SocialData.mFriendsRequest.ContainsKey(_fr.dwF_UID))
                    {
                        SocialData.mFriends[_fr.dwF_UID] = SocialData.mFriendsRequest[_fr.dwF_UID];
                        SocialData.mFriendsRequest.Remove(_fr.dwF_UID);
                        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.FriendRequest);
                    }
                    break;
                case 1:
                    Toast.Show(ChatInput.BytesToString(_fr.cF_NickName) + "好友请求失败,已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 2:
                    Toast.Show(ChatInput.BytesToString(_fr.cF_NickName) + "好友请求失败,对方已达好友上限", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                case 3:
                    Toast.Show(ChatInput.BytesToString(_fr.cF_NickName) + "不存在", null, "DynamicPrefabs/UIToast/Toast");
                    break;
            }
            MainUI.UpdateLayout();
        }
    }

    void FriendRejectSuc(CMD_Net_Mes nm)
    {
		
        CMD_G_Friend_ARG args = Converter.Bytes2Struct<CMD_G_Friend_ARG>(nm.byteData);
        Debug.LogError("拒绝对方为好友");
        // A known id removes that single request. Id 0 that is not itself a key empties all
        // requests, acting as a reject-all reply. Any other id is only logged.
        if (SocialData.mFriendsRequest.ContainsKey(args.dwF_UID))
        {
            SocialData.mFriendsRequest.Remove(args.dwF_UID);
        }
        else if (args.dwF_UID == 0)
        {
            SocialData.mFriendsRequest.Clear();
        }
        else
        {
            Debug.LogError("不存在该拒绝该玩家请求, id=" + args.dwF_UID);
        }
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.FriendRequest);
        MainUI.UpdateLayout();
    }

    void ButtonFriendDelete(byte[] bData)
    {
        Debug.LogError("删除好友");
        // Forwards the already encoded payload to the server under the friend delete command. The
        // reply comes back through FriendDelete.
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_DELETE);
    }

    void ButtonBackListAdd(byte[] bData)
    {
        Debug.LogError("加入黑名单");
        // The reply to this blacklist add request arrives in BlackRequestSuc.
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK);
    }

    void ButtonBackListDelete(byte[] bData)
    {
        Debug.LogError("黑名单删除");
        // The reply to this blacklist delete request arrives in BlackDelete.
        HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_FRIEND_EVENT, CMD_GAME.SUB_G_FRIEND_BLACK_DELETE);
    }
}
