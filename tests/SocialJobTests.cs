// Social jobs: friends, visiting a friend's island, guest board, gifts. One in-process start (server and
// player to the Main scene) per class; each test begins at home with no page open, taps the control the job's page
// binds, runs frames until the reply is handled, and checks the client's state and the server's. A test that
// changes the seed state (who follows or blocks whom) puts it back.
using System;
using System.IO;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class SocialStart : IDisposable
{
	public SocialStart()
	{
		PlayerHost.Start(new PlayerOptions { WithServer = true, GameServer = "http://127.0.0.1:0", Fresh = true, DataRoot = Path.Combine(Path.GetTempPath(), "social-jobs-" + Guid.NewGuid().ToString("N")) });
		PlayerHost.RunUntil(PlayerHost.MainBuilt, 3000);
	}

	public void Dispose() { PlayerHost.Stop(); }
}

public class SocialJobTests : IClassFixture<SocialStart>
{
	const long Me = 10001, Mina = 10002, Jun = 10003;

	// Back home, with the pages and message boxes of the last test closed.
	public SocialJobTests()
	{
		CloseMessages();
		OtherLandHUD hud = Find<OtherLandHUD>();
		if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand && hud != null) hud.land.Tap();
		Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.Main && PlayerHost.MainBuilt(), 600));
		foreach (Type page in new[] { typeof(FriendListPage), typeof(ProfilePage), typeof(BoardPage), typeof(ReqGiftPage), typeof(BlogWritePage), typeof(LatterBox), typeof(FriendSearchPage), typeof(GiftPearlPage), typeof(SNSInvitePage) })
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(page)) UnityEngine.Object.Destroy(((Component)o).gameObject);
		Frames(2);
		Assert.Equal(Me, Singleton<UserInfo>.instance.account.uidx);
	}

	internal static StandInServer.Player Srv(long uidx) { return PlayerHost.Server.Data.Find(uidx); }
	internal static void Frames(int n) { for (int i = 0; i < n; i++) PlayerHost.Step(); }
	internal static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
	static string Etc(int id) { return Singleton<LanguageMgr>.instance.GetEtc(id).explanation; }
	static bool Following(long fidx) { return Singleton<UserInfo>.instance.GetFollowingByIdx(fidx).fIdx == fidx; }

	internal static PopupTypeWarning[] Popups() { return UnityEngine.Object.FindObjectsOfType(typeof(PopupTypeWarning)).Cast<PopupTypeWarning>().ToArray(); }

	// OK on each message box, the queued ones too (GUIControlMgr shows one at a time).
	internal static void CloseMessages()
	{
		Frames(3);
		for (int i = 0; i < 10 && Popups().Length > 0; i++)
		{
			foreach (PopupTypeWarning p in Popups()) p.button1.Tap();
			Frames(3);
		}
	}

	// The friend list (the menu's friend button), then the tap on that friend's box: the profile comes from 2060.
	internal static ProfilePage OpenProfile(long fidx)
	{
		ManagerBase<UIFullController>.instance.CreateFriendList();
		Frames(3);
		FriendListPage list = Find<FriendListPage>();
		Assert.NotNull(list);
		UIButton box = list.GetComponentsInChildren<UIButton>().First(b => b.data is UserInfo.FriendInfo && ((UserInfo.FriendInfo)b.data).fIdx == fidx);
		box.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<ProfilePage>() != null, 200));
		Frames(2);
		return Find<ProfilePage>();
	}

	// The profile's four buttons are laid out per relation; the shown one wired to this handler of ProfilePage.
	internal static UIButton ProfileButton(ProfilePage page, string handler)
	{
		System.Reflection.FieldInfo input = typeof(AutoSpriteControlBase).GetField("inputDelegate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		return new[] { page.mBtn1, page.mBtn2, page.mBtn3, page.mBtn4 }.First(b => b.gameObject.activeSelf && ((Delegate)input.GetValue(b)).Method.Name == handler);
	}

	internal static bool FriendLandBuilt(long fidx)
	{
		FriendProtocol.FriendVisitResult visit = ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult;
		return GlobalSceneController.instance.currentScene == SceneType.AnotherLand && LandMgr.instance.isSceneLoaded && visit.info.fIdx == fidx
			&& visit.building != null && LandMgr.instance.structureList.Count >= Srv(fidx).Buildings.Count && Find<OtherLandHUD>() != null;
	}

	// Profile -> visit (2064 check, the AnotherLand scene, 2010) until the friend's island and its HUD are up.
	internal static OtherLandHUD VisitIsland(long fidx)
	{
		ProfileButton(OpenProfile(fidx), "FriendVisitClick").Tap();
		Assert.True(PlayerHost.RunUntil(() => FriendLandBuilt(fidx), 600));
		Frames(5);
		return Find<OtherLandHUD>();
	}

	[Fact]
	public void FriendDeleteAndAddFromProfile()
	{
		ProfilePage page = OpenProfile(Mina);
		ProfileButton(page, "FriendDeleteClick").Tap();                 // delete friend, then the confirm box's OK
		Frames(2);
		Popups().Single().button1.Tap();
		Assert.True(PlayerHost.RunUntil(() => !Following(Mina), 200));
		Assert.DoesNotContain(Mina, Srv(Me).Following);
		CloseMessages();

		ProfileButton(page, "FriendAddClick").Tap();                 // the profile now offers to add her again (2005)
		Assert.True(PlayerHost.RunUntil(() => Following(Mina), 200));
		Assert.Contains(Mina, Srv(Me).Following);
		Assert.Equal(2, Singleton<UserInfo>.instance.GetFollowingByIdx(Mina).both);   // she follows back: mutual
	}

	[Fact]
	public void FriendAddPastTheLimitIsRefusedWith254()
	{
		ProfilePage page = OpenProfile(Mina);
		ProfileButton(page, "FriendDeleteClick").Tap();
		Frames(2);
		Popups().Single().button1.Tap();
		Assert.True(PlayerHost.RunUntil(() => !Following(Mina) && !Srv(Me).Following.Contains(Mina), 200));
		CloseMessages();
		for (int i = 0; Srv(Me).Following.Count < StandInServer.Commands.FriendMax; i++) Srv(Me).Following.Add(90000 + i);

		ProfileButton(page, "FriendAddClick").Tap();
		Assert.True(PlayerHost.RunUntil(() => Popups().Length > 0, 200));
		Assert.Contains(Etc(50606), Popups().Select(p => p.explamation.Text));   // ProtocolMgr's message for 254
		Assert.False(Following(Mina));
		Assert.DoesNotContain(Mina, Srv(Me).Following);
		Assert.Equal(StandInServer.Commands.FriendMax, Srv(Me).Following.Count);

		Srv(Me).Following.RemoveAll(f => f >= 90000);     // below the limit again: the same tap adds her
		CloseMessages();
		ProfileButton(page, "FriendAddClick").Tap();
		Assert.True(PlayerHost.RunUntil(() => Following(Mina) && Srv(Me).Following.Contains(Mina), 200));
	}

	[Fact]
	public void VisitFriendIslandAndGoHome()
	{
		int visits = Srv(Jun).VisitTotal;
		OtherLandHUD hud = VisitIsland(Jun);
		Assert.Equal(Jun, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.info.fIdx);
		Assert.Equal(Srv(Jun).Buildings.Count, ProtocolMgr.instance.friendProtocol.recievedFriendVisitResult.building.Count);
		Assert.Equal(visits + 1, Srv(Jun).VisitTotal);
		Assert.Equal(Jun, Srv(Me).Visited.Last());

		hud.land.Tap();                                   // home
		Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.Main && PlayerHost.MainBuilt(), 600));
		Assert.Equal(Srv(Me).Buildings.Count, LandMgr.instance.structureList.Count);
	}

	// A dead crop on the friend's farm gets the revival mark; the farm's pick sends the revival (2020). A ranch's spoilt
	// milk is revived the same way (2021), and the ranch can be picked again after it.
	[Fact]
	public void HelpReviveDeadCropOnFriendIsland()
	{
		long now = StandInServer.Commands.Now();
		StandInServer.Crop crop = new StandInServer.Crop { Building = 2, Type = 1, Finish = now - 7200, Decay = now - 3600 };
		StandInServer.Building ranchBuilding = new StandInServer.Building { Idx = 3, Type = 3, X = -60, Z = -60 };
		StandInServer.Made milk = new StandInServer.Made { Building = 3, Type = 1, Count = 1, Finish = now - 7200, Decay = now - 3600 };
		Srv(Jun).Crops.Add(crop);
		Srv(Jun).Buildings.Add(ranchBuilding);
		Srv(Jun).Made.Add(milk);
		try
		{
			int hearts = Srv(Me).Heart;
			VisitIsland(Jun);
			StructureController farm = LandMgr.instance.structureList.OfType<StructureController>().First(c => c.mBldgIdx == crop.Building);
			Assert.Equal(FarmBase.EPlantsState.DEAD, farm.farmInfo.plantsState);
			Assert.True(ManagerBase<SpotMgr>.instance.HasSpot(ESpotType.Revival, farm.gameObject));
			LandMgr.instance.SendRevival(farm);
			Assert.True(PlayerHost.RunUntil(() => farm.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE, 300));
			Assert.True(crop.Decay > now && crop.Finish >= now);
			Assert.Equal(hearts + 1, Srv(Me).Heart);
			Assert.Equal(Srv(Me).Heart, Singleton<UserInfo>.instance.account.heart);

			StructureController ranch = LandMgr.instance.structureList.OfType<StructureController>().First(c => c.mBldgIdx == milk.Building);
			Assert.Equal(FarmBase.EPlantsState.DEAD, ranch.farmInfo.plantsState);
			LandMgr.instance.SendRevival(ranch);
			Assert.True(PlayerHost.RunUntil(() => ranch.farmInfo.plantsState == FarmBase.EPlantsState.COMPLETE, 300));
			Assert.True(milk.Decay > now);
			Assert.True(ranch.enabled && ranch.farmInfo.enabled);
		}
		finally { Srv(Jun).Crops.Remove(crop); Srv(Jun).Buildings.Remove(ranchBuilding); Srv(Jun).Made.Remove(milk); }
	}

	[Fact]
	public void VisitingAUserWhoBlockedYouIsRefused()
	{
		Srv(Jun).Blocked.Add(Me);
		try
		{
			int visits = Srv(Jun).VisitTotal, visited = Srv(Me).Visited.Count;
			ProfileButton(OpenProfile(Jun), "FriendVisitClick").Tap();
			Assert.Empty(Popups());
			Assert.True(PlayerHost.RunUntil(() => Popups().Length == 1, 200));   // 1301: FriendProtocol.Error's message box
			Frames(30);
			Assert.Equal(SceneType.Main, GlobalSceneController.instance.currentScene);
			Assert.Equal(visits, Srv(Jun).VisitTotal);
			Assert.Equal(visited, Srv(Me).Visited.Count);
		}
		finally { Srv(Jun).Blocked.Remove(Me); }
	}

	// On a friend's island the HUD's board button opens the guest board; its write button, text and OK (1016).
	static PopupTypeBoard WriteOnBoard(string text)
	{
		BoardPage board = Find<BoardPage>();
		board.mWriteBoardButton.Tap();
		Frames(2);
		PopupTypeBoard popup = Find<PopupTypeBoard>();
		popup.mTextField.Text = text;
		popup.button1.Tap();
		return popup;
	}

	[Fact]
	public void GuestBoardPost()
	{
		VisitIsland(Jun).board.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<BoardPage>() != null, 50));
		Frames(5);
		WriteOnBoard("Nice island!");
		Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.boardInfo != null && Singleton<UserInfo>.instance.boardInfo.Any(b => b.contents == "Nice island!"), 200));
		StandInServer.BoardEntry entry = Srv(Me).Board.Last();
		Assert.Equal("Nice island!", entry.Text);
		Assert.Equal(Me, entry.From);
		Assert.Equal(Srv(Me).Board.Count, Find<BoardPage>().mBoardScrollList.Count);
	}

	[Fact]
	public void EmptyGuestBoardMessageIsNotSent()
	{
		VisitIsland(Jun).board.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<BoardPage>() != null, 50));
		Frames(5);
		int posts = Srv(Me).Board.Count;
		WriteOnBoard("   ");
		Frames(20);
		Assert.Contains(Popups(), p => p.titleName.Text == Etc(50074));   // BoardPage.BoardAdd's message, no request
		Assert.Equal(posts, Srv(Me).Board.Count);
		Assert.Equal(posts, Singleton<UserInfo>.instance.boardInfo.Count);
	}

	[Fact]
	public void SendWishedGiftFromGiftShip()
	{
		Assert.True(PlayerHost.RunUntil(() => ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult != null, 100));
		Assert.Equal(Mina, ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult.Single().info.fIdx);
		ShipActor ship = UnityEngine.Object.FindObjectsOfType(typeof(ShipActor)).Cast<ShipActor>().First(s => s.shipType == ShipActor.ShipType.Gift);
		ship.OpenGiftGUI();                               // the red ship's tap
		Frames(3);
		ReqGiftPage page = Find<ReqGiftPage>();
		Assert.Equal(1, page.items.Count);
		page.okButton.Tap();                              // send what Mina wished for (2002)
		Assert.True(PlayerHost.RunUntil(() => Srv(Mina).Received.Count == 1, 200));
		Frames(5);
		Assert.Empty(Srv(Me).FriendGifts);
		Assert.Equal(301, Srv(Mina).Received.Single().Item);
		Assert.Equal(Me, Srv(Mina).Received.Single().From);
		Assert.Empty(ProtocolMgr.instance.friendProtocol.recievedFriendGiftListResult);
	}

	// The guest board's blog button (own board): 1051 makes the post and opens the writer page.
	static BlogWritePage OpenBlogWriter(out BoardPage board)
	{
		VisitIsland(Jun).board.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<BoardPage>() != null, 50));
		Frames(5);
		board = Find<BoardPage>();
		board.mWriteBlogBtn.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<BlogWritePage>() != null, 200));
		Frames(2);
		return Find<BlogWritePage>();
	}

	// The writer page's write button fills the post (1043).
	[Fact]
	public void BlogPostFromGuestBoard()
	{
		BoardPage board;
		BlogWritePage writer = OpenBlogWriter(out board);
		writer.mFiled.Text = "Harvest day";
		writer.transform.FindChild("RightObjs/WriteBtn").GetComponent<UIButton>().Tap();
		Assert.True(PlayerHost.RunUntil(() => board.mBlogScrollList.Count > 0 && ((UserInfo.BlogInfo)board.mBlogScrollList.GetItem(0).Data).contents == "Harvest day", 200));
		StandInServer.BlogPost post = Srv(Me).Blog.Last();
		Assert.Equal("Harvest day", post.Text);
		Assert.Equal(post.Idx, ((UserInfo.BlogInfo)board.mBlogScrollList.GetItem(0).Data).blogIndex);
	}

	// The writer's "chosen friends" button opens the friend picker; Mina's box ticked and "select" make the post
	// readable by her only (1043 with read type 2 and her index). The post's page then shows whom it is shared with
	// (2053): Mina.
	[Fact]
	public void BlogPostToAChosenFriend()
	{
		BoardPage board;
		BlogWritePage writer = OpenBlogWriter(out board);
		writer.mSpecialBtn.Tap();
		SelectFriendPage picker = null;
		Assert.True(PlayerHost.RunUntil(() => (picker = Find<SelectFriendPage>()) != null, 20));
		Frames(2);
		picker.GetComponentsInChildren<BTButton>().First(b => b.data is long && (long)b.data == Mina).Tap();
		picker.mSelectBtn.Tap();
		writer.mFiled.Text = "For Mina";
		writer.transform.FindChild("RightObjs/WriteBtn").GetComponent<UIButton>().Tap();
		Assert.True(PlayerHost.RunUntil(() => Srv(Me).Blog.Last().Text == "For Mina", 200));
		Assert.Equal(2, Srv(Me).Blog.Last().ReadType);
		Assert.Equal(Mina.ToString(), Srv(Me).Blog.Last().Allow);

		Assert.True(PlayerHost.RunUntil(() => board.mBlogScrollList.Count > 0 && ((UserInfo.BlogInfo)board.mBlogScrollList.GetItem(0).Data).contents == "For Mina", 200));
		board.mBlogScrollList.GetItem(0).transform.FindChild("Base").GetComponent<UIButton>().Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<NewBoardPage>() != null, 200));
		Frames(5);
		Find<NewBoardPage>().transform.FindChild("LeftObjs/PostButton6").GetComponent<UIButton>().Tap();
		Func<string> shown = () => Find<showSelectedFriend>() == null || Find<showSelectedFriend>().m_itemCon[0] == null ? null : Find<showSelectedFriend>().m_itemCon[0].buttons[0].transform.FindChild("Name").GetComponent<SpriteText>().Text;
		Assert.True(PlayerHost.RunUntil(() => shown() == "Mina", 200));
		UnityEngine.Object.Destroy(Find<showSelectedFriend>().gameObject);
		UnityEngine.Object.Destroy(Find<NewBoardPage>().gameObject);
	}

	// The texts of the talk page's balloons.
	static string[] Talk(LatterBox box)
	{
		return Enumerable.Range(0, box.mScroll.Count).Select(i => box.mScroll.GetItem(i).transform.FindChild("MoveObj/talkText"))
			.Where(t => t != null).Select(t => t.GetComponent<SpriteText>().Text).ToArray();
	}

	// A mutual friend's profile opens the talk page (1036); its send button leaves a letter (1033).
	[Fact]
	public void LetterToFriend()
	{
		StandInServer.BoardEntry hers = new StandInServer.BoardEntry { Idx = 1, From = Mina, Text = "Hi farmer", Time = StandInServer.Commands.Now() - 60 };
		Srv(Me).Letters.Add(hers);
		try
		{
			ProfileButton(OpenProfile(Mina), "WriteMailClick").Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<LatterBox>() != null, 200));
			LatterBox box = Find<LatterBox>();
			Assert.True(PlayerHost.RunUntil(() => Talk(box).Contains("Hi farmer"), 200));   // her letter as a balloon
			Assert.Equal("Hi farmer", Singleton<UserInfo>.instance.recvMessage.Single().contents);
			box.mField.Text = "Hello Mina";
			box.mSendBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => Talk(box).Contains("Hello Mina"), 200));
			StandInServer.BoardEntry mine = Srv(Mina).Letters.Single(l => l.From == Me);
			Assert.Equal("Hello Mina", mine.Text);
			UnityEngine.Object.Destroy(box.gameObject);
		}
		finally
		{
			Srv(Me).Letters.Remove(hers);
			Srv(Mina).Letters.RemoveAll(l => l.From == Me);
		}
	}

	// The HUD's letter button opens the letter box on its conversations (1035): Mina's row with her name and last letter.
	[Fact]
	public void LetterBoxListsTheConversations()
	{
		StandInServer.BoardEntry hers = new StandInServer.BoardEntry { Idx = 2, From = Mina, Text = "See you at the market", Time = StandInServer.Commands.Now() - 60 };
		Srv(Me).Letters.Add(hers);
		try
		{
			ManagerBase<UIFullController>.instance.DestoryQuestPopups();   // the first quest's story, open since the start
			Frames(1);
			MainHud.instance.navi.Letter.Tap();
			LatterBox box = null;
			Assert.True(PlayerHost.RunUntil(() => (box = Find<LatterBox>()) != null && box.mScroll.Count > 0, 200));
			Transform row = box.mScroll.GetItem(0).transform.FindChild("LeftObj");
			Assert.Equal("Mina", row.FindChild("Name").GetComponent<SpriteText>().Text);
			Assert.Equal("See you at the market", row.FindChild("talkText").GetComponent<SpriteText>().Text);
			UnityEngine.Object.Destroy(box.gameObject);
		}
		finally { Srv(Me).Letters.Remove(hers); }
	}

	static byte[] Picture(Color c)
	{
		Texture2D t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
		t.SetPixels(Enumerable.Repeat(c, 16).ToArray());
		return t.EncodeToPNG();
	}

	// My profile's photo slot opens the device's photo picker; the picture it hands back goes to imageUpload.php. A
	// friend's photo comes back from the server's image folder when their box is shown.
	[Fact]
	public void ProfilePhotoUploadAndFriendPhoto()
	{
		ManagerBase<UIFullController>.instance.CreateProfilePage(Me, Singleton<UserInfo>.instance.account.nickname, null);
		Assert.True(PlayerHost.RunUntil(() => Find<ProfilePage>() != null, 200));
		Frames(2);
		ProfilePage page = Find<ProfilePage>();
		page.mPhoto[1].GetComponentInChildren<UIButton>().Tap();
		string picker = EtceteraBindingAndroid.Calls.Last();
		Assert.StartsWith("OpenPhotoPicker ", picker);
		VK.JSONObject chosen = new VK.JSONObject(picker.Substring("OpenPhotoPicker ".Length));
		chosen.AddField("data", Convert.ToBase64String(Picture(Color.red)));
		GameObject.Find("EtceteraManager").SendMessage("OnSaveFinishPhotoCallback", chosen.ToString());
		Assert.True(PlayerHost.RunUntil(() => PlayerHost.Server.Commands.Images.ContainsKey("3/10001_1"), 200));
		Assert.True(Singleton<PictureManager>.instance.HasPhoto(Me, 1));
		CloseMessages();
		UnityEngine.Object.Destroy(page.gameObject);

		PlayerHost.Server.Commands.Images["3/10002"] = Picture(Color.blue);
		Singleton<PictureManager>.instance.photoTex.Remove(Mina);
		ManagerBase<UIFullController>.instance.CreateFriendList();
		Assert.True(PlayerHost.RunUntil(() => Singleton<PictureManager>.instance.HasPhoto(Mina, 0) && Singleton<PictureManager>.instance.GetPhotoTex(Mina, 0).mainTexture.width == 4, 200));
		Assert.Equal(Color.blue, ((Texture2D)Singleton<PictureManager>.instance.GetPhotoTex(Mina, 0).mainTexture).GetPixel(1, 1));
	}

	// A friend's profile photo, tapped, opens enlarged with the same picture; its exit closes it.
	[Fact]
	public void FriendPhotoEnlarged()
	{
		SimpleSprite photo = OpenProfile(Mina).mPhoto[0];
		photo.GetComponentInChildren<UIButton>().Tap();
		PopupTypeDetailPhoto big = null;
		Assert.True(PlayerHost.RunUntil(() => (big = Find<PopupTypeDetailPhoto>()) != null, 20));
		Assert.Same(photo.renderer.material, big.mPhoto.material);
		big.mExitBtn.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeDetailPhoto>() == null, 5));
	}

	// The friend list's sort button: the lowest level first (choice 3) and OK put Jun (level 8) before Mina (level 12).
	[Fact]
	public void FriendListSortedByLevel()
	{
		ManagerBase<UIFullController>.instance.CreateFriendList();
		Frames(3);
		Find<FriendListPage>().mRangeBtn.Tap();
		Frames(2);
		PopUpTypeRange range = Find<PopUpTypeRange>();
		range.mRangeBtn[3].Tap();
		range.mOKbtn.Tap();
		Frames(1);
		Assert.Null(Find<PopUpTypeRange>());
		Assert.Equal(new[] { Jun, Mina }, Singleton<UserInfo>.instance.followingList.Select(f => f.fIdx).Where(f => f == Mina || f == Jun).ToArray());
		TempUtil.SetInt("SortType", 0);
	}

	// The friend list's search button: a name typed into the search page (2008), then the found player's add button
	// (2005); the suggestions tab lists players not yet followed (2013).
	[Fact]
	public void FriendSearchAndAdd()
	{
		const long Sora = 10004;
		try
		{
			ManagerBase<UIFullController>.instance.CreateFriendList();
			Frames(3);
			Find<FriendListPage>().mSearchBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<FriendSearchPage>() != null, 50));
			Frames(3);
			FriendSearchPage search = Find<FriendSearchPage>();
			search.mSearchField.Type("Sora");
			search.mSearchBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => ProtocolMgr.instance.friendProtocol.recievedFriendSearchResult != null && ProtocolMgr.instance.friendProtocol.recievedFriendSearchResult.Count == 1, 200));
			Frames(2);
			BTButton add = search.GetComponentsInChildren<BTButton>().Single(b => b.name == "FriendAdd" && b.data is UserInfo.FriendInfo && ((UserInfo.FriendInfo)b.data).fIdx == Sora);
			add.Tap();
			Assert.True(PlayerHost.RunUntil(() => Following(Sora), 200));
			Assert.Contains(Sora, Srv(Me).Following);
			Assert.False(add.controlIsEnabled);
			CloseMessages();

			Srv(Me).Following.Remove(Sora);
			search.mFriendCategryTab.First(t => t.name == "2").Tap();
			Assert.True(PlayerHost.RunUntil(() => ProtocolMgr.instance.friendProtocol.recievedFriendListResult != null && ProtocolMgr.instance.friendProtocol.recievedFriendListResult.Any(f => f.fIdx == Sora), 200));
			Assert.DoesNotContain(ProtocolMgr.instance.friendProtocol.recievedFriendListResult, f => Srv(Me).Following.Contains(f.fIdx) || f.fIdx == Me);
			UnityEngine.Object.Destroy(search.gameObject);
		}
		finally
		{
			Srv(Me).Following.Remove(Sora);
			Singleton<UserInfo>.instance.RemoveFollowing(Sora);
		}
	}

	// The UI ray's first control under the finger (what GiftPearlPage's amount buttons check before a tap counts).
	static void Touch(AutoSpriteControlBase control)
	{
		typeof(PickController).GetProperty("firstUI").GetSetMethod(true).Invoke(ManagerBase<PickController>.instance, new object[] { control.gameObject });
		control.Tap();
	}

	// On a friend's island (level 10 and enough pearls): the HUD's pearl gift button, an amount, the message box's send
	// (2031): the pearls go to the friend with the message.
	[Fact]
	public void PearlGiftToFriend()
	{
		int level = Srv(Me).Level, pearls = Srv(Me).Pearl, junPearls = Srv(Jun).Pearl;
		Srv(Me).Level = 10;
		Srv(Me).Pearl = 100;
		try
		{
			ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Account);
			Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.account.level == 10 && Singleton<UserInfo>.instance.account.cash == 100, 200));
			VisitIsland(Jun).giftPearlButton.Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<GiftPearlPage>() != null, 50));
			Frames(2);
			GiftPearlPage page = Find<GiftPearlPage>();
			Touch(page.button[0]);                            // 37 pearls
			page.purchaseButton.Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<GiftPearl_Message>() != null, 50));
			Frames(2);
			GiftPearl_Message message = Find<GiftPearl_Message>();
			message.memoField.Type("For you");
			message.btn1.Tap();
			Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.account.cash == 63, 200));
			Assert.Equal(63, Srv(Me).Pearl);
			Assert.Equal(junPearls + 37, Srv(Jun).Pearl);
			StandInServer.PearlGift gift = Srv(Jun).PearlGifts.Single();
			Assert.Equal(Me, gift.From);
			Assert.Equal("For you", gift.Msg);
		}
		finally
		{
			Srv(Me).Level = level;
			Srv(Me).Pearl = pearls;
			Srv(Jun).Pearl = junPearls;
			Srv(Jun).PearlGifts.Clear();
			CloseMessages();
			ProtocolMgr.instance.userProtocol.ReqInfo(UserProtocol.UserInfoOption.Account);
			PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.account.level == level, 200);
		}
	}

	// The profile's favourite and block toggles are sent when the profile closes (2045, 2061); blocking again lifts it.
	[Fact]
	public void FavouriteAndBlockFromProfile()
	{
		try
		{
			ProfilePage page = OpenProfile(Jun);
			page.mFavoriteBtn1.Tap();
			page.mBlockBtn.Tap();
			page.mExitBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.IsBlockUser(Jun) && Singleton<UserInfo>.instance.GetFollowingByIdx(Jun).favorite == 1, 200));
			Assert.Contains(Jun, Srv(Me).Blocked);
			Assert.Equal(1, Srv(Me).Favorites[Jun.ToString()]);

			page = OpenProfile(Jun);
			Assert.Equal(1, page.mBlockBtn.StateNum);
			page.mBlockBtn.Tap();
			page.mExitBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => !Singleton<UserInfo>.instance.IsBlockUser(Jun), 200));
			Assert.DoesNotContain(Jun, Srv(Me).Blocked);
		}
		finally
		{
			Srv(Me).Blocked.Remove(Jun);
			Srv(Me).Favorites.Remove(Jun.ToString());
			Singleton<UserInfo>.instance.RemoveBlockUser(Jun);
		}
	}

	// A blocked friend deleted from his profile: the page redraws as a follower's with the block toggle still on, and
	// closing it sends no unblock (2061).
	[Fact]
	public void BlockKeptAfterFriendDeleteOnProfile()
	{
		Srv(Me).Blocked.Add(Jun);
		Singleton<UserInfo>.instance.AddBlockUser(Singleton<UserInfo>.instance.GetFollowingByIdx(Jun));
		try
		{
			ProfilePage page = OpenProfile(Jun);
			ProfileButton(page, "FriendDeleteClick").Tap();
			Frames(2);
			Popups().Single().button1.Tap();
			Assert.True(PlayerHost.RunUntil(() => !Following(Jun), 200));
			CloseMessages();
			Assert.Equal(1, page.mBlockBtn.StateNum);
			page.mExitBtn.Tap();
			Frames(30);
			Assert.True(Singleton<UserInfo>.instance.IsBlockUser(Jun));
			Assert.Contains(Jun, Srv(Me).Blocked);
		}
		finally
		{
			Srv(Me).Blocked.Remove(Jun);
			Singleton<UserInfo>.instance.RemoveBlockUser(Jun);
			if (!Following(Jun)) ProtocolMgr.instance.friendProtocol.ReqSetFriendAdd(Jun, () => { });
			Assert.True(PlayerHost.RunUntil(() => Following(Jun) && Srv(Me).Following.Contains(Jun), 200));
		}
	}

	// The blue ship's tap: the wish page lists the presents; the chosen one is wished for (1008) and shows up in the gift
	// list of each friend who follows this player.
	[Fact]
	public void WishFromWishShip()
	{
		try
		{
			ShipActor ship = UnityEngine.Object.FindObjectsOfType(typeof(ShipActor)).Cast<ShipActor>().First(s => s.shipType == ShipActor.ShipType.Wish);
			ship.OpenWishGUI();
			Assert.True(PlayerHost.RunUntil(() => Find<ReqGiftPage>() != null, 50));
			Frames(2);
			ReqGiftPage page = Find<ReqGiftPage>();
			WishGiftItem row = (WishGiftItem)page.items.GetItem(0);
			int item = Singleton<TableInfo>.instance.GetGiftList()[0].itemIndex;
			((BTButton)row.GetElement("Background")).Tap();
			page.okButton.Tap();
			Assert.True(PlayerHost.RunUntil(() => Singleton<UserInfo>.instance.wish.Value == item, 200));
			Assert.Equal(item, Srv(Me).Wish);
			Assert.Contains(Srv(Mina).FriendGifts, g => g.From == Me && g.Item == item);
		}
		finally
		{
			Srv(Me).Wish = 0;
			foreach (StandInServer.Player p in PlayerHost.Server.Data.Players) p.FriendGifts.RemoveAll(g => g.From == Me);
		}
	}

	// Gifts friends sent wait in the gift box on the island (the login's gift flag); its pick lists them (1009) and the
	// page's OK takes them all (2052) into the inventory.
	[Fact]
	public void ReceiveGiftsFromGiftBox()
	{
		Srv(Me).Received.Add(new StandInServer.FriendGift { From = Mina, Item = 302 });
		int corn = Srv(Me).Inventory.Where(i => i[0] == 302).Sum(i => i[1]);
		VisitIsland(Jun).land.Tap();                          // home again: the island is loaded with the gift box
		Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.Main && PlayerHost.MainBuilt() && GameObject.Find("building_event_gift_001(Clone)") != null, 600));
		typeof(PickController).GetField("<clickObj>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.SetValue(ManagerBase<PickController>.instance, GameObject.Find("building_event_gift_001(Clone)"));
		// LandUpdate's gift box branch sends 1009; its later worker-call branch reads the ray's first hit, which a pick
		// given this way (no touch, no physics) does not have.
		try { typeof(LandMgr).GetMethod("LandUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(LandMgr.instance, null); }
		catch (System.Reflection.TargetInvocationException e) when (e.InnerException is NullReferenceException) { }
		Assert.True(PlayerHost.RunUntil(() => Find<ReqGiftPage>() != null, 200));
		Frames(2);
		ReqGiftPage page = Find<ReqGiftPage>();
		Assert.Equal(1, page.items.Count);
		page.okButton.Tap();
		Assert.True(PlayerHost.RunUntil(() => Srv(Me).Received.Count == 0 && !Singleton<UserInfo>.instance.hasGift, 200));
		Assert.Equal(corn + 1, Srv(Me).Inventory.Where(i => i[0] == 302).Sum(i => i[1]));
	}

	// The friend list's Facebook button: the invite window (2057), the SNS sign-in stand-in's session, the member and
	// friends from the graph stand-in (the game server stands in for the SNS host: no outside host is called), the
	// member id bound (1005), the friends' game state (2058); the invite button of a friend not playing sends the
	// invite dialog to the device's web view and counts the invite (2059), with its reward box.
	[Fact]
	public void SnsInviteFacebookFriend()
	{
		EngineHost.HostMap["graph.facebook.com"] = PlayerHost.Server.BaseUrl;
		try
		{
			ManagerBase<UIFullController>.instance.CreateFriendList();
			Frames(3);
			Find<FriendListPage>().mFacebookBtn.Tap();
			Assert.True(PlayerHost.RunUntil(() => Find<SNSInvitePage>() != null && Find<SNSInvitePage>().mScroll.Count == 2, 400));
			Assert.Contains(StandInSettings.PlatformUserId, Srv(Me).SnsIds);
			SNSInvitePage page = Find<SNSInvitePage>();
			IUIListObject ami = Enumerable.Range(0, page.mScroll.Count).Select(i => page.mScroll.GetItem(i)).Single(r => ((SNSInvitePage.Friend)r.Data).idx == "2000001");
			ami.transform.FindChild("AppNotInstall/MessageBtn").GetComponent<BTButton>().Tap();
			Assert.True(PlayerHost.RunUntil(() => Srv(Me).SnsSent.ContainsKey("2000001") && Find<PopupTypeSNSRewardItem>() != null, 600));
			Assert.Contains(EtceteraBindingAndroid.Calls, c => c.StartsWith("showWebView https://www.facebook.com/dialog/apprequests?") && c.Contains("to=2000001"));
			Assert.Equal(1, Singleton<UserInfo>.instance.snsInfo.inviteTotalCount);
		}
		finally
		{
			EngineHost.HostMap.Remove("graph.facebook.com");
			Srv(Me).SnsSent.Clear();
			CloseMessages();
			foreach (PopupTypeSNSRewardItem p in UnityEngine.Object.FindObjectsOfType(typeof(PopupTypeSNSRewardItem))) UnityEngine.Object.Destroy(p.gameObject);
		}
	}

	// The landlady heads the friend list (above level 4); her box opens her card, whose visit button goes to her island.
	[Fact]
	public void VisitLandladyIsland()
	{
		long npc = Singleton<UserInfo>.instance.npc.fIdx;
		Assert.True(PlayerHost.Server.Data.Find(npc).Npc);
		ManagerBase<UIFullController>.instance.CreateFriendList();
		Frames(3);
		UIButton box = Find<FriendListPage>().GetComponentsInChildren<UIButton>().First(b => b.data is UserInfo.FriendInfo && ((UserInfo.FriendInfo)b.data).fIdx == npc);
		box.Tap();
		Assert.True(PlayerHost.RunUntil(() => Find<PopupTypeNPCInfo>() != null, 50));
		Find<PopupTypeNPCInfo>().Button1.Tap();
		Assert.True(PlayerHost.RunUntil(() => FriendLandBuilt(npc), 600));
		Assert.Equal(npc, Srv(Me).Visited.Last());
	}
}
