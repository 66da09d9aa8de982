/*
 * Shows the customer service window, with contact labels and inputs for a phone number and
 * feedback text. Start wires the submit button to ClickSubmit by method name and fills the labels.
 * ClickSubmit validates the inputs before handing both texts to CustomerServerNet. UpdateDisplay
 * closes the window whatever its argument.
 */
using UnityEngine;

public class ServicePanel : MasterWnd2
{
    public UIInput m_inputTL;
    public UIInput m_inputCTT;
    public GameObject m_btSubmit;
    public UILabel m_lbQQ;
    public UILabel m_lbTEL;

    void Start()
    {
        UpdateData();
    }
    void Update()
    {

    }

    public override void UpdateDisplay(System.Object obj)
    {
        OnClose();
    }

    public static void Create()
    {
        MasterWnd2.Create("CustomerServive/ServicePanel", null, null, EventBlocker.EventBlockType.Cancel);
    }

    private void UpdateData()
    {
        GlobalMethod.RegistObjectMessage(m_btSubmit, gameObject,
                  "ClickSubmit", UIButtonMessage.Trigger.OnClick, true);
        // Bracketed hex codes set label colours and [-] ends a colour span, in NGUI label markup.
        m_lbQQ.text = "[0F6F04]客服QQ: [-][633100]" + VersionDefine.m_strQQ;
        m_lbTEL.text = "[0F6F04]客服电话:[-][633100]" + VersionDefine.m_strTEL;
    }

    /// <summary>
    /// Checks run in order: empty phone, empty content, then phone format. The first failure shows
    /// a toast and stops.
    /// </summary>
    void ClickSubmit()
    {
        if (m_inputTL.text == string.Empty)
        {
            Toast.Show("电话号码不能为空！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        if (m_inputCTT.text == string.Empty)
        {
            Toast.Show("内容不能为空!", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        if (!(ToolString.CheckTelNum(m_inputTL.text)))
        {
            Toast.Show("这电话号码太假了！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }    	
        CustomerServerNet.SendCustomerFeedback(m_inputTL.text, m_inputCTT.text);
    }
}
