// More social jobs: reading a pearl gift, profile editing, mini-profiles, the lottery and the old drum on a
// friend's island, a blog reply, the followers and friend-of-friends lists, a friend added by SNS id. Same start and
// the same reset as SocialJobTests (one start per class; its helpers are shared).
using System;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class SocialMoreJobTests : IClassFixture<SocialStart>
{
	const long Me = 10001, Mina = 10002, Jun = 10003;

	public SocialMoreJobTests()
	{
		SocialJobTests.CloseMessages();
		OtherLandHUD hud = Find<OtherLandHUD>();
		if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand && hud != null) hud.land.Tap();
		Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.Main && PlayerHost.MainBuilt(), 600));
		foreach (Type page in new[] { typeof(ProfilePage), typeof(PresentPage), typeof(PopupTypeModify), typeof(PopupTypeMiniProfile), typeof(PopupTypeBuyMiniProfile), typeof(FriendListPage), typeof(BoardPage), typeof(FriendOfFriendsPage) })
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(page)) UnityEngine.Object.Destroy(((Component)o).gameObject);
		Frames(2);
	}

	static StandInServer.Player Srv(long uidx) { return SocialJobTests.Srv(uidx); }
	static void Frames(int n) { SocialJobTests.Frames(n); }
	static T Find<T>() where T : UnityEngine.Object { return SocialJobTests.Find<T>(); }

	static ProfilePage OpenMyProfile()
	{
		MainHud.instance.statusInfo.statusButton.Tap();   // the home status panel: my profile, my photo's material
		Assert.True(PlayerHost.RunUntil(() => Find<ProfilePage>() != null, 200));
		Frames(2);
		return Find<ProfilePage>();
	}

	// A pearl gift waiting for this player: the arrived-gift check (1027; what the offer wall's callback runs) opens the
	// present page with it; its close button reads it (1026): gone from the server's list and the client's.
	[Fact]
	public void ReadPearlGift()
	{
		Srv(Me).PearlGifts.Add(new StandInServer.PearlGift { Index = 7, From = Jun, Ment = "37", Msg = "For you", Time = StandInServer.Commands.Now() - 60, Type = 1 });
		try
		{
			Singleton<UserInfo>.instance.CheckPresentPopup();
			Assert.True(PlayerHost.RunUntil(() => Find<PresentPage>() != null, 200));
			Frames(2);
			PresentPage page = Find<PresentPage>();
			Assert.Equal(7, page.info.index);
			Assert.Equal("For you", page.mUserMentTxt.Text);
			Assert.Equal("37", page.mPearlMentTxt.Text);
			Assert.Equal(Srv(Jun).Nickname, page.mFriendName.Text);
			page.mExitBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => Srv(Me).PearlGifts.Count == 0, 200));
			Assert.Null(Find<PresentPage>());
			Assert.DoesNotContain(Singleton<GameInfo>.instance.giftList, g => g.index == 7);
		}
		finally { Srv(Me).PearlGifts.Clear(); }
	}

	// My profile's edit button: the summary step, with its show toggle on.
	static PopupTypeModify OpenProfileEdit(ProfilePage page, out Transform summary)
	{
		page.mProfileModifyBtn.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeModify>() != null, 50));
		Frames(2);
		PopupTypeModify modify = Find<PopupTypeModify>();
		summary = modify.mModifyObjs[(int)PopupTypeModify.ModifyState.ProfileInfo].transform;
		summary.FindChild("InfoToggle").GetComponent<UIStateToggleBtn>().Tap();
		return modify;
	}

	// The profile edit: the gender row, a gender, OK, save (1057); the profile page shows the new gender.
	[Fact]
	public void EditProfileGender()
	{
		int[] before = (int[])Srv(Me).Profile.Clone();
		try
		{
			ProfilePage page = OpenMyProfile();
			Transform summary;
			PopupTypeModify modify = OpenProfileEdit(page, out summary);
			summary.FindChild("Sex").GetComponent<BTButton>().Tap();
			modify.mCurrentObj.transform.FindChild("2").GetComponent<UIRadioBtn>().Tap();   // female
			modify.mOrangeBtn.Tap();                          // OK: back to the summary
			Assert.True(modify.mCurrentObj == summary.gameObject);
			modify.mOrangeBtn.Tap();                          // save
			Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeModify>() == null, 200));
			Assert.Equal(2, Srv(Me).Profile[0]);
			Assert.Equal(1, Srv(Me).Profile[7]);
			Assert.Equal(43f, page.mProfileInfo.transform.FindChild("info2/Sex").GetComponent<SimpleSprite>().width);
		}
		finally { Srv(Me).Profile = before; }
	}

	// The profile edit: the birthday row opens the year, month and day lists, the area row the list of every
	// location; OK leads back to the summary each time.
	[Fact]
	public void EditProfileListsBirthdayAndArea()
	{
		Transform summary;
		PopupTypeModify modify = OpenProfileEdit(OpenMyProfile(), out summary);
		summary.FindChild("Age").GetComponent<BTButton>().Tap();
		Frames(2);
		Assert.Equal(new[] { DateTime.Now.Year - 1899, 12, 31 }, modify.mCurrentObj.GetComponentsInChildren<ModifyProfileScroll>().Select(l => l.Count).ToArray());
		modify.mOrangeBtn.Tap();
		Assert.True(modify.mCurrentObj == summary.gameObject);
		summary.FindChild("Area").GetComponent<BTButton>().Tap();
		Frames(2);
		Assert.Equal(Singleton<LanguageMgr>.instance.GetLocationCount(), modify.mCurrentObj.GetComponentInChildren<ModifyProfileScroll>().Count);
		modify.mOrangeBtn.Tap();
		Assert.True(modify.mCurrentObj == summary.gameObject);
	}

	// My profile's mini-profile button lists the backgrounds (1060); one not owned shows its price, its buy popup buys it
	// (1059); owned, its tap puts it on (1061). The data has one background (Index 1, price 0): it is taken away first.
	[Fact]
	public void BuyAndUseMiniProfile()
	{
		try
		{
			Srv(Me).MiniProfiles.Remove(1);
			Srv(Me).MiniProfile = 0;
			Singleton<UserInfo>.instance.account.miniProfilePicIndex = 0;
			Texture2D t = new Texture2D(4, 4, TextureFormat.RGBA32, false);   // my photo (the page shows it on the cards)
			PlayerHost.Server.Commands.Images["3/10001"] = t.EncodeToPNG();
			Singleton<PictureManager>.instance.photoTex.Remove(Me);
			ProfilePage page = OpenMyProfile();
			Assert.True(PlayerHost.RunUntil(() => page.mPhoto[0].renderer.sharedMaterial != null, 200));
			SocialJobTests.ProfileButton(page, "BuyProfileClick").Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeMiniProfile>() != null, 200));
			Frames(2);
			UIButton item = Find<PopupTypeMiniProfile>().mMiniProfileItem[0];
			Assert.True(item.transform.FindChild("Price").gameObject.activeSelf);
			item.Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeBuyMiniProfile>() != null, 50));
			Frames(2);
			Find<PopupTypeBuyMiniProfile>().mBuyBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeBuyMiniProfile>() == null && item.transform.FindChild("Mark").gameObject.activeSelf, 200));
			Assert.Contains(1, Srv(Me).MiniProfiles);
			item.Tap();
			Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.account.miniProfilePicIndex == 1, 200));
			Assert.Equal(1, Srv(Me).MiniProfile);
		}
		finally
		{
			if (!Srv(Me).MiniProfiles.Contains(1)) Srv(Me).MiniProfiles.Add(1);
			Srv(Me).MiniProfile = 1;
			Singleton<UserInfo>.instance.account.miniProfilePicIndex = 1;
			PlayerHost.Server.Commands.Images.Remove("3/10001");
		}
	}

	// The treasure chest on a friend's island (building chest01): its pick draws the lottery (2024); the gold won comes
	// back in the asset, the chest's spot is used up.
	[Fact]
	public void TreasureChestLotteryOnFriendIsland()
	{
		StandInServer.Building chest = new StandInServer.Building { Idx = 3, Type = 14, X = 80, Z = 0 };
		Srv(Jun).Buildings.Add(chest);
		try
		{
			int gold = Srv(Me).Gold;
			SocialJobTests.VisitIsland(Jun);
			GameObject obj = GameObject.Find("building_social_treasure_001(Clone)");
			Assert.True(ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Treasure, obj));
			typeof(PickController).GetField("<clickObj>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(ManagerBase<PickController>.instance, obj);
			typeof(TreasureChest).GetMethod("Update", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(obj.GetComponent<TreasureChest>(), null);
			Assert.True(PlayerHost.RunUntil(() => !ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Treasure, obj), 200));
			Assert.True(Srv(Me).Gold > gold);
			Assert.Equal(Srv(Me).Gold, Singleton<UserInfo>.instance.account.gold);
			Assert.True(ManagerBase<SpotMgr>.instance.CheckLimitAction(ESpotType.Treasure));
		}
		finally { Srv(Jun).Buildings.Remove(chest); }
	}

	// My own blog post from the guest board opens its page (1045: the post and its replies); the reply button, a text
	// and OK add a reply (1046) that the reloaded page shows; the reply's delete button removes it again.
	[Fact]
	public void BlogReplyOnOwnPost()
	{
		StandInServer.BlogPost post = new StandInServer.BlogPost { Idx = 50, Text = "Sunny day", Time = StandInServer.Commands.Now() - 60 };
		Srv(Me).Blog.Add(post);
		try
		{
			SocialJobTests.VisitIsland(Jun).board.Tap();
			Func<IUIListObject> row = () => Find<BoardPage>() == null ? null : Enumerable.Range(0, Find<BoardPage>().mBlogScrollList.Count).Select(i => Find<BoardPage>().mBlogScrollList.GetItem(i))
				.FirstOrDefault(r => r.Data is UserInfo.BlogInfo && ((UserInfo.BlogInfo)r.Data).blogIndex == 50);
			Assert.True(PlayerHost.RunUntil(() => row() != null, 200));
			row().transform.FindChild("Base").GetComponent<UIButton>().Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<NewBoardPage>() != null && Find<NewBoardPage>().boardScrollList.Count == 1, 200));
			NewBoardPage page = Find<NewBoardPage>();
			page.transform.FindChild("RightObjs/PostButton1").GetComponent<UIButton>().Tap();
			Frames(2);
			PopupTypeBoard popup = Find<PopupTypeBoard>();
			popup.mTextField.Text = "Looks great";
			popup.button1.Tap();
			Assert.True(PlayerHost.RunUntil(() => page.boardScrollList.Count == 2, 300));
			Frames(3);
			Assert.Equal("Looks great", post.Replies.Single().Text);
			Assert.Equal(Me, post.Replies.Single().From);
			Assert.Equal("Looks great", Singleton<UserInfo>.instance.replyInfo.Single().Text);
			Assert.Equal("Looks great", page.boardScrollList.GetItem(1).transform.FindChild("Description/Description").GetComponent<SpriteText>().Text);

			page.boardScrollList.GetItem(1).transform.FindChild("Delete").GetComponent<BTButton>().Tap();   // the reply's delete (1047)
			Assert.True(PlayerHost.RunUntil(() => page.boardScrollList.Count == 1, 300));
			Assert.Empty(post.Replies);
		}
		finally
		{
			Srv(Me).Blog.Remove(post);
			foreach (NewBoardPage p in UnityEngine.Object.FindObjectsOfType(typeof(NewBoardPage))) UnityEngine.Object.Destroy(p.gameObject);
		}
	}

	// The friend list's second tab lists the players who follow this player (2011).
	[Fact]
	public void FollowersList()
	{
		try
		{
			ManagerBase<UIFullController>.instance.CreateFriendList();
			Frames(3);
			FriendListPage list = Find<FriendListPage>();
			Assert.Empty(Singleton<UserInfo>.instance.followerList);   // not fetched yet: the tab asks the server
			list.mFriendCategryTab.First(t => t.name == "2").Tap();
			long[] followers = PlayerHost.Server.Data.Players.Where(p => p.Following.Contains(Me)).Select(p => p.Uidx).OrderBy(f => f).ToArray();
			Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.followerList.Count == followers.Length, 200));
			Frames(2);
			Assert.Equal(followers, Singleton<UserInfo>.instance.followerList.Select(f => f.fIdx).OrderBy(f => f).ToArray());
			Assert.Equal(followers, list.GetComponentsInChildren<UIButton>().Where(b => b.data is UserInfo.FriendInfo).Select(b => ((UserInfo.FriendInfo)b.data).fIdx).Distinct().OrderBy(f => f).ToArray());
		}
		finally
		{
			Find<FriendListPage>().mFriendCategryTab.First(t => t.name == "1").Tap();
			Frames(2);
		}
	}

	// On Mina's island the players she follows came with the visit (2009); her profile's friend-of-friends button lists
	// them, and the add button of one not yet followed adds him (2005).
	[Fact]
	public void AddFriendFromFriendsOfFriend()
	{
		Srv(Me).Following.Remove(Jun);
		Singleton<UserInfo>.instance.RemoveFollowing(Jun);
		try
		{
			SocialJobTests.VisitIsland(Mina);
			SocialJobTests.ProfileButton(SocialJobTests.OpenProfile(Mina), "FriendOfFriendClick").Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<FriendOfFriendsPage>() != null, 50));
			Frames(2);
			BTButton add = Find<FriendOfFriendsPage>().GetComponentsInChildren<BTButton>().Single(b => b.name == "FriendAdd" && ((UserInfo.FriendInfo)b.data).fIdx == Jun);
			Assert.True(add.controlIsEnabled);
			add.Tap();
			Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.GetFollowingByIdx(Jun).fIdx == Jun, 200));
			Assert.Contains(Jun, Srv(Me).Following);
		}
		finally
		{
			if (!Srv(Me).Following.Contains(Jun)) Srv(Me).Following.Add(Jun);
		}
	}

	// The old drum on a friend's island: its pick stamps it (2023); the stamp is on the drum, kept on the friend's
	// island, and the helper gets a heart.
	[Fact]
	public void StampOldDrumOnFriendIsland()
	{
		StandInServer.Building drum = new StandInServer.Building { Idx = 4, Type = 16, X = 80, Z = 40 };
		Srv(Jun).Buildings.Add(drum);
		try
		{
			int hearts = Srv(Me).Heart;
			SocialJobTests.ProfileButton(SocialJobTests.OpenProfile(Jun), "FriendVisitClick").Tap();   // the drum is not one of the island's structures
			Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.AnotherLand && LandMgr.instance.isSceneLoaded
				&& ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx == Jun && Find<DrumController>() != null && Find<OtherLandHUD>() != null, 600));
			Frames(5);
			DrumController d = Find<DrumController>();
			typeof(PickController).GetField("<clickObj>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(ManagerBase<PickController>.instance, d.gameObject);
			typeof(SignBase).GetMethod("Update", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(d, null);
			Assert.True(PlayerHost.RunUntil(() => d.HasSign(Me), 200));
			Assert.Contains(Srv(Jun).Stamps, t => t[0] == 4 && t[1] == Me);
			Assert.Equal(hearts + 1, Srv(Me).Heart);
		}
		finally
		{
			Srv(Jun).Buildings.Remove(drum);
			Srv(Jun).Stamps.RemoveAll(t => t[1] == Me);
		}
	}

	// Frost on a friend's gold statue whose gold is made (the pick on it, 2022): the helper gets a heart, and on Mina's
	// island the gold keeps from now as long as it kept after it was made; the next visit brings that later decay time.
	[Fact]
	public void FrostOnFriendIsland()
	{
		long now = StandInServer.Commands.Now();
		StandInServer.Building statue = new StandInServer.Building { Idx = 4, Type = 10, X = 120, Z = 0 };
		StandInServer.Made gold = new StandInServer.Made { Building = 4, Type = 0, Count = 20, Finish = now - 3000, Decay = now + 600 };
		Srv(Mina).Buildings.Add(statue);
		Srv(Mina).Made.Add(gold);
		try
		{
			int hearts = Srv(Me).Heart;
			SocialJobTests.VisitIsland(Mina);
			StructureController s = LandMgr.instance.GetObjectFromIndex(4).GetComponent<StructureController>();
			Assert.Equal(FarmBase.EPlantsState.COMPLETE, s.farmInfo.plantsState);
			s.farmInfo.ClickEvent();
			Assert.True(PlayerHost.RunUntil(() => Srv(Me).Heart == hearts + 1 && s.enabled, 200));
			Assert.True(gold.Decay >= now + 3600);

			Find<OtherLandHUD>().land.Tap();
			Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.Main && PlayerHost.MainBuilt(), 600));
			SocialJobTests.VisitIsland(Mina);
			Assert.Equal(gold.Decay, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.products[4].decayTime);
		}
		finally
		{
			Srv(Mina).Buildings.Remove(statue);
			Srv(Mina).Made.Remove(gold);
		}
	}

	// The device's SNS layer reports a friend who plays the game by his member id (AddAppFriendFacebookCallback, sent by
	// name to the scene's callback object): 2006 follows the player with
	// that SNS id.
	[Fact]
	public void AddFriendFromSnsCallback()
	{
		Srv(Me).Following.Remove(Mina);
		GameObject native = GameObject.Find("NativeEventCallback");
		try
		{
			native.SendMessage("AddAppFriendFacebookCallback", "1000002");
			Assert.True(PlayerHost.RunUntil(() => ProtocolMgr.instance.friendProtocol.recievedFriendInfo.fIdx == Mina, 200));
			Assert.Equal(2, ProtocolMgr.instance.friendProtocol.recievedFriendInfo.both);
			Assert.Contains(Mina, Srv(Me).Following);
		}
		finally
		{
			if (!Srv(Me).Following.Contains(Mina)) Srv(Me).Following.Add(Mina);
		}
	}
}
