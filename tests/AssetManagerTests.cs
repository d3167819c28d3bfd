/*
 * Starts a local HTTP server on a free loopback port that answers from an in-memory path-to-bytes
 * table and records every path asked for, then drives AssetManager.Init through EngineHost's frame
 * loop. The first run checks that both bundles and the asset list land in the temporary cache. The
 * second part raises the revision, removes one bundle so the server answers 404, runs Init again,
 * then puts the bundle back and runs a third time to check that the new bytes reach the cache. The
 * listener, the engine state and the temp data root are always torn down in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ClientFrameWork.Asset;
using UnityEngine;
using Xunit;

// The engine stand-in is one static frame loop: tests that drive it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The asset download of AssetManager.Init through the engine stand-in's frame loop.
public class AssetManagerTests
{
	class AssetHost : MonoBehaviour { }

	[Fact]
	public void InitDownloadsTheAssetsIntoTheCacheAndCallsBack()
	{
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]>
		{
			{ "/patch/QUAREVANAsset.xml", Encoding.UTF8.GetBytes(
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><LorvoVio Rev=\"3\"><QUAREVANAssets>" +
				"<QUAREVANAsset AssetName=\"ui_main\" Rev=\"3\" Entity=\"ui\" />" +
				"<QUAREVANAsset AssetName=\"sound_bgm\" Rev=\"2\" Entity=\"sound\" />" +
				"</QUAREVANAssets></LorvoVio>") },
			{ "/patch/QUAREVANPatch.xml", Encoding.UTF8.GetBytes(
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><LorvoVio QUAREVANAssetPatchRev=\"3\"><QUAREVANAssetPatchs /></LorvoVio>") },
			{ "/patch/ui_main.unity3d", new byte[] { 0x55, 0x6E, 0x69, 0x74, 0x79, 0x57, 0x65, 0x62, 1, 2, 3 } },
			{ "/patch/sound_bgm.unity3d", new byte[] { 0x55, 0x6E, 0x69, 0x74, 0x79, 0x57, 0x65, 0x62, 9, 8, 7, 6 } },
		};
		List<string> requested = new List<string>();

		// Binding to port 0 makes the system pick a free port, which is read and released so that
		// HttpListener can take it over.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		// GetContext throws once http.Stop runs in finally, which ends the loop. A path missing
		// from files gets a 404 with an empty body, so removing an entry is how the test makes a
		// download fail.
		Thread server = new Thread(() =>
		{
			while (http.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = http.GetContext(); } catch { return; }
				string path = ctx.Request.Url.AbsolutePath;
				lock (requested) requested.Add(path);
				byte[] body;
				ctx.Response.StatusCode = files.TryGetValue(path, out body) ? 200 : 404;
				body = body ?? new byte[0];
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}) { IsBackground = true };
		server.Start();

		// A fresh folder per run means no cache from an earlier run can make the downloads look
		// already done.
		string dataRoot = Path.Combine(Path.GetTempPath(), "assetmanager-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			EngineHost.Reset();
			EngineHost.DataRoot = dataRoot;
			EngineHost.Platform = RuntimePlatform.Android;
			AssetHost game = new GameObject("Game").AddComponent<AssetHost>();
			bool completed = false;

			AssetManager.instance.Init(game, "http://127.0.0.1:" + port + "/patch", () => completed = true);
			// RunUntil must return true, meaning the completion callback ran within its limit of
			// 3000.
			Assert.True(EngineHost.RunUntil(() => completed, 3000));

			string cache = Application.temporaryCachePath;
			Assert.Equal(files["/patch/ui_main.unity3d"], File.ReadAllBytes(Path.Combine(cache, "ui_main")));
			Assert.Equal(files["/patch/sound_bgm.unity3d"], File.ReadAllBytes(Path.Combine(cache, "sound_bgm")));
			LorvoVioXml saved = XMLUtil.ImportTextAssetText<LorvoVioXml>(File.ReadAllText(Path.Combine(cache, "QUAREVANAsset.xml")));
			Assert.Equal(3, saved.Rev);
			Assert.Equal(new[] { "ui_main", "sound_bgm" }, Array.ConvertAll(saved.List, a => a.AssetName));
			Assert.Equal(1f, AssetManager.instance.GetProgress());
			Assert.Contains("/patch/QUAREVANPatch.xml", requested);

			// A patch to rev 4 whose ui_main is not on the server yet (404): the next start, once it is there, downloads it.
			files["/patch/QUAREVANPatch.xml"] = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(files["/patch/QUAREVANPatch.xml"]).Replace("Rev=\"3\"", "Rev=\"4\""));
			// Every Rev="3" is replaced: the root and ui_main go to 4 while sound_bgm keeps 2, so
			// ui_main is the only asset whose revision changes.
			files["/patch/QUAREVANAsset.xml"] = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(files["/patch/QUAREVANAsset.xml"]).Replace("Rev=\"3\"", "Rev=\"4\""));
			byte[] patched = { 0x55, 0x6E, 0x69, 0x74, 0x79, 0x57, 0x65, 0x62, 4, 4 };
			files.Remove("/patch/ui_main.unity3d");
			completed = false;
			AssetManager.instance.Init(game, "http://127.0.0.1:" + port + "/patch", () => completed = true);
			// Init must still call back even though the ui_main download gets a 404.
			Assert.True(EngineHost.RunUntil(() => completed, 3000));
			files["/patch/ui_main.unity3d"] = patched;
			completed = false;
			AssetManager.instance.Init(game, "http://127.0.0.1:" + port + "/patch", () => completed = true);
			Assert.True(EngineHost.RunUntil(() => completed, 3000));
			// The cached file now holds the new bytes, so the failed download in the second run
			// did not stop the third run from fetching it.
			Assert.Equal(patched, File.ReadAllBytes(Path.Combine(cache, "ui_main")));
		}
		finally
		{
			http.Stop();
			EngineHost.Reset();
			try { Directory.Delete(dataRoot, true); } catch (IOException) { }
		}
	}
}
