using System;
using System.IO;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the town area: entering the town, the lord's data and windows, against the sample game server.
public class TownTests : GameTest
{
	const string UI = "/Anchor/PanelUI/MainUI/";

	public override void Dispose()
	{
		StandInServers.Stop();
		base.Dispose();
	}

	static bool RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) { Engine.Step(); Thread.Sleep(10); }
		return done();
	}

	static string Text(string path) { return GameObject.Find(path).GetComponentInChildren<UILabel>().text; }

	// Enters the game against the sample servers as the server list does, and runs until the town is up.
	void EnterTown()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "samples"))) { dir = Path.GetDirectoryName(dir); }
		StandInServers.Start(Path.Combine(dir, "samples", "serve"), 0, 0, 0);
		PlayerInfo.m_validate.iUserID = 10001;
		HandleGameNetMessage.Connect("127.0.0.1", StandInServers.Game.Port, EnterGame.SendEnter);
		Assert.True(RunUntil(() => MainUI.Singleton != null));
		Engine.Step(2);
	}

	[Fact]
	public void EnteringShowsTheLordAndTheFunctionsHisGradeOpens()
	{
		EnterTown();
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal("领主", Text(UI + "m_lbName"));
		Assert.Equal("5", Text(UI + "m_numGrade"));
		Assert.Equal("1000", Text(UI + "m_lbGold"));
		Assert.Equal("50", Text(UI + "m_lbDiamond"));
		Assert.Equal("500", Text(UI + "m_lbFood"));
		Assert.Equal("80/100", Text(UI + "sldStamina"));
		Assert.Equal(0.5f, MainUI.Singleton.sldExp.sliderValue);
		// the skill opens at grade 3, the battle array and the clan at 6
		Assert.True(MainUI.Singleton.btnSkill.gameObject.activeSelf);
		Assert.False(MainUI.Singleton.btnArray.gameObject.activeSelf);
		Assert.False(MainUI.Singleton.btnClan.gameObject.activeSelf);
	}
}
