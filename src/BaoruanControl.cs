/*
 * Handles the Baoruan SDK login and payment setup for the shared SdkControl flow. sdkInit passes
 * app settings and the sub-channel to the Android activity's Init. OnLoginResult stores token,
 * uid, username and gender from the SDK's JSON and continues to the base class. SendSdkLogin sends
 * the token to the platform server. RecvSdkLogin overwrites uid, name and gender and sets account
 * from the server's reply. The token kept from login is also embedded in strPayParams, so the
 * payment parameters carry an empty token until a login has succeeded.
 */
using UnityEngine;

public class BaoruanControl : SdkControl
{
    /// <summary>
    /// Empty until OnLoginResult succeeds; strPayParams and SendSdkLogin both read it.
    /// </summary>
    string token = string.Empty;
    string uid = string.Empty;
    string name = string.Empty;
    string gender = string.Empty;
    
    public override string strWelcome
    {
        get { return "宝软玩家"; }
    }

    public override bool ownSplash
    {
        get { return false; }
    }

    public override int subVandor
    {
        // The first read caches the CHANNEL metadata value (0 when absent) under the SUB-CH
        // preference. Every later read returns the cached value, even if the metadata changes
        // afterwards.
        get
        {
            if (PlayerPrefs.HasKey("SUB-CH"))
            {
                return PlayerPrefs.GetInt("SUB-CH");
            }
            int subChannel = MetaData.getInt("CHANNEL", 0);
            PlayerPrefs.SetInt("SUB-CH", subChannel);
            return subChannel;
        }
    }

    protected override string strPayParams
    {
        get
        {
            LiteJson json = new LiteJson();
            json["cid"] = "YOUR_BAORUAN_CID";
            json["token"] = token;
            json["notifyUri"] = "http://br-pay.example:8000";
            json["key"] = "YOUR_BAORUAN_PAY_KEY";
            return json.ToString();
        }
    }

    protected override void sdkInit()
    {
        using (var uniActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var curActivity = uniActivity.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            LiteJson json = new LiteJson();
            json["appId"] = "YOUR_BAORUAN_APP_ID";
            json["uniqueKey"] = "YOUR_BAORUAN_UNIQUE_KEY";
            // Reading subVandor here also stores SUB-CH on the first launch, if nothing has read
            // it earlier.
            json["channel"] = subVandor;

            curActivity.Call("Init", new object[] { json.ToString() });
        }
    }

    protected override void OnLoginResult(string info)
    {
        try
        {
            // A null or empty callback string counts as a failed login. JSON errors or missing
            // keys are caught below and logged with the fields read so far.
            if (!string.IsNullOrEmpty(info))
            {
                JsonData json = JsonMapper.ToObject(info);
                token = (string)json["token"];
                uid = (string)json["uid"];
                name = (string)json["username"];
                gender = (string)json["gender"];

                base.OnLoginResult(info);
            }
            else
            {
                Toast.Show(string.Format("登录失败！"), null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(string.Format("{0}-{1}-{2}", uid, name, gender));
            Debug.LogError(e);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_BRLogin brLogin;
        brLogin = new CMD_PS_BRLogin();
        // The token buffer is 65 bytes. A longer UTF-8 token is cut to its first 65 bytes; a
        // shorter one is zero-padded.
        brLogin.cToken = new byte[65];
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(token);
        System.Array.Copy(bytes, brLogin.cToken, bytes.Length > brLogin.cToken.Length ? brLogin.cToken.Length : bytes.Length);
        PlatformServer.SetLoginInfo(ref brLogin.Logininfo);
        PlatformServer.SendRequst<CMD_PS_BRLogin>((uint)MainCmdID.MDM_PS_ACCOUNT_SERVICE, (uint)S2C_SubCmdID.ASS_BAORUAN_LOGIN, brLogin);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_BRReturn brReturn = Converter.Bytes2Struct<CMD_PS_BRReturn>(nm.byteData);
        uid = Converter.Bytes2String(brReturn.cID);
        name = Converter.Bytes2String(brReturn.cName);
        gender = Converter.Bytes2String(brReturn.cGender);
        account = Converter.Bytes2String(brReturn.cAccount);
    }

}
