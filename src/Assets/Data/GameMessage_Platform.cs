using System.Runtime.InteropServices;

/// <summary>
/// 快速登录
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_FastLogin
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserAccount;				//登录帐号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserPassWord;				//登录密码
	public LoginInfo						loginInfo;					//登录信息
}

/// <summary>
/// 保存的服务器验证信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct SaveValidate
{
	public int								iIndex;						//序号
	public int								iSid;						//服务器ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cAddr;						//服务器地址
	public ushort							wPort;						//端口
}

/// <summary>
/// 绑定帐号结果
/// </summary>
public enum EM_BindAccount
{
	BindAccount_Null						= 0,		//绑定成功
	BindAccount_No							= 1,		//没有需要绑定的帐号
	BindAccount_Repet						= 2,		//帐号已存在
	BindAccount_Faild						= 3,		//绑定失败
}

/// <summary>
/// 登录失败原因
/// </summary>
public enum EM_LogonFaild
{
	LOGON_ERROR_ACCOUNT_EXISTS				= 1,		//帐号已存在
	LOGON_ERROR_ACCOUNT_LENGTH_LIMIT		= 2,		//帐号长度错误
	LOGON_ERROR_ACCOUNT_OR_PASSWORD			= 3,		//帐号或密码错误
	LOGON_ERROR_ACCOUNT_NOT_EXISTENCE		= 4,		//帐号不存在
	LOGON_ERROR_DATABASE					= 5,		//数据库错误
}

/// <summary>
/// 小米SDK返回码
/// </summary>
public enum ENUM_MI_LOGIN_ERROR
{
	MI_XIAOMI_GAMECENTER_ERROR_ACTION_EXECUTED	= -18006,	//操作正在执行
	MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_SUCCESS	= -104,		//登出成功
	MI_XIAOMI_GAMECENTER_ERROR_LOGINOUT_FAIL	= -103,		//登出失败
	MI_XIAOMI_GAMECENTER_SUCCESS			= 0,		//成功
}
