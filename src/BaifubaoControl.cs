/*
 * Handles a second Baidu SDK login variant for the shared SdkControl flow. OnLoginResult parses
 * the SDK JSON and maps its numeric ret to ILoginCallback. It continues to the base class only on
 * success with sign equal to "true"; cancel, failure and other codes each show a toast.
 * SendSdkLogin sends the stored uid as a number in a CMD_PS_BaiDuHelpLogin request. RecvSdkLogin
 * takes the account from the reply.
 */
using System;
using UnityEngine;

public class BaifubaoControl : SdkControl
{
    /// <summary>
    /// Return codes from the SDK callback. ret is parsed as a decimal integer and cast, so a value
    /// not listed here reaches the last branch and is printed as its number.
    /// </summary>
    enum ILoginCallback
    {
        RETCODE_SUCCESS = 0x8886,
        RETCODE_FAIL = 0x887,
        RETCODE_CANCEL = 0x888,
    }
    string baifubaoAcc;
    string baifubaoUid;

    public override string strWelcome
    {
        get { return "百度玩家"; }
    }

    public override bool ownSplash
    {
        get { return true; }
    }

    protected override string strPayParams
    {
        get { return "http://du-pay.example:8000"; }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData json = JsonMapper.ToObject(info);
            string retCode = (string)json["ret"];
            string sign = (string)json["sign"];
            // Account and uid are stored before the code is checked, so even a failed or cancelled
            // login overwrites them.
            baifubaoAcc = (string)json["account"];
            baifubaoUid = (string)json["uid"];

            // A non-numeric ret makes int.Parse throw, which the catch below logs instead of
            // showing a toast.
            ILoginCallback code = (ILoginCallback)int.Parse(retCode);
            if (code == ILoginCallback.RETCODE_SUCCESS)
            {
                if(sign != "true")
                {
                    Toast.Show("签名错误", null, "DynamicPrefabs/UIToast/Toast");
                    return;
                }

                base.OnLoginResult(info);
            }
            else if (code == ILoginCallback.RETCODE_CANCEL )
            {
                Toast.Show("取消登录", null, "DynamicPrefabs/UIToast/Toast");
            }
            else if (code == ILoginCallback.RETCODE_FAIL )
            {
                Toast.Show("登录失败", null, "DynamicPrefabs/UIToast/Toast");
            }
            else
            {
                Toast.Show( "未知错误: " + code, null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        catch (Exception e)
        {
            Debug.Log(baifubaoAcc);
            Debug.LogError(e);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_BaiDuHelpLogin bdLogin;
        bdLogin = new CMD_PS_BaiDuHelpLogin();
        // uint.Parse throws when the uid from the login callback is not a decimal number within
        // uint range.
        bdLogin.dwBaiDuUID = uint.Parse(baifubaoUid);
        PlatformServer.SetLoginInfo(ref bdLogin.Logininfo);
        PlatformServer.SendRequst<CMD_PS_BaiDuHelpLogin>((uint)MainCmdID.MDM_PS_ACCOUNT_SERVICE, (uint)S2C_SubCmdID.ASS_BAIDU_HELP_LOGIN, bdLogin);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_BaiDuHelpReturn bdReturn = Converter.Bytes2Struct<CMD_PS_BaiDuHelpReturn>(nm.byteData);
        account = Converter.Bytes2String(bdReturn.cAccount);
    }
}
