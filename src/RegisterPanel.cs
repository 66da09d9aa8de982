/*
 * Drives the registration window. Start binds the register and back buttons to ClickRegister and
 * ClickBack by name and hides the three status markers. ClickRegister runs CheckRegisterInfo on
 * the three inputs. Only when every check passes does it reset the platform connection and hand
 * SendRegisterInfo to ConnectPlatform as the callback. That callback sends the account and the MD5
 * of the password. ClickBack opens the account login panel.
 */
using UnityEngine;

public class RegisterPanel : MasterWnd {
    /// <summary>
    /// Resource path passed to MasterWnd.Create.
    /// </summary>
    const string WIN_PATH = "Login/RegisterPanel";
    

    public GameObject m_btBack;
    public GameObject m_btRegister;

    public UIInput m_inputAccount;
    public UIInput m_inputPassword1;
    public UIInput m_inputPassword2;
    /// <summary>
    /// Status markers beside each input, hidden at start and shown by CheckRegisterInfo with a pass
    /// or fail sprite.
    /// </summary>
    public UISprite m_okName;
    public UISprite m_okPSW1;
    public UISprite m_okPSW2;

    void Start()
    {
        // The handlers are bound by method name, so renaming ClickRegister or ClickBack breaks the
        // buttons.
        GlobalMethod.RegistObjectMessage(m_btRegister, gameObject, "ClickRegister", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btBack, gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick, true);

        m_okName.gameObject.SetActive(false);
        m_okPSW1.gameObject.SetActive(false);
        m_okPSW2.gameObject.SetActive(false);
    }

    void Update()
    {

    }

    public static void Create()
    {
        MasterWnd.Create(WIN_PATH, null, null);
    }

    void ClickRegister()
    {
        if(CheckRegisterInfo(m_inputAccount.text, m_inputPassword1.text, m_inputPassword2.text))
        {
            // The existing connection is closed before a new one is opened with SendRegisterInfo
            // as its callback.
            PlatformServer.Close();
            PlatformServer.ConnectPlatform(SendRegisterInfo);
        }
    }
    void SendRegisterInfo()
    {
        // Input text is read when the callback runs, and only the MD5 of the password is sent.
        string strMD5 = ToolEncode.GetMd5(m_inputPassword1.text);
        PlatformServer.SendRegisterInfo(m_inputAccount.text, strMD5);
    }

    void ClickBack()
    {
        AccountLoginPanel.Create();
    }

    bool CheckRegisterInfo(string strAccount, string strPassword1,string strPassword2)
    {
        // Every field is checked, even after an earlier failure, so each marker is updated and
        // each failure shows its own toast. The method returns false if any check fails. The 6 to
        // 12 limits match those in PlayerInfo.
        bool bcheck = true;
        
        // Sprite names as used by the markers: redName is shown for passing fields and redPsw for
        // failing ones.
        string redName = "win_gou";
        string redPsw = "win_ cha";
        if(strAccount.Length < 6)
        {
            m_okName.gameObject.SetActive(true);
            m_okName.spriteName = redPsw;
            m_okName.MakePixelPerfect();

            Toast.Show("账号不能小于6个字符", null, "DynamicPrefabs/UIToast/Toast");
            bcheck = false;
        }
        else if(strAccount.Length > 12)
        {
            m_okName.spriteName = redPsw;
            m_okName.MakePixelPerfect();
            m_okName.gameObject.SetActive(true);

            Toast.Show("账号不能大于12个字符", null, "DynamicPrefabs/UIToast/Toast");
            bcheck = false;
        }
        else if(!ToolString.IsValid(ref strAccount))
        {
            m_okName.gameObject.SetActive(true);
            m_okName.spriteName = redPsw;
            m_okName.MakePixelPerfect();

            Toast.Show("账号只能含有数字、字母或下划线", null, "DynamicPrefabs/UIToast/Toast");
            bcheck = false;
        }
        else
        {
            m_okName.gameObject.SetActive(true);
            m_okName.spriteName = redName;
            m_okName.MakePixelPerfect();
        }
        //-------------------------
        if (strPassword1.Length < 6)
        {
            m_okPSW1.gameObject.SetActive(true);
            m_okPSW1.spriteName = redPsw;
            m_okPSW1.MakePixelPerfect();

            Toast.Show("密码不能小于6个字符", null, "DynamicPrefabs/UIToast/Toast");
            bcheck = false;
        }
        else if (strPassword1.Length > 12)
        {
            m_okPSW1.gameObject.SetActive(true);
            m_okPSW1.spriteName = redPsw;
            m_okPSW1.MakePixelPerfect();

            Toast.Show("密码不能大于12个字符", null, "DynamicPrefabs/UIToast/Toast");
            bcheck = false;
        }
        else if (ToolString.IsHaveChinese(ref strPassword1))
        {
            m_okPSW1.gameObject.SetActive(true);
            m_okPSW1.spriteName = redPsw;
            m_okPSW1.MakePixelPerfect();
            bcheck = false;
        }
        else
        {
            m_okPSW1.gameObject.SetActive(true);
            m_okPSW1.spriteName = redName;
            m_okPSW1.MakePixelPerfect();
        }

        // The confirmation marker reflects only whether the two entries are equal, regardless of
        // whether the first password passed.
        if(strPassword2 != strPassword1)
        {
            m_okPSW2.gameObject.SetActive(true);
            m_okPSW2.spriteName = redPsw;
            m_okPSW2.MakePixelPerfect();

            Toast.Show("两次密码不一致", null, "DynamicPrefabs/UIToast/Toast");
            bcheck = false;
        }
        else
        {
            m_okPSW2.gameObject.SetActive(true);
            m_okPSW2.spriteName = redName;
            m_okPSW2.MakePixelPerfect();
        }
        return bcheck;
    }
}
