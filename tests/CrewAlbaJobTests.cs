// Part-time help (the alba request 2036) from the start: Mina's stone oven (factory02, seed players.json)
// bakes bread for 4 hours (FactoryProductInfo 3), 3 hours of it left, so by the game's own rule (more than an hour of
// work left, FarmInfo.SetPlayerTooltipAlbaImageState) her island shows the alba marker on it. The visit goes by the
// page taps (SocialJobTests.VisitIsland); the pick on the oven is given the way PickController reports one
// (FarmJobTests.Pick). Its own start: the help changes the uses left and Mina's island (CrewMoreJobTests checks them).
using System;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class CrewOvenStart : IDisposable
{
	public CrewOvenStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "crew-alba-" + Guid.NewGuid().ToString("N")) });
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
	}

	public void Dispose() { PlayerHost.Stop(); }
}

public class CrewAlbaJobTests : IClassFixture<CrewOvenStart>
{
	public CrewAlbaJobTests(CrewOvenStart start) { }

	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
	static UserInfo User { get { return Singleton<UserInfo>.instance; } }

	// On Mina's island the oven has the alba marker; its pick offers the help, OK asks for it (2036): one use less,
	// my name on the oven, and on the server my help entry and the helper on Mina's oven.
	[Fact]
	public void AlbaRequestOnAFriendsLongProduct()
	{
		StandInServer.Player me = SocialJobTests.Srv(10001), mina = SocialJobTests.Srv(10002);
		StandInServer.Building oven = mina.Buildings.Single(b => b.Type == Singleton<TableInfo>.instance.GetStructureInfo("factory02").buildingType);
		int uses = me.AlbaAble[0];
		SocialJobTests.VisitIsland(mina.Uidx);
		Assert.Equal(uses, User.GetTodayAlbaCount());
		GameObject obj = ManagerBase<LandMgr>.instance.GetObjectFromIndex(oven.Idx);
		FactoryInfo factory = obj.GetComponent<FactoryInfo>();
		Assert.True(factory.timer.totalTime > 3600 && factory.timer.totalTime <= 10800);
		Assert.True(PlayerHost.RunUntil(() => ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Alba, obj), 60), "the alba marker");

		FarmJobTests.Pick(obj);
		PopupTypeAlba_Req offer = null;
		Assert.True(PlayerHost.RunUntil(() => (offer = Find<PopupTypeAlba_Req>()) != null, 10), "the offer");
		PlayerHost.Step();
		offer.button1.Tap();
		StructureController strCon = obj.GetComponent<StructureController>();
		Assert.True(PlayerHost.RunUntil(() => strCon.playerTooltip != null, 600), "my name on the oven");

		Assert.Equal(User.account.uidx, strCon.playerTooltip.fidx);
		Assert.Equal(User.account.nickname, strCon.playerTooltip.friendName);
		Assert.Equal(uses - 1, User.GetTodayAlbaCount());
		Assert.Contains(User.Alba_MasterList, m => m.UserIdx == mina.Uidx);
		Assert.False(ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Alba, obj));
		Assert.Equal(uses - 1, me.AlbaAble[0]);
		Assert.Contains(me.AlbaMasters, m => m[0] == mina.Uidx && m[2] == oven.Idx);
		Assert.Contains(mina.AlbaSlaves, a => a[0] == oven.Idx && a[1] == me.Uidx);
		Assert.Equal(me.Uidx, oven.Fidx);
		Assert.Equal(me.Nickname, oven.FriendName);
	}
}
