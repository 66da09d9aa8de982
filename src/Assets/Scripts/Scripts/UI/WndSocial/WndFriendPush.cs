/*
 * A friend suggestion window. Start asks the server for suggestions. Each UpdateDisplay call
 * rebuilds one UserList row per entry in SocialData.mFriendsPush once the row prefab has loaded.
 * The all button sends one request covering every suggested user, and exit returns to the social
 * window on the friend tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class WndFriendPush : SocialWnd
{
    public GameObject mUserList;
    public GameObject mButtonAll;
    
	// Use this for initialization
	void Start () 
    {
        // The request carries only the local game ID; results appear when UpdateDisplay is called
        // later.
        CMD_G_Friend_Push gPush=new CMD_G_Friend_Push ();
        gPush.dwUserID = PlayerInfo.m_dwGameID;
        byte[] data=Converter.Struct2Bytes(gPush);
        HandleGameNetMessage.SendNetData(data,  
                                         CMD_GAME.MAIN_G_FRIEND_EVENT,
                                         CMD_GAME.SUB_G_FRIEND_PUSH);
        
        GlobalMethod.RegistObjectMessage(mButtonAll, base.gameObject, "ButtonAll", UIButtonMessage.Trigger.OnClick, true);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void PrepareInit()
    {
        // initDisplay runs after PushList has loaded because it instantiates that path.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/Social/PushList", go => initDisplay());
    }

    void initDisplay()
    {
        // Old rows are removed first so repeated updates do not stack.
        GlobalMethod.DestroyChildren(mUserList.transform);

        int i = 0;
        Debug.LogError(SocialData.mFriendsPush.Count);
        foreach (var item in SocialData.mFriendsPush)
        {
            GameObject goItem = AssetBundleLoader.AddChild("DynamicPrefabs/Social/PushList", mUserList);
            GameObject go = goItem;
            go.name = item.Value.dwF_UID.ToString();
            UserList code = goItem.GetComponent<UserList>();
            code.Create(SocialType.FriendPush, item.Value);
            // Rows go downward 48 units apart; the third row (i 2) sits at y -112.
            goItem.transform.localPosition = new Vector3(226, -16 - i * 48, 0);
            i++;
        }
    }

    System.Collections.IEnumerator InitDisplay()
    {
        PrepareInit();
        yield return true;
    }

    public override void UpdateDisplay(object obj = null)
    {
        StartCoroutine(InitDisplay());
    }

    /// <summary>
    /// 全部
    /// </summary>
    private void ButtonAll()
    {
        if(SocialData.mFriendsPush.Count <= 0)
        {
            Toast.Show("当前无好友可以添加", null, "DynamicPrefabs/UIToast/Toast");
            return ;
        }
        // One argument per pushed user, with the nickname copied into a 32-byte buffer (Array.Copy
        // throws if a nickname is longer). The whole array is serialized as one payload.
        CMD_G_Friend_ARG[] sufa = new CMD_G_Friend_ARG[SocialData.mFriendsPush.Count] ;
        int i = 0;
        foreach (var item in SocialData.mFriendsPush)
        {
            CMD_G_Friend_ARG gFriend= new CMD_G_Friend_ARG();
            gFriend.dwUserID = PlayerInfo.m_dwGameID;
            gFriend.dwF_UID = item.Value.dwF_UID;
            gFriend.cF_NickName = new byte[32];
            Array.Copy(item.Value.cF_NickName, gFriend.cF_NickName, item.Value.cF_NickName.Length);
            sufa[i] = gFriend;
            i ++;
        }

        byte[] data = Converter.Structs2Bytes(sufa);
        HandleGameNetMessage.SendNetData(data,
                CMD_GAME.MAIN_G_FRIEND_EVENT,
               CMD_GAME.SUB_G_FRIEND_REQUEST);
    }

    public override void OnButtonExit(GameObject go)
    {
        // Closing this window reopens the social window on the friend list.
        SocialWnd.Destroy();
        WndSocial.Create(SocialType.Friend);
    }
}
