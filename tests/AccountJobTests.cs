// Jobs of the account, settings, push and maintenance. Each class starts the server and the player
// in-process (the seed sets the account's server state before the login), drives the tap the job's entry reaches,
// runs frames until the reply is handled, and checks the client's and the server's state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// One start for the class: the account's nickname holds an underscore, so the island asks for a new one first;
// corn grows on farm 3.
public class AccountStart : IDisposable
{
	public StandInServer.Player Me;
	public List<string> Requests = new List<string>();

	public AccountStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "account-jobs-" + Guid.NewGuid().ToString("N")) });
		PlayerHost.Server.Log = line => { lock (Requests) Requests.Add(line); };
		Me = PlayerHost.Server.Data.Find(10001);
		Me.Nickname = "farmer_1";
		Me.Crops.Add(new StandInServer.Crop { Building = 3, Type = 2, Finish = StandInServer.Commands.Now() + 100, Decay = StandInServer.Commands.Now() + 7300 });
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
	}

	public int Count(int cmd) { lock (Requests) return Requests.Count(l => l.Contains("\"cmd\":" + cmd + ",") || l.Contains("\"cmd\":\"" + cmd + "\"")); }

	// The logout signed the device out of the platform: the next start finds it signed in again.
	public void Dispose() { PlayerHost.Stop(); StandInSettings.PlatformSignedIn = true; }
}

public class AccountDeclarationOrder : ITestCaseOrderer
{
	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
	{
		return cases.OrderBy(c => c.TestMethod.Method.ToRuntimeMethod().MetadataToken);
	}
}

static class Account
{
	public static bool Until(Func<bool> cond, int frames = 600) { return PlayerHost.RunUntil(cond, frames); }
	public static void Frames(int n) { PlayerHost.RunUntil(() => false, n); }
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
	public static UserInfo User { get { return Singleton<UserInfo>.instance; } }
	public static string Etc(int id) { return Singleton<LanguageMgr>.instance.GetEtc(id).explanation; }

	// The HUD's setting button (NavigationMenuBar.SettingButtonClick) opens the setting page.
	public static SettingPage OpenSettings()
	{
		NavigationMenuBar hud = null;
		Assert.True(Until(() => (hud = Find<NavigationMenuBar>()) != null, 100), "the HUD is up");
		hud.setting.Tap();
		SettingPage page = null;
		Assert.True(Until(() => (page = Find<SettingPage>()) != null, 10));
		Frames(2);
		return page;
	}

	public static UIStateToggleBtn Row(SettingPage page, string row)
	{
		GameObject container = row == "BGM" ? page.mContainer_BGM : page.mContainer_EffectSound;
		return container.transform.FindChild("Button").GetComponent<UIStateToggleBtn>();
	}
}

[TestCaseOrderer("AccountDeclarationOrder", "Tests")]
public class AccountJobTests : IClassFixture<AccountStart>
{
	readonly AccountStart start;
	readonly StandInServer.Player me;

	public AccountJobTests(AccountStart s) { start = s; me = s.Me; }

	// The nickname page the island opens for a name with '_': a name the filter table rejects (NickNameFilters "GM")
	// keeps the search off and sends nothing; a name another player has is checked (1024) and refused (OK stays off);
	// a free name is checked, then OK changes it (1025).
	[Fact]
	public void NicknameCheckAndChange()
	{
		NickNameCheck page = null;
		Assert.True(Account.Until(() => (page = Account.Find<NickNameCheck>()) != null, 300), "the nickname page is open");
		Account.Frames(2);
		int checks = start.Count(1024);
		page.searchTextField.Type("TheGM");
		Assert.False(page.searchButton.controlIsEnabled);
		Assert.Equal(Account.Etc(50595), page.enableNick.Text);
		page.searchButton.Tap();
		page.searchTextField.Commit();
		Account.Frames(20);
		Assert.Equal(checks, start.Count(1024));
		Assert.False(page.okayButton.controlIsEnabled);

		page.searchTextField.Type("Mina");
		page.searchButton.Tap();
		Assert.True(Account.Until(() => start.Count(1024) == checks + 1, 100));
		Account.Frames(5);
		Assert.False(page.okayButton.controlIsEnabled);
		Assert.Equal(Account.Etc(50595), page.enableNick.Text);

		page.searchTextField.Type("Harvester");
		Assert.True(page.searchButton.controlIsEnabled);
		page.searchButton.Tap();
		Assert.True(Account.Until(() => page.okayButton.controlIsEnabled, 100), "the free name is accepted");
		Assert.Equal(Account.Etc(50596), page.enableNick.Text);
		page.okayButton.Tap();
		Assert.True(Account.Until(() => Account.User.account.nickname == "harvester", 100));
		Assert.Equal("harvester", me.Nickname);
		PopupTypeWarning done = null;
		Assert.True(Account.Until(() => (done = Account.Find<PopupTypeWarning>()) != null, 10));
		Account.Frames(1);
		done.button1.Tap();
		Account.Frames(30);
		Assert.Null(Account.Find<NickNameCheck>());
	}

	// The profile's memo button opens the memo page; its change button sends the memo (1003), the page closes and
	// the account is asked again (1001), so the account shows the kept memo.
	[Fact]
	public void ChangeMemo()
	{
		MainHud.instance.statusInfo.statusButton.Tap();
		ProfilePage profile = null;
		Assert.True(Account.Until(() => (profile = Account.Find<ProfilePage>()) != null, 100));
		Account.Frames(2);
		profile.mMemoModifyBtn.Tap();
		ChangeMemoPage page = null;
		Assert.True(Account.Until(() => (page = Account.Find<ChangeMemoPage>()) != null, 10));
		Account.Frames(2);
		Assert.Equal(me.Memo, page.memoField.Text);
		page.memoField.Type("Fresh bread every day");
		page.changeBtn.Tap();
		Assert.True(Account.Until(() => Account.Find<ChangeMemoPage>() == null, 100));
		Assert.Equal("Fresh bread every day", me.Memo);
		Assert.Equal("Fresh bread every day", Account.User.account.memo);
		profile.mExitBtn.Tap();
		Account.Frames(10);
	}

	// After the island is built the push token goes to the server (1200); a pause schedules the device's local
	// notice for the growing corn (PushMgr.MakeLocalNotification); a resume asks the server's time (1995).
	[Fact]
	public void PushToken_LocalNotice_TimeSync()
	{
		Assert.True(Account.Until(() => start.Count(1200) > 0, 100), "the push token is sent");
		int syncs = start.Count(1995);
		EtceteraBindingAndroid.Calls.Clear();
		EngineHost.Pause(true);
		string corn = Singleton<LanguageMgr>.instance.GetPushDesc("corn").description;
		Assert.Contains(EtceteraBindingAndroid.Calls, c => c.StartsWith("AddScheduls ") && c.EndsWith("," + corn));
		EngineHost.Pause(false);
		Assert.True(Account.Until(() => start.Count(1995) == syncs + 1, 100), "a resume asks the time");
	}

	// Setting page, push button, the farm row of the push page: the option goes off (kept in the device's
	// preferences) and the eight switches go to the server (1201), which keeps them for the next login.
	[Fact]
	public void PushOption_FarmOff()
	{
		SettingPage settings = Account.OpenSettings();
		settings.mContainer_Push.transform.FindChild("Button").GetComponent<BTButton>().Tap();
		SettingPage_Push page = null;
		Assert.True(Account.Until(() => (page = Account.Find<SettingPage_Push>()) != null, 10));
		Account.Frames(2);
		Assert.True(Singleton<OptionMgr>.instance.GetPlantFarm());
		page.mScrolList.GetItem(0).gameObject.transform.FindChild("Button").GetComponent<UIStateToggleBtn>().Tap();
		Assert.False(Singleton<OptionMgr>.instance.GetPlantFarm());
		Assert.Equal(0, PlayerPrefs.GetInt("mPlantFarm", 1));
		Assert.True(Account.Until(() => me.Push[0] == 0, 100));
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 1, 1 }, me.Push);
		page.exitButton.Tap();
		settings.exitButton.Tap();
		Account.Frames(5);
	}

	// Setting page, logout, OK on the confirmation: the platform signs out, the server ends the session (1998) and
	// the program goes back to the login.
	[Fact]
	public void Logout_BackToTheLogin()
	{
		SettingPage page = Account.OpenSettings();
		page.logoutButton.Tap();
		PopupTypeWarning confirm = null;
		Assert.True(Account.Until(() => (confirm = Account.Find<PopupTypeWarning>()) != null, 10));
		Account.Frames(1);
		Assert.True(PlayerHost.Server.Commands.HasSession(me.Uidx));
		confirm.button1.Tap();
		Assert.True(Account.Until(() => Account.Find<CyronexLoginPage>() != null, 600), "the login page is shown");
		Assert.False(PlayerHost.Server.Commands.HasSession(me.Uidx));
		Assert.Equal(0, Account.User.account.uidx);
		Assert.False(StandInSettings.PlatformSignedIn);
	}
}

// Settings kept across a restart: music and sound effects off on the setting page, and on its graphics page the
// middle quality and the building animations off, are still so after the program starts again on the same device.
public class AccountSettingsTests
{
	[Fact]
	public void SoundAndGraphicsSettings_KeptAcrossARestart()
	{
		string data = Path.Combine(Path.GetTempPath(), "account-settings-" + Guid.NewGuid().ToString("N"));
		try
		{
			PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = data });
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
			SettingPage page = Account.OpenSettings();
			Assert.Equal(0, Account.Row(page, "BGM").StateNum);
			Account.Row(page, "BGM").Tap();
			Account.Row(page, "EffectSound").Tap();
			Assert.False(Singleton<OptionMgr>.instance.GetBGM());
			Assert.False(Singleton<OptionMgr>.instance.GetFxSound());
			page.mContainer_Graphic.transform.FindChild("Button").GetComponent<BTButton>().Tap();
			SettingPage_Graphic graphic = null;
			Assert.True(Account.Until(() => (graphic = Account.Find<SettingPage_Graphic>()) != null, 10));
			Account.Frames(2);
			Assert.True(graphic.mQualityBtns[2].Value);
			graphic.mQualityBtns[1].Tap();
			graphic.mStructureAni.transform.FindChild("Button").GetComponent<UIStateToggleBtn>().Tap();
			Assert.Equal(SystemPerformance.GOOD, Singleton<OptionMgr>.instance.GetGraphic());
			Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
			Assert.False(Singleton<OptionMgr>.instance.GetAnimation());
			graphic.exitButton.Tap();
			page.exitButton.Tap();
			PlayerHost.Stop();

			PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", DataRoot = data });
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the restart reaches the island");
			Assert.False(Singleton<OptionMgr>.instance.GetBGM());
			Assert.False(Singleton<OptionMgr>.instance.GetFxSound());
			Assert.Equal(SystemPerformance.GOOD, Singleton<OptionMgr>.instance.GetGraphic());
			Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
			Assert.False(Singleton<OptionMgr>.instance.GetAnimation());
			page = Account.OpenSettings();
			Assert.Equal(1, Account.Row(page, "BGM").StateNum);
			Assert.Equal(1, Account.Row(page, "EffectSound").StateNum);
		}
		finally
		{
			StandInSettings.Bgm = StandInSettings.Effect = true;
			PlayerHost.Stop();
		}
	}
}

// Maintenance: when the platform gate reports a maintenance window that holds now, the start stops at the
// maintenance notice (no game data is asked for, no login); its OK ends the program.
public class AccountMaintenanceTests
{
	[Fact]
	public void Maintenance_StopsTheStart()
	{
		StandInSettings.MaintenanceBegin = DateTime.Now.AddHours(-1);
		StandInSettings.MaintenanceEnd = DateTime.Now.AddHours(1);
		List<string> requests = new List<string>();
		try
		{
			PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
				DataRoot = Path.Combine(Path.GetTempPath(), "account-maint-" + Guid.NewGuid().ToString("N")) });
			PlayerHost.Server.Log = line => { lock (requests) requests.Add(line); };
			MaintenanceScene notice = null;
			Assert.True(PlayerHost.RunUntil(() => (notice = Account.Find<MaintenanceScene>()) != null, 300), "the maintenance notice is shown");
			PlayerHost.RunUntil(() => false, 200);
			Assert.True(GlobalSceneController.instance.IsMaintenanceStatus);
			Assert.Equal(0, Application.loadedLevel);
			lock (requests) Assert.Empty(requests);
			notice.button1.Tap();
			Assert.True(PlayerHost.Quitting);
		}
		finally
		{
			StandInSettings.MaintenanceBegin = StandInSettings.MaintenanceEnd = null;
			PlayerHost.Stop();
		}
	}
}

// Gate notices: the notices the platform gate reports open on the island (PopupTypeCyronexGate_Notice, one page of
// the GateNoticeScroll per notice, a numbered page button each); "show once a day" keeps today in the device's
// preferences, and the next start does not show them again that day.
public class AccountGateNoticeTests
{
	[Fact]
	public void GateNotices_ShownOnTheIsland_OnceADay()
	{
		StandInSettings.GateNotices.AddRange(new[] { "http://image.game.example/notice/1.png", "http://image.game.example/notice/2.png" });
		string data = Path.Combine(Path.GetTempPath(), "account-notice-" + Guid.NewGuid().ToString("N"));
		try
		{
			PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = data });
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
			PopupTypeCyronexGate_Notice popup = null;
			Assert.True(Account.Until(() => (popup = Account.Find<PopupTypeCyronexGate_Notice>()) != null, 300), "the notices are shown");
			Account.Frames(2);
			Assert.Equal(2, popup.mNoticeScroll.Count);
			Assert.Equal(2, popup.mPageButtonList.Count);
			Assert.Equal(new[] { "1", "2" }, popup.mPageButtonList.Select(b => b.transform.FindChild("Base").GetComponent<BTButton>().Text));
			popup.mShowBtn.Tap();
			Assert.Equal(DateTime.Now.Day.ToString(), PlayerPrefs.GetString("mGateNoticePopup"));
			popup.m_ExitButton.Tap();
			Account.Frames(2);
			Assert.Null(Account.Find<PopupTypeCyronexGate_Notice>());
			PlayerHost.Stop();

			PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", DataRoot = data });
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the restart reaches the island");
			Account.Frames(200);
			Assert.True(GlobalSceneController.instance.isGateNotice);
			Assert.Null(Account.Find<PopupTypeCyronexGate_Notice>());
		}
		finally
		{
			StandInSettings.GateNotices.Clear();
			PlayerHost.Stop();
		}
	}
}
