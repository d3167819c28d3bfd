// The Kakao invite: on the Korean Kakao start of the App Store build the friend list keeps only the Kakao
// button. Its list comes from the platform (the bridge's two friend lists), the game state of those friends from the
// server (2057 window, 2058 states); a friend's invite button counts the invite (2059) and has the platform send the
// message, whose sent callback shows the reward popup.
using System;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;
using static SocialJobTests;

public class SocialKakaoJobTests
{
	[Fact]
	public void SnsInviteKakaoFriend()
	{
		try
		{
			PlayerHost.Start(new PlayerOptions { Country = CountryType.KOREA, Platform = TargetAuthPlatform.Kakao, Purchase = PurchaseType.AppStore,
				WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "social-kakao-" + Guid.NewGuid().ToString("N")) });
			Srv(10001).SnsIds.Add(StandInSettings.PlatformUserId);
			EtceteraBindingAndroid.PlatformFriends[0].Add(new[] { "3000001", "Dana" });
			KakaoLoginPage login = null;
			Assert.True(PlayerHost.RunUntil(() => (login = Find<KakaoLoginPage>()) != null, 3000), "the Kakao login page is shown");
			Frames(2);
			login.startToKakaoBtn.Tap();
			Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the Kakao start reaches the island");

			ManagerBase<UIFullController>.instance.CreateFriendList();
			Frames(3);
			FriendListPage list = Find<FriendListPage>();
			Assert.True(list.mFacebookBtn == null && list.mTStoreBtn == null);
			list.mKaKaoBtn.Tap();
			SNSInvitePage page = null;
			Assert.True(PlayerHost.RunUntil(() => (page = Find<SNSInvitePage>()) != null && page.mScroll.Count == 1, 400));
			IUIListObject dana = page.mScroll.GetItem(0);
			Assert.Equal("3000001", ((SNSInvitePage.Friend)dana.Data).idx);
			dana.transform.FindChild("AppNotInstall/MessageBtn").GetComponent<BTButton>().Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeSNSRewardItem>() != null, 600), "the sent message shows the reward popup");
			Assert.Contains("PlatformSendMassge 3000001", EtceteraBindingAndroid.Calls);
			Assert.True(Srv(10001).SnsSent.ContainsKey("3000001"));
			Assert.Equal(1, Singleton<UserInfo>.instance.snsInfo.inviteTotalCount);
		}
		finally
		{
			EtceteraBindingAndroid.PlatformFriends[0].Clear();
			EtceteraBindingAndroid.Callbacks.Clear();
			PlayerHost.Stop();
		}
	}
}
