/*
 * Sends a login SDK's numeric user ID and session ID to the platform server, and takes the account
 * name from the server's reply.
 */
using LuaInterface;
using com.util;
using LitJson;
using System.Text;
using UnityEngine;
public class DianJinControl  :SdkControl
{
    long uid;
    string sessionId;

    public override string strWelcome { get { return "点金玩家"; } }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            int code = (int)jd["code"];
            // Code 0 means no login; any other code is treated as success.
            if (code == 0)
            {
                // not login
                Debug.LogWarning("not login");
                return;
            }
            else
            {
                string sUid = (string)jd["uid"];
                // An unparsable uid leaves uid at 0 rather than throwing.
                long.TryParse(sUid, out uid);
                sessionId = (string)jd["session"];
                // Without a session the result is dropped, since SendSdkLogin needs it to encode
                // the request.
                if (sessionId != null)
                    base.OnLoginResult(info);
            }
        }
        catch (System.Exception except)
        {
            Debug.LogError(except);
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_DJLogin login = new CMD_PS_DJLogin();
        login.llID = uid;
        login.cSessionId = new byte[65];
        byte[] src = System.Text.Encoding.UTF8.GetBytes(sessionId);
        // The 65-byte field gets at most 64 session bytes, which keeps a zero final byte.
        System.Array.Copy(src, login.cSessionId, src.Length > 64 ? 64 : src.Length);

        PlatformServer.SetLoginInfo(ref login.Logininfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
            (uint)IPCPARACMD.IPC_SUB_PLATFORM_DIANJIN_LOGON, login);
    }
    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_DJReturn djLogin = Converter.Bytes2Struct<CMD_PS_DJReturn>(nm.byteData);
        Toast.Show("点金登录", null, "DynamicPrefabs/UIToast/Toast");
        account = Converter.Bytes2String(djLogin.cAccount);
    }
}
