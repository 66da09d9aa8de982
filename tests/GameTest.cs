using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

// Each test starts from an empty engine with a data folder of its own.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		// The engine is reset before the statics below, which stay alive from one test to the
		// next.
		Engine.Reset();
		Phone.Reset();
		// a new game process: the guide arrow's pause count, the window to reopen, the notice bar's queue (left by an
		// earlier test) start empty, and no city drag
		typeof(GuideArrow).GetField("m_iPause", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		MasterWnd.lastWindow = null;
		ScenceMoveScript.m_bDrag = false;
		((System.Collections.IList)typeof(NoticeShow).GetField("mQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		// A fresh folder each time, so no saved data is carried over from an earlier test.
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "castle-test-" + Guid.NewGuid().ToString("N"));
	}

	public virtual void Dispose()
	{
		// The servers stop before the engine resets.
		StandInServers.Stop();
		Engine.Reset();
	}

	/// <summary>The repository's sample server folder (samples/serve: reply script and patch files).</summary>
	protected static string SampleServe
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			// The walk goes up from the build output folder until the repository's samples/serve
			// turns up.
			while (!Directory.Exists(Path.Combine(dir, "samples", "serve"))) { dir = Path.GetDirectoryName(dir); }
			return Path.Combine(dir, "samples", "serve");
		}
	}

	/// <summary>Runs frames at the game's pace until the condition holds (sockets and downloads run on their own threads).</summary>
	protected static bool RunUntil(Func<bool> done, int iFrames = 300)
	{
		// Each frame sleeps 10 ms so that socket and download threads can progress; 300 frames
		// take at least 3 seconds.
		for (int i = 0; i < iFrames && !done(); i++) { Engine.Step(); Thread.Sleep(10); }
		// The condition is checked once more, so the final state is what gets returned.
		return done();
	}

	/// <summary>Waits for the active object at PATH (as GameObject.Find takes it) and one frame more (its window's Start).</summary>
	protected static GameObject WaitFor(string path)
	{
		Assert.True(RunUntil(() => GameObject.Find(path) != null), "no active object at " + path);
		// The extra frame lets the window's Start run before it is used.
		Engine.Step();
		return GameObject.Find(path);
	}

	/// <summary>Clicks the object at PATH once it is there, as a touch does.</summary>
	protected static void Click(string path)
	{
		WaitFor(path).SendMessage("OnClick");
	}

	/// <summary>Types TEXT into the input field at PATH once it is there.</summary>
	protected static void Type(string path, string text)
	{
		WaitFor(path).GetComponent<UIInput>().text = text;
	}

	/// <summary>Starts the stand-in servers with samples/serve and the game from its first scene (the patch check), and
	/// runs until the login scene shows its start panel.</summary>
	protected static void StartGame()
	{
		StandInServers.Start(SampleServe);
		Application.LoadLevel(Program.FirstScene);
		WaitFor("StartLoginPanel/m_btStart");
	}

	/// <summary>
	/// Starts the stand-in servers with samples/serve and the game from its first scene (the patch check), logs in
	/// with an account through the login screens (start panel: account; account panel: type the account and password,
	/// login; server list: the first server) and runs until the game server's enter messages have loaded "Town"
	/// (through the Loading scene). The sample's game server answers the enter request as user 10001 ("领主").
	/// </summary>
	protected static void EnterTown(string strAccount = "tester01", string strPassword = "123456")
	{
		StartGame();
		Click("StartLoginPanel/m_btAccount");
		Type("AccountLoginPanel/m_inputAccount", strAccount);
		Type("AccountLoginPanel/m_inputPassword", strPassword);
		Click("AccountLoginPanel/m_btLogin");
		Click("ServerListPanel/m_goGrid/Server0");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Town"), "the town was not loaded");
	}
}
