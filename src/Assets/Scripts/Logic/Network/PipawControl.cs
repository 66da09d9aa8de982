/*
 * Sends a login SDK's user name, session ID and time to the platform server, and takes the account
 * from the server's reply. It also supplies the player's user ID as the payment parameter. The SDK
 * user name doubles as the welcome text.
 */
using LuaInterface;
using com.util;
using LitJson;
using System.Text;
using UnityEngine;

public class PipawControl  :SdkControl
{
    string username;
    string sid;
    string time;

    public override string strWelcome { get { return username; } }
    protected override string strPayParams
    {
        get {
            LiteJson lj = new LiteJson();
            // Produces a JSON object whose payer is the user ID as text.
            lj["payer"] = PlayerData.MyData.UserID.ToString();
            return lj.ToString();
        }
    }
    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            username = (string)jd["username"];
            sid = (string)jd["sid"];
            time = (string)jd["time"];
            // Any reply whose three fields cast without error continues the login; there is no
            // code check.
            base.OnLoginResult(info);
        }
        catch (System.Exception except)
        {
            Debug.LogError(string.Format("{0}:{1}-{2}", except.Message, username, time));
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_PiPaWLogin login = new CMD_PS_PiPaWLogin();

        login.cUserName = new byte[32];
        byte[] src = System.Text.Encoding.UTF8.GetBytes(username);
        // Each value is cut to its field's length (32, 64 and 32 bytes) and can fill the field
        // completely.
        System.Array.Copy(src, login.cUserName, src.Length > login.cUserName.Length ? login.cUserName.Length : src.Length);

        login.cSID = new byte[64];
        src = System.Text.Encoding.UTF8.GetBytes(sid);
        System.Array.Copy(src, login.cSID, src.Length > login.cSID.Length ? login.cSID.Length : src.Length);

        login.cTime = new byte[32];
        src = System.Text.Encoding.UTF8.GetBytes(time);
        System.Array.Copy(src, login.cTime, src.Length > login.cTime.Length ? login.cTime.Length : src.Length);
        PlatformServer.SetLoginInfo(ref login.loginInfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
            (uint)IPCPARACMD.IPC_SUB_PLATFORM_PIPAW_LOGON, login);
    }
    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_PiPaWReturn ppLogin = Converter.Bytes2Struct<CMD_PS_PiPaWReturn>(nm.byteData);
        account = Converter.Bytes2String(ppLogin.cAccount);
    }
}
