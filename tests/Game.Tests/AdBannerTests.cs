using UnityEngine;
using Xunit;

public class AdBannerTests : TestScene
{
	/// <summary>
	/// setPause is called on the class, not on an instance, so a test that ends paused would leave
	/// the next test paused without this reset.
	/// </summary>
	public override void Dispose()
	{
		BannerAreaObject.setPause(false);
		base.Dispose();
	}

	static bool Shown(string banner) { return FrameLoop.Find(banner) != null; }

	[Fact]
	public void BannersShowHideAfterTheDelayAndStayHiddenWhilePausedOrNotDrawn()
	{
		Assert.True(BannerAreaObject.checkDraw());
		BannerAreaObject.Get().setBannerActice(true, 0f);
		Assert.True(FrameLoop.RunUntil(() => Shown("ad_banner_top") && Shown("ad_banner_bottom"), 1f));
		// The hide waits 0.6 s and still goes ahead while paused: after 0.5 s the top banner is
		// still up, and after 0.7 s both are gone.
		BannerAreaObject.Get().setBannerActice(false, 0.6f);
		BannerAreaObject.setPause(true);
		FrameLoop.Run(0.5f);
		Assert.True(Shown("ad_banner_top"));
		FrameLoop.Run(0.2f);
		Assert.False(Shown("ad_banner_top") || Shown("ad_banner_bottom"));
		// Paused, a show is held back until the pause ends.
		BannerAreaObject.Get().setBannerActice(true, 0f);
		FrameLoop.Step(1f / 30f);
		Assert.False(Shown("ad_banner_top"));
		BannerAreaObject.setPause(false);
		BannerAreaObject.Get().setBannerActice(true, 0f);
		FrameLoop.Step(1f / 30f);
		Assert.True(Shown("ad_banner_top") && Shown("ad_banner_bottom"));
		BannerAreaObject.Get().setDrawBanner(false);
		FrameLoop.Step(1f / 30f);
		Assert.False(BannerAreaObject.checkDraw());
		Assert.False(Shown("ad_banner_top") || Shown("ad_banner_bottom"));
	}

	[Fact]
	public void DestroyedBannersLoadAFreshAdvertAndReloadFetchesAnother()
	{
		MyAdManager ad = new GameObject("ad").AddComponent<MyAdManager>();
		ad.InitStart();
		ad.SetVisible(true);
		Assert.False(ad.loadEndFlag);
		Assert.True(FrameLoop.RunUntil(() => ad.loadEndFlag, 1f));
		string first = FrameLoop.Find("ad_banner_top").GetComponent<UILabel>().text;
		ad.ReLoad();
		Assert.NotEqual(first, FrameLoop.Find("ad_banner_top").GetComponent<UILabel>().text);
		ad.destroy();
		// Destroy waits for the frame loop, so a frame passes before the banner is gone.
		FrameLoop.Step(1f / 30f);
		Assert.Null(FrameLoop.Find("ad_banner_top"));
		ad.SetVisible(true);
		Assert.True(FrameLoop.RunUntil(() => Shown("ad_banner_top"), 1f));
	}
}
