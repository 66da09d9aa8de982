/*
 * Handles a login SDK whose reply carries a user ID, timestamp and signature, sends them to the
 * platform server, and reports validation back to the Android activity. OnLoginResult stores the
 * credentials and sets bLogin. In the update scene it only tells a UI panel to start verifying;
 * elsewhere it passes the reply to the base handler. SendSdkLogin uses the credentials and clears
 * bLogin, so sdkLogin can reuse a finished login once instead of opening the SDK again.
 */
using LuaInterface;
using com.util;
using LitJson;
using System.Text;
using UnityEngine;

public class CooguoControl  :SdkControl
{
    int uid;
    string timestamp;
    string sign;
    /// <summary>
    /// True between a successful SDK reply and the next SendSdkLogin.
    /// </summary>
    bool bLogin;

    public override string strWelcome { get { return "谷果玩家"; } }

    public override bool ownSplash { get { return true; } }
    public override int subVandor
    {
        get
        {
            // The channel ID is read from metadata once and cached under SUB-CH. Later reads
            // return the cached value even if the metadata changes.
            if (PlayerPrefs.HasKey("SUB-CH"))
                return PlayerPrefs.GetInt("SUB-CH");
            int ch = MetaData.getInt("COOGUO_CHANNEL_ID");
            PlayerPrefs.SetInt("SUB-CH", ch);
            return ch;
        }
    }
    // Payment Params
    protected override string strPayParams
    {
        get
        {
            LiteJson lj = new LiteJson();
            lj["serverID"] = ValidateServer.mGameServer.iSid;
            lj["serverName"] = ChatInput.BytesToString(ValidateServer.mGameServer.cRoomName);
            lj["roleID"] = PlayerInfo.m_dwGameID;
            CMD_G_MasterData data = TownMain.GetMasterInfo();
            lj["roleName"] = ChatInput.BytesToString(data.cNickName);

            return lj.ToString();
        }
    }
    protected override void sdkLogin()
    {
        // If a login was received but not yet sent, the SDK is skipped and an empty result goes
        // straight to the base handler.
        if (bLogin)
        {
            base.OnLoginResult(string.Empty);
            return;
        }
        base.sdkLogin();
    }
    protected override void OnLoginResult(string info)
    {
        try
        {
            JsonData jd = JsonMapper.ToObject(info);
            int code = (int)jd["code"];
            if (code == 0)
            {
                uid = (int)jd["userId"];
                timestamp = (string)jd["timestamp"];
                sign = (string)jd["sign"];
                bLogin = true;
            }

            string path = @"/UI Root (2D)/Camera/Anchor/Panel";
            // In the update scene the panel is told to verify even when the code was not 0, and
            // the base handler is not called there.
            if (Application.loadedLevelName == "UpdateScene")
            {
                GameObject obj = GameObject.Find("/UI Root (2D)/Camera/Anchor/Panel");
                if (obj)
                    obj.SendMessage("StartVerify");
                else
                    Debug.LogError(path + " NOT Found!");
            }
            else if (bLogin)
            {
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
        bLogin = false;

        CMD_PS_CooGuoLogin login = new CMD_PS_CooGuoLogin();
        login.iUserID = uid;
        login.cTimeStamp = new byte[33];
        byte[] src = System.Text.Encoding.UTF8.GetBytes(timestamp);
        // At most 32 bytes are copied into the 33-byte field, so the last byte stays zero; a
        // 40-byte timestamp keeps only its first 32 bytes.
        System.Array.Copy(src, login.cTimeStamp, src.Length > 32 ? 32 : src.Length);

        login.cSign = new byte[33];
        src = System.Text.Encoding.UTF8.GetBytes(sign);
        System.Array.Copy(src, login.cSign, src.Length > 32 ? 32 : src.Length);

        PlatformServer.SetLoginInfo(ref login.Logininfo);

        PlatformServer.SendRequst((uint)IPCNETCMD.IPC_MAIN_PLATFORM_SERVER,
           (uint)IPCPARACMD.IPC_SUB_PLATFORM_COOGUO_LOGON, login);
    }
    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_CooGuoReturn cooLogin = Converter.Bytes2Struct<CMD_PS_CooGuoReturn>(nm.byteData);
        Toast.Show("谷果登录", null, "DynamicPrefabs/UIToast/Toast");
        account = Converter.Bytes2String(cooLogin.cAccount);
    }
    /// <summary>
    /// Marks the user as validated on the current Android activity before the base validation runs;
    /// the name argument is not passed on.
    /// </summary>
    protected override void ValidatedUser(string name = null)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject innerActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                innerActivity.Call("SetValidatedUser", 1);
            }
        }
        base.ValidatedUser();
    }
}
