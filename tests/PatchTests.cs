/*
 * Runs the update scene against a patch folder created for each test and served by the servers in
 * the Servers namespace, and checks the outcome on the PatchUI. The constructor creates the folder
 * with an empty md5.txt, and Publish writes a file and appends its MD5 line so the list matches
 * what is served. The local StartGame hides the base class's version: it loads UpdateScene
 * directly, steps two frames, and then finds the PatchUI that the asserts read.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the start area: the patch check from the first scene, against the stand-in patch and platform servers.
public class PatchTests : GameTest
{
	/// <summary>
	/// A new temp folder for each test instance keeps one test's patches apart from another's.
	/// </summary>
	readonly string m_serve = Path.Combine(Path.GetTempPath(), "castle-serve-" + Guid.NewGuid().ToString("N"));
	PatchUI m_ui;

	public PatchTests()
	{
		Directory.CreateDirectory(Path.Combine(m_serve, "patches"));
		File.WriteAllText(Path.Combine(m_serve, "patches", "md5.txt"), string.Empty);
	}

	void Publish(string name, string text)
	{
		string path = Path.Combine(m_serve, "patches", name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		// Each line holds the relative name, a space and the MD5 of the written file; after a
		// successful update, the client's own md5.txt equals this file.
		File.AppendAllText(Path.Combine(m_serve, "patches", "md5.txt"), name + " " + PatchChecker.GetMD5(path) + "\n");
	}

	void StartGame()
	{
		Application.LoadLevel("UpdateScene");
		// The two steps let the scene's objects start before PatchUI is looked up.
		Engine.Step(2);
		m_ui = UnityEngine.Object.FindObjectOfType<PatchUI>();
	}

	[Fact]
	public void NothingToUpdateLaunchesTheGame()
	{
		StandInServers.Start(m_serve);
		StartGame();
		Assert.True(RunUntil(() => Application.loadedLevelName == GameLauncher.LOGIN_SCENE));
		Assert.Equal("客户端已经是最新版本，正在启动游戏", m_ui.lbStatus.text);
	}

	[Fact]
	public void UpdateDownloadsTheChangedFilesThenLaunches()
	{
		Publish("data/notice.txt", "new notice");
		// a partial download from an earlier start is resumed from its length
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "data"));
		// The .DL file is the partial download; its 4 bytes make the client request the file from
		// offset 4, as the request log shows.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "data/notice.txt.DL"), "new ");
		StandInServers.Start(m_serve);
		StartGame();
		float maxProgress = 0;
		// The slider is sampled on every poll and the highest value is kept, so progress shown at
		// any frame counts.
		Assert.True(RunUntil(() => { maxProgress = Math.Max(maxProgress, m_ui.sliderUpdate.sliderValue); return Application.loadedLevelName == GameLauncher.LOGIN_SCENE; }));
		Assert.Equal("new notice", File.ReadAllText(Path.Combine(Application.persistentDataPath, "data/notice.txt")));
		Assert.Contains("GET /data/notice.txt from 4", StandInServers.Patch.Requests);
		Assert.True(maxProgress > 0);
		Assert.Equal(File.ReadAllText(Path.Combine(m_serve, "patches/md5.txt")), File.ReadAllText(Path.Combine(Application.persistentDataPath, "md5.txt")));
	}

	[Fact]
	public void FailuresShowTheRetryBoxAndRetryRecovers()
	{
		// No server has been started here, so the update check fails and the retry box appears.
		StartGame();
		Assert.True(RunUntil(() => m_ui.goBox.activeSelf));
		Assert.Equal("检查更新失败，请确认网络状况后重试!", m_ui.lbStatus.text);

		// the server is up, but a listed file is missing on it
		File.WriteAllText(Path.Combine(m_serve, "patches", "md5.txt"), "data/map.txt 0123456789abcdef0123456789abcdef\n");
		StandInServers.Start(m_serve);
		// The box's left button retries the update.
		m_ui.btnLeft.gameObject.SendMessage("OnClick");
		Assert.True(RunUntil(() => m_ui.lbStatus.text == "下载错误，请确认网络状况后重试!"));
		Assert.True(m_ui.goBox.activeSelf);

		File.WriteAllText(Path.Combine(m_serve, "patches", "md5.txt"), string.Empty);
		Publish("data/map.txt", "map");
		m_ui.btnLeft.gameObject.SendMessage("OnClick");
		Assert.True(RunUntil(() => Application.loadedLevelName == GameLauncher.LOGIN_SCENE));
	}

	[Fact]
	public void ReportDeliversTheClientFailFrame()
	{
		StandInServers.Start(m_serve);
		UpdateReport report = new GameObject("Report").AddComponent<UpdateReport>();
		report.Report("127.0.0.1:" + StandInServers.Platform.Port, "patch failed");
		Assert.True(RunUntil(() => { lock (StandInServers.Platform.Received) { return StandInServers.Platform.Received.Count > 0; } }));
		// The client-fail report arrives as frame 20001/151, carrying the operation text.
		Frame f = StandInServers.Platform.Received[0];
		Assert.Equal(20001u, f.Main);
		Assert.Equal(151u, f.Sub);
		Assert.Equal("patch failed", Converter.Bytes2String(f.As<CMD_PS_ClientFail>().cOperation));
	}
}
