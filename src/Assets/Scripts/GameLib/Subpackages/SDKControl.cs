/*
 * Routes platform login, payment, logout and exit requests from game code to one channel-specific
 * subclass chosen at startup. GetInstance picks the subclass from VersionDefine.m_SDKApp, stores
 * it in the static singleton and then runs Init. Every static wrapper afterwards forwards to a
 * virtual hook on singleton, and does nothing or falls back to a default when singleton is null. A
 * native login result enters ParseLogin and reaches OnLoginResult, which stores the channel's
 * credentials and asks PlatformServer to connect with SendSdkLogin as the callback. The server's
 * reply comes back through OnLoginReturn, where RecvSdkLogin fills account. Native calls go
 * through the current Android activity of the Unity player.
 */
using UnityEngine;
using System.Linq;
using System;
using LitJson;
using System.Text;

/// <summary>
/// 渠道SDK抽象类，充当接口
/// </summary>
public abstract class SdkControl
{
	#region 常量定义
	/// <summary>
	/// Sub-channel that GetSubChannel and the base subVandor report when a subclass supplies none
	/// of its own.
	/// </summary>
	const int defaultSubChannel = 0;
	#endregion

	#region 枚举定义
	//订单模式类型（由CP生成：需要解决丢单补签问题。由SDK生成：丢单有通知），暂不考虑实现前者
	public enum OrderType
	{
		ByCP,
		BySDK,
	}

    /// <summary>
    /// Coarse SDK phase kept in the static status field: Login sets Login, Pay sets Pay, and
    /// UCLoginControl's static login callback sets it back to Game.
    /// </summary>
    public enum Status
    {
        Game,
        Login,
        Pay,
    };

	//SDK已就绪(回到游戏中),可以充值
	public static class SDK_STAT
	{
		/// <summary>
		/// Game doubles as the ready state, so comparing SDKStat with INITED is the same as testing
		/// for Status.Game.
		/// </summary>
		public const Status INITED = Status.Game;
	}
	#endregion

	#region 静态变量
	/// <summary>
	/// The single active channel instance; set by Get&lt;T&gt;, read by every static wrapper, and
	/// null until GetInstance matches a channel.
	/// </summary>
	public static SdkControl singleton = null;
	static SdkControl.Status status; //用于UC的状态判断

	public static SdkControl.Status SDKStat 
	{
		get { return status; }
		set { status = value; }
	}
	#endregion

	#region 成员变量
	/// <summary>
	/// Platform account name that RecvSdkLogin fills from the server reply; SendReLoginInfo and the
	/// log in OnLoginReturn read it, so it is null before the first reply.
	/// </summary>
	protected string account;
	#endregion

	#region 虚拟成员
	/// <summary>
	/// 启动界面之后的欢迎界面显示的玩家名称
	/// </summary>
	/// <value>The str welcome.</value>
	public virtual string strWelcome
	{
		get { return "匿名玩家"; }
	}

	/// <summary>
	/// 登录界面是否使用SDK自带的欢迎界面，如果不是，就要播放欢迎音乐
	/// </summary>
	/// <value><c>true</c> if own splash; otherwise, <c>false</c>.</value>
	public virtual bool ownSplash
	{
		get { return false; }
	}

	/// <summary>
	/// 订单模式类型（由CP生成：需要解决丢单补签问题。由SDK生成：丢单有通知）。暂不考虑实现前者。
	/// </summary>
	public virtual OrderType orderType
	{
		get { return OrderType.ByCP; }
	}

    /// <summary>
    /// The default returns the shared constant; a subclass can override it to report its own
    /// sub-channel, as VGControl does by caching one.
    /// </summary>
    public virtual int subVandor
    {
        get { return defaultSubChannel; }
    }

	/// <summary>
	/// 支付时需要传的参数
	/// </summary>
	/// <value>The S pay params.</value>
	protected virtual string strPayParams
	{
		// Forwarded as the third argument of the native StartPay call; empty unless a subclass
		// overrides it.
		get { return String.Empty; }
	}
	#endregion

	#region 虚拟方法
	/// <summary>
	/// Subclasses store their channel credentials before calling this, because
	/// PlatformServer.ConnectPlatform receives SendSdkLogin as its callback and that method builds
	/// the login request from those stored fields.
	/// </summary>
	protected virtual void OnLoginResult(string info)
	{
		PlatformServer.ConnectPlatform(SendSdkLogin);
	}

	protected virtual void OnPayResult(string info)
	{}

	protected virtual void sdkInit()
	{}

	protected virtual void sdkLogin()
	{
		// The default login asks the Android activity to run its StartLogin method; the result is
		// expected back through ParseLogin.
		Call("StartLogin");
	}

	protected virtual void sdkPay(int iPID, string OrderNo, string exData = "")
	{
		G_ChargeData chargeData = new G_ChargeData();
		// Looks up the price row for the product ID; a result of zero or less means no row, so the
		// payment is dropped after logging.
		if (ScriptInfo.G_GetChargeData(iPID, ref chargeData) <= 0)
		{
			Debug.LogError("Erro PID = " + iPID);
			return;
		}

		// In debug builds the amount sent is always 1, whatever the row holds; for example a row
		// of 30 goes out as 1.
		if (GameLauncher.IsDebug)
		{
			chargeData.iRMB = 1;
		}

		// Reads strPayParams through singleton rather than this, which matches because the static
		// Pay only calls sdkPay on singleton.
		Call("StartPay", chargeData.iRMB, OrderNo, singleton.strPayParams);
	}

	protected virtual void sdkLogout()
	{}

	protected virtual void sdkExit()
	{}

	protected virtual void appExit()
	{
		// The dialog text packs four parts separated by NUL characters; confirming runs Quit, and
		// no cancel callback is passed.
		AndroidDialog.Alert("退出游戏\0确认要退出游戏吗？\0确认\0取消", Quit, null);
	}

	protected virtual void SetEnterServer(string serverName)
	{}

	protected virtual void ValidatedUser(string name = null)
	{}
	#endregion

	#region 抽象成员
	/// <summary>
	/// Each channel builds its own login request here and parses the matching server reply in
	/// RecvSdkLogin, which is where account gets set.
	/// </summary>
	protected abstract void SendSdkLogin();
	protected abstract void RecvSdkLogin(CMD_Net_Mes nm);
	#endregion

	#region 公共方法
	/// <summary>
	/// Sends the stored account together with its MD5 hash to the platform server again, so a
	/// RecvSdkLogin must already have set account.
	/// </summary>
	public void SendReLoginInfo()
	{
		Debug.Log(String.Format("ReLogin: {0}", account));
		PlatformServer.SendLoginInfo(account, ToolEncode.GetMd5(account));
	}
	#endregion

	#region 静态方法
	/// <summary>
	/// 对 AndroidJavaObject 调用方法,并没有返回值
	/// </summary>
	/// <param name="method"></param>
	/// <param name="args"></param>
	public static void Call(string method, params object[] args)
	{
		// Looks up the current Unity activity on every call and disposes both Java references
		// afterwards; this works only in an Android player whose activity has the named method.
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
	    {
	        using (AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
	        {
	            currentActivity.Call(method, args);
	        }
	    }
	}

	/// <summary>
	/// 对 AndroidJavaObject 使用有返回值的方法(如果是无返回值请使用Call)
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="method"></param>
	/// <param name="args"></param>
	/// <returns></returns>
	public static T CallReturn<T>(string method, params object[] args)
	{
        // Uses the same activity lookup as Call, but returns the Java result converted to T.
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return currentActivity.Call<T>(method, args);
            }
        }
	}

	public static void Init()
	{
		Debug.Log("SDK Init");
		// Apart from logging, Init and the wrappers below do nothing when no channel was selected.
		if (singleton != null)
		{
			singleton.sdkInit();
		}
	}

	public static void Login()
	{
		Debug.Log("SDK Login");
		if (singleton != null)
		{
			singleton.sdkLogin();
		}

		// The status changes even when singleton is null, right after the login request is issued.
		status = Status.Login;
	}

	public static void Pay(int iPID, string OrderNo, string exData = "")
	{
		// The log reads strPayParams only when singleton exists and otherwise prints an empty
		// string.
		Debug.Log(String.Format("SDK Pay({0}, {1}, {2})", iPID, OrderNo, singleton != null ? singleton.strPayParams : String.Empty));
		if (singleton != null)
		{
            singleton.sdkPay(iPID, OrderNo, exData);
		}
		// The status becomes Pay even when sdkPay found no product row and returned early.
		status = Status.Pay;
	}

	public static void Logout()
	{
		// Unlike Login and Pay, Logout and Exit leave the status unchanged.
		Debug.Log("SDK Logout");
		if (singleton != null)
		{
			singleton.sdkLogout();
		}
	}

	public static void Exit()
	{
		Debug.Log("SDK Exit");
		if (singleton != null)
		{
			singleton.sdkExit();
		}
	}

	public static void AppExit()
	{
		Debug.Log("APP Quit");
		if (singleton != null)
		{
			singleton.appExit();
		}
        else
        {
            // With no channel selected, the same confirm dialog is shown directly, so confirming
            // still goes through Quit.
            AndroidDialog.Alert("退出游戏\0确认要退出游戏吗？\0确认\0取消", Quit, null);
        }
	}

	public static void SetServer(string serverName)
	{
		Debug.Log("set server : " + serverName);
		if(singleton != null)
		{
			singleton.SetEnterServer (serverName);
		}
	}

	public static void SetValidatedUser(string name = null)
	{
		Debug.Log("set server : " + name);
		if(singleton != null)
		{
			singleton.ValidatedUser (name);
		}
	}

	/// <summary>
	/// Entry point for the native login result string, which is passed unparsed to the channel's
	/// OnLoginResult.
	/// </summary>
	public static void ParseLogin(string info)
	{
		Debug.Log("SDK Login Ret: " + info);
		if (singleton != null)
		{
			singleton.OnLoginResult(info);
		}
	}

	public static void ParsePay(string info)
	{
		Debug.Log("SDK Pay Ret: " + info);
		if (singleton != null)
		{
			singleton.OnPayResult(info);
		}
	}

	/// <summary>
	/// Entry point for the platform server's login reply; the channel's RecvSdkLogin is expected to
	/// fill account, which is logged afterwards.
	/// </summary>
	public static void OnLoginReturn(CMD_Net_Mes nm)
	{
		if(singleton != null)
		{
			singleton.RecvSdkLogin(nm);
		}

		Debug.Log("Login Return: " + (singleton != null ? singleton.account : null));
	}

	/// <summary>
	/// 是否使用SDK自带的欢迎界面,不使用SDK自带的界面就必需播放欢迎音乐.
	/// </summary>
	public static bool NeedSlpash()
	{
		if(singleton != null)
		{
			return singleton.ownSplash;
		}
		// With no channel selected, the answer comes from the app metadata key SPLASH and defaults
		// to false.
		return MetaData.getBoolean("SPLASH", false);
	}

    /// <summary>
    /// Same fallback pattern: the channel's value if one is selected, otherwise the shared default
    /// constant.
    /// </summary>
    public static int GetSubChannel()
    {
        if (singleton != null)
        {
            return singleton.subVandor;
        }
        return defaultSubChannel;
    }

    /// <summary>
    /// 通过反射机制实施多态性，调用某中特定SDK对Login()、Pay()、Logout()、Exit()的实现。
    /// 仅调用一次
    /// </summary>
    public static void Get<T>() where T : new()
    {
        // For any class T, default(T) is null, so a new T is always created; the as-cast leaves
        // singleton null when T does not derive from SdkControl.
        T t = default(T);
        singleton = (t == null ? new T() : t) as SdkControl;
    }

    /// <summary>
    /// 获取从资源日志中找到的SDK平台标志位，进行实质性的多态处理
    /// </summary>
    public static void GetInstance()
    {
        // Refuses to replace an existing channel: a second call only logs an error and skips Init.
        if (singleton != null)
        {
            Debug.LogError("SDK Control is already EXIST: " + singleton.GetType());
            return;
        }

        // A value with no case leaves singleton null, so the Init below and every later wrapper
        // fall back to their defaults.
        switch (VersionDefine.m_SDKApp)
        {
            case ENUM_SDKAPP.UC:
                Get<UCLoginControl>();
                break;
            case ENUM_SDKAPP.Baifu:
                Get<BaifubaoControl>();
                break;
            case ENUM_SDKAPP.DU:
                Get<BaiduControl>();
                break;
            case ENUM_SDKAPP.MI:
                Get<MIControl>();
                break;
            case ENUM_SDKAPP.QiHoo:
                Get<QiHooControl>();
                break;
            case ENUM_SDKAPP.DownJoy:
                Get<DownJoyControl>();
                break;
            case ENUM_SDKAPP.VG:
                Get<VGControl>();
                break;
            case ENUM_SDKAPP.WDJ:
                Get<WDJControl>();
                break;
            case ENUM_SDKAPP.JiuYi:
                Get<JiuYiControl>();
                break;
            case ENUM_SDKAPP.BR:
                Get<BaoruanControl>();
                break;
            case ENUM_SDKAPP.DianJin:
                Get<DianJinControl>();
                break;
            case ENUM_SDKAPP.Fgwan:
                Get<WugwanControl>();
                break;
            case ENUM_SDKAPP.Cooguo:
                Get<CooguoControl>();
                break;
            case ENUM_SDKAPP.YYH:
                Get<YyhControl>();
                break;
			case ENUM_SDKAPP.TTDT:
				Get<TtdtControl>();
				break;
            case ENUM_SDKAPP.PipaW:
                Get<PipawControl>();
                break;
            case ENUM_SDKAPP.IFeng:
                Get<IFengControl>();
                break;
            case ENUM_SDKAPP.Common:
                Get<CommonControl>();
                break;
        }
        Init();
    }

	public static void Quit()
	{
		// Runs in order: tell the game network handler about the logout if one exists, let the
		// channel SDK exit, then close the application.
		if (HandleGameNetMessage.HInstance != null)
			HandleGameNetMessage.HInstance.OnLogout();
		Exit();
		Application.Quit();
	}
	#endregion

    #region 实例方法
    public static bool IsValid<T>() where T : SdkControl
    {
        if (singleton == null)
        {
            return false;
        }
        // True only when the active channel is T or a subclass of T.
        return singleton as T == null ? false : true;
    }

    public static bool IsValid()
    {
        return singleton == null ? false : true;
    }
    #endregion
}

/// <summary>
/// 泰托渠道
/// </summary>
public class TtdtControl : SdkControl
{
	#region 内部类型
	/// <summary>
	/// Result codes compared against the code field of the login JSON; the success value is never
	/// tested, so any code other than the fail or cancel values goes on as a success.
	/// </summary>
	const int RETCODE_SUCCESS = 0x8886;
	const int RETCODE_FAIL = 0x0887;
	const int RETCODE_CANCEL = 0x0888;
	#endregion

	#region 成员变量
	string strUid = String.Empty;
	string strName = String.Empty;
	#endregion

	#region 成员属性
	public override string strWelcome
	{
		get { return strName; }
	}
	#endregion

	#region 成员方法
	protected override void SendSdkLogin()
	{
		CMD_PS_AiBeiLogin loginInfo = new CMD_PS_AiBeiLogin();
		// The buffer is 33 bytes and Array.Copy takes the smaller of the two lengths, so a 40-byte
		// uid is cut to 33 bytes and a 10-byte uid leaves the remaining bytes zero.
		loginInfo.cUserID = new byte[33];

		Byte[] id = System.Text.Encoding.UTF8.GetBytes(strUid);
		System.Array.Copy(id, loginInfo.cUserID, id.Length > loginInfo.cUserID.Length ? loginInfo.cUserID.Length : id.Length);
		// The embedded header is passed by ref so PlatformServer can fill it before the request is
		// sent.
		PlatformServer.SetLoginInfo(ref loginInfo.Logininfo);
		PlatformServer.SendRequst(20001, 106, loginInfo);
	}

	protected override void RecvSdkLogin(CMD_Net_Mes nm)
	{
		// account is taken from the reply even when iState is not 1; that failure is only logged.
		CMD_PS_AiBeiReturn info = Converter.Bytes2Struct<CMD_PS_AiBeiReturn>(nm.byteData);
		account = Converter.Bytes2String(info.cAccount);
		if (info.iState != 1)
		{
			Debug.LogError("Server return Login Fail");
		}
	}

	protected override void OnLoginResult(string info)
	{
		try
		{
			// A null or empty result and the fail and cancel codes become ToastExceptions, shown
			// through Handle; a missing key or a code that is not a number ends in the general
			// catch and is only logged.
			if (string.IsNullOrEmpty(info))
			{
				throw new ToastException("登录失败");
			}

			JsonData json = JsonMapper.ToObject(info);
			// The code is expected as a JSON string and then parsed, so a numeric JSON value fails
			// the cast and lands in the general catch.
			int nCode = Int32.Parse((string)json["code"]);

			if (nCode == RETCODE_FAIL)
			{
				throw new ToastException("登录失败");
			}
			else if (nCode == RETCODE_CANCEL)
			{
				throw new ToastException("取消登录");
			}

			// The uid has to be stored before base.OnLoginResult, because the connect callback
			// SendSdkLogin encodes it.
			strUid = (string)json["uid"];
			base.OnLoginResult(info);
		}
		catch (ToastException e)
		{
			e.Handle();
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message);
		}
	}

	protected override void OnPayResult(string info)
	{
	}
	#endregion
}
		
/// <summary> UC登录 </summary>
public class UCLoginControl : SdkControl
{
	#region 常量定义
	/// <summary>
	/// Fixed arguments for initSDK in sdkInit; UC_SERVER_ID is also sent with every payment.
	/// </summary>
	public const bool UC_DEBUG = false;
	public const int UC_CP_ID = 25334;
	public const int UC_GAME_ID = 528861;
	public const int UC_SERVER_ID = 2341;
	public const string UC_SERVER_NAME = "进击的部落";
	#endregion

	#region 成员变量
	/// <summary>
	/// Set by the static login and logout callbacks; while it is true, sdkLogin ends the current
	/// session before logging in again.
	/// </summary>
	private bool m_bLogin = false;
	/// <summary>
	/// Guards sdkInit: it is set before initSDK, overwritten later by OnInitResult, and cleared by
	/// sdkExit so that a later Init initialises again.
	/// </summary>
	private bool m_bInit = false;

	private string m_strUcUserSid;

	// uc回馈信息
	public CMD_PS_UCReturn m_ucReturn;
	#endregion

	#region 成员属性
	public override string strWelcome
	{
		// Read from the nickname bytes of the last server reply stored in m_ucReturn.
		get { return Converter.Bytes2String(m_ucReturn.cNickName); }
	}

	/// <summary>
	/// Makes NeedSlpash return true for this channel.
	/// </summary>
	public override bool ownSplash
	{
		get { return true; }
	}
	#endregion

	#region 成员方法
	protected override void OnLoginResult(string info)
	{
		// The session id is fetched from the SDK before the base connect, because SendSdkLogin
		// encodes it.
		m_strUcUserSid = UCGameSdk.getSid();
		base.OnLoginResult(info);
	}

	protected override void SendSdkLogin()
	{
		CMD_PS_UCLogin ucInfo = new CMD_PS_UCLogin();
		ucInfo.cSid = new byte[64];
		Byte[] userSID = System.Text.Encoding.UTF8.GetBytes(m_strUcUserSid);
		// Copies at most 64 bytes of the UTF-8 session id into the 64-byte buffer, so a longer id
		// is truncated.
		System.Array.Copy(userSID, ucInfo.cSid, userSID.Length > 64 ? 64 : userSID.Length);
		PlatformServer.SetLoginInfo(ref ucInfo.loginInfo);
		PlatformServer.SendRequst(20001, 70, ucInfo);
	}

	protected override void RecvSdkLogin(CMD_Net_Mes nm)
	{
		m_ucReturn = Converter.Bytes2Struct<CMD_PS_UCReturn>(nm.byteData);
		account = Converter.Bytes2String(m_ucReturn.cAccount);
	}

	protected override void sdkInit()
	{
		if (!m_bInit)
		{
			UCGameSdk.setOrientation(1);
			UCCallbackMessage.Init();
			m_bInit = true;
			UCGameSdk.initSDK(UC_DEBUG, 2, UC_CP_ID, UC_GAME_ID, UC_SERVER_ID, UC_SERVER_NAME, false, false);
		}
	}

	protected override void sdkLogin()
	{
		if (m_bLogin)
		{
			UCGameSdk.logout();
		}
		// When m_bLogin is true the current session is ended first, and a new login is then
		// requested.
		UCGameSdk.login(false, String.Empty);
	}

	protected override void sdkPay(int iPID, string OrderNo, string exData = "")
	{
		G_ChargeData chargeData = new G_ChargeData();
		if (ScriptInfo.G_GetChargeData(iPID, ref chargeData) <= 0)
		{
			Debug.LogError("Erro PID = " + iPID);
			return;
		}

		CMD_G_MasterData master = TownMain.GetMasterInfo();
		// Unlike the base sdkPay, no debug price override applies here; the player ID, nickname
		// and grade come from the current master data.
		UCGameSdk.pay(false, chargeData.iRMB, UC_SERVER_ID, master.dwUserID.ToString(), Converter.Bytes2String(master.cNickName), master.iGrade.ToString(), OrderNo);
	}

	protected override void sdkLogout()
	{
		UCGameSdk.logout();
	}

	protected override void sdkExit()
	{
		// Clearing the flag lets the next Init call initSDK again.
		m_bInit = false;
		UCGameSdk.exitSDK();
	}
	#endregion

	#region UC
	/// <summary>
	/// 执行SDK回调，获取初始化结果。
	/// </summary>
	/// <param name="code">信息码，0表示初始化成功。</param>
	/// <param name="msg">保留信息，暂无使用。</param>
	public static void OnInitResult(int code, string msg)
	{
		Debug.Log(String.Format("Initing UC game sdk, code={0}, msg={1}", code, msg));
		// The static callbacks reach the instance by casting singleton to UCLoginControl, so they
		// depend on this channel being the one selected.
		if (code == 0)
		{
			(SdkControl.singleton as UCLoginControl).m_bInit = true;
			UCGameSdk.createFloatButton();  // method for showing float button
		}
		else
		{
			(SdkControl.singleton as UCLoginControl).m_bInit = false;
		}
	}

	/// <summary>
	/// 执行CP回调，获取登录结果。
	/// </summary>
	/// <param name="code">信息码，0表示登录成功,-10表示登录失败。</param>
	/// <param name="msg">保留信息，暂无使用。</param>
	public static void OnLoginResult(int code, string msg)
	{
		Debug.Log(String.Format("Login UC game sdk, code={0}, msg={1}", code, msg));
		// Code 0 marks the session as active, shows the float button and passes msg into the
		// shared ParseLogin path; -600 changes nothing, and any other code shows a toast.
		if (code == 0)
		{
			(SdkControl.singleton as UCLoginControl).m_bLogin = true;
			UCGameSdk.showFloatButton(100, 20, true); // method for showing float button
			SdkControl.ParseLogin(msg);
		}
		else if (code == -600)
		{
			// 已经登录
		}
		else
		{
			Toast.Show(String.Format("登录失败({0}), {1}", code, msg));
		}
		// Every outcome sets SDKStat back to Game, ending the Login status that SdkControl.Login
		// set.
		SdkControl.SDKStat = Status.Game;
	}
	
	/// <summary>
	/// 执行CP回调，获取登出结果。
	/// </summary>
	/// <param name="code">信息码，0表示登出成功,-12表示渠道没有登出),-11表示登出失败。</param>
	/// <param name="msg">保留信息，暂无使用。</param>
	public static void OnLogout(int code, string msg)
	{
		// Only code 0 clears the session flag; other codes keep m_bLogin as it was and show the
		// code and message.
		if (code == 0)
		{
			(SdkControl.singleton as UCLoginControl).m_bLogin = false;
		}
        else
        {
            Toast.Show(String.Format("登出失败({0}), {1}", code, msg));
        }
	}

	public static void OnFloatMenu(int code, string msg)
	{
		Debug.Log(String.Format("FloatMenu UC game sdk, code={0}, msg={1}", code, msg));
	}

	/// <summary>
	/// 个人中心UI界面回调函数
	/// </summary>
	public static void OnUserCenter(int code, string msg)
	{
	}

	public static void OnEnterUI(int code, string msg)
	{

	}

	public static void OnIsUCVipResult(int code, bool isUCVip)
	{
	}

	public static void OnGetUCVipInfoResult(int code, JsonData jsonUCVipInfo)
	{
	}
	#endregion

	#region 访问器
	public string strSID
    {
		get { return m_strUcUserSid; }
    }

	public bool bLoginStatus
	{
		get { return m_bLogin; }
	}
	#endregion
}

/// <summary> 微讯登录 </summary>
public class VGControl : SdkControl
{
    #region 成员变量
    string sid;
    string token;
    #endregion

    #region 成员属性
    public override string strWelcome
    {
        get { return "微讯玩家"; }
    }

    /// <summary>
    /// The sub-channel is read once from the app metadata CHANNEL_ID, defaulting to 0, and cached
    /// in PlayerPrefs under SUB-CH; later reads, in later runs too, return the stored value even if
    /// the metadata changes.
    /// </summary>
    public override int subVandor
    {
        get
        {
            if (PlayerPrefs.HasKey("SUB-CH"))
            {
                return PlayerPrefs.GetInt("SUB-CH");
            }
            int sub = MetaData.getInt("CHANNEL_ID", 0);
            PlayerPrefs.SetInt("SUB-CH", sub);
            return sub;
        }
    }
    #endregion

    #region 成员方法
    protected override void sdkInit()
    {
        // Passes the sub-channel as a string to the activity's Init method.
        SdkControl.Call("Init", subVandor.ToString());
    }

    protected override void OnLoginResult(string info)
    {
        Debug.Log(info);
        try
        {
            JsonData json = JsonMapper.ToObject(info);
            sid = (string)json["sid"];
            token = (string)json["token"];
            // A sid of -1 skips the server connect; a missing key or a null sid ends in the catch
            // below and is only logged.
            if (!sid.Equals("-1"))
            {
                base.OnLoginResult(info);
            }
            else
            {
                Debug.LogError(String.Format("VG Login Err:sid={0}", sid));
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_WeiXunGameLogin loginInfo = new CMD_PS_WeiXunGameLogin();
        // A 65-byte buffer receives at most 64 bytes, so the final byte always stays zero; for
        // example, a 70-byte sid keeps only its first 64 bytes.
        loginInfo.cLoginID = new byte[65];
        Byte[] userSID = System.Text.Encoding.UTF8.GetBytes(sid);
        Array.Copy(userSID, loginInfo.cLoginID, userSID.Length > 64 ? 64 : userSID.Length);
        PlatformServer.SetLoginInfo(ref loginInfo.loginInfo);

        PlatformServer.SendRequst(20001, 92, loginInfo);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_WeiXunReturn info = Converter.Bytes2Struct<CMD_PS_WeiXunReturn>(nm.byteData);
        Toast.Show("微讯登录");
        account = Converter.Bytes2String(info.cAccount);
    }
    #endregion
}

/// <summary> 豌豆荚登录 </summary>
public class WDJControl : SdkControl
{
    #region 成员变量
    long uid;
    string token;
    #endregion

    #region 成员属性
    public override string strWelcome
    {
        get { return "豌豆荚玩家"; }
    }
    #endregion

    #region 成员方法
    protected override void OnLoginResult(string info)
    {
        Debug.Log(info);

        try
        {
            JsonData json = JsonMapper.ToObject(info);
            // code has to be a JSON integer for this cast, while uid and token are read as
            // strings; a mismatch throws and is caught below.
            int tip = (int)json["code"];
            if (tip == 0)
            {
                string strUid = (string)json["uid"];
                // A uid that fails to parse leaves uid at 0, which skips the server connect but
                // still reaches the log line.
                long.TryParse(strUid, out uid);
                token = (string)json["token"];

                if (uid != 0)
                {
                    base.OnLoginResult(info);
                }

                Debug.Log(string.Concat("wdj login:", uid));
            }
            else
            {
                string message = (string)json["info"];
                Debug.LogError("wdj login error: code = " + tip + ", info = " + message);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_WDJLogin loginInfo = new CMD_PS_WDJLogin();
        loginInfo.llid = uid;
        // A 129-byte buffer receives at most 128 token bytes, so the last byte stays zero.
        loginInfo.cToken = new byte[129];
        Byte[] wdjToken = System.Text.Encoding.UTF8.GetBytes(token);
        Array.Copy(wdjToken, loginInfo.cToken, wdjToken.Length > 128 ? 128 : wdjToken.Length);
        PlatformServer.SetLoginInfo(ref loginInfo.Logininfo);

        PlatformServer.SendRequst(20001, 94, loginInfo);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_WDJReturn info = Converter.Bytes2Struct<CMD_PS_WDJReturn>(nm.byteData);
        Toast.Show("豌豆荚登录");
        account = Converter.Bytes2String(info.cAccount);
    }
    #endregion
}

/// <summary> 5gwan登录 </summary>
public class WugwanControl : SdkControl
{
    #region 内部类型
    /// <summary>
    /// Codes that ParseErrorCode logs when the login JSON code is not 0; a value with no matching
    /// member is still cast and is logged as a number.
    /// </summary>
    private enum ErrorCode
    {
        NotLogin = 201,   //用户未登录
        TimeOutOrLogout = 202,    //登录超时或登出
        NetError = 203,   //网络异常
        ParamError = 204,   //参数错误
        CanleLogin = 205,   //取消登录
    }
    #endregion

    #region 成员变量
    string tokenId;
    string signId;
    string serverId;
    string appId;
    #endregion

    #region 成员属性
    public override string strWelcome
    {
        get { return "5gwan玩家"; }
    }

    /// <summary>
    /// Server id built by SetEnterServer, so it is null until a server has been chosen; it becomes
    /// the extra StartPay argument.
    /// </summary>
    protected override string strPayParams
    {
        get { return serverId; }
    }
    #endregion

    #region 成员方法
    protected override void OnLoginResult(string info)
    {
        Debug.Log(info);

        try
        {
            JsonData json = JsonMapper.ToObject(info);
            int tip = (int)json["code"];
            if (tip == 0)
            {
                tokenId = (string)json["token"];
                signId = (string)json["sign"];
                appId = (string)json["appid"];

                base.OnLoginResult(info);
            }
            else
            {
                ParseErrorCode((ErrorCode)tip);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    private void ParseErrorCode(ErrorCode code)
    {
        Debug.Log("5gwan callback:" + code);
    }

    protected override void SendSdkLogin()
    {
        CMD_PS_5GWanLogin loginInfo = new CMD_PS_5GWanLogin();
        // The token and sign buffers are 65 bytes with at most 64 copied, and the app id buffer is
        // 33 bytes with at most 32 copied, so each field keeps a trailing zero byte.
        loginInfo.cToken = new byte[65];
        Byte[] wanToken = System.Text.Encoding.UTF8.GetBytes(tokenId);
        Array.Copy(wanToken, loginInfo.cToken, wanToken.Length > 64 ? 64 : wanToken.Length);

        loginInfo.cSign = new byte[65];
        Byte[] wanSign = System.Text.Encoding.UTF8.GetBytes(signId);
        Array.Copy(wanSign, loginInfo.cSign, wanSign.Length > 64 ? 64 : wanSign.Length);

        loginInfo.cAppID = new byte[33];
        Byte[] wanApp = System.Text.Encoding.UTF8.GetBytes(appId);
        Array.Copy(wanApp, loginInfo.cAppID, wanApp.Length > 32 ? 32 : wanApp.Length);

        PlatformServer.SetLoginInfo(ref loginInfo.Logininfo);

        PlatformServer.SendRequst(20001, 102, loginInfo);
    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
        CMD_PS_5GWanReturn info = Converter.Bytes2Struct<CMD_PS_5GWanReturn>(nm.byteData);
        Toast.Show("5gwan登录");
        account = Converter.Bytes2String(info.cAccount);
    }

    /// <summary>
    /// Calls the activity's Logout directly, with the same lookup as the static Call helper and no
    /// arguments.
    /// </summary>
    protected override void sdkLogout()
    {
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("Logout");
            }
        }
        base.sdkLogout();
    }

    protected override void sdkExit()
    {
        // Goes through the static Logout, which reaches this instance's sdkLogout when it is the
        // active singleton.
        Logout();
    }

    protected override void SetEnterServer(string serverName)
    {
        // The chosen server name gets an S prefix, so 12 becomes S12; the prefixed id is sent to
        // the activity and later used as the payment parameter.
        serverId = "S" + serverName;
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("SetServer", new AndroidJavaObject("java.lang.String", serverId));
            }
        }
        base.SetEnterServer(serverId);
    }
    #endregion
}

/// <summary> 应用汇登录 </summary>
public class YyhControl : SdkControl
{
    #region 成员属性
    public override string strWelcome
    {
        get { return "应用汇玩家"; }
    }
    #endregion

    #region 成员方法
    /// <summary>
    /// Every override in this class is empty, so a native login result never reaches the platform
    /// server and account stays unset for this channel.
    /// </summary>
    protected override void SendSdkLogin()
    {

    }

    protected override void RecvSdkLogin(CMD_Net_Mes nm)
    {
       
    }

    protected override void OnLoginResult(string info)
    {
       
    }

    protected override void OnPayResult(string info)
    {
       
    }
    #endregion
}
