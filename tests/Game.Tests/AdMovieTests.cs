/*
 * Each test gets its own server, UI panel, sound and advert managers and a movie manager, and one
 * connect request spends AP first. The tests then check what a closed movie, a refused offer and a
 * movie played alone leave behind on the server and on screen.
 */
using UnityEngine;
using Xunit;

// The advert reward flow: requests 63, 64, 65 to the server stand-in around the advert SDK stand-in's movie.
public class AdMovieTests : TestScene
{
	readonly GameServer.Server server;
	readonly MyAdMovieManager manager;

	public AdMovieTests()
	{
		server = StartServer();
		GlobalData.Get().uiPanel = new GameObject("ui_panel").AddComponent<UIPanel>();
		new GameObject("sound_manager").AddComponent<SoundManager>();
		new GameObject("ad").AddComponent<MyAdManager>().InitStart();
		manager = new GameObject("ad_movie_manager").AddComponent<MyAdMovieManager>();
		// The stage spends 6 of the user's 10 AP.
		ConnectObject.exec_stamina_action = 11;
		ConnectObject.exec_stamina_value = 6;
		ConnectObject connect = ConnectObject.createObject(new GameObject("scene"), 7, null, null, false);
		// The connect object runs to its end before any test starts, and AP of 4 (10 less 6) shows
		// that the cost was applied.
		Assert.True(FrameLoop.RunUntil(connect.checkFinish, 10));
		Assert.Equal(4, UserLegionData.Get().getActionPowerNow());
	}

	public override void Dispose()
	{
		server.Stop();
		base.Dispose();
	}

	void OpenAndChooseTheMovie()
	{
		ApRecoverySelectWindow choice = ApRecoverySelectWindow.CreateObject(GlobalData.Get().uiPanel.gameObject, "APが不足しています", ApRecoverySelectWindow.getHeight(6), true);
		FrameLoop.Click("select_movie");
		Assert.True(choice.checkFinish());
		Assert.Equal(2, choice.getSelectButton());
		FrameLoop.Step(1f / 30f);
		// open(1) shows an offer window, loaded as a clone, before the movie starts; open(0) in
		// the last test plays the movie straight away.
		manager.open(1);
		Assert.False(manager.checkFinish());
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("ad_movie_select_window(Clone)") != null, 10));
		Assert.Contains("動画を最後まで見るとAPが6回復します", FrameLoop.ScreenText());
		FrameLoop.Click("select_movie");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("ad_movie") != null, 10));
	}

	[Fact]
	public void ClosedMovieGivesNothingAndRefusedOfferSendsNoStart()
	{
		OpenAndChooseTheMovie();
		FrameLoop.Step(1f / 30f);
		FrameLoop.Click("ad_movie_close");
		Assert.True(FrameLoop.RunUntil(manager.checkFinish, 10));
		Assert.Null(FrameLoop.Find("message_ok"));
		// On the server, the closed movie counted as one view but gave no AP and left no token.
		GameServer.User user = server.users[UserLegionData.Get().userId];
		Assert.Equal(4, user.apNow);
		Assert.Null(user.adToken);
		Assert.Equal(1, user.adCount);

		manager.open(1);
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("select_cancel") != null, 10));
		FrameLoop.Click("select_cancel");
		Assert.True(FrameLoop.RunUntil(manager.checkFinish, 10));
		// Cancelling the offer leaves the view count at 1, so no new start reached the server.
		Assert.Equal(1, user.adCount);
		Assert.Equal(4, UserLegionData.Get().getActionPowerNow());
	}

	// Movie only: the touch blocker and the dark overlay that the flow turns on are off again at its end.
	[Fact]
	public void MovieOnlyEndsWithTheBlockerAndOverlayOff()
	{
		manager.touchArea = new GameObject("touch_area");
		manager.touchArea.SetActive(false);
		manager.nguiFade = new GameObject("dark_overlay").AddComponent<UI2DSprite>();
		manager.nguiFade.alpha = 0f;
		manager.open(0);
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("ad_movie") != null, 10));
		Assert.Contains("touch_area", FrameLoop.ScreenText());
		Assert.True(FrameLoop.RunUntil(manager.checkFinish, 30));
		FrameLoop.Run(1f);
		Assert.DoesNotContain("touch_area", FrameLoop.ScreenText());
		Assert.Contains("dark_overlay  sprite=- alpha=0\n", FrameLoop.ScreenText());
	}
}
