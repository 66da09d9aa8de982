// Stand-in for UnityEngine's bridge to the phone's Java side (AndroidJavaClass, AndroidJavaObject) and for the phone
// itself: the game's activity answers each method from Phone.Answers (a plain phone's values, which a test may change);
// every call is recorded in Phone.Calls. As the vendor's Java plug-in does, a StartLogin is answered on the next frame
// with the login JSON that the run or test gives (Answers["StartLogin"]) through the game's SdkControl.ParseLogin, and
// every pay call is answered unpaid through SdkControl.ParsePay (no answer of the run can make it paid).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Phone
	{
		public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
		public static readonly List<string> Calls = new List<string>();
		public const string Unpaid = "{\"code\":-1,\"info\":\"未支付\"}";
		static readonly Queue<KeyValuePair<string, string>> s_posted = new Queue<KeyValuePair<string, string>>();

		static Phone() { Reset(); }

		public static void Reset()
		{
			Calls.Clear();
			Answers.Clear();
			s_posted.Clear();
			Answers["getIMEI"] = "355000000000001";
			Answers["getIMSI"] = "460000000000001";
			Answers["getDeviceId"] = "a1b2c3d4e5f60718";
			Answers["getUniqueID"] = "a1b2c3d4e5f60718";
			Answers["getPhoneNumber"] = string.Empty;
			Answers["getMacAddress"] = "02:00:00:00:00:01";
			Answers["getDeviceModel"] = "Android Phone";
			Answers["getSystemVersion"] = "4.4.2";
			Answers["getPhoneOSInfo"] = "Android 4.4.2";
			Answers["getScreenResolution"] = Screen.width + "*" + Screen.height;
			Answers["getRamSize"] = 1024;
			Answers["isConnected"] = true;
			Answers["isWifiConnected"] = true;
			Answers["getNetworkType"] = 1;
		}

		internal static object Answer(string className, string method, object[] args, Type type)
		{
			string call = className + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")";
			Calls.Add(call);
			if (type == null) { Console.WriteLine("[phone] " + call); }	// an action of the phone (a query is not shown)
			if (method == "currentActivity") { return new AndroidJavaObject("currentActivity"); }
			if (method == "StartLogin" && Answers.TryGetValue(method, out object login) && login is string)
			{
				s_posted.Enqueue(new KeyValuePair<string, string>("ParseLogin", (string)login));
			}
			if (method == "StartPay" || method == "StartSMSPay" || method == "StartAlipay")
			{
				s_posted.Enqueue(new KeyValuePair<string, string>("ParsePay", Unpaid));
			}
			if (type != null && Answers.TryGetValue(method, out object v) && v != null)
			{
				return type.IsInstanceOfType(v) ? v : System.Convert.ChangeType(v, type);
			}
			return type != null && type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		/// <summary>Hands the plug-in's answers to the game at the start of a frame (UnitySendMessage's time).</summary>
		internal static void Deliver()
		{
			while (s_posted.Count > 0)
			{
				KeyValuePair<string, string> m = s_posted.Dequeue();
				try { Engine.FindType("SdkControl").GetMethod(m.Key).Invoke(null, new object[] { m.Value }); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected string m_className;
		public AndroidJavaObject(string className, params object[] args) { m_className = className; }
		public void Call(string methodName, params object[] args) { Phone.Answer(m_className, methodName, args, null); }
		public T Call<T>(string methodName, params object[] args) { return (T)Phone.Answer(m_className, methodName, args, typeof(T)); }
		public void CallStatic(string methodName, params object[] args) { Phone.Answer(m_className, methodName, args, null); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Phone.Answer(m_className, methodName, args, typeof(T)); }
		public T GetStatic<T>(string fieldName) { return (T)Phone.Answer(m_className, fieldName, null, typeof(T)); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
