/*
 * Lets a current VIP pick a higher grade and shows what that grade would give and cost. The
 * opening coroutine waits one frame, then builds one VIPItem per grade above the player's own and
 * selects the first one created. Selecting an item stores its grade in m_iVipGrade and redraws
 * through UpdateDisplay, which fills name, privileges, gift, balance and both prices from that
 * grade. The open button hands the selected grade to VIPPayPanel.
 */
using UnityEngine;
using System.Collections;

public class VIPUpgradePanel : MasterWnd
{
    public GameObject m_btOpen;
    public GameObject m_vipItemList;

    public Number m_numPri;
    public Number m_oldPrice;
    public Number m_newPrice;
    public ItemSlot m_giftSlot;
    public UILabel m_lbVipName;
    public UILabel m_lbPriInfo;
    public UILabel m_lbDiamond;
    public UILabel m_lbPlayerName;

    private VIPItem m_cSelectedVIP;
    private MyGrid m_grid;
    /// <summary>
    /// Starts at 0 and is compared against the selected item's grade, so a redraw happens only when
    /// the grade actually changes.
    /// </summary>
    private int m_iVipGrade;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btOpen, gameObject, "ClickOpen", UIButtonMessage.Trigger.OnClick, true);
    }

    public static void Create()
    {
        MasterWnd.CreateNew("VIP/VIPUpgradePanel");
    }

    protected override IEnumerator InitDisplay()
    {
        // Yields one frame before building the list, so the panel is fully set up before InitPanel
        // runs.
        yield return 0;
        InitPanel();
    }

    public override void UpdateDisplay(object obj)
    {
        // The panel closes itself when the player is not a VIP or is already at the top grade,
        // because there is nothing to upgrade to.
        if (!VIPData.IsVIP() || VIPData.IsVIPFull())
        {
            OnClose();
            return;
        }

        G_VipType dataGrade = new G_VipType();
        G_VipType oldGrade = VIPData.GetVipType();

        // A zero return means the grade was not found. This is only logged, and dataGrade then
        // keeps its default field values for the rest of the display.
        if(ScriptInfo.GetVipTypeInfo(m_iVipGrade, ref dataGrade) == 0)
        {
            Debug.LogError("error type = " + m_iVipGrade);
        }
        m_lbVipName.text = Converter.RealTrim(dataGrade.cName) + "特权:";
        
        m_lbPriInfo.text = VIPMain.GetVipPrivilegeDesc(m_iVipGrade);
        m_numPri.SetValue(VIPMain.GetVipRrivilegeCount(m_iVipGrade).ToString());

        m_giftSlot.RemoveObj(null);

        CMD_G_ItemData data = new CMD_G_ItemData();
        data.iID = dataGrade.iGiftID;
        data.iCount = 1;

        m_giftSlot.AddObj(data);

        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        m_lbDiamond.text = GlobalMethod.FormatValue(masterInfo.iDiamond);

        if (masterInfo.cNickName != null)
        {
            m_lbPlayerName.text = "亲爱的" + System.Text.Encoding.UTF8.GetString(masterInfo.cNickName) + ",您现在是"
            + Converter.RealTrim(oldGrade.cName) + "会员！";
        }
        m_oldPrice.SetValue((-dataGrade.iDiamod).ToString());
        // The upgrade price is the current grade's iDiamod minus the target's. For example,
        // current -100 and target -300 give -100 - (-300) = 200, while the first price shows the
        // target's full 300.
        m_newPrice.SetValue((oldGrade.iDiamod - dataGrade.iDiamod).ToString());
    }

    void InitPanel()
    {
        LoadAllVipGrade();
        // If no creation callback has set m_cSelectedVIP by this point, the panel closes with a
        // toast instead of showing details.
        if (m_cSelectedVIP == null)
        {
            OnClose();
            Toast.Show("您的Vip等级已是最高级");
            return;
        }
        ShowSelectedVipInfo(m_cSelectedVIP);
    }
    
    void ClickOpen()
    {
        VIPPayPanel.Create(m_cSelectedVIP.GetVipGrade(),false);
    }

    void LoadAllVipGrade()
    {
        // Existing items are destroyed first so that rebuilding the list does not duplicate
        // grades.
        GlobalMethod.DestroyChildren(m_vipItemList.transform);

        G_VipGradeList data = new G_VipGradeList();
        ScriptInfo.GetVipGradeList(ref data);

        for (int i = 0; i < data.iGradeNum; ++i)
        {
            // Only grades strictly above the player's current grade are listed.
            if (VIPData.GetGrade() >= data.iGradeList[i]) continue;

            VIPItem.CreateItem(m_vipItemList, data.iGradeList[i], delegate(GameObject go)
            {
                   
                VIPItem item = go.GetComponent<VIPItem>();

                GlobalMethod.RegistObjectMessage(go, gameObject, "ClickVIPItem", UIButtonMessage.Trigger.OnClick, true);

                // Only the first item whose callback runs becomes the default selection and gets
                // the MarkControl highlight, found by its object name.
                if(m_cSelectedVIP == null)
                {
                    m_cSelectedVIP = item;
                    m_vipItemList.GetComponent<MarkControl>().SelectedOne(go.name);
                }
               
            });
        }

        // The grid component is looked up once and cached, then asked to lay out the new children.
        if (m_grid == null)
            m_grid = m_vipItemList.GetComponent<MyGrid>();

        m_grid.SetUpdate();
    }

    void ShowSelectedVipInfo(VIPItem item)
    {
        // Reselecting the same grade skips the redraw.
        if (m_iVipGrade == item.GetVipGrade()) return;

        m_iVipGrade = item.GetVipGrade();

        UpdateDisplay(null);
    }

    void ClickVIPItem(GameObject param)
    {
        VIPItem item = param.GetComponent<VIPItem>();

        // Clicking the already selected item does nothing.
        if (m_cSelectedVIP == item) return;

        m_cSelectedVIP = item;
        ShowSelectedVipInfo(item);
    }
}
