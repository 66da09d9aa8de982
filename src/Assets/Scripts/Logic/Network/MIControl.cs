/*
 * Sends a login SDK's numeric user ID and session to the platform server and shows non-zero login
 * codes as toasts. OnLoginResult parses all three reply values before checking the code. It keeps
 * the ID and session in static fields, so every instance shares them and SendSdkLogin reads them
 * later.
 */
using LuaInterface;
using com.util;
using LitJson;
using System.Text;
using UnityEngine;

public class MIControl  : SdkControl
{
    public static string m_strSession;
    public static long m_uid = 0; 
    public override string strWelcome
    {
        get
        {
            return "小米玩家";
        }
    }
    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            // err and uid arrive as strings; a value that is not a number throws here, and the
            // whole reply is then only logged.
            int errorCode       = int.Parse((string)jd["err"]);
            long iUserID        = long.Parse((string)jd["uid"]);
            string strSession   = (string)jd["session"];
            Debug.Log(errorCode.ToString());
            Debug.Log(iUserID.ToString());
            if (errorCode == 0)
            {
                m_uid = iUserID;
                m_strSession = strSession;
                base.OnLoginResult(info);
            }
            else
            {
                MILoginErrorCode(errorCode);
            }
        }
        catch (System.Exception except)
        {
            Debug.LogError(except);
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_XMLogin login = new CMD_PS_XMLogin();
        login.iXMId = m_uid;
        // The session bytes go into cErrcode and may use all 64 bytes; a null or empty session
        // leaves the field zeroed.
        login.cErrcode = new byte[64];
        if ((null != m_strSession) && (string.Empty != m_strSession))
        {
            byte[] src = System.Text.Encoding.UTF8.GetBytes(m_strSession);
            System.Array.Copy(src, login.cErrcode, src.Length > 64 ? 64 : src.Length);
        }

        PlatformServer.SetLoginInfo(ref login.loginInfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
            (uint)IPCPARACMD.IPC_SUB_PLATFORM_XIAOMI_LOGON, login);
    }
    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_XMReturn xmLogin = Converter.Bytes2Struct<CMD_PS_XMReturn>(nm.byteData);
        Toast.Show("小米登录", null, "DynamicPrefabs/UIToast/Toast");
        Debug.Log("xiaomi :" + xmLogin.cErrMsg);
        account = Converter.Bytes2String(xmLogin.cAccount);
    }

    /// <summary>
    /// Maps a login code to a toast. Logout success, logout failure and a login already in progress
    /// each get their own message. Any unlisted code is shown with its number, and the success
    /// value shows nothing.
    /// </summary>
    private void MILoginErrorCode(int iErrorCode)
    {
        switch ((ENUM_MI_LOGIN_ERROR)iErrorCode)
        {
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_SUCCESS:
                break;
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_SUCCESS:
                Toast.Show("小米账号登出成功！", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_FAIL:
                Toast.Show("小米账号登出失败！", null, "DynamicPrefabs/UIToast/Toast");
                break;
            case ENUM_MI_LOGIN_ERROR.MI_XIAOMI_GAMECENTER_ERROR_ACTION_EXECUTED:
                Toast.Show("小米账号正在登陆，请稍后···", null, "DynamicPrefabs/UIToast/Toast");
                break;
            default:
                Toast.Show("未处理错误代码：" + iErrorCode, null, "DynamicPrefabs/UIToast/Toast");
                break;
        }
    }
}
