/*
 * Reads device and network details by calling Java methods with the same names on the current
 * Unity Android activity. Every getter makes a new round trip through JNI, and nothing is cached.
 */
using UnityEngine;

// 手机信息: 由Java端的Activity提供
public static class GetPhoneInfo
{
	/// <summary>
	/// Looks up UnityPlayer.currentActivity and calls the named method with no arguments, expecting
	/// type T. Both using blocks dispose their Java references after each call. This works only
	/// when the activity defines that method with a matching return type, such as a Java int for
	/// the int getters.
	/// </summary>
	private static T Ask<T>(string method)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return activity.Call<T>(method);
			}
		}
	}

	public static string GetIMEI() { return Ask<string>("getIMEI"); }
	public static string GetIMSI() { return Ask<string>("getIMSI"); }
	public static string GetUniqueID() { return Ask<string>("getUniqueID"); }
	public static string GetAndroidDeviceId() { return Ask<string>("getDeviceId"); }
	public static string PublicGetPhoneNumber() { return Ask<string>("getPhoneNumber"); }
	public static string PublicGetMacAddress() { return Ask<string>("getMacAddress"); }
	public static string GetDeviceModel() { return Ask<string>("getDeviceModel"); }
	public static string GetSystemVersion() { return Ask<string>("getSystemVersion"); }
	public static string GetPhoneOSInfo() { return Ask<string>("getPhoneOSInfo"); }
	public static string GetScreenResolution() { return Ask<string>("getScreenResolution"); }
	/// <summary>
	/// The int and bool getters need Java methods that return primitive int and boolean, because
	/// Call&lt;T&gt; maps T to the JNI return type.
	/// </summary>
	public static int GetRamSize() { return Ask<int>("getRamSize"); }
	public static int GetNetworkType() { return Ask<int>("getNetworkType"); }
	public static bool IsConnected() { return Ask<bool>("isConnected"); }
	public static bool IsWifiConnected() { return Ask<bool>("isWifiConnected"); }
	// 渠道号(安装包的meta-data)
	public static int GetVandorID() { return MetaData.getInt("VANDOR", 0); }
}
