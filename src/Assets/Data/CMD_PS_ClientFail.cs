/*
 * Fixed-layout report of a client failure, sent to the platform server.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 客户端异常上报(更新失败等),发往平台服
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_ClientFail
{
	public int								iChannelID;				//渠道ID
	public int								iVersionID;				//版本号
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
	public byte[]							cOperation;				//出错的操作(错误信息)
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
	public byte[]							cInfo;					//手机信息

	/// <summary>
	/// Both arrays are allocated at their SizeConst lengths, which ByValArray marshalling expects.
	/// </summary>
	public CMD_PS_ClientFail(bool bAlloc)
	{
		iChannelID = 0;
		iVersionID = 0;
		cOperation = new byte[1024];
		cInfo = new byte[256];
	}
}
