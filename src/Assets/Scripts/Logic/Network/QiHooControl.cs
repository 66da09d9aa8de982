/*
 * Runs an authorization-code login through the platform server and builds the payment JSON from
 * what the server returns. OnLoginResult keeps the code from the reply's data object, and
 * SendSdkLogin sends it. RecvSdkLogin stores the access token and user ID, which strPayParams
 * later embeds along with the player's nickname and game ID. Until that reply arrives, both values
 * are empty strings.
 */
using com.util;
using LitJson;
using System.Text;
using UnityEngine;

public class QiHooControl  :SdkControl
{
    string mAuthorizationCode = string.Empty;
    string mAccessToken = string.Empty;
    string mQihooUserID = string.Empty;

    protected override string strPayParams
    {
        get
        {
            CMD_G_MasterData Data = TownMain.GetMasterInfo();
            // Every value goes through EscapeJsonValue, so nicknames with quotes or control
            // characters still give valid JSON.
            string s = "{" + PackJsonString("AccessToken", mAccessToken) + "," +
            PackJsonString("QihooUserID", mQihooUserID) + "," +
            PackJsonString("appUserName", ChatInput.BytesToString(Data.cNickName)) + "," +
            PackJsonString("appUserID", PlayerInfo.m_dwGameID.ToString())+ "," +
            PackJsonString("notifyUri", "http://notify.example:8000")+"}";
            return s;
        }
    }

    public override string strWelcome { get { return "360玩家"; } }

    protected override void OnLoginResult(string info)
    {
        // A null or empty reply means the login screen was closed; it is reported to the user
        // without parsing.
        if (info == null || string.IsNullOrEmpty(info))
        {
            Toast.Show("从360登录界面返回。", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            int errno = (int)jd["errno"];
            JsonData jdata = jd["data"];
            if (errno == 0)
            {
                mAuthorizationCode = (string)jdata["code"];
                base.OnLoginResult(info);
            }
            else
                Toast.Show("登录失败，错误码=" + errno, null, "DynamicPrefabs/UIToast/Toast");
        }
        catch (System.Exception except)
        {
            Debug.LogError(except);
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_QHLogin qh = new CMD_PS_QHLogin();
        qh.cCode = new byte[65];
        byte[] src = System.Text.Encoding.UTF8.GetBytes(mAuthorizationCode);
        // The code is cut to 64 bytes so the 65-byte field ends with a zero byte.
        System.Array.Copy(src, qh.cCode, src.Length > 64 ? 64 : src.Length);

        PlatformServer.SetLoginInfo(ref qh.Logininfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
            (uint)IPCPARACMD.IPC_SUB_PLATFROM_360_LOGON, qh);

    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_QHReturn qhLogin = Converter.Bytes2Struct<CMD_PS_QHReturn>(nm.byteData);
        Toast.Show("360登录", null, "DynamicPrefabs/UIToast/Toast");
        mAccessToken = ChatInput.BytesToString(qhLogin.cAccessToken);
        mQihooUserID = ChatInput.BytesToString(qhLogin.cID);

        account = Converter.Bytes2String(qhLogin.cAccount);
    }
    protected override void sdkLogout()
    {
        base.sdkLogout();
    }
    static string PackJsonString(string name, string value)
    {
        return "\"" + name + "\":" + "\"" + EscapeJsonValue(value) + "\"";
    }

    static string EscapeJsonValue(string value)
    {
        if (value == null) return string.Empty;
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            if (c == '"' || c == '\\') sb.Append('\\').Append(c);
            else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
            else sb.Append(c);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Builds a sample payment JSON from fixed values, parses it back with LitJson and logs each of
    /// the five fields.
    /// </summary>
    public static void Test()
    {
        string s = "{" + PackJsonString("AccessToken", "33333") + "," +
        PackJsonString("QihooUserID", "333111") + "," +
        PackJsonString("appUserName", "测试啊") + "," +
        PackJsonString("appUserID", "223311")+ "," +
        PackJsonString("notifyUri", "http://test.example:8000")+"}";

        JsonData jd = JsonMapper.ToObject(s);
        Debug.LogError(jd["AccessToken"]);
        Debug.LogError(jd["QihooUserID"]);
        Debug.LogError(jd["appUserName"]);
        Debug.LogError(jd["appUserID"]);
        Debug.LogError(jd["notifyUri"]);
    }
}
