/*
 * Sends the enter request once the game server connection is up. On success it loads the town; on
 * failure it shows a message box that leads to logout. SendEnter resets the per-session client
 * state first, because the server resends the city events. EnterGuide starts the guide prompt
 * checks once per entry.
 */
using UnityEngine;

/// <summary>
/// 进入游戏: 连上游戏服后发送进入请求(平台的登录验证),
/// 收到进入完成后载入城镇;进入失败则回到登录
/// </summary>
public class EnterGame : GameMsgHandler
{
	public static bool LoginSuc = false;			//已进入游戏
	public static bool bGuideInit = false;			//本次进入场景后是否已检查过引导提示

	void Awake()
	{
		RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FINISH);
		RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FAIL);
	}

	void OnDestroy()
	{
		UnregisterNetEventSelf();
	}

	/// <summary>
	/// 建立玩家数据,发送进入请求
	/// </summary>
	public static void SendEnter()
	{
		uint dwUserID = PlayerInfo.m_validate.iUserID;
		PlayerInfo.m_dwGameID = dwUserID;
		MasterData.InitClientPlayer(dwUserID);
		bGuideInit = false;		//新进入游戏: 进入城镇后检查引导提示
		EventNetMsg.m_EventList.Clear();	//城市事件由服务器重发
		// The fight event slots are recreated empty, sized by MAX_EVENT.
		BattleEventManager.m_Events = new int[BattleEventManager.MAX_EVENT];

		HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(PlayerInfo.m_validate), CMD_GAME.MAIN_G_ENTER_ENV, 0);
	}

	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		switch ((CMD_GAME)netData.dwSubID)
		{
			case CMD_GAME.SUB_G_ENTER_FINISH:
				LoginSuc = true;
				SdkControl.SDKStat = SdkControl.Status.Game;
				Loading.LoadLevel("Town");
				break;
			case CMD_GAME.SUB_G_ENTER_FAIL:
				MessageBox.Show(MessageBox.MB.OK, "进入游戏失败\0无法进入游戏,请重新登录", gameObject, "OnLogout");
				break;
		}
	}

	/// <summary>
	/// 回到城镇后检查一次各种引导提示 (战斗后副本地图先回到战斗场景: 等载入城镇)
	/// </summary>
	public static void EnterGuide()
	{
		// Skipped while another scene is the target, for example during a battle, so the check
		// waits until the town is loaded.
		if (bGuideInit || Loading.NextLevelName != "Town")
		{
			return;
		}
		bGuideInit = true;
		GuidePrompt.StartCheckPrompt();
	}
}
