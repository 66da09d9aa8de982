/*
 * Sends a login SDK's ticket to the platform server, and takes the account, display name and adult
 * flag from the server's reply.
 */
using LuaInterface;
using com.util;
using LitJson;
using System.Text;
using UnityEngine;
public class IFengControl  :SdkControl
{
    string name;
    string ticket;
    bool mAdult = false;
    public bool bAdult { get { return mAdult; } }
    public override string strWelcome
    {
        get
        {
            // Holds the SDK name until the server reply replaces it.
            return name;
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            name = (string)jd["name"];
            ticket = (string)jd["ticket"];
            // Only a non-empty ticket continues the login.
            if (!string.IsNullOrEmpty(ticket))
                base.OnLoginResult(info);
        }
        catch (System.Exception except)
        {
            Debug.LogError(string.Format("{0}:{1}", except.Message, name));
        }
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_IFengLogin login = new CMD_PS_IFengLogin();

        login.cTicket = new byte[128];
        byte[] src = System.Text.Encoding.UTF8.GetBytes(ticket);
        // A ticket can fill all 128 bytes, with no byte kept back for a terminator.
        System.Array.Copy(src, login.cTicket, src.Length > login.cTicket.Length ? login.cTicket.Length : src.Length);

        PlatformServer.SetLoginInfo(ref login.loginInfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
            (uint)IPCPARACMD.IPC_SUB_PLATFORM_IFENG_LOGON, login);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_IFengReturn ifLogin = Converter.Bytes2Struct<CMD_PS_IFengReturn>(nm.byteData);
        account = Converter.Bytes2String(ifLogin.cAccount);
        name = Converter.Bytes2String(ifLogin.cUserName);
        // Only the value 1 counts as adult; any other value gives false.
        mAdult = ifLogin.iAdult == 1;
    }
}
