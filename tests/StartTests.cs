// The start: the stand-in server and the player in one process, from scene 0 to the Main scene. The island
// is built from the buildings the server holds for the account, the quest list has been asked for (8000) and the
// marketing page opens (the server's Marketing.txt names the platform). The
// Korean ID/password login through the login page: a wrong password is refused by the server and shown by the code.
using System;
using System.IO;
using System.Linq;
using StandInPlayer;
using Xunit;

public class StartTests
{
	// The day's attendance page opens on entering the island and holds the input: its OK closes it.
	public static void CloseAttendance()
	{
		CheckAttendance page = null;
		if (PlayerHost.RunUntil(() => (page = UnityEngine.Object.FindObjectOfType(typeof(CheckAttendance)) as CheckAttendance) != null && page.info != null, 300))
		{
			page.okButton.Tap();
			PlayerHost.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(CheckAttendance)) == null, 100);
		}
	}

	[Fact]
	public void StartReachesTheIslandTheServerHolds()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")) });
		bool questListAsked = false;
		PlayerHost.Server.Log = line => { if (line.Contains("\"cmd\":8000")) questListAsked = true; };
		try
		{
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the built island");
			StandInServer.Player me = PlayerHost.Server.Data.Find(Singleton<UserInfo>.instance.account.uidx);
			Assert.NotNull(me);
			// Server index, structure type and cell (the server keeps x and z times ten) of every building.
			var held = me.Buildings.Select(b => b.Idx + " " + b.Type + " " + b.X + "," + b.Z).OrderBy(b => b).ToList();
			var built = ManagerBase<LandMgr>.instance.structureList.Select(s => s.mBldgIdx + " " + s.structureInfo.buildingType + " "
				+ Math.Round(s.transform.position.x * 10) + "," + Math.Round(s.transform.position.z * 10)).OrderBy(b => b).ToList();
			Assert.Equal(held, built);
			Assert.True(PlayerHost.RunUntil(() => questListAsked, 300), "the quest list is asked for (8000)");
			Assert.NotNull(MainHud.instance);
			Assert.True(PlayerHost.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(PopupTypeInlineWebView)) != null, 300), "the marketing page opens");
		}
		finally
		{
			PlayerHost.Stop();
		}
	}

	[Fact]
	public void WrongPasswordIsRefusedAndShown()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			Country = CountryType.KOREA, Platform = TargetAuthPlatform.NewWesocial, LoginId = "farmer", LoginPassword = "wrong",
			DataRoot = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N")) });
		try
		{
			PopupTypeWarning box = null;
			Assert.True(PlayerHost.RunUntil(() => (box = UnityEngine.Object.FindObjectOfType(typeof(PopupTypeWarning)) as PopupTypeWarning) != null, 3000),
				"the refusal's message box opens");
			Assert.Equal(SceneType.Login, (SceneType)UnityEngine.Application.loadedLevel);
			Assert.Contains(box.GetComponentsInChildren<SpriteText>(), t => t.Text == "Please re-enter your password");
			Assert.Empty(Singleton<UserInfo>.instance.building);
		}
		finally
		{
			PlayerHost.Stop();
		}
	}
}
