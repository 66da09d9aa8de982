/*
 * Runs the login flow end to end against the platform and game servers from the Servers namespace,
 * driving screens with Click and Type on scene paths and reading toasts and message boxes off the
 * scene. PlatformAnswers replaces the platform's reply to one request so a test can force
 * refusals. PlatformReceived snapshots the frames the platform received, so a test can check
 * exactly what the client sent. Tests begin at the start panel (StartGame) or in the town
 * (EnterTown), and several then stop a server to watch how the client handles the loss. The last
 * tests cover the settings window and the network waiting mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the login area: the login screens against the platform server, entering the game server, the network
// object's parsers, the settings window and the waiting mark.
public class LoginTests : GameTest
{
	// From now on the platform answers REQUEST with one message (MAIN, SUB) holding ST (or nothing).
	static void PlatformAnswers(MainSubID request, MainSubID main, MainSubID sub, object st = null)
	{
		// The key pairs the login-plaza main id with the request's sub id. The entry is replaced
		// rather than appended to, so a later call overrides an earlier answer for the same
		// request. Without a struct, the reply body is empty.
		StandInServers.Platform.Script.Replies[((uint)MainSubID.UI_MAIN_ID_LOGONPLAZA, (uint)request)] = new List<ReplyScript.Message>
		{
			new ReplyScript.Message { Main = (uint)main, Sub = (uint)sub, Data = st == null ? new byte[0] : Converter.StructToBytes(st) },
		};
	}

	static Frame[] PlatformReceived()
	{
		// Frames arrive on the server's thread; copying under the lock gives an array that LINQ
		// can walk while more frames come in.
		lock (StandInServers.Platform.Received) { return StandInServers.Platform.Received.ToArray(); }
	}

	static string ToastText()
	{
		// Both helpers return null when nothing is shown, so a RunUntil comparison with a string
		// stays false until the toast or box appears.
		Toast toast = UnityEngine.Object.FindObjectOfType<Toast>();
		return toast == null ? null : toast.lbText.text;
	}

	static string BoxText()
	{
		MessageBox box = UnityEngine.Object.FindObjectOfType<MessageBox>();
		return box == null ? null : box.lbContent.text;
	}

	static void AccountLogin(string strAccount, string strPassword)
	{
		Click("StartLoginPanel/m_btAccount");
		Type("AccountLoginPanel/m_inputAccount", strAccount);
		Type("AccountLoginPanel/m_inputPassword", strPassword);
		Click("AccountLoginPanel/m_btLogin");
	}

	static void Register(string strAccount, string strPassword1, string strPassword2)
	{
		Type("RegisterPanel/m_inputAccount", strAccount);
		Type("RegisterPanel/m_inputPassword1", strPassword1);
		Type("RegisterPanel/m_inputPassword2", strPassword2);
		Click("RegisterPanel/m_btRegister");
	}

	/// <summary>
	/// Decodes a fixed-width text field of a raw frame; the bind frame has three 33-byte fields, at
	/// offsets 0, 33 and 66.
	/// </summary>
	static string Text(byte[] c, int iStart, int iLength)
	{
		return Converter.Bytes2String(c.Skip(iStart).Take(iLength).ToArray());
	}

	[Fact]
	public void RegisterChecksTheInputThenRegistersAndLogsIn()
	{
		StartGame();
		Click("StartLoginPanel/m_btAccount");
		Click("AccountLoginPanel/m_btRegister");
		// refused before anything is sent
		Register("abc", "123456", "123456");
		Assert.True(RunUntil(() => ToastText() == "账号不能小于6个字符"));
		Assert.Equal("win_ cha", GameObject.Find("RegisterPanel/m_okName").GetComponent<UISprite>().spriteName);
		Register("new_user", "123456", "654321");
		Assert.True(RunUntil(() => ToastText() == "两次密码不一致"));
		Register("new-user", "123456", "123456");
		Assert.True(RunUntil(() => ToastText() == "账号只能含有数字、字母或下划线"));
		// The three input errors are all handled locally, so the platform must have received no
		// frame at all.
		Assert.Empty(PlatformReceived());

		// The platform now refuses registration with account-exists, which shows as a message box
		// rather than a toast.
		PlatformAnswers(MainSubID.ASS_MAIN_LOGON_REGISTER, MainSubID.UI_MAIN_ID_LOGONPLAZA, MainSubID.ASS_MAIN_REGISTER_FAILURE,
			new CMD_PS_LoginLost { iLoginLost = (byte)EM_LogonFaild.LOGON_ERROR_ACCOUNT_EXISTS });
		Register("new_user", "123456", "123456");
		Assert.True(RunUntil(() => BoxText() == "账户名已存在"));

		// the sample platform registers and logs in
		StandInServers.Platform.Script = ReplyScript.Load(System.IO.Path.Combine(SampleServe, "replies.json"))["platform"];
		Click("MessageBox/btnOK");
		Register("new_user", "123456", "123456");
		WaitFor("ServerListPanel/m_goGrid/Server1");
		// The last register frame carries the account as text and the password as its MD5 string;
		// the sample then validates user 10003.
		CMD_PS_Register sent = PlatformReceived().Last(f => f.Sub == (uint)MainSubID.ASS_MAIN_LOGON_REGISTER).As<CMD_PS_Register>();
		Assert.Equal("new_user", Converter.Bytes2String(sent.cUserAccount));
		Assert.Equal(ToolEncode.GetMd5("123456"), Converter.Bytes2String(sent.cUserPassWord));
		Assert.Equal(10003u, PlayerInfo.m_validate.iUserID);
	}

	[Fact]
	public void AccountLoginAndServerChoiceEnterTheTown()
	{
		EnterTown();
		// Index 0 is the account login, because EnterTown sends nothing to the platform before it.
		CMD_PS_Login login = PlatformReceived()[0].As<CMD_PS_Login>();
		Assert.Equal("tester01", Converter.Bytes2String(login.cUserAccount));
		Assert.Equal(ToolEncode.GetMd5("123456"), Converter.Bytes2String(login.cUserPassWord));
		// the enter messages are in the player's data, and the town came through the loading scene
		Assert.Equal(10001u, PlayerData.MyData.UserID);
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(MY_DATA.MASTER);
		Assert.Equal("领主", Converter.Bytes2String(master.cNickName));
		Assert.Equal(1000, master.iGold);
		Assert.True(PlayerData.MyData.GetData<CMD_G_BattleStatusData>(MY_DATA.BATTLE_STATUS).iFightingPower > 0);
		Assert.Equal("Town", Loading.NextLevelName);
		Assert.True(EnterGame.LoginSuc);
	}

	[Fact]
	public void LoginFailureShowsItsMessageAndTheLoginPanelAgain()
	{
		StartGame();
		PlatformAnswers(MainSubID.ASS_MAIN_LOGON_ACCOUNTS, MainSubID.UI_MAIN_ID_LOGONPLAZA, MainSubID.ASS_MAIN_LOGON_FAILURE,
			new CMD_PS_LoginLost { iLoginLost = (byte)EM_LogonFaild.LOGON_ERROR_ACCOUNT_OR_PASSWORD });
		AccountLogin("tester01", "badpass1");
		// The message ends with VersionDefine's service phone number, and the platform connection
		// is closed once the box shows.
		Assert.True(RunUntil(() => BoxText() == "账号若无法正常登陆请使用快速登陆，或联系客服" + VersionDefine.m_strTEL));
		WaitFor("AccountLoginPanel/m_btLogin");
		Assert.Equal(NetState.NSNetClose, PlatformServer.GetNS());

		// an account name longer than 32 characters (a vendor's) goes as CMD_PS_LoginEx
		string strLong = new string('v', 40);
		// ConnectPlatform runs the login callback once connected; this frame is the platform's
		// second, after the failed login.
		PlatformServer.ConnectPlatform(() => PlatformServer.SendLoginInfo(strLong, ToolEncode.GetMd5("123456")));
		Assert.True(RunUntil(() => PlatformReceived().Length == 2));
		Assert.Equal(strLong, PlatformReceived()[1].As<CMD_PS_LoginEx>().cUserAccount);
	}

	[Fact]
	public void FastLoginWithTheMachineAccountThenBindIt()
	{
		StartGame();
		Click("StartLoginPanel/m_btStart");
		WaitFor("ServerListPanel/m_goGrid/Server0");
		// The start button logs in fast with the machine account, so the first frame's sub id is
		// the fast-login request.
		Frame fast = PlatformReceived()[0];
		Assert.Equal((uint)MainSubID.ASS_MAIN_LOGON_FAST_ACCOUNTS, fast.Sub);
		Assert.Equal(PlayerInfo.GetMachineAccount(), Converter.Bytes2String(fast.As<CMD_PS_FastLogin>().cUserAccount));
		Assert.Equal(E_FastLoginState.eFastLogin, PlayerInfo.GetFastLoginState());

		// back at the start panel, the machine account can be bound to a name and password
		Application.LoadLevel(GameLauncher.LOGIN_SCENE);
		Click("StartLoginPanel/m_btBind");
		Type("BindAccount/m_inputAccount", "mybind01");
		Type("BindAccount/m_inputPassword1", "654321");
		Type("BindAccount/m_inputPassword2", "654321");
		Click("BindAccount/m_btBind");
		Assert.True(RunUntil(() => BoxText() == "账号绑定成功！"));
		byte[] bind = PlatformReceived().Last().Data;
		// Besides sending the frame, a successful bind sets the state to bound and makes the new
		// name the remembered account.
		Assert.Equal(new[] { PlayerInfo.GetMachineAccount(), "mybind01", ToolEncode.GetMd5("654321") }, new[] { Text(bind, 0, 33), Text(bind, 33, 33), Text(bind, 66, 33) });
		Assert.Equal(E_FastLoginState.eBinded, PlayerInfo.GetFastLoginState());
		Assert.Equal("mybind01", PlayerInfo.m_strAccount);

		// Here the reply body is a single byte, the BindAccount_Repet code, which the client shows
		// as the account-exists message.
		PlatformAnswers(MainSubID.ASS_MAIN_LOGON_BIND_ACCOUNTS, MainSubID.UI_MAIN_ID_LOGONPLAZA, MainSubID.ASS_MAIN_RETURN_BIND, (byte)EM_BindAccount.BindAccount_Repet);
		Click("MessageBox/btnOK");
		Click("BindAccount/m_btBind");
		Assert.True(RunUntil(() => BoxText() == "账户名已存在"));
	}

	static bool Waiting()
	{
		// GameObject.Find only finds active objects, so this is true only while the waiting mark
		// is shown.
		return GameObject.Find("NetWaiting") != null;
	}

	static void GamePush(CMD_GAME main, CMD_GAME sub, byte[] data)
	{
		StandInServers.Game.Push((uint)main, (uint)sub, data);
	}

	[Fact]
	public void PlatformLossReconnectsThenAsksForTheNetwork()
	{
		StartGame();
		// The platform is stopped before the click, so every connection attempt fails.
		StandInServers.Platform.Stop();
		Click("StartLoginPanel/m_btStart");
		Assert.True(RunUntil(() => Waiting() && GameObject.Find("NetWaiting/lbText").GetComponent<UILabel>().text == "奋力连接中....."));
		// three reconnects, 3 s apart
		Assert.True(RunUntil(() => BoxText() == "请确保网络正常后再登录游戏!", 600));
		Assert.InRange(Time.time, 12, 14);
		Assert.False(Waiting());
	}

	[Fact]
	public void MaintenanceAndRepeatLoginStopTheLogin()
	{
		StartGame();
		// Maintenance answers the fast login with a toast, closes the platform link and leaves the
		// start panel in place.
		PlatformAnswers(MainSubID.ASS_MAIN_LOGON_FAST_ACCOUNTS, MainSubID.UI_MAIN_ID_LOGONPLAZA, MainSubID.ASS_MAIN_SERVER_MAINTAIN);
		Click("StartLoginPanel/m_btStart");
		Assert.True(RunUntil(() => ToastText() == "服务器正在维护！"));
		Assert.Equal(NetState.NSNetClose, PlatformServer.GetNS());
		Assert.NotNull(GameObject.Find("StartLoginPanel"));

		// The repeat-login reply uses the game-room login main id but still comes from the
		// platform; it sends the player back to the start panel and removes the account panel.
		PlatformAnswers(MainSubID.ASS_MAIN_LOGON_ACCOUNTS, MainSubID.MDM_GR_LONGIN, MainSubID.SUB_SR_LOGON_REPEAT);
		AccountLogin("tester01", "123456");
		Assert.True(RunUntil(() => BoxText() == "账号在其他地方登陆"));
		WaitFor("StartLoginPanel/m_btStart");
		Assert.Null(GameObject.Find("AccountLoginPanel"));
	}

	[Fact]
	public void ServerDrivenSyncAndGameServerLoss()
	{
		EnterTown();
		GamePush(CMD_GAME.MAIN_G_CTRL_UI, CMD_GAME.SUB_G_TOAST_CONTENT, System.Text.Encoding.UTF8.GetBytes("活动开始了"));
		Assert.True(RunUntil(() => ToastText() == "活动开始了"));
		// the player's data: user id, then (type, data) entries; resource 1 is gold, 4 food
		byte[] sync = new[] { 10001, (int)GuideLack.ELackType.ELT_RES, 1, 1500, (int)GuideLack.ELackType.ELT_RES, 4, 20 }.SelectMany(BitConverter.GetBytes).ToArray();
		GamePush(CMD_GAME.MAIN_G_SYNC_DATA, CMD_GAME.SUB_G_PLAYER_DATA, sync);
		Assert.True(RunUntil(() => PlayerData.MyData.GetData<CMD_G_MasterData>(MY_DATA.MASTER).iGold == 1500));
		Assert.Equal(20, PlayerData.MyData.GetData<CMD_G_MasterData>(MY_DATA.MASTER).iFood);

		// When the game server is lost, a box appears; pressing OK returns to the start panel and
		// clears both the player data and the login flag.
		StandInServers.Game.Stop();
		Assert.True(RunUntil(() => BoxText() == "与游戏服务器的连接已断开,请重新登录"));
		Click("MessageBox/btnOK");
		WaitFor("StartLoginPanel/m_btStart");
		Assert.Null(PlayerData.MyData);
		Assert.False(EnterGame.LoginSuc);
	}

	[Fact]
	public void SettingsSetTheVolumesAndSwitchAccount()
	{
		EnterTown();
		Click("MainUI/Button - Setting");
		Setting setting = WaitFor("WndSetting").GetComponent<Setting>();
		Assert.True(setting.cbBgm.isChecked && setting.cbSfx.isChecked);
		// Each checkbox click toggles its channel: unchecking sets the volume to 0, and checking
		// sfx again restores it to 1.
		Click("WndSetting/cbBgm");
		Click("WndSetting/cbSfx");
		Assert.Equal(0f, AudioMain.MusicVolume);
		Assert.Equal(0f, AudioMain.SoundVolume);
		Click("WndSetting/cbSfx");
		Assert.Equal(1f, AudioMain.SoundVolume);

		// the town runs to the frame's end without the player's data (nothing of it may throw); the loading scene's tip
		// fits its help line
		List<string> log = new List<string>();
		// Every log line is collected while switching accounts, and the hook is cleared before the
		// asserts so that later logging does not keep adding to this list.
		Debug.s_onLog = log.Add;
		Click("WndSetting/m_btSwitchAccount");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Loading"));
		LoadingScene loading = UnityEngine.Object.FindObjectOfType<LoadingScene>();
		WaitFor("AccountLoginPanel/m_btLogin");
		Debug.s_onLog = null;
		Assert.DoesNotContain(log, l => l.StartsWith("[exception]"));
		Assert.Equal(25 + 160, loading.spTip.cachedTransform.localScale.x);	// the help line's 25 characters and the margin
		Assert.Equal(GameLauncher.LOGIN_SCENE, Application.loadedLevelName);
		// After the switch, the account panel is filled with the last account and the game-message
		// handler instance is gone.
		Assert.Equal("tester01", GameObject.Find("AccountLoginPanel/m_inputAccount").GetComponent<UIInput>().text);
		Assert.Null(HandleGameNetMessage.HInstance);
	}

	[Fact]
	public void WaitingMarkStaysUntilAnAnswerOfTheRequest()
	{
		StartGame();
		AccountLogin("tester01", "123456");
		// With the game script cleared, the enter request gets no reply, so the waiting mark stays
		// up; one extra step lets the mark appear after the frame arrives.
		StandInServers.Game.Script.Replies.Clear();
		Click("ServerListPanel/m_goGrid/Server0");
		Assert.True(RunUntil(() => StandInServers.Game.Received.Count == 1));
		Engine.Step();
		Assert.True(Waiting());
		// neither a pushed message, nor another answer, nor a first answer of the enter request's success list end it
		GamePush(CMD_GAME.MAIN_G_HEART_BEAT, 0, new byte[0]);
		GamePush(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_MASTER_INFO, Converter.StructToBytes(new CMD_G_MasterData { dwUserID = 10001 }));
		GamePush(CMD_GAME.MAIN_G_CTRL_UI, CMD_GAME.SUB_G_TOAST_CONTENT, System.Text.Encoding.UTF8.GetBytes("hi"));
		Assert.True(RunUntil(() => ToastText() == "hi"));
		Assert.True(Waiting());
		// the end of its failure list does
		GamePush(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FAIL, new byte[0]);
		Assert.True(RunUntil(() => !Waiting()));
		Assert.Equal("无法进入游戏,请重新登录", BoxText());
	}
}
