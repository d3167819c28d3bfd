// Stand-in of the Unity player: console entry. Sets the engine stand-in going, loads scene 0 (Startup with the
// inspector settings from the command line) and runs the frame loop.
//   dotnet run --project stubs/Player -- [--country JAPAN|KOREA] [--platform Cyronex|NewWesocial|...] [--server Real|Beta|Alpha]
//     [--purchase GooglePlay|AppStore|TStore] [--game-server http://127.0.0.1:8777] [--with-server [--server-log]] [--data-root DIR] [--fresh]
//     [--frames N] [--until-main] [--id ID --password PW] [--signed-out]
// Without --frames (and --until-main) it runs in real time until Ctrl+C or until the game quits.
using System;
using UnityEngine;

namespace StandInPlayer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			PlayerOptions o = new PlayerOptions();
			for (int i = 0; i < args.Length; i++)
			{
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--country": o.Country = (CountryType)Enum.Parse(typeof(CountryType), next, true); i++; break;
					case "--platform": o.Platform = (TargetAuthPlatform)Enum.Parse(typeof(TargetAuthPlatform), next, true); i++; break;
					case "--server": o.Server = (TargetServer)Enum.Parse(typeof(TargetServer), next, true); i++; break;
					case "--purchase": o.Purchase = (PurchaseType)Enum.Parse(typeof(PurchaseType), next, true); i++; break;
					case "--game-server": o.GameServer = next; i++; break;
					case "--data-root": o.DataRoot = next; i++; break;
					case "--frames": o.Frames = int.Parse(next); i++; break;
					case "--id": o.LoginId = next; i++; break;
					case "--password": o.LoginPassword = next; i++; break;
					case "--with-server": o.WithServer = true; break;
					case "--server-log": o.ServerLog = true; break;
					case "--fresh": o.Fresh = true; break;
					case "--until-main": o.UntilMain = true; break;
					case "--signed-out": o.PlatformSignedIn = false; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
				}
			}
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; PlayerHost.RequestQuit(); };
			PlayerHost.Start(o);
			if (PlayerHost.Server != null) Console.WriteLine("[player] game server on " + PlayerHost.Server.BaseUrl);
			// With no frame count the game runs in real time (a frame per step of the clock) until it is told to quit.
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			bool paced = o.Frames <= 0 && !o.UntilMain;
			bool reached = PlayerHost.RunUntil(() =>
			{
				if (paced) System.Threading.Thread.Sleep(Math.Max(0, (int)(PlayerHost.Frame * EngineHost.FrameStep * 1000 - clock.ElapsedMilliseconds)));
				return o.UntilMain && PlayerHost.MainBuilt();
			}, o.Frames);
			Console.WriteLine("[player] stopped after " + PlayerHost.Frame + " frames in scene " + (SceneType)Application.loadedLevel);
			// The message boxes left open (e.g. a refused login) with their texts.
			foreach (PopupTypeWarning box in UnityEngine.Object.FindObjectsOfType(typeof(PopupTypeWarning)))
				foreach (SpriteText text in box.GetComponentsInChildren<SpriteText>())
					if (!string.IsNullOrEmpty(text.Text)) Console.WriteLine("[player] message box " + text.name + ": " + text.Text.Replace("\n", " "));
			if (PlayerHost.MainBuilt())
				foreach (UserInfo.BuildingInfo b in Singleton<UserInfo>.instance.building)
					Console.WriteLine("[player] building " + b.srvbldgIdx + " type " + b.type + " at " + b.position);
			PlayerHost.Stop();
			return o.UntilMain && !reached ? 1 : 0;
		}
	}
}
