// Blog likes: only a visitor to someone else's blog gets the like button. A friend's board opens through
// the guest book of the friend's island (the scene object building_base_guest_001, PopCon's pick). Same start and the
// same reset as SocialJobTests (one start per class; its helpers are shared).
using System;
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;

public class SocialBlogJobTests : IClassFixture<SocialStart>
{
	const long Me = 10001, Jun = 10003;

	public SocialBlogJobTests()
	{
		SocialJobTests.CloseMessages();
		OtherLandHUD hud = SocialJobTests.Find<OtherLandHUD>();
		if (GlobalSceneController.instance.currentScene == SceneType.AnotherLand && hud != null) hud.land.Tap();
		Assert.True(PlayerHost.RunUntil(() => GlobalSceneController.instance.currentScene == SceneType.Main && PlayerHost.MainBuilt(), 600));
	}

	// Jun's post from his guest book: its page asks whether I liked it (1053: no, the like button is enabled); the tap
	// likes it (1048). Opened again, the post keeps the like button disabled (1053 answers 1).
	[Fact]
	public void LikeFriendBlogPost()
	{
		StandInServer.BlogPost post = new StandInServer.BlogPost { Idx = 70, Text = "Fishing trip", Time = StandInServer.Commands.Now() - 60 };
		SocialJobTests.Srv(Jun).Blog.Add(post);
		try
		{
			SocialJobTests.VisitIsland(Jun);
			FarmJobTests.Pick(GameObject.Find("building_base_guest_001"));
			Func<IUIListObject> row = () => Page<BoardPage>() == null ? null : Enumerable.Range(0, Page<BoardPage>().mBlogScrollList.Count).Select(i => Page<BoardPage>().mBlogScrollList.GetItem(i))
				.FirstOrDefault(r => r.Data is UserInfo.BlogInfo && ((UserInfo.BlogInfo)r.Data).blogIndex == 70);
			Assert.True(PlayerHost.RunUntil(() => row() != null, 200));
			row().transform.FindChild("Base").GetComponent<UIButton>().Tap();
			Func<UIButton> like = () => Page<NewBoardPage>() == null ? null : Page<NewBoardPage>().transform.FindChild("RightObjs/PostButton4").GetComponent<UIButton>();
			Assert.True(PlayerHost.RunUntil(() => like() != null && like().controlIsEnabled, 200));
			like().Tap();
			SpriteText count = Page<NewBoardPage>().transform.FindChild("LeftObjs/Like").GetComponent<SpriteText>();
			Assert.True(PlayerHost.RunUntil(() => count.Text == "1", 200));
			Assert.Equal(new[] { Me }, post.Likes);
			Assert.False(like().controlIsEnabled);

			UnityEngine.Object.Destroy(Page<NewBoardPage>().gameObject);
			SocialJobTests.Frames(2);
			row().transform.FindChild("Base").GetComponent<UIButton>().Tap();
			Assert.True(PlayerHost.RunUntil(() => like() != null, 200));
			SocialJobTests.Frames(20);
			Assert.False(like().controlIsEnabled);
			Assert.Single(post.Likes);
		}
		finally
		{
			SocialJobTests.Srv(Jun).Blog.Remove(post);
			foreach (Type page in new[] { typeof(NewBoardPage), typeof(BoardPage) })
				foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(page)) UnityEngine.Object.Destroy(((Component)o).gameObject);
		}
	}

	static T Page<T>() where T : UnityEngine.Object { return SocialJobTests.Find<T>(); }
}
