using System.IO;
using UnityEngine;
using Xunit;

// The JSON stand-ins as the game's own code reads them: a server reply through ProtocolMgr, the
// platform SDK's gate and auth JSON through PlatformMgr/SceneController.
public class JsonTests
{
	[Fact]
	public void VisitCountReplyReachesItsHandler()
	{
		int total = -1, today = -1;
		ProtocolMgr.instance.userProtocol.ProcessVisitCountAfterEvent = (t, d) => { total = t; today = d; };

		// As NetworkBase.DoRecieve hands it on: decrypted text with the cipher's zero padding.
		ProtocolMgr.instance.RecieveProcess(new VK.JSONObject("{\"cmd\":1029,\"errno\":0,\"info\":[12,3]}\0\0\0"));

		Assert.Equal(12, total);
		Assert.Equal(3, today);
	}

	[Fact]
	public void PlatformStartSetsGameServerAndRestoresSignIn()
	{
		EngineHost.Reset();
		string resources = Path.Combine(Path.GetTempPath(), "json-tests-resources");
		Directory.CreateDirectory(resources);
		File.WriteAllText(Path.Combine(resources, "CyronexAuths.xml"),
			"<Data><CyronexAuths><CyronexAuth Country=\"JAPAN\" Target=\"Real\" cyronexObjectName=\"CyronexSDK\" " +
			"serverZone=\"zone\" gameCode=\"game\" domain=\"domain\" google_marketCode=\"google\" /></CyronexAuths></Data>");
		string oldResources = EngineHost.ResourcesRoot, oldServer = StandInSettings.GameServer;
		EngineHost.ResourcesRoot = resources;
		StandInSettings.GameServer = "http://127.0.0.1:18777";
		StandInSettings.PlatformSignedIn = true;
		string started = null;
		try
		{
			PlatformMgr.instance.Init(TargetServer.Real, TargetAuthPlatform.Cyronex, CountryType.JAPAN, PurchaseType.GooglePlay);
			// The notification callback is Startup's: it hands the gate JSON to UpdateGateNoticInfo.
			PlatformMgr.instance.StartCyronexSDK(json => GlobalSceneController.instance.UpdateGateNoticInfo(json),
				json => started = json, json => started = "failed");
		}
		finally
		{
			EngineHost.ResourcesRoot = oldResources;
			StandInSettings.GameServer = oldServer;
		}

		Assert.Equal("http://127.0.0.1:18777", GlobalSceneController.instance.mGameServer);
		Assert.True(PlatformMgr.instance.IsAuthorized);
		Assert.Equal("{\"authorized\":true}", started);
		// The auth data went through Boomlagoon.JSON into the Cyronex session.
		Assert.Equal(StandInSettings.PlatformUserId, PlatformMgr.instance.CyronexAuth.userID);
		Assert.Equal("cyronex", PlayerPrefs.GetString("authProvider"));
	}
}
