/*
 * Drives the tutorial window and the demo bars through FrameLoop and reads the results from the
 * screen text and from their finish checks. The tutorial test creates the window for a key that
 * has data, reads the page text, counter and image, and clicks next once per page. The window is
 * gone one frame after the last click. The demo test opens the bars, waits for the fade-in to
 * finish, closes them and waits for the fade-out.
 */
using UnityEngine;
using Xunit;

public class AdvTutorialTests : TestScene
{
	[Fact]
	public void TutorialTurnsItsPagesAndClosesAfterTheLast()
	{
		Assert.True(TutorialWindow.checkTutorialData("1-1"));
		// There is no tutorial data for key "1-9", so checkTutorialData tells a known key from an
		// unknown one rather than always answering true.
		Assert.False(TutorialWindow.checkTutorialData("1-9"));
		TutorialWindow window = TutorialWindow.CreateObject(new GameObject("ui_panel"), "1-1");
		FrameLoop.Step(1f / 30f);
		string screen = FrameLoop.ScreenText();
		Assert.Contains("tutorial_text  label=\"ユニットをタッチすると\\n移動できる範囲が青く光ります\"", screen);
		Assert.Contains("tutorial_page  label=\"1/2\"", screen);
		Assert.Contains("tutorial_image  sprite=tutorial_move ", screen);
		FrameLoop.Click("tutorial_next");
		Assert.Contains("tutorial_page  label=\"2/2\"", FrameLoop.ScreenText());
		// After the click from page 2/2 the window is not yet finished: the next click past the
		// last page finishes it.
		Assert.False(window.checkFinish());
		FrameLoop.Click("tutorial_next");
		Assert.True(window.checkFinish());
		FrameLoop.Step(1f / 30f);
		// Finishing and destroying are separate: checkFinish is true right after the click, and
		// the clone disappears only after one more frame.
		Assert.Null(FrameLoop.Find("tutorial_window(Clone)"));
	}

	[Fact]
	public void DemoBarsFadeInAndOut()
	{
		DemoManager demo = new GameObject("demo_manager").AddComponent<DemoManager>();
		Assert.Null(FrameLoop.Find("demo_bar_top"));
		demo.Open();
		FrameLoop.Step(1f / 30f);
		Assert.False(demo.CheckFinish());
		// RunUntil reports whether the fade-in finished within 1 second, and the bar is then fully
		// opaque.
		Assert.True(FrameLoop.RunUntil(demo.CheckFinish, 1f));
		Assert.Equal(1f, FrameLoop.Find("demo_bar_top").GetComponent<UISprite>().alpha);
		demo.Close();
		Assert.True(FrameLoop.RunUntil(demo.CheckFinish, 1f));
		Assert.Null(FrameLoop.Find("demo_bar_top"));
	}
}
