/*
 * Sequential, 4-byte-packed layouts for GM messages, private chat and announcements; every text
 * field is a byte array fixed by SizeConst.
 */
using System.Runtime.InteropServices;

/// <summary>
/// GM消息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_GMMessage
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cGMMes;						//消息内容
}

/// <summary>
/// 私聊
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_PrivateChat
{
	public uint								dwUserID;					//玩家ID
	/// <summary>
	/// The structs have no constructors, so these arrays stay null until a caller allocates them at
	/// their SizeConst lengths.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cUserNickName;				//玩家昵称
	public uint								dwAimID;					//对象ID
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[]							cAimNickName;				//对象昵称
	/// <summary>
	/// Chat text is limited to 256 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
	public byte[]							cChat;						//聊天内容
}

/// <summary>
/// 游戏公告
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_Announcement
{
	public int								iIndex;						//序号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = ExportFile.DESCR_LENEX)]
	public byte[]							cContent;					//公告内容
}
