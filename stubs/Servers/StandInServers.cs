// Stands in for the game's servers: starts the platform, game and patch server stand-ins on 127.0.0.1 from a
// folder holding the reply script (replies.json and any other *.json, keys "platform" and "game") and patches/
// (the patch files).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Servers
{
	public static class StandInServers
	{
		/// <summary>The default ports, which the game's settings file names.</summary>
		public const int PlatformPort = 39001;
		public const int GamePort = 39002;
		public const int PatchPort = 39003;

		public static FrameServer Platform;
		public static FrameServer Game;
		public static PatchServer Patch;

		/// <summary>Starts the three servers (a port of 0 takes any free port; see each server's Port).</summary>
		public static void Start(string dir, int platformPort = PlatformPort, int gamePort = GamePort, int patchPort = PatchPort)
		{
			Stop();
			// every *.json in DIR is a part of the reply script (one a game area), read in name order
			Dictionary<string, ReplyScript> scripts = new Dictionary<string, ReplyScript>();
			foreach (string file in Directory.GetFiles(dir, "*.json").OrderBy(f => f, System.StringComparer.Ordinal))
			{
				foreach (KeyValuePair<string, ReplyScript> part in ReplyScript.Load(file))
				{
					if (!scripts.TryGetValue(part.Key, out ReplyScript all)) { scripts[part.Key] = part.Value; continue; }
					all.OnConnect.AddRange(part.Value.OnConnect);
					foreach (var r in part.Value.Replies) { all.Replies.Add(r.Key, r.Value); }
				}
			}
			scripts.TryGetValue("platform", out ReplyScript platform);
			scripts.TryGetValue("game", out ReplyScript game);
			Platform = new FrameServer("platform", platform);
			Platform.Start(platformPort);
			Game = new FrameServer("game", game);
			Game.Start(gamePort);
			Patch = new PatchServer(Path.Combine(dir, "patches"));
			Patch.Start(patchPort);
		}

		public static void Stop()
		{
			Platform?.Stop();
			Game?.Stop();
			Patch?.Stop();
			Platform = Game = null;
			Patch = null;
		}
	}
}
