using System;

/// <summary>
/// 消息键: 主消息ID + 子消息ID (用作字典键, 按值比较)
/// </summary>
public struct NetKey
{
	public UInt32							dwMainID;				//主消息ID
	public UInt32							dwSubID;				//子消息ID

	public NetKey(UInt32 main, UInt32 sub)
	{
		dwMainID = main;
		dwSubID = sub;
	}
}
