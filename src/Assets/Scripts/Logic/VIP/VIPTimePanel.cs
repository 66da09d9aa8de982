/*
 * Shows the player's current VIP status: grade name, privileges, diamond balance, time left and
 * the daily gift. Start wires a popup list onto the renew button and then fills every widget once
 * through UpdateDisplay, which also serves as the refresh entry point through the MasterWnd
 * override. UpdateDisplay reads everything from VIPData, TownMain and VIPMain on each call, and
 * keeps no cached state of its own. The renew, popup, get and other-privilege handlers each open
 * another VIP window or send a network request instead of changing this panel directly.
 */
using UnityEngine;

public class VIPTimePanel : MasterWnd
{
    public GameObject m_btRenew;
    public GameObject m_btShowOtherVIP;

    public CityTime m_cLeftTime;
    public UILabel m_lbVipName;
    public ItemSlot m_itemSlot;
    public UILabel m_lbPrivilege;
    public PropItem m_propDiamond;
    public Number m_priCount;

    /// <summary>
    /// Added at runtime in Start rather than assigned in the inspector, so it is null until Start
    /// has run.
    /// </summary>
    private MyPopupList m_popRenew;
    private int m_iTotalPage;
    private int m_iCurPage;
    private int m_iToBuyGrade;


    void Start()
    {
        RegisterButtonMsg();
        m_popRenew = m_btRenew.AddComponent<MyPopupList>();
        // The click callback receives the chosen entry as an object and treats it as a VIP grade,
        // while the init callback runs before the list opens.
        m_popRenew.m_clickFun = ClickPopBt;
        m_popRenew.m_initFun = InitBeforeClick;
        m_popRenew.m_prefabPath = "DynamicPrefabs/VIP/MyPopupContentBase";
        m_popRenew.m_bgName = "win_tipsbeijing";
        // Fills the widgets only after the popup is wired, so the first display already matches
        // the current VIP data.
        UpdateDisplay(null);
    }

   

    void Update()
    {
     
    }

    void RegisterButtonMsg()
    {
        GlobalMethod.RegistObjectMessage(m_btShowOtherVIP, gameObject, "ClickShowOtherPrivilege", UIButtonMessage.Trigger.OnClick, true);
    }

    void SetVipLeftInfo()
    {
        G_VipType vipType = new G_VipType();
        ScriptInfo.GetVipTypeInfo(VIPData.GetGrade(), ref vipType);

        // The grade name comes from a fixed-size byte buffer, so it is decoded as UTF-8 and the
        // trailing NUL padding is trimmed before it is coloured with the type's RGB values.
        m_lbVipName.text = GlobalMethod.getIDStr(VIPData.GetGrade()) + GlobalMethod.SetStringColor("您现在是 ", "934e01")
            + GlobalMethod.SetStringColor(System.Text.Encoding.UTF8.GetString(vipType.cName).TrimEnd('\0'), vipType.iR, vipType.iG, vipType.iB);

        // The upgrade hint is appended only while the player is below the top VIP grade.
        if (!VIPData.IsVIPFull())
        {
            m_lbVipName.text += "       " + GlobalMethod.SetStringColor("(提升VIP等级可获得更多特权)", "ff0000");
        }
        //剩余时间刷新
        m_cLeftTime.m_eTimeType = E_TimeType.ett_ss_ff;
        m_cLeftTime.SetTime(VIPData.GetLeftTime());
    }

    void InitGift()
    {
        // The slot is cleared first so that repeated refreshes do not stack gift items.
        m_itemSlot.RemoveObj(null);
        int iGiftID = VIPData.GetGiftID();
        // A gift ID of 0 from VIPData means no pending gift, so the slot falls back to the gift
        // defined for the player's VIP type.
        if (iGiftID == 0)
            iGiftID = VIPData.GetVipType().iGiftID;

        CMD_G_ItemData data = new CMD_G_ItemData();
        data.iID = iGiftID;
        data.iCount = 1;
        m_itemSlot.AddObj(data);
    }

    void ClickRenew()
    {
        VIPPayPanel.Create(VIPData.GetGrade(), true);
    }

    void ClickShowOtherPrivilege()
    {
        VIPCheckPanel.Create(true);
    }

    public static void Create()
    {
        MasterWnd.Create("VIP/VIPTimePanel");
    }

    void BuyVIP()
    {
        CMD_G_MasterData data = TownMain.GetMasterInfo();

        G_VipType vipType = new G_VipType();
        ScriptInfo.GetVipTypeInfo(m_iToBuyGrade, ref vipType);

        // The cost is compared as the negated iDiamod. For example, an iDiamod of -300 against 200
        // diamonds gives 300 > 200, which opens MasterWnd2 and sends nothing.
        if (-vipType.iDiamod > data.iDiamond)//钻石不够
        {
            MasterWnd2.Create();
            return;
        }
        else
        {
            //购买新的vip
            VIPNetMsg.SendVIPRequest(m_iToBuyGrade);
        }
    }

    void ClickRightArrow()
    {
        // Stops at m_iTotalPage, so the page index never passes the last page.
        if (m_iCurPage >= m_iTotalPage) return;

        ++m_iCurPage;
    }

    void ClickGet()
    {
        // A non-zero gift ID means a gift is still available; otherwise a toast tells the player
        // it was already claimed today.
        if (VIPData.GetGiftID() != 0)
        {
            VIPNetMsg.SendVIPGiftRequest();
        }
        else
        {
            Toast.Show("今天您已领取过礼包，明天再来吧！");
        }
    }

    public override void UpdateDisplay(object obj)
    {
        m_lbPrivilege.text = VIPMain.GetVipPrivilegeDesc(VIPData.GetGrade());

        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        G_NomalValue d = new G_NomalValue();
        d.iType = 1;
        d.iID = 2;
        // The count shown on the diamond item is the master's current diamond balance.
        d.iCount = masterInfo.iDiamond;

        m_propDiamond.SetInfoNew(d);

        m_priCount.SetValue(VIPMain.GetVipRrivilegeCount(VIPData.GetGrade()).ToString());

        SetVipLeftInfo();
        InitGift();
    }

    void InitBeforeClick(MyPopupList param)
    {
        VIPCheckPanel.Create(false);
    }

    void ClickPopBt(System.Object iIndex)
    {
        // The popup index is unboxed straight to int, so any entry value that is not a boxed int
        // would throw here.
        int iGrade = (int)iIndex;
        VIPPayPanel.Create(iGrade,true);
    }

   
}
