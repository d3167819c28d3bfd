// More account jobs: the guest of the Korean Wesocial start joining a member account (1997), and the
// Kakao start deleting its account (1996). Each starts the server and the player in-process, drives the taps, runs
// frames until the reply is handled, and checks the client's and the server's state.
using System;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

// The Korean Wesocial start on a device no account knows: the server's init (1999) answers certification code 2, so
// the login page comes; its OK logs in by the device (platform code 0 sends an empty id and password) and the server
// makes a guest account for the device. On the setting page the guest row (GuestButton) stands where logout was; its
// join opens the member site's web view; when the view closes the device is asked again (1999), now a member's
// (code 1), and the platform code goes to the server (1997, 5 = member); the setting page closes. Before that the guest
// row's logout opens the logout page (LogoutPage), whose logout (1998) brings back the login page.
public class AccountGuestTests
{
	[Fact]
	public void Guest_LoginsByDevice_ThenJoinsAMemberAccount()
	{
		try
		{
			PlayerHost.Start(new PlayerOptions { Country = CountryType.KOREA, Platform = TargetAuthPlatform.Wesocial, WithServer = true,
				GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "account-guest-" + Guid.NewGuid().ToString("N")) });
			int accounts = PlayerHost.Server.Data.Players.Count;
			LoginPanel login = null;
			Assert.True(PlayerHost.RunUntil(() => (login = Account.Find<LoginPanel>()) != null, 3000), "the login page is shown");
			Assert.Equal(2, Account.User.certificationCode);
			Account.Frames(2);
			login.idText.Type("someone");
			login.passText.Type("anything");
			login.loginButton.Tap();
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the guest reaches the island");
			StandInServer.Player guest = PlayerHost.Server.Data.Players.Single(p => p.Uuids.Contains(Account.User.uuid));
			Assert.Equal(accounts + 1, PlayerHost.Server.Data.Players.Count);
			Assert.Equal(guest.Uidx, Account.User.account.uidx);
			Assert.Equal(2, Account.User.certificationCode);

			// The guest row's logout opens the logout page in place of the setting page; its logout (the finger on it)
			// ends the session (1998) and the login page comes back, where the guest logs in by the device again.
			SettingPage page = Account.OpenSettings();
			GuestButton row = page.GetComponentInChildren<GuestButton>();
			Assert.NotNull(row);
			Account.Frames(2);
			Assert.All(new[] { row.joinButton.Text, row.logoutButton.Text }, Assert.NotEmpty);
			row.logoutButton.Tap();
			LogoutPage logout = null;
			Assert.True(Account.Until(() => Account.Find<SettingPage>() == null && (logout = Account.Find<LogoutPage>()) != null, 10));
			Account.Frames(2);
			Assert.All(new[] { logout.joinButton.Text, logout.deleteButton.Text, logout.ment.Text, logout.Ment2Text.Text, logout.Ment3Text.Text }, Assert.NotEmpty);
			typeof(PickController).GetProperty("firstUI").GetSetMethod(true).Invoke(ManagerBase<PickController>.instance, new object[] { logout.deleteButton.gameObject });
			logout.deleteButton.Tap();
			Assert.True(PlayerHost.RunUntil(() => (login = Account.Find<LoginPanel>()) != null, 3000), "the login page comes back");
			Assert.False(PlayerHost.Server.Commands.HasSession(guest.Uidx));
			Account.Frames(2);
			login.idText.Type("someone");
			login.passText.Type("anything");
			login.loginButton.Tap();
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the guest is back on the island");

			page = Account.OpenSettings();
			row = page.GetComponentInChildren<GuestButton>();
			Account.Frames(2);
			EtceteraBindingAndroid.Calls.Clear();
			row.joinButton.Tap();
			Assert.Contains(EtceteraBindingAndroid.Calls, c => c.StartsWith("showWebView ") && c.Contains("userNo=" + guest.Guid));
			// The member site makes the device's account a member's; then the player closes the web view.
			guest.LoginId = "sprout";
			guest.Password = "sprout-pw";
			GameObject.Find("EtceteraManager").SendMessage("dismissingViewController", "");
			Assert.True(Account.Until(() => guest.PlatformCode == 5, 100), "the platform code is sent");
			Assert.Equal(1, Account.User.certificationCode);
			Assert.True(Account.Until(() => Account.Find<SettingPage>() == null, 10));
			Assert.True(ManagerBase<PickController>.instance.enabled);
		}
		finally
		{
			PlayerHost.Stop();
		}
	}
}

// The Kakao start: the login page's Kakao button signs in on the platform, whose callbacks (login, then the user's
// info) send the Kakao login (1400) of the member bound to the platform user; the island is built. On the setting
// page the drop-out row asks twice, then deletes the account (1996); the platform unregisters the app and reports it,
// the game asks the deletion again (the account is gone by then) and goes back to the logo, then the Kakao login page.
public class AccountKakaoTests
{
	[Fact]
	public void Kakao_DeleteAccount()
	{
		try
		{
			PlayerHost.Start(new PlayerOptions { Country = CountryType.KOREA, Platform = TargetAuthPlatform.Kakao, WithServer = true,
				GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "account-kakao-" + Guid.NewGuid().ToString("N")) });
			StandInServer.Player me = PlayerHost.Server.Data.Find(10001);
			me.SnsIds.Add(StandInSettings.PlatformUserId);
			KakaoLoginPage login = null;
			Assert.True(PlayerHost.RunUntil(() => (login = Account.Find<KakaoLoginPage>()) != null, 3000), "the Kakao login page is shown");
			Account.Frames(2);
			login.startToKakaoBtn.Tap();
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the Kakao start reaches the island");
			Assert.Equal(me.Uidx, Account.User.account.uidx);

			SettingPage page = Account.OpenSettings();
			page.mContainer_DropOut.transform.FindChild("Button").GetComponent<BTButton>().Tap();
			PopupTypeWarning ask = null;
			Assert.True(Account.Until(() => (ask = Account.Find<PopupTypeWarning>()) != null, 10));
			Account.Frames(1);
			ask.button1.Tap();
			PopupTypeWarning again = null;
			Assert.True(Account.Until(() => (again = UnityEngine.Object.FindObjectsOfType(typeof(PopupTypeWarning)).Cast<PopupTypeWarning>().FirstOrDefault(b => b != ask)) != null, 10));
			Account.Frames(1);
			Assert.NotNull(PlayerHost.Server.Data.Find(10001));
			again.button1.Tap();
			Assert.True(Account.Until(() => PlayerHost.Server.Data.Find(10001) == null, 100), "the account is deleted");
			Assert.False(PlayerHost.Server.Commands.HasSession(10001));
			Assert.True(Account.Until(() => Account.Find<KakaoLoginPage>() != null, 3000), "back to the Kakao login page");
			Assert.Equal((int)SceneType.Login, Application.loadedLevel);
			Assert.Contains("PlatformUnRegister", EtceteraBindingAndroid.Calls);
			Assert.False(StandInSettings.PlatformSignedIn);
		}
		finally
		{
			EtceteraBindingAndroid.Callbacks.Clear();
			PlayerHost.Stop();
		}
	}
}
