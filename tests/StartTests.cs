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
		new GameObject("PhoneInfo").AddComponent<TestPhoneInfo>();
		Engine.Step();
		string screen = Engine.Show("/PhoneInfo");
		Assert.Contains("[GUI \"867530900000001\"]", screen);
		Assert.Contains("[GUI \"460000000000001\"]", screen);
	}
}
