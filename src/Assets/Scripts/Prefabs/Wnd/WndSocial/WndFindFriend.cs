/*
 * A small dialog for adding a friend or a blacklist entry by typed name. Show creates it under the
 * social panel and keeps one at a time through the static wnd, and Init sets the title by type.
 * The left button sends the request with UID 0 and the input text as UTF-8 bytes, then closes; the
 * other two buttons only close.
 */
using System.Text;
using UnityEngine;

public class WndFindFriend : BaseWnd
{
    public static GameObject wnd = null;
    
    public UILabel mLabelTitle;
    public UIInput mInput;
    public GameObject mButtonRight;
    public GameObject mButtonLeft;
    public GameObject mButtonExit;

    SocialType mType;
    
    void Start()
    {
        // Click handlers are message names, so they must match the private methods below.
        GlobalMethod.RegistObjectMessage(mButtonLeft, base.gameObject, "ButtonLeft", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(mButtonRight, base.gameObject, "ButtonRight", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(mButtonExit, base.gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);

    }

    void Update()
    {

    }

    public void Init(SocialType type)
    {
        mType = type;

        if (type == SocialType.BlackList)
        {
            mLabelTitle.text = "添加黑名单";
        }
        else
        {
            mLabelTitle.text = "添加好友";
        }
    }
    
    private void ButtonLeft()
    {
        if (mType == SocialType.BlackList)
        {            
            SocialData.SendAddBackList(0, System.Text.Encoding.UTF8.GetBytes(mInput.label.text));
        }
        else
        {
            SocialData.SendAddFriend(0, System.Text.Encoding.UTF8.GetBytes(mInput.label.text));
        }

        UnityEngine.GameObject.Destroy(gameObject);
    }

    private void ButtonRight()
    {
        UnityEngine.GameObject.Destroy(gameObject);
    }

    private void ButtonExit()
    {
        UnityEngine.GameObject.Destroy(gameObject);
    }


    public static void Show(SocialType type = SocialType.Friend)
    {
        AssetBundleLoader.AddChild(GameObject.Find("WndSocial/Panel"), "DynamicPrefabs/Social/WndFindFriend", null, delegate(GameObject go)
        {
            // Any earlier dialog is destroyed before the new one is stored, so only one stays
            // open.
            if (wnd != null)
            {
                UnityEngine.GameObject.Destroy(wnd); //窗口关闭
                wnd = null;
            }

            wnd = go;
            wnd.name = "WndFindFriend";

            WndFindFriend wind = wnd.GetComponent<WndFindFriend>();
            if(wind!=null)
            {
                wind.Init(type);
            }
        });
    }
}
