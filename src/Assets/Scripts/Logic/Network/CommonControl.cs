/*
 * Connects a generic login and payment SDK to the platform server. OnLoginResult parses the SDK's
 * JSON reply and keeps the welcome text and an opaque info string. SendSdkLogin appends that info
 * string to a fixed login struct and sends it. RecvSdkLogin reads the server's reply to set the
 * account and may replace the welcome name. Payment looks up charge data by product ID and passes
 * the price and order number to the SDK.
 */
using LuaInterface;
using com.util;
using LitJson;
using System;
using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;

public class CommonControl :SdkControl
{
    string sWelcome;

    /// <summary>
    /// Set only on a code 1 login reply, so it must be filled before SendSdkLogin encodes it.
    /// </summary>
    string sdkInfo;
    public override String strWelcome { get { return sWelcome; } }
    public override int subVandor { get { return CallReturn<int>("getSubVandor"); } }

    //重新获取plugin配置的metadata元素
    public override bool ownSplash
    {
        get { return MetaData.getBoolean("SPLASH", false); }
    }

    //订单号获取方式
    public override OrderType orderType
    {
        get
        {
            // Metadata ORDER-TYPE defaults to "ByCP", and a value that names no OrderType member
            // makes Enum.Parse throw.
            return (OrderType)Enum.Parse(typeof(OrderType), MetaData.getString("ORDER-TYPE", "ByCP"));
        }
    }
    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            int code = (int)jd["code"];
            // Code 1 is success, 0 is a user cancel and any other code is an error; only success
            // reaches the base handler.
            if (code == 1)
            {
                sWelcome = (string)jd["welcome"];
                sdkInfo = (string)jd["info"];
                base.OnLoginResult(sdkInfo);
            }
            else
                if (code == 0)
                    Debug.Log("取消登陆");
                else
                    Debug.LogError("登陆失败, 错误码=" + code);
        }
        catch (System.Exception except)
        {
            Debug.LogError(except);
        }
    }
    protected override void sdkPay(int iPID, string OrderNo, string exData = "")
    {
        G_ChargeData cData = new G_ChargeData();
        // A lookup result of zero or less means the product ID is unknown, so no payment starts.
        if (0 >= ScriptInfo.G_GetChargeData(iPID, ref cData))
        {
            Debug.LogError("Erro PID = " + iPID);
            return;
        }

        // In debug builds iRMB is replaced by 1 before the SDK call.
        if (GameLauncher.IsDebug)
            cData.iRMB = 1;

        Call("StartPay", cData.iRMB, OrderNo, exData);
    }
    protected override void SendSdkLogin()
    {
        CMD_PS_sdkLogin sdkLogin = new CMD_PS_sdkLogin();
        sdkLogin.cSdkName = new byte[32];
        byte[] strName = System.Text.Encoding.UTF8.GetBytes(VersionDefine.sdkName);
        // A name longer than 32 bytes is not copied at all and leaves the field zero-filled.
        if (strName.Length <= 32)
            Array.Copy(strName, sdkLogin.cSdkName, Mathf.Min(strName.Length, sdkLogin.cSdkName.Length));
        PlatformServer.SetLoginInfo(ref sdkLogin.loginInfo);

        byte[] msgBytes = Converter.Struct2Bytes(sdkLogin);

        // The info string follows the struct with no length prefix, so a 100-byte struct plus 20
        // info bytes sends 120 bytes.
        byte[] infoBytes = System.Text.Encoding.UTF8.GetBytes(sdkInfo);
        byte[] bytes = new byte[msgBytes.Length + infoBytes.Length];
        Array.Copy(msgBytes, bytes, msgBytes.Length);
        Array.Copy(infoBytes, 0, bytes, msgBytes.Length, infoBytes.Length);

        Debug.LogError("登陆消息: len = " + bytes.Length);
        PlatformServer.Send((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER, (uint)IPCPARACMD.IPC_SUB_PLATFORM_SDK_LOGON, bytes, (uint)bytes.Length);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        string name = String.Empty;
        // The reply layout is chosen by size. A payload exactly the marshaled size of
        // CMD_PS_sdkReturn is read as byte fields, and any other size as CMD_PS_sdkReturnEx with
        // string fields. An empty user name keeps the welcome text set at login.
        if (nm.byteData.Length == Marshal.SizeOf(typeof(CMD_PS_sdkReturn)))
        {
            CMD_PS_sdkReturn sdkRet = Converter.Bytes2Struct<CMD_PS_sdkReturn>(nm.byteData);
            name = Converter.Bytes2String(sdkRet.cUserName);
            if (!String.IsNullOrEmpty(name))
                sWelcome = name;
            account = Converter.Bytes2String(sdkRet.cAccount);
        }
        else
        {
            CMD_PS_sdkReturnEx sdkRet = Converter.Bytes2Struct<CMD_PS_sdkReturnEx>(nm.byteData);
            name = sdkRet.cUserName;
            if (!String.IsNullOrEmpty(name))
                sWelcome = name;
            account = sdkRet.cAccount;
        }
        Debug.Log(string.Format("Welcome[{0}]->[{1}]", name, sWelcome));
    }
    protected override void sdkExit()
    {
        Call("Exit");
    }

    protected override void sdkLogout()
    {
        Call("Logout");
    }
}
