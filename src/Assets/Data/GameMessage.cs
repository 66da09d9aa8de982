using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// 下列结构体是全局的,详细信息请参考PlatformHeader.h
/// </summary>

/// <summary>
/// 登录信息
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 4)]
public struct LoginInfo
{
	/// <summary>
	/// Layout is sequential with 4-byte packing, so fields sit in declaration order and nothing
	/// aligns past 4. Worked size: six ints take 24 bytes, and the arrays add 16 + 17 + 17 + 5 × 33
	/// = 215. That gives 239, padded to 240.
	/// </summary>
	public int iMobilePhone;			//手机标识,详细信息请参考PlatformHeader_cn.h中的CLIENTMobilePhoneType
	public int								iRpt;					//是否重连
	public int								iFormChanneID;			//渠道ID
	public int								iSubChanneID;			//子渠道ID
	public int								iMemery;				//内存大小
	public int								iNetType;				//网络类型
	/// <summary>
	/// Each ByValArray field marshals inline as exactly SizeConst bytes. An array shorter than
	/// SizeConst makes the marshaler throw when the struct is copied to unmanaged memory.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public byte[]							cMobile;				//手机号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
	public byte[]							cImsi;					//IMSI
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
	public byte[]							cImei;					//IMEI
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cMachineID;				//机器码
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cMachineName;			//机型
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cResolutionRatio;		//分辨率
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cOS;					//系统版本
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cMac;					//MAC地址
}

/// <summary>
/// 5G玩登录信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_5GWanLogin
{
	/// <summary>
	/// The three arrays end at byte 163, so one pad byte puts LoginInfo at 164. The struct totals
	/// 404 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cToken;					//Token
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cSign;					//签名
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAppID;					//游戏ID
    public LoginInfo                        Logininfo;              //登录信息
}

/// <summary>
/// 5G玩返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_5GWanReturn
{
	public int								iState;					//状态
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserID;				//对用的游戏ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cUserName;				//用户名
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
}


/// <summary>
/// 91手机助手(暂未开放)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_91HelpLogin
{
	public long								llID;					//用户ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cSessionID;				//会话
    public LoginInfo                        loginInfo;              //登录信息
}

/// <summary>
/// 91手机助手返回(暂未开放)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_91Return
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
}

/// <summary>
/// 爱贝登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_AiBeiLogin
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserID;				//用户ID
    public LoginInfo                        Logininfo;              //登录信息
}

/// <summary>
/// 爱贝登陆返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_AiBeiReturn
{
	public int								iState;					//状态
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
}

/// <summary>
/// This struct has no StructLayout attribute, so the default sequential layout applies. LoginInfo
/// still aligns to 4 and lands at 68, after the 65-byte token and three pad bytes.
/// </summary>
struct CMD_PS_BRLogin
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cToken;					
    public LoginInfo                        Logininfo;             
}

/// <summary>
/// 百人
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BRReturn
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cID;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cName;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cGender;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cAvatar;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;
};

/// <summary>
/// 百度助手(弃用)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BaiDuHelpLogin
{
	public long								dwBaiDuUID;				//百度ID
	public LoginInfo						Logininfo;				//登录信息
}

/// <summary>
/// 百度助手(弃用)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BaiDuHelpReturn
{
	public long								dwBaiDuUID;				//百度ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
};

/// <summary>
/// 百度账户登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_BaiDuLogin
{
	/// <summary>
	/// This session array is 64 bytes, not 65 as in most token fields, so LoginInfo follows at
	/// offset 64 with no padding.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cSessionID;				//会话
    public LoginInfo                        Logininfo;
}

/// <summary>
/// 百度账户返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_BaiReturn
{
	public long								dwBaiduUID;				//百度ID
	/// <summary>
	/// cCmFlag starts at 8, right after the long, and cAccount at 11. The arrays end at 44, already
	/// a multiple of 4, so no tail padding is added.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public byte[]							cCmFlag;				//用户类型
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
};

/// <summary>
/// 绑定帐号
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BindAccount
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cOldAccount;			//绑定帐号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cNewAccount;			//新帐号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cNewPassWord;			//新密码
};

/// <summary>
/// 酷国登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_CooGuoLogin
{
	public int								iUserID;				//用户ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cTimeStamp;				//时间戳
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cSign;					//签名
	public LoginInfo						Logininfo;				//登录信息
}

/// <summary>
/// 酷国登录返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_CooGuoReturn
{
	public int								iState;					//状态
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
};

/// <summary>
/// 当贝登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DJLogin
{
	public long								llID;					//用户ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cSessionId;
    public LoginInfo                        Logininfo;              
};

/// <summary>
/// 当贝返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DJReturn
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//账号
};

/// <summary>
/// 当乐登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DangLeLogin
{
	public long								llMid;					//用户ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cToken;					//验证字符串
	public LoginInfo						loginInfo;				//登录信息
};

/// <summary>
/// 当乐登陆返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DangLeReturn
{
	/// <summary>
	/// Worked offsets under Pack = 4: iLevel sits at 92 after one pad byte, llCreateDate at 164
	/// (4-aligned, not 8), iErrorCode at 240, and the struct totals 280 bytes.
	/// </summary>
	public long								llDLMid;				//当乐账户ID
	//当乐用户信息
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cDLUserName;			//当乐账户名
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cDLNickName;			//当乐昵称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
	public byte[]							cDLGender;				//当乐性别
	public int								iLevel;					//当乐等级
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cAvatarUrl;				//当乐头像Url
	public long								llCreateDate;			//当乐注册时间
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65)]
	public byte[]							cToken;					//验证字符串

	//服务器返回信息
	public int								iErrorCode;				//登录结果
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
};

/// <summary>
/// 快速登录服务器
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_FastLoginServer
{
	public Game_Server						GameServer;				//可用服务器地址
};

/// <summary>
/// 安锋登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_IFengLogin
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
	public byte[]							cTicket;				//安锋票据
    /// <summary>
    /// The 128-byte ticket ends on a 4-byte boundary, so LoginInfo follows at 128 with no padding.
    /// The total is 368 bytes.
    /// </summary>
    public LoginInfo						loginInfo;				//登录信息
};

/// <summary>
/// 安锋返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_IFengReturn
{
	public int								iAdult;					//成人
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cUserName;				//用户名
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//账号
};

/// <summary>
/// 用户登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_Login
{
	/// <summary>
	/// Const fields are not instance data and add no bytes to the marshaled layout. The 33-byte
	/// fields below are these 32-character maxima plus one byte.
	/// </summary>
	public const int						MaxNameLen = 32;		//帐号最大长度
	public const int						MaxPsswordLen = 32;		//密码最大长度(MD5)
	public const int						StrUserAccountLen = 33;	//帐号字段长度
	public const int						StrPassWordLen = 33;	//密码字段长度

	//登录信息
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserAccount;			//登录帐号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserPassWord;			//登录密码
    /// <summary>
    /// The two 33-byte arrays end at 66, so LoginInfo starts at 68 after two pad bytes. The total
    /// is 308 bytes.
    /// </summary>
    public LoginInfo                        loginInfo;				//登录信息
};

/// <summary>
/// 用户登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_LoginEx
{
    //登录信息
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string cUserAccount;			//登录帐号
    /// <summary>
    /// ByValTStr fields marshal as fixed inline buffers. With the default ANSI charset each holds
    /// at most SizeConst - 1 characters plus a terminating null, and longer strings are truncated.
    /// The account buffer is 128 bytes here against 33 in CMD_PS_Login, so the two structs do not
    /// share a layout.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cUserPassWord;			//登录密码
	/// <summary>
	/// The two strings take 161 bytes, so LoginInfo starts at 164 and the struct totals 404 bytes.
	/// </summary>
	public LoginInfo                        loginInfo;				//登录信息
};

/// <summary>
/// 服务器登陆完成
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_LoginFinish
{
	//服务器返回信息
	public uint								dwUserID;				//用户ID
	/// <summary>
	/// This 16-byte array has the same length as cValidate in CMD_PS_Validate.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public byte[]							cValidat;				//验证码
};

/// <summary>
/// 登陆丢失
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_LoginLost
{
	/// <summary>
	/// A lone byte field gives a marshaled size of 1. Pack = 4 only caps alignment and adds no
	/// padding here.
	/// </summary>
	public byte								iLoginLost;				//丢失原因
};

/// <summary>
/// 皮皮玩登陆 (6.4修改之前)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_PiPaWLogin
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cUserName;				//用户名称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cSID;					//会话
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cTime;					//时间
	public LoginInfo						loginInfo;				//登录信息
};

/// <summary>
/// 皮皮玩返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_PiPaWReturn
{
	public int								iResult;				//验证码
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
};

/// <summary>
/// 奇虎登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_QHLogin
{
	/// <summary>
	/// The 65-byte code is followed by three pad bytes, so LoginInfo starts at 68.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65 )]
	public byte[]							cCode;					//授权码
    public LoginInfo                        Logininfo;              //登录信息
};

/// <summary>
/// 奇虎返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_QHReturn
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33 )]
	public byte[]							cID;					//用户的唯一ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33 )]
	public byte[]							cName;					//昵称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 129 )]
	public byte[]							cAvatar;				//头像
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17 )]
	public byte[]							cSex;					//性别
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33 )]
	public byte[]							cArea;					//地区
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 65 )]
	public byte[]							cAccessToken;			//访问令牌
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
};

/// <summary>
/// 用户注册
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_Register
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserAccount;			//登录帐号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cUserPassWord;			//登录密码
	public LoginInfo						loginInfo;				//登录信息
};

/// <summary>
/// 丢弃或许注册
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_RegisterLost
{
	public byte								iRegisterLost;			// 丢失原因
};

/// <summary>
/// 返回是否可以绑定账户 (弃用)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_ReturnBind
{
	public byte								cbReturnBind;			// 是否可以绑定帐号
};

/// <summary>
/// UC登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_UCLogin
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cSid;					//登录返回的sid
    public LoginInfo                        loginInfo;              //登录信息
};

/// <summary>
/// UC登陆返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_UCReturn
{
	public int								iState;					//失败原因
	/// <summary>
	/// Under Pack = 4 this long follows iState at offset 4 rather than 8. Changing Pack would move
	/// it to 8 and shift every later field.
	/// </summary>
	public long								iUcId;					//UCID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;				//昵称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号
};

/// <summary>
/// 更新服务器列表
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_UpdataGame
{
	/// <summary>
	/// Only one Game_Server is declared, so this struct's size does not grow with the count.
	/// Game_Server aligns to 2 and starts at offset 2, after one pad byte.
	/// </summary>
	public byte								cTotalServerNum;		//游戏服务器总数量
	public Game_Server						GameServerList;			//每个服务器地址信息
};


/// <summary>
/// 服务器地址
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct Game_Server
{
	/// <summary>
	/// Worked layout: byte at 0, name at 1–32, address at 33–96, one pad byte, wPort at 98. That is
	/// 100 bytes in all.
	/// </summary>
	public byte								cbServerType;			//此地址对应服务器类(预放)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cServerName;			//服务器名称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cServerAddr;			//服务器地址
	public ushort							wPort;					//服务器端口
}

/// <summary>
/// 登录服务器验证信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_Validate
{
	/// <summary>
	/// Offsets: cValidate at 4–19, bFreeze at 20, bTalk at 21, two pad bytes, iAdmin at 24,
	/// iFirstLogin at 28. That is 32 bytes.
	/// </summary>
	public uint								iUserID;				//客户类型
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public byte[]							cValidate;				//验证码
	public byte								bFreeze;				//封号标志
	public byte								bTalk;					//不能聊天
	public int								iAdmin;					//管理权限
	public int								iFirstLogin;					//是否第一次登陆
};

/// <summary>
/// 登录服务器验证版本信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_VersionValidate
{
	public int								iVersion;				//游戏版本
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cMachineID;				//机器标识
    /// <summary>
    /// The 33-byte array ends at 37, so this int sits at 40 after three pad bytes. That is 44 bytes
    /// in all.
    /// </summary>
    public int                              iChannleID;             //渠道标识
};

/// <summary>
/// 登录服务器验证版本信息(直接闭包完成登陆)
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_VersionValidateFinsh
{
	public int								iVersion;				//游戏版本
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
	public byte[]							cThunkAddress;			//安装版客户端下载地址
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
	public byte[]							cArtAddress;			//增量包客户端下载地址
	/// <summary>
	/// 4 + 128 + 128 + 513 = 773 bytes of data, padded to 776.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 513)]
	public byte[]							cGameBroad;				//游戏公告
};

/// <summary>
/// 豌豆荚登陆 
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_WDJLogin
{
	/// <summary>
	/// The token ends at byte 137, so LoginInfo starts at 140 after three pad bytes.
	/// </summary>
	public long								llid;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]
	public byte[]							cToken;
	public LoginInfo						Logininfo;
};

/// <summary>
/// 豌豆荚apk版返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_WDJReturn
{
	public int								iState;					//登录结果
	/// <summary>
	/// As in CMD_PS_UCReturn, this long sits at offset 4 under Pack = 4.
	/// </summary>
	public long								llid;					//账号ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//外网账号

};

/// <summary>
/// 微讯游戏投登录
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_WeiXunGameLogin
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cLoginID;
    public LoginInfo                        loginInfo;
};

/// <summary>
/// 微讯返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_WeiXunReturn
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;				//账号
};

/// <summary>
/// 小米登陆
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_XMLogin
{
	/// <summary>
	/// The 8-byte long plus the 64-byte array put LoginInfo at 72 with no padding. The total is 312
	/// bytes.
	/// </summary>
	public long								iXMId;					//小米用户Id
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cErrcode;				
    public LoginInfo                        loginInfo;
};

/// <summary>
/// 小米返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_XMReturn
{
	public long								iErrcode;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cErrMsg;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
	public byte[]							cAccount;
};

/// <summary>
/// SDK登录
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_sdkLogin
{
	/// <summary>
	/// This name is 32 bytes, not 33, so LoginInfo follows at 32 with no padding.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[]                           cSdkName;               //Sdk登录名称,存放除平台内置账号登录之外的以_sdk结尾的登录名称
    public LoginInfo                        loginInfo;              //登录信息
};

/// <summary>
/// sdk登录返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_sdkReturn
{
	public int								iCode;				//登录code
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cUserName;			//用户名
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33 )]
	public byte[]							cAccount;				//账号
};

/// <summary>
/// sdk登录返回
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_sdkReturnEx
{
	public int								iCode;				//登录code
	/// <summary>
	/// These ByValTStr buffers hold at most 31 and 127 characters plus a null, and longer strings
	/// are truncated. The total is 4 + 32 + 128 = 164 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string							cUserName;			//用户名
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string							cAccount;				//账号
};

//##############################################################################################################################
//##############数据库命令#############数据库命令#############数据库命令#############数据库命令#############数据库命令#############数据
//##############################################################################################################################

struct CMD_V_CreateLost
{
	/// <summary>
	/// There is no StructLayout attribute, so the default sequential layout applies. The single
	/// byte gives a size of 1.
	/// </summary>
	public byte								cbCreateLost;				//登录码
}

/// <summary>
/// 创建角色
/// </summary>
struct CMD_V_CreateRole
{
	/// <summary>
	/// There is no StructLayout attribute, so the default sequential layout applies. Every field
	/// after the two uints is byte-sized, so no padding arises between them.
	/// </summary>
	public uint								dwUserID;					//用户id
	public uint								dwGameID;					//游戏id(暂时id和gameid都是统一的)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 33 )]
	public byte[]							cUserName;					//用户昵称
	public  byte							cProfession;				//职业
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17 )]
	public byte[]							cImsi;						//Imsi
	/// <summary>
	/// cImei is 25 bytes here but 17 in LoginInfo, while cImsi is 17 in both. An IMEI array sized
	/// for LoginInfo is too short for this field.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 25 )]
	public byte[]							cImei;						//Imei
}

/// <summary>
/// 角色创建失败
/// </summary>
struct CMD_V_CreateRoleFail
{
	public byte								cbErrorID;					//错误标识
}

/// <summary>
/// 服务器类型集合
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_S_Server_Type
{
	/// <summary>
	/// This has the same layout as Game_Server: 100 bytes, with wPort at 98.
	/// </summary>
	public byte								cbServerType;				//分服编号,1-5
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cServerName;				//服务器名称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
	public byte[]							cServerAddr;				//服务器地址
	public ushort							wPort;						//服务器端口
}

/// <summary>
/// 征收组队开关
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_TeamFighting
{
	public int								bCompression;				//是否组队
}

/// <summary>
/// 跨服玩家昵称
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_MemberName
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cName;						//队员昵称
}

/// <summary>
/// 网络接收封包结构体
/// </summary>
public struct CMD_Net_Mes
{
	/// <summary>
	/// byteData carries no MarshalAs, so it holds a managed array of whatever length it is given.
	/// This struct is not a fixed-size marshaled layout.
	/// </summary>
	public uint								dwMainID;					//模块ID
	public uint								dwSubID;					//命令ID
	public  uint							dwDataSize;					//数据包大气
	public  NetState						nsNet;						//当前的网络状态
	public  byte[]							byteData;					//数据包
}

/// <summary>
/// 统计——世界BOSS挑战
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossBattle
{
	public uint								dwUserID;					// 玩家id
	public int								iFlag;						// 0-参与挑战 1-复活
}

/// <summary>
/// 统计——世界BOSS战斗奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossBattleReward
{
	public  int								iHurt;						// 伤害量
	public  int								iDiamod;					// 获得荣誉
	public  int								iGold;						// 获得金币
	public  int								iCurrentExp;				// 获得历练
	public  int								iCurHp;						// 当前状态(-1-已经死亡 1-可以复活 2-可以去挑战)
}

/// <summary>
/// 统计——世界BOSS剩余血量信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossCurrInfo
{
	public  int								iHP;						// 剩余的血量
	/// <summary>
	/// There are eleven 48-byte CMD_G_WorldBossUserInfo entries after the int, so the struct is 4 +
	/// 528 = 532 bytes. The array must hold exactly 11 elements to marshal.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
	public CMD_G_WorldBossUserInfo[]		userInfo;					// 玩家伤害信息
}

/// <summary>
/// 统计——世界BOSS鼓舞
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossEncourage
{
	public  uint							dwUserID;					// 玩家id
	public  int								iEncourageType;				// 鼓舞类型 1-鼓舞 2-重置
}

/// <summary>
/// 统计——世界BOSS鼓舞结果
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossEncourageResult
{
	public  uint							dwUserID;					// 玩家id
	public  int								iEncourageType;				// 鼓舞类型 1-鼓舞 2-重置
	public  int								iEncourageCount;			// 鼓舞次数
}

/// <summary>
/// 统计——世界BOSS 挑战失败
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossFail
{
	public  int								iFailCode;					//ID
}


/// <summary>
/// 统计——世界BOSS信息
/// </summary>
public struct CMD_G_WorldBossInfo
{
	public  int								iActivityID;				// 活动的ID
	/// <summary>
	/// There is no StructLayout attribute, but the int and the 4-aligned array give the same
	/// 532-byte layout as CMD_G_WorldBossCurrInfo.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
	public CMD_G_WorldBossUserInfo[]		userInfo;					// 玩家伤害信息
}

/// <summary>
/// 统计——世界BOSS其他信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossOtherInfo
{
	public int								iBattleTime;				// 战斗的时间
	public int								iActCoolTime;				// 战斗冷却的时间
	public int								iEncourageCount;			// 已经鼓舞的次数
}

/// <summary>
/// 统计——世界BOSS奖励信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossRewardUnit
{
	public  int								iType;						// 1-道具 2-星级
	public  int								iPropID;					// 道具I
	public  int								iPropNum;					// 道具的数量
}

/// <summary>
/// 统计——世界BOSS玩家信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossUserInfo
{
	/// <summary>
	/// 48 bytes: a uint, a 32-byte name, two ints and a float, all 4-aligned with no padding.
	/// </summary>
	public  uint							dwUserID;					// 玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cNickName;					// 玩家昵称
	public  int								iRanking;					// 排名
	public  int								iHurtValue;					// 伤害值
	public  float							fHurtPercent;				// 伤害百分比
}

/// <summary>
/// 统计——世界聊天内容
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldChat
{
	public uint								dwUserID;					//玩家ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cUserNickName;				//玩家昵称
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
	public byte[]							cChat;						//聊天内容
};

/// <summary>
/// 统计——世界之城信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldInfo
{
	/// <summary>
	/// The six flag bytes end at 6, so iSchedule starts at 8 after two pad bytes, for 32 bytes in
	/// all. Both arrays must hold six elements.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public byte[]							bOpenScene;					//场景是否开启
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public int[]							iSchedule;					//开启场景全球进度
};

/// <summary>
/// 统计——世界之城奖励信息
/// </summary>
public struct CMD_G_WorldReward
{
	/// <summary>
	/// There is no StructLayout attribute; the two ints give 8 bytes with no padding.
	/// </summary>
	public int								iWorldSceneID;				//世界之城场景ID
	public int								iRewardID;					//领取的奖励ID
};

/// <summary>
/// 统计——领取世界之城奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldScene
{
	public uint								dwUserID;					//玩家ID
	public int								iWorldSceneID;				//世界之城场景ID
};

/// <summary>
/// 统计——膜拜消耗
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipCost
{
	public uint								dwUserID;					//玩家ID
	public int								iType;						//1-膜拜神像 2-膜拜人物
	public int								iItemID;					//膜拜消耗的物品ID
	public int								iNum;						//膜拜消耗的个数
}

/// <summary>
/// 统计——膜拜次数更新
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipCountUpdate
{
	public int								iType;						//1-膜拜神像 2-膜拜人物
	public int								iCount;						//剩余免费膜拜次数
}

/// <summary>
/// 统计——膜拜奖励
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipReward
{
	public int								iType;						//1-膜拜神像 2-膜拜人物
	public int								iGold;						//奖励的金币
	public int								iFood;						//奖励的食物
	public int								iXp;						//制定玩家的经验
	public int								iDiamod;					//奖励的钻石
	public int								iTalent;					//奖励的天赋之魂
}

/// <summary>
/// 统计——膜拜奖励申请
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipRewardRequest
{
	public uint								dwUserID;					//玩家ID
	public int								iType;						//1-膜拜神像 2-膜拜人物
}

/// <summary>
/// 统计——膜拜状态更新
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipStatusUpdate
{
	public int								iType;						//1-膜拜神像 2-膜拜人物
	public int								iStatus;					//状态类型
	public int								iXp;						//玩家制定的经验
}
