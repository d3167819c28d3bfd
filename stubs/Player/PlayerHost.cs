// Stand-in of the Unity player: what the host does at launch (settings of the build, the engine stand-in's
// folders and host map, scene 0) and the frame loop. Usable in-process: Start(options), then Step/RunUntil.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace StandInPlayer
{
	public class PlayerOptions
	{
		public CountryType Country = CountryType.JAPAN;
		public TargetAuthPlatform Platform = TargetAuthPlatform.Cyronex;
		public TargetServer Server = TargetServer.Real;
		public PurchaseType Purchase = PurchaseType.GooglePlay;
		public string GameServer;   // default StandInSettings.GameServer
		public string DataRoot = Path.Combine(Directory.GetCurrentDirectory(), "run");
		public bool Fresh;
		public bool WithServer, ServerLog;
		public int Frames;          // 0: until told to quit
		public bool UntilMain;      // stop once the island is built in the Main scene
		public string LoginId, LoginPassword;   // typed into the login page, then its OK button is tapped
		public bool PlatformSignedIn = true;    // the device's platform SDK holds a signed-in user at launch (else its
		                                        // sign-in page comes and the player taps its Cyronex button)
	}

	public static class PlayerHost
	{
		public static PlayerOptions Options;
		public static StandInServer.GameServer Server;
		public static int Frame;
		static bool quit, launched;
		static bool loginTapped;
		static int loginSeenAt = -1;

		// The named hosts of the build's settings, code and data (the patch host of CyronexStartup, the version host
		// of Resources/XMLURLs, the notice/marketing/image hosts of NetworkBase and URLMgr): this run sends them all
		// to the game server, so nothing leaves the machine.
		public static readonly string[] MappedHosts = { "patch.example", "xml.game.example", "viking-image.example", "cdn.game.example",
			"image.game.example", "web.game.example", "check.platform.example", "check.platformtest.example", "game.example",
			"m.platform.example", "m.platformdev.example", "m.platformtest.example", "203.0.113.10", "203.0.113.20",
			"graph.facebook.com", "www.facebook.com", "api.twitter.com", "line.naver.jp", "itunes.apple.com" };

		public static void Start(PlayerOptions o)
		{
			Options = o;
			if (Server != null) { Server.Stop(); Server = null; }   // the last run's, if it was not stopped
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			if (o.WithServer)
			{
				Server = new StandInServer.GameServer();
				if (o.ServerLog) Server.Log = Console.WriteLine;
				// On the port of --game-server when one was given, else on a free port.
				Uri given;
				Server.Start(o.GameServer != null && Uri.TryCreate(o.GameServer, UriKind.Absolute, out given) ? given.Port : 0);
				o.GameServer = Server.BaseUrl;
			}
			o.GameServer = (o.GameServer ?? StandInSettings.GameServer).TrimEnd('/');
			StandInSettings.GameServer = o.GameServer;
			StandInSettings.PlatformSignedIn = o.PlatformSignedIn;
			if (o.Fresh && Directory.Exists(o.DataRoot)) Directory.Delete(o.DataRoot, true);
			Directory.CreateDirectory(o.DataRoot);

			// Every start makes the game's statics new: code of this process may have used them before the first start.
			Relaunch.Reset(o.DataRoot);
			launched = true;
			EngineHost.Platform = RuntimePlatform.Android;
			EngineHost.SceneNames = Scenes.Names;
			EngineHost.HostMap.Clear();
			foreach (string name in MappedHosts) EngineHost.HostMap[name] = o.GameServer;
			EngineHost.SceneLoader = Scenes.Load;
			Scenes.Country = o.Country;
			Scenes.Platform = o.Platform;
			Scenes.Server = o.Server;
			Scenes.Purchase = o.Purchase;
			Frame = 0;
			quit = false;
			loginTapped = false;
			loginSeenAt = -1;
			// A script of the host's own that hears the application quit.
			GameObject host = new GameObject("PlayerHost");
			UnityEngine.Object.DontDestroyOnLoad(host);
			host.AddComponent<QuitListener>();
			Scenes.Load(0);
		}

		// The program ends: the scripts hear OnApplicationQuit and the PlayerPrefs are written, as Unity does on quit.
		public static void Stop()
		{
			if (launched && !quit) Application.Quit();
			PlayerPrefs.Save();
			EngineHost.Reset(Relaunch.Kept());
			if (Server != null) { Server.Stop(); Server = null; }
		}

		public static bool Quitting { get { return quit || EtceteraBindingAndroid.Calls.Contains("killProcess"); } }

		// Told to quit from outside the frame loop (Ctrl+C): the next frame quits the application.
		static volatile bool quitRequested;
		public static void RequestQuit() { quitRequested = true; }

		public static void Step()
		{
			if (quitRequested) { quitRequested = false; Application.Quit(); }
			EngineHost.Step();
			Relaunch.TablesRead();
			Frame++;
			TypeLogin();
		}

		// Runs frames until cond holds, the frame budget is used, or the game quits.
		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; maxFrames <= 0 || i < maxFrames; i++)
			{
				if (cond()) return true;
				if (Quitting) return false;
				Step();
			}
			return cond();
		}

		// The island of the Main scene is built: the land loader made every building the account holds.
		public static bool MainBuilt()
		{
			if (Application.loadedLevel != (int)SceneType.Main || !LandMgr.instance.isSceneLoaded) return false;
			return Singleton<UserInfo>.instance.building.Count > 0 && LandMgr.instance.structureList.Count >= Singleton<UserInfo>.instance.building.Count;
		}

		// With an id and password given, types them into the login page once it is shown and taps its OK button; when
		// the platform sign-in page is shown, taps its Cyronex button.
		static void TypeLogin()
		{
			if (loginTapped) return;
			CyronexLoginPage signIn = Options.PlatformSignedIn ? null : UnityEngine.Object.FindObjectOfType(typeof(CyronexLoginPage)) as CyronexLoginPage;
			if (signIn != null && Frame >= loginSeenAt + 2 && loginSeenAt >= 0)
			{
				loginTapped = true;
				Console.WriteLine("[player] platform sign-in page: tapping Cyronex");
				signIn.startToDordemexBtn.Tap();
				return;
			}
			if (signIn != null) { if (loginSeenAt < 0) loginSeenAt = Frame; return; }
			if (Options.LoginId == null) return;
			LoginPanel page = UnityEngine.Object.FindObjectOfType(typeof(LoginPanel)) as LoginPanel;
			if (page == null) { loginSeenAt = -1; return; }
			if (loginSeenAt < 0) loginSeenAt = Frame;
			if (Frame < loginSeenAt + 2) return;     // its Start has wired the button
			loginTapped = true;
			page.idText.Type(Options.LoginId);
			page.passText.Type(Options.LoginPassword ?? "");
			Console.WriteLine("[player] login page: tapping OK as " + Options.LoginId);
			page.loginButton.Tap();
		}

		class QuitListener : MonoBehaviour
		{
			void OnApplicationQuit() { quit = true; }
		}
	}
}
