/*
 * Holds version constants and settings read lazily from MetaData: contact strings, the SDK app,
 * vendor id, platform port and host. Each lazy property has a backing field whose starting value
 * (null, 0, PC or E_INTRACOMPATY) means not yet loaded. The first read fills that field, and if
 * the loaded value equals the starting value, the lookup runs again on the next read. The static
 * fields near the end copy the host and port once, when the class initializes.
 */
using UnityEngine;

public enum ENUM_VANDORID
{
    E_INTRACOMPATY = 0,
    E_HUAWEI = 1,
    E_eAPK = 10086,
    E_ZH2_1 = 11234,
    E_ZH2_2 = 10001
};
public enum ENUM_SDKAPP
{
    PC = 0,
    Common,
    Kuaifahr,
    ZH,             //自有账号
    UC,
    Baifu,
    DU,
    MI,
    QiHoo,
    DownJoy,
    VG,
    WDJ,
    JiuYi,
    BR,
    DianJin,
    Fgwan,
    Cooguo,
    YYH,
    TTDT,
    PipaW,
    IFeng,
    MM,             //移动MM短信支付
}
public class VersionDefine
{
    public const int limitFrameRate = 25;			//每秒刷新帧数限制

	public const int MAIN_VER = 1;					//大版本号
	public const int SUB_VER = 200;					//小版本号
    
    public static LordsProfession m_defaultPro = LordsProfession.FirePriest;//默认的选角职业

	private static string mstrQQ = null;			//qq号码
	private static string mstrTEL = null;			//客服电话号码

	public static string m_strQQ
	{
		get
		{
			if (null == mstrQQ)
			{
				mstrQQ	= MetaData.getString("STR-QQ", string.Empty);
			}

			return mstrQQ;
		}
	}

	public static string m_strTEL
	{
		get
		{
			if (null == mstrTEL)
			{
				mstrTEL = MetaData.getString("STR-TEL", string.Empty);
			}
			
			return mstrTEL;
		}
	}

    public static ENUM_SDKAPP m_SDKApp
    {
        get {
            // The SDKAPP string must match an enum name exactly, e.g. "UC" gives UC while "uc" or
            // "3" gives Common. A stored "PC" leaves the not-loaded value in place, so the lookup
            // repeats.
            if (ENUM_SDKAPP.PC == msdkApp)
            {
                sdkName = MetaData.getString("SDKAPP", string.Empty);
                if (System.Enum.IsDefined(typeof(ENUM_SDKAPP), sdkName))
                {
                    msdkApp = (ENUM_SDKAPP)System.Enum.Parse(typeof(ENUM_SDKAPP), sdkName);
                }
                else
                {
                    msdkApp = ENUM_SDKAPP.Common;
                }
            }
            return msdkApp;
        }
    }
    
    public static string sdkName = string.Empty;	//平台名称
    private static ENUM_SDKAPP msdkApp = ENUM_SDKAPP.PC;
    private static ENUM_VANDORID mVandor = ENUM_VANDORID.E_INTRACOMPATY;

	public static ENUM_VANDORID m_vandorID
	{
		get 
		{
			if (mVandor == ENUM_VANDORID.E_INTRACOMPATY)
			{	// 当前APP 无渠道
				// The int is cast without a range check, so any value is kept. A 0 or missing key
				// keeps E_INTRACOMPATY and is read again next time.
				mVandor = (ENUM_VANDORID)MetaData.getInt("VANDOR", 0);
			}
			
			return mVandor;
		}
	}
	
	private static uint mPort = 0;
	public static uint m_dwPlatPort
	{
		get
		{
			if (0 == mPort)
			{
				mPort = (uint)MetaData.getInt("PlatPort", 0);
			}
			return mPort;
		}
	}
	private static string mHost = null;
	public static string hostPlatform
	{
		get
		{
			if (null == mHost)
			{
				mHost = MetaData.getString("HostPlatform", string.Empty);
			}
			return mHost;
		}
	}
	
	public static string m_strTestPlatformIP = "test.gameplatform.example";
	
    /// <summary>
    /// Static initializers run in text order, after mHost and mPort got their defaults, so these go
    /// through the lazy getters once at class initialization.
    /// </summary>
    public static string m_platformServerIP = VersionDefine.hostPlatform;
    public static uint m_dwPlatServerPort = m_dwPlatPort;
    public static readonly string hostPatches = VersionDefine.hostPlatform;
    public static bool ZH_LOGIN_PANEL
    {
        get
        {
            // Recomputed from SdkControl on every read, not cached.
            return !SdkControl.IsValid();
        }
    }
	
	public static int APK_VER = 65736;
}
