/*
 * Checks three start-area pieces on their own, with no sign-in: the trace log file, the
 * device-info screen and the loading screen's tip box.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of the start area.
public class StartTests : GameTest
{
	[Fact]
	public void TraceLogAppendsFileAndLine()
	{
		string log = Path.Combine(Application.persistentDataPath, "Trace.log");
		// Emptied first so the text read back holds only this call's line.
		File.WriteAllText(log, string.Empty);
		Trace.Log("hello");
		string line = File.ReadAllText(log);
		Assert.Contains("StartTests.cs:", line);
		Assert.EndsWith("] hello\r\n", line);
	}

	[Fact]
	public void DeviceInfoScreenShowsImeiAndImsi()
	{
		Phone.Answers["getIMEI"] = "867530900000001";
		// Only the IMEI is given an answer here; the IMSI checked below is not set in this test.
		new GameObject("PhoneInfo").AddComponent<TestPhoneInfo>();
		Engine.Step();
		string screen = Engine.Show("/PhoneInfo");
		Assert.Contains("[GUI \"867530900000001\"]", screen);
		Assert.Contains("[GUI \"460000000000001\"]", screen);
	}

	[Fact]
	public void LoadingScreenSizesItsTipBoxToTheHelpText()
	{
		GameObject go = new GameObject("Loading");
		LoadingScene loading = go.AddComponent<LoadingScene>();
		loading.lbHelp = new GameObject("lbHelp").AddComponent<UILabel>();
		loading.lbHelp.font = new GameObject("font").AddComponent<UIFont>();
		loading.lbHelp.text = "[ff0000]Tip[-]: gold\nbuild";
		// A scale of 20 per character and per line, so the expected tip box is 9*20+160 by
		// 2*20+20, that is 340 by 60.
		loading.lbHelp.cachedTransform.localScale = new Vector3(20, 20, 1);
		loading.spTip = new GameObject("spTip").AddComponent<UISlicedSprite>();
		Engine.Step();
		// the widest line is 9 characters once the colour tags are stripped, and there are 2 lines
		Assert.Equal(new Vector3(9 * 20 + 160, 2 * 20 + 20, 1), loading.spTip.cachedTransform.localScale);
	}
}
