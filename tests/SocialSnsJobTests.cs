// SNS invites beyond Facebook: the friend list's Twitter and LINE buttons, from the same in-process start
// as SocialJobTests (its fixture and helpers). The game server stands in for api.twitter.com; LINE is the device's.
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;
using static SocialJobTests;

public class SocialSnsJobTests : IClassFixture<SocialStart>
{
	const long Me = 10001;

	public SocialSnsJobTests(SocialStart start) { new SocialJobTests(); }

	// The Twitter button: the invite window (2057), the sign-in stand-in's Twitter session, the account from
	// verify_credentials bound (1005, type 4), the friends from friends/list and their game state (2058); the invite
	// button of a friend not playing posts "@friend ..." (statuses/update) and counts the invite (2059, type 4).
	[Fact]
	public void SnsInviteTwitterFriend()
	{
		EngineHost.HostMap["api.twitter.com"] = PlayerHost.Server.BaseUrl;
		try
		{
			ManagerBase<UIFullController>.instance.CreateFriendList();
			Frames(3);
			Find<FriendListPage>().mTwitterBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<SNSInvitePage>() != null && Find<SNSInvitePage>().mScroll.Count == 2, 400));
			Assert.True(PlatformMgr.instance.TwitterAuth.bSession);
			Assert.Contains(StandInSettings.PlatformUserId, Srv(Me).SnsIds);
			SNSInvitePage page = Find<SNSInvitePage>();
			IUIListObject ami = Enumerable.Range(0, page.mScroll.Count).Select(i => page.mScroll.GetItem(i)).Single(r => ((SNSInvitePage.Friend)r.Data).idx == "2000001");
			ami.transform.FindChild("AppNotInstall/MessageBtn").GetComponent<BTButton>().Tap();
			Assert.True(PlayerHost.RunUntil(() => Srv(Me).SnsSent.ContainsKey("2000001") && Find<PopupTypeSNSRewardItem>() != null, 600));
			Assert.Contains(PlayerHost.Server.Commands.Tweets, t => t.StartsWith("@2000001 ") && t.EndsWith(" http://game.example/game/game_info.asp?GmCode=1"));
			Assert.Equal(1, Singleton<UserInfo>.instance.snsInfo.inviteTotalCount);
		}
		finally
		{
			EngineHost.HostMap.Remove("api.twitter.com");
			Srv(Me).SnsSent.Clear();
			CloseMessages();
			foreach (PopupTypeSNSRewardItem p in Object.FindObjectsOfType(typeof(PopupTypeSNSRewardItem))) Object.Destroy(p.gameObject);
		}
	}

	// The LINE button: after its second the invite text goes to the LINE app by URL scheme (Android). The device
	// stand-in has no LINE app (the launch answers false), so the LINE invite is not reported to the server (1005).
	[Fact]
	public void SnsInviteLineFriend()
	{
		ManagerBase<UIFullController>.instance.CreateFriendList();
		Frames(3);
		int sns = Srv(Me).SnsIds.Count;
		Find<FriendListPage>().transform.Find("RightObj/LineButton").GetComponent<BTButton>().Tap();
		Assert.True(PlayerHost.RunUntil(() => EtceteraBindingAndroid.Calls.Any(c => c.StartsWith("OpenLineApp line://msg/text/")), 200));
		Frames(10);
		Assert.Equal(sns, Srv(Me).SnsIds.Count);
	}
}
