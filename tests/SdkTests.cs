using System;
using System.Collections.Generic;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the sdk area: sign-in through each vendor's SDK control, charging, quitting, Yeepay's card payment.
public class SdkTests : GameTest
{
	/// <summary>
	/// Every line the game logs during this test, in order; assertions search it for the SDK's
	/// return lines and error lines.
	/// </summary>
	readonly List<string> m_log = new List<string>();

	public SdkTests()
	{
		Debug.s_onLog = m_log.Add;
	}

	public override void Dispose()
	{
		Debug.s_onLog = null;
		SdkControl.singleton = null;
		StandInServers.Stop();
		base.Dispose();
	}

	// The vendor's control as the settings would pick it (SdkControl.Get<T>), the sample's sign-in answer on the
	// phone as the host gives it, then the first scene (the patch check) and the login scene, which signs in through the SDK.
	static void SignIn(Type control, string vendor)
	{
		// Activator needs a public parameterless constructor on the control type, and the cast
		// throws if the type is not an SdkControl.
		SdkControl.singleton = (SdkControl)Activator.CreateInstance(control);
		// The answer is registered and the servers started before Init and the first scene, so the
		// sign-in they begin finds both in place.
		Program.SignInAnswer(SampleServe, vendor);
		StandInServers.Start(SampleServe);
		SdkControl.Init();
		Application.LoadLevel(Program.FirstScene);
	}

	// Signs in through the MI SDK (or with the game's own account screens) and enters the town as the sample's lord.
	static void EnterGame(bool bSdk)
	{
		// Without the SDK no control is installed and the base class's own town entry is used.
		if (!bSdk) { EnterTown(); return; }
		SignIn(typeof(MIControl), "MI");
		// Server0 is the first row of the server list; choosing it leads on to the Town level.
		Click("Server0");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Town"));
	}

	/// <summary>
	/// Each row gives the control type, the vendor the sign-in answer is made for, the sub-command
	/// the platform server must receive under main command 20001, and the account that must follow
	/// "Login Return: " in the log.
	/// </summary>
	[Theory]
	[InlineData(typeof(UCLoginControl), "UC", 70u, "uc_20001")]
	[InlineData(typeof(TtdtControl), "TTDT", 106u, "ab_20001")]
	[InlineData(typeof(VGControl), "VG", 92u, "vg_20001")]
	[InlineData(typeof(WDJControl), "WDJ", 94u, "wdj_20001")]
	[InlineData(typeof(WugwanControl), "Fgwan", 102u, "5g_20001")]
	[InlineData(typeof(CommonControl), "Common", 72u, "sdk_10004")]
	[InlineData(typeof(MIControl), "MI", 82u, "mi_20001")]
	[InlineData(typeof(QiHooControl), "QiHoo", 75u, "qh_20001")]
	[InlineData(typeof(CooguoControl), "Cooguo", 96u, "cg_20001")]
	[InlineData(typeof(DianJinControl), "DianJin", 98u, "dj_20001")]
	[InlineData(typeof(DownJoyControl), "DownJoy", 90u, "dl_20001")]
	[InlineData(typeof(IFengControl), "IFeng", 100u, "if_20001")]
	[InlineData(typeof(JiuYiControl), "JiuYi", 80u, "91_20001")]
	[InlineData(typeof(PipawControl), "PipaW", 104u, "pp_20001")]
	[InlineData(typeof(BaiduControl), "DU", 108u, "bd_20001")]
	[InlineData(typeof(BaifubaoControl), "Baifu", 110u, "bfb_20001")]
	[InlineData(typeof(BaoruanControl), "BR", 112u, "br_20001")]
	public void SdkSignInReachesThePlatformAndTheServerList(Type control, string vendor, uint sub, string account)
	{
		SignIn(control, vendor);
		Assert.True(RunUntil(() => GameObject.Find("Server0") != null), "no server list");
		Assert.Contains(StandInServers.Platform.Received, f => f.Main == 20001 && f.Sub == sub);
		Assert.Contains("Login Return: " + account, m_log);
	}

	/// <summary>
	/// The first two rows are vendor error codes that end in a toast; the third is not JSON, so no
	/// toast is checked and a LitJson parse error must be logged instead.
	/// </summary>
	[Theory]
	[InlineData("{\"err\":\"-104\",\"uid\":\"0\",\"session\":\"\"}", "小米账号登出成功！")]
	[InlineData("{\"err\":\"-18006\",\"uid\":\"0\",\"session\":\"\"}", "小米账号正在登陆，请稍后···")]
	[InlineData("not json", null)]
	public void SignInErrorsEndInTheVendorsMessage(string answer, string toast)
	{
		SignIn(typeof(MIControl), "MI");
		Phone.Answers["StartLogin"] = answer;
		Assert.True(RunUntil(() => Phone.Calls.Contains("currentActivity.StartLogin()")));
		// Thirty frames let the answer be handled; NetLogin must be gone in every case.
		Engine.Step(30);
		Assert.Null(GameObject.Find("NetLogin"));
		if (toast != null) { Assert.Equal(toast, UnityEngine.Object.FindObjectOfType<Toast>().lbText.text); }
		else { Assert.Contains(m_log, l => l.StartsWith("[error] LitJson.JsonException")); }
	}

	[Theory]
	[InlineData(true, "currentActivity.StartPay(10, ORDER0001, )")]
	[InlineData(false, "currentActivity.StartSMSPay(10, ORDER0001)")]
	public void ChargeListsTheEntriesAndTheOrderIsAnsweredUnpaid(bool bSdk, string pay)
	{
		EnterGame(bSdk);
		Click("btnCharge");
		// The sample server's three entries; the first is 100 diamonds for 10, against a balance
		// of 50.
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(ChargeEntry)).Length == 3));
		ChargeWnd wnd = UnityEngine.Object.FindObjectOfType<ChargeWnd>();
		ChargeEntry first = wnd.pnClip.GetComponentsInChildren<ChargeEntry>()[0];
		Assert.Equal("100 + 0", first.lbDiamond.text);
		Assert.Equal("10 元", first.lbRMB.text);
		Assert.Equal("50", wnd.lbDiamond.text);

		// SendMessage runs the button's OnClick handler directly rather than through a UI click.
		first.btnBuy.SendMessage("OnClick");
		if (!bSdk) { Click("m_btSMS"); }	// without a vendor SDK: the pay-way dialog
		Assert.True(RunUntil(() => m_log.Contains("SDK Pay Ret: " + Phone.Unpaid)));
		Assert.Contains(StandInServers.Game.Received, f => f.Main == (uint)CMD_GAME.MAIN_G_MASTER_EVENT_CITY && f.Sub == (uint)CMD_GAME.SUB_G_MASTER_CHARGE_ORDER);
		Assert.Contains(pay, Phone.Calls);
		// The order is answered unpaid, so after thirty more frames the balance is still 50.
		Engine.Step(30);
		Assert.Equal(50, TownMain.MasterInfo.iDiamond);
		Assert.Equal("50", wnd.lbDiamond.text);
	}

	[Fact]
	public void EscapeAsksThePhoneThenLogsOutAndQuits()
	{
		EnterGame(true);
		// NetWaiting is shown first to check that Escape also closes it; the quit is only asked on
		// the phone, not yet requested.
		NetWaiting.Show();
		Assert.NotNull(GameObject.Find("/NetWaiting"));
		Engine.KeysThisFrame.Add(KeyCode.Escape);
		Engine.Step();
		Assert.Null(GameObject.Find("/NetWaiting"));
		Assert.Contains("currentActivity.ShowDialog(退出游戏, 确认要退出游戏吗？, 确认, 取消)", Phone.Calls);
		Assert.False(Engine.QuitRequested);

		// "1" confirms the dialog: the net message handler is dropped and the quit is requested.
		GameObject.Find("/AndroidDialog").SendMessage("OnDialogResult", "1");
		Assert.Null(HandleGameNetMessage.HInstance);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void YeepayCardPaymentIsRefusedAndLogged()
	{
		// Only the Yeepay level is loaded, without sign-in; three frames let it submit its card
		// request.
		Application.LoadLevel("Yeepay");
		Engine.Step(3);
		Assert.Contains("非银行卡支付请求提交失败 [8002]卡号密码为空或者数量不相等", m_log);
		Assert.Contains("-卡号密码为空或者数量不相等（使用组合支付时）", m_log);
	}
}
