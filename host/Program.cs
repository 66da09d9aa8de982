// The start: does the Unity player's part. Starts the stand-in servers, loads the first scene (/GameLauncher),
// runs frames and carries out the commands typed on standard input (see README).
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Servers;
using UnityEngine;

public static class Program
{
	public const string FirstScene = "UpdateScene";

	public static int Main(string[] args)
	{
		string serve = null, scene = FirstScene;
		int platformPort = StandInServers.PlatformPort, gamePort = StandInServers.GamePort, patchPort = StandInServers.PatchPort;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") { Engine.DataPath = Path.GetFullPath(args[i + 1]); }
			if (args[i] == "--serve") { serve = args[i + 1]; }
			if (args[i] == "--scene") { scene = args[i + 1]; }
			if (args[i] == "--platform-port") { platformPort = int.Parse(args[i + 1]); }
			if (args[i] == "--game-port") { gamePort = int.Parse(args[i + 1]); }
			if (args[i] == "--patch-port") { patchPort = int.Parse(args[i + 1]); }
		}
		if (serve != null) { StandInServers.Start(serve, platformPort, gamePort, patchPort); SignInAnswer(serve, MetaData.getString("SDKAPP", string.Empty)); }
		Application.LoadLevel(scene);
		RunFrames(1);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Command(line.Trim())) { break; }
			RunFrames(1);
		}
		StandInServers.Stop();
		return 0;
	}

	/// <summary>The vendor SDK's sign-in answer of the run: in the serve folder's "phone" part, the entry named by the
	/// vendor (the settings' SDKAPP) is the login JSON that the phone's plug-in gives (for UC, the SDK's session id).</summary>
	public static void SignInAnswer(string dir, string vendor)
	{
		foreach (string file in Directory.GetFiles(dir, "*.json"))
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				if (doc.RootElement.TryGetProperty("phone", out JsonElement phone) && phone.TryGetProperty(vendor, out JsonElement login))
				{
					string answer = login.ValueKind == JsonValueKind.String ? login.GetString() : login.GetRawText();
					Phone.Answers["StartLogin"] = answer;
					if (vendor == "UC") { UCGameSdk.Sid = answer; }
				}
			}
		}
	}

	/// <summary>Runs frames at the game's pace, so that sockets and downloads have their time.</summary>
	public static void RunFrames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
		{
			Engine.Step();
			Thread.Sleep((int)(Engine.FrameTime * 1000));
		}
	}

	static GameObject Target(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null) { Console.WriteLine("no active object at " + path); }
		return go;
	}

	/// <summary>One command: click, send, drag, type, key, push, wait, show, quit.</summary>
	public static bool Command(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) { return true; }
		string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		// a path holding spaces is quoted ("/Anchor/PanelUI/MainUI/Button - Bag"); click and show take the rest of the line
		int q = line.IndexOf(" \"");
		if (q > 0 && line.IndexOf('"', q + 2) > 0)
		{
			int e = line.IndexOf('"', q + 2);
			parts = new[] { parts[0], line.Substring(q + 2, e - q - 2), line.Substring(e + 1).Trim() }.Where(p => p.Length > 0).ToArray();
		}
		else if ((parts[0] == "click" || parts[0] == "show") && parts.Length > 2) { parts = new[] { parts[0], parts[1] + " " + parts[2] }; }
		string arg = parts.Length > 1 ? parts[1] : null;
		GameObject go;
		switch (parts[0])
		{
			case "click":
				if ((go = Target(arg)) != null) { go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
				break;
			case "send":
				if ((go = Target(arg)) != null && parts.Length > 2)
				{
					string[] m = parts[2].Split(new[] { ' ' }, 2);
					go.SendMessage(m[0], m.Length > 1 ? m[1] : null, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case "drag":
				// drag FROM TO: a touch pressed on FROM, dragged and released on TO
				GameObject to;
				if ((go = Target(arg)) != null && parts.Length > 2 && (to = Target(parts[2])) != null) { UICamera.Drag(go, to); }
				break;
			case "type":
				if ((go = Target(arg)) != null)
				{
					Component input = go.GetComponent("UIInput");
					if (input != null) { input.GetType().GetProperty("text").SetValue(input, parts.Length > 2 ? parts[2] : string.Empty); }
					else { Console.WriteLine("no UIInput at " + arg); }
				}
				break;
			case "key":
				Engine.KeysThisFrame.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				break;
			case "push":
				// push platform|game MESSAGE: that server stand-in sends one message (as its reply script writes it) to its clients
				FrameServer server = arg == "platform" ? StandInServers.Platform : StandInServers.Game;
				if (server == null || parts.Length < 3) { Console.WriteLine("push: no server or message"); break; }
				try
				{
					using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(parts[2]))
					{
						ReplyScript.Message m = ReplyScript.ToMessage(doc.RootElement);
						server.Push(m.Main, m.Sub, m.Data);
					}
				}
				catch (Exception e) when (e is FormatException || e is System.Text.Json.JsonException || e is InvalidOperationException || e is System.Collections.Generic.KeyNotFoundException)
				{
					Console.WriteLine("push: " + e.Message);
				}
				break;
			case "wait":
				RunFrames(arg == null ? 1 : int.Parse(arg));
				break;
			case "show":
				Console.Write(Engine.Show(arg));
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
		}
		return true;
	}
}
