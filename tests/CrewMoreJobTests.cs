// More crew jobs: asking to help (alba) at a friend's building. The start is the in-process one; the seed
// gives the friend Mina a bakery with a half-baked loaf, and the farmer the day's three uses (alba_able).
// The offer needs more than an hour of work left on the building (FarmInfo.SetPlayerTooltipAlbaImageState); the loaf
// (bread 120 s) has less, so the help is refused, which the test checks. The offer and 2036 on a longer product
// (Mina's stone oven, factory02) are CrewAlbaJobTests.
// A visit is driven the way SocialJobTests does it (friend list -> profile -> visit); the pick on the friend's
// building is given the way PickController reports one, and the building's script reads it (FarmInfo.LateUpdate).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandInPlayer;
using StandInServer;
using UnityEngine;
using Xunit;

public class CrewVisitStart : IDisposable
{
	public StandInServer.Player Me, Mina;
	public long Bakery;

	public CrewVisitStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true,
			DataRoot = Path.Combine(Path.GetTempPath(), "crew-visit-" + Guid.NewGuid().ToString("N")) });
		Me = PlayerHost.Server.Data.Find(10001);
		Mina = PlayerHost.Server.Data.Find(10002);
		long now = Commands.Now();
		Bakery = Mina.NextBuildingIdx++;
		Mina.Buildings.Add(new Building { Idx = Bakery, Type = 4, X = 120, Z = 0 });
		Mina.Made.Add(new Made { Building = Bakery, Type = 2, Finish = now + 60, Count = 1, Decay = now + 3660 });
		Me.AlbaAble = new[] { 3, 0, 0 };
		Assert.True(PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000), "the start reaches the island");
		PlayerHost.RunUntil(() => false, 30);
	}

	public void Dispose() { PlayerHost.Stop(); }
}

public class CrewMoreJobTests : IClassFixture<CrewVisitStart>
{
	readonly CrewVisitStart start;

	public CrewMoreJobTests(CrewVisitStart start) { this.start = start; }

	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
	static UserInfo User { get { return Singleton<UserInfo>.instance; } }

	// Friend list -> the friend's box (profile, 2060) -> its visit button (2064, the AnotherLand scene, 2010).
	static void Visit(long fidx)
	{
		ManagerBase<UIFullController>.instance.CreateFriendList();
		PlayerHost.RunUntil(() => false, 3);
		Find<FriendListPage>().GetComponentsInChildren<UIButton>().First(b => b.data is UserInfo.FriendInfo && ((UserInfo.FriendInfo)b.data).fIdx == fidx).Tap();
		ProfilePage page = null;
		Assert.True(PlayerHost.RunUntil(() => (page = Find<ProfilePage>()) != null, 200));
		PlayerHost.RunUntil(() => false, 2);
		FieldInfo input = typeof(AutoSpriteControlBase).GetField("inputDelegate", BindingFlags.Instance | BindingFlags.NonPublic);
		new[] { page.mBtn1, page.mBtn2, page.mBtn3, page.mBtn4 }.First(b => b.gameObject.activeSelf && ((Delegate)input.GetValue(b)).Method.Name == "FriendVisitClick").Tap();
		Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.AnotherLand && LandMgr.instance.isSceneLoaded
			&& ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx == fidx && Find<OtherLandHUD>() != null
			&& LandMgr.instance.GetObjectFromIndex(PlayerHost.Server.Data.Find(fidx).Buildings.Last().Idx) != null, 600), "the friend's island is up");
		PlayerHost.RunUntil(() => false, 5);
	}

	// On Mina's island, with the loaf 60 s from done, the bakery gets no alba marker and its pick offers no help:
	// nothing is asked (no 2036) and the three uses the visit brought (alba_able) are all left, on both sides.
	[Fact]
	public void AlbaNeedsMoreThanAnHourOfWorkLeft()
	{
		Visit(start.Mina.Uidx);
		Assert.Equal(3, User.GetTodayAlbaCount());
		Assert.True(User.IsAlba(start.Mina.Uidx));
		GameObject bakery = ManagerBase<LandMgr>.instance.GetObjectFromIndex(start.Bakery);
		FactoryInfo factory = bakery.GetComponent<FactoryInfo>();
		Assert.True(factory.plantsState == FarmBase.EPlantsState.SPROUT || factory.plantsState == FarmBase.EPlantsState.INTERMEDIATE);
		Assert.True(factory.timer.totalTime < 3600);
		PlayerHost.RunUntil(() => false, 5);
		Assert.False(ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Alba, bakery));
		typeof(PickController).GetField("<clickObj>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ManagerBase<PickController>.instance, bakery);
		typeof(FarmInfo).GetMethod("LateUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(factory, null);
		PlayerHost.RunUntil(() => false, 30);
		Assert.Null(Find<PopupTypeAlba_Req>());
		Assert.Equal(3, User.mAlbaCounter.normal);
		Assert.DoesNotContain(User.Alba_MasterList, m => m.UserIdx == start.Mina.Uidx);
		Assert.Equal(3, start.Me.AlbaAble[0]);
		Assert.Empty(start.Me.AlbaMasters);
		Assert.Empty(start.Mina.AlbaSlaves);
	}
}
