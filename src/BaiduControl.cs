/*
 * Handles the Baidu SDK login for the shared SdkControl flow. OnLoginResult parses the SDK's JSON
 * callback. When code is "1", it stores uid, session and timestamp and then hands on to the base
 * class. SendSdkLogin packs the stored session into a CMD_PS_BaiDuLogin request for the platform
 * server. RecvSdkLogin reads cmflag and account from the server's reply. Identify calls
 * StartIdentify on the current Android activity.
 */
using System;
using System.Text;
using UnityEngine;

public class BaiduControl : SdkControl
{
    uint uid;
    string strUID;
    string session;
    string timeStamp;
    string cmflag;

    public override string strWelcome
    {
        get { return "百度玩家"; }
    }

    public override bool ownSplash
    {
        get { return true; }
    }


    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData json = JsonMapper.ToObject(info);

            // Success is the string "1"; any other value is shown in the failure toast. A missing
            // key or a non-string value throws into the catch, which logs the fields read so far.
            String retCode = (string)json["code"];
            if (retCode == "1")
            {
                strUID = (string)json["uid"];
                session = (string)json["session"];
                timeStamp = (string)json["timestamp"];

                base.OnLoginResult(info);
            }
            else
            {
                Toast.Show(String.Format("登录失败！{0}", retCode), null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("{0}-{1}-{2}", strUID, timeStamp, cmflag));
            Debug.LogError(e);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_BaiDuLogin bdLogin;
        bdLogin = new CMD_PS_BaiDuLogin();
        // The session field is a fixed 64-byte buffer. The session is copied only when its UTF-8
        // form fits; otherwise the buffer is sent zero-filled.
        bdLogin.cSessionID = new byte[64];
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(session);
        if (bytes.Length <= 64)
        {
            Array.Copy(bytes, bdLogin.cSessionID, Mathf.Min(bytes.Length, bdLogin.cSessionID.Length));
        }
        PlatformServer.SetLoginInfo(ref bdLogin.Logininfo);
        PlatformServer.SendRequst<CMD_PS_BaiDuLogin>((uint)MainCmdID.MDM_PS_ACCOUNT_SERVICE, (uint)S2C_SubCmdID.ASS_BAIDU_LOGIN, bdLogin);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_BaiReturn baiReturn = Converter.Bytes2Struct<CMD_PS_BaiReturn>(nm.byteData);
        cmflag = Converter.Bytes2String(baiReturn.cCmFlag);
        account = Converter.Bytes2String(baiReturn.cAccount);
    }

    public void Identify()
    {
        using (var uniActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var curActivity = uniActivity.GetStatic<AndroidJavaObject>("currentActivity")) 
        {
            curActivity.Call("StartIdentify", new object[] { });
        }
    }
}
