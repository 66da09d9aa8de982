/*
 * Sends a login SDK's session ID and numeric user ID to the platform server, and adds a
 * product-name JSON to payments. OnLoginResult stores the credentials for SendSdkLogin. sdkPay
 * builds sPayParams before handing off to the base payment. Logout and app exit call the Android
 * activity directly.
 */
using LuaInterface;
using UnityEngine;
using com.util;
using LitJson;
using System.Text;

public class JiuYiControl : SdkControl
{
    string sessionId;
    long uid;
    /// <summary>
    /// Starts empty and is replaced by each successful sdkPay call; a failed lookup leaves the
    /// previous value.
    /// </summary>
    string sPayParams = string.Empty;
    protected override string strPayParams { get { return sPayParams; } }
    public override string strWelcome
    {
        get
        {
            return "91玩家";
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            int code = (int)jd["code"];
            // Code 0 is success and -12 is a user cancel; other codes are logged as errors.
            if (code == 0)
            {
                sessionId = (string)jd["sessionId"];
                string sUid = (string)jd["uid"];
                long.TryParse(sUid, out uid);
                base.OnLoginResult(info);
            }
            else if (code == -12)
            {
                Debug.Log("91 login cancel");
            }
            else
            {
                Debug.LogError("91 login error: code = " + code);
            }
        }
        catch (System.Exception except)
        {
            Debug.LogError(except);
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_91HelpLogin login = new CMD_PS_91HelpLogin();
        login.llID = uid;
        login.cSessionID = new byte[65];
        byte[] src = System.Text.Encoding.UTF8.GetBytes(sessionId);
        // Session bytes are cut to 64 so the 65-byte field ends with a zero byte.
        System.Array.Copy(src, login.cSessionID, src.Length > 64 ? 64 : src.Length);

        PlatformServer.SetLoginInfo(ref login.loginInfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
            (uint)IPCPARACMD.IPC_SUB_PLATFORM_91_LOGON, login);

    }
    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_91Return jyLogin = Converter.Bytes2Struct<CMD_PS_91Return>(nm.byteData);
        Toast.Show("91登录", null, "DynamicPrefabs/UIToast/Toast");
        account = Converter.Bytes2String(jyLogin.cAccount);
    }
    protected override void sdkLogout()
    {

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject innerActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                innerActivity.Call("Logout");
            }
        }
        // Unlike appExit, logout also runs the base logout after the activity call.
        base.sdkLogout();
    }
    protected override void appExit()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject innerActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                innerActivity.Call("AppExit");
            }
        }
    }
    protected override void sdkPay(int iPID, string OrderNo, string exData = "")
    {
        G_ChargeData cData = new G_ChargeData();
        if (0 >= ScriptInfo.G_GetChargeData(iPID, ref cData))
        {
            return;
        }
        else
        {
            // For 60 diamonds plus 6 extra this gives {"productName":"60+6钻石"}. The field is set
            // before base.sdkPay so strPayParams already returns it there, and the caller's exData
            // is replaced by an empty string.
            sPayParams = "{" + PackJsonString("productName", cData.iDiamond + "+" + cData.iExtern + "钻石") + "}";
            base.sdkPay(iPID, OrderNo, string.Empty);
        }        
    }
    /// <summary>
    /// Wraps name and value in quotes as "name":"value", inserting both as they are.
    /// </summary>
    static string PackJsonString(string name, string value)
    {
        return "\"" + name + "\":" + "\"" + value + "\"";
    }
}
