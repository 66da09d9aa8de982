using System;
using System.IO;
using System.Linq;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class TeamTests : GameTest
{
	readonly ITestOutputHelper m_out;
	public TeamTests(ITestOutputHelper o) { m_out = o; }

	public override void Dispose()
	{
		StandInServers.Stop();
		base.Dispose();
	}

	static string Samples()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "samples/serve"))) { dir = Path.GetDirectoryName(dir); }
		return Path.Combine(dir, "samples/serve");
	}

	static bool RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) { Engine.Step(); Thread.Sleep(10); }
		return done();
	}

	static void Enter()
	{
		StandInServers.Start(Samples(), 0, 0, 0);
		PlayerInfo.m_validate.iUserID = 10001;
		HandleGameNetMessage.Connect("127.0.0.1", StandInServers.Game.Port, EnterGame.SendEnter);
		Assert.True(RunUntil(() => EnterGame.LoginSuc));
		Engine.Step(5);
	}

	[Fact]
	public void Scratch()
	{
		Enter();
		CMD_G_MasterData m = TownMain.GetMasterInfo(); m.iGrade = 10; m.iStamina = 100; m.cNickName = new byte[32]; m.dwUserID = 10001; TownMain.SetMasterInfo(m);
		new GameObject("PanelUI 1 Window");
		MasterWnd.Create("TeamDuplicate/WndTeamDuplicate");
		Engine.Step(20); Thread.Sleep(300); Engine.Step(20);
		UnityEngine.Object.FindObjectOfType<WndTeamDuplicate>().mGoRoomList.transform.GetChild(1).gameObject.SendMessage("OnClick");
		Engine.Step(20); Thread.Sleep(300); Engine.Step(20);
		m_out.WriteLine(Engine.Show());
	}
}
