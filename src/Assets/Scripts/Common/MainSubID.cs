// 平台服消息ID (主消息 20001 = 登录大厅; 其子消息 51..113 由各SDK登录使用, 151 = 客户端错误报告)

/// <summary>
/// 平台服主/子消息ID
/// </summary>
public enum MainSubID
{
	UI_MAIN_ID_LOGONPLAZA			= 20001,		//登录大厅
	MDM_KN_DOWN_DETECT				= 20002,		//连接检测
	MDM_GR_LONGIN					= 20003,		//登录状态

	//UI_MAIN_ID_LOGONPLAZA
	ASS_MAIN_LOGON_ACCOUNTS			= 1,			//帐号登录
	ASS_MAIN_LOGON_REGISTER			= 2,			//注册帐号
	ASS_MAIN_LOGON_FAST_ACCOUNTS	= 3,			//快速登录
	ASS_MAIN_LOGON_BIND_ACCOUNTS	= 4,			//绑定帐号
	ASS_VALIDATE_MACHINE			= 5,			//验证信息
	ASS_MAIN_LOGON_SUCESS			= 6,			//登录成功
	ASS_MAIN_LOGON_FAILURE			= 7,			//登录失败
	ASS_MAIN_REGISTER_SUCESS		= 8,			//注册成功
	ASS_MAIN_REGISTER_FAILURE		= 9,			//注册失败
	ASS_MAIN_RETURN_BIND			= 10,			//绑定结果
	ASS_MAIN_VERSION				= 11,			//版本信息
	ASS_MAIN_FAST_LOGON_SERVER		= 12,			//快速登录服务器
	ASS_MAIN_OUTTIME				= 13,			//登录超时
	ASS_MAIN_SERVER_MAINTAIN		= 14,			//服务器维护
	ASS_SERVER_ANNOUNCEMENT			= 15,			//游戏宣传语

	//MDM_KN_DOWN_DETECT
	DTP_KN_TEST_ALIVE				= 16,			//数据库异常

	//MDM_GR_LONGIN
	SUB_SR_LOGON_REPEAT				= 17,			//帐号在别处登录
}

/// <summary>
/// 平台服主消息(SDK登录)
/// </summary>
public enum IPCNETCMD
{
	IPC_MAIN_PLATFORM_SERVER		= 20001,		//平台服
}

/// <summary>
/// 平台服子消息(SDK登录, 返回子消息为请求值+1, 见PlatformServer)
/// </summary>
public enum IPCPARACMD
{
	IPC_SUB_PLATFORM_SDK_LOGON		= 72,			//通用SDK登录
	IPC_SUB_PLATFROM_360_LOGON		= 75,			//360登录
	IPC_SUB_PLATFORM_91_LOGON		= 80,			//91登录
	IPC_SUB_PLATFORM_XIAOMI_LOGON	= 82,			//小米登录
	IPC_SUB_PLATFORM_DOWNJOY_LOGON	= 90,			//当乐登录
	IPC_SUB_PLATFORM_COOGUO_LOGON	= 96,			//酷果登录
	IPC_SUB_PLATFORM_DIANJIN_LOGON	= 98,			//点金登录
	IPC_SUB_PLATFORM_IFENG_LOGON	= 100,			//安锋登录
	IPC_SUB_PLATFORM_PIPAW_LOGON	= 104,			//皮皮玩登录
}

/// <summary>
/// 平台服主消息(帐号服务)
/// </summary>
public enum MainCmdID
{
	MDM_PS_ACCOUNT_SERVICE			= 20001,		//帐号服务
}

/// <summary>
/// 平台服子消息(帐号服务)
/// </summary>
public enum S2C_SubCmdID
{
	ASS_BAIDU_LOGIN					= 108,			//百度登录
	ASS_BAIDU_HELP_LOGIN			= 110,			//百度助手登录
	ASS_BAORUAN_LOGIN				= 112,			//宝软登录
}
