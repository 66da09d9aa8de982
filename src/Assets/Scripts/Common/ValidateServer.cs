/*
 * Records the chosen game server and saves it into the validation data. For fast login it also
 * saves it as the fast login server. It then tells the SDK the server number and connects.
 */
using UnityEngine;

/// <summary>
/// 选定的游戏服: 记下它,连接它,连上后以平台的登录验证进入游戏
/// </summary>
public static class ValidateServer
{
	public struct GameServer
	{
		public int							iSid;					//服务器编号(列表中的序号,从1开始)
		public byte[]						cRoomName;				//服务器名称
		public byte[]						cAddr;					//服务器地址
		public ushort						wPort;					//服务器端口
	}

	public static GameServer mGameServer;

	public static void Connect(Game_Server server, int iSid)
	{
		mGameServer.iSid = iSid;
		mGameServer.cRoomName = server.cServerName;
		mGameServer.cAddr = server.cServerAddr;
		mGameServer.wPort = server.wPort;

		string strAddr = Converter.Bytes2String(server.cServerAddr);
		PlayerInfo.UpdateSaveValidate(server.cServerAddr, server.wPort, iSid);
		if (PlayerInfo.m_loginType == E_LoginType.FastLogin)
		{
			PlayerInfo.SaveFastLoginServer(strAddr, server.wPort);
		}
		SdkControl.SetServer(iSid.ToString());

		// EnterGame.SendEnter runs as the connect callback, so the enter request goes out only
		// after the connection is made.
		HandleGameNetMessage.Connect(strAddr, server.wPort, EnterGame.SendEnter);
	}
}
