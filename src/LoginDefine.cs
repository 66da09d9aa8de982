/// <summary>
/// 登录方式
/// </summary>
public enum E_LoginType
{
	NomalLogin,								//账号密码登录
	FastLogin,								//快速登录(机器码账号)
	RegisterLogin,							//注册后登录
}

/// <summary>
/// 快速登录状态(存档中以数字保存)
/// </summary>
public enum E_FastLoginState
{
	eNever = 0,								//从未快速登录
	eFastLogin = 1,							//已快速登录
	eBinded = 2,							//机器码账号已绑定
}

/// <summary>
/// 账号、密码的检查结果
/// </summary>
public enum E_AccountPasswordError
{
	eNoError,
	eAccountToShort,
	eAccountToLong,
	eAccountFail,
	ePasswordToShort,
	ePasswordToLong,
	ePasswordFail,
	ePasswordDiffrent,
}

/// <summary>
/// 连接上服务器后的回调
/// </summary>
public delegate void ConnectedCallBack();
