/*
 * Sends a login SDK's member ID and token to the platform server, reads back the account name, and
 * sends logout straight to the Android activity. OnLoginResult must succeed with errno 0 before
 * SendSdkLogin, which encodes the stored member ID and token.
 */
using LuaInterface;
using com.util;
using LitJson;
using System.Text;
using UnityEngine;

public class DownJoyControl  :SdkControl
{
    string memberId;
    string tokenId;

    public override string strWelcome { get { return "当乐玩家"; } }

    public override bool ownSplash { get { return true; } }

    protected override void OnLoginResult(string info)
    {
        // An empty reply is logged and ignored before any JSON parsing.
        if (string.IsNullOrEmpty(info))
        {
            Debug.LogError("当乐登录返回子串为空");
            return;
        }
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            int errno = (int)jd["errno"];
            // errno 0 stores the credentials and continues the login; -1 shows the SDK's message
            // to the user; any other value is only logged.
            switch (errno)
            {
                case 0:
                    memberId = (string)jd["memberId"];
                    tokenId = (string)jd["token"];
                    base.OnLoginResult(info);
                    break;
                case -1:// 插件error

                    string errorMessage = (string)jd["errorMsg"];
                    Toast.Show("SDK错误:" + errorMessage, null, "DynamicPrefabs/UIToast/Toast");
                    break;
                default:
                    string msg = (string)jd["errorMsg"];
                    Debug.LogError("登录错误， 错误码=" + errno + ", " + msg);
                    break;
            }
        }
        catch (System.Exception except)
        {
            Debug.LogError(except);
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_DangLeLogin login = new CMD_PS_DangLeLogin();
        // A member ID that is not a number leaves llMid at 0.
        long.TryParse(memberId, out login.llMid);
        login.cToken = new byte[65];
        byte[] src = System.Text.Encoding.UTF8.GetBytes(tokenId);
        // Tokens are cut to 64 bytes so the 65-byte field keeps a zero final byte.
        System.Array.Copy(src, login.cToken, src.Length > 64 ? 64 : src.Length);

        PlatformServer.SetLoginInfo(ref login.loginInfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
            (uint)IPCPARACMD.IPC_SUB_PLATFORM_DOWNJOY_LOGON, login);
    }
    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_DangLeReturn dlLogin = Converter.Bytes2Struct<CMD_PS_DangLeReturn>(nm.byteData);
        Toast.Show("当乐登录", null, "DynamicPrefabs/UIToast/Toast");
        account = Converter.Bytes2String(dlLogin.cAccount);
    }

    /// <summary>
    /// Logout goes only to the activity's Logout method; the base logout is not called.
    /// </summary>
    protected override void sdkLogout()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject innerActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                innerActivity.Call("Logout");
            }
        }
    }
}
