/*
 * Tests the talk scene player: reading a script text into command lists and strings, playing a
 * scene to its end with a fade, pictures, sound and taps, skipping it, and playing lists built in
 * code or only the letters. Open makes a fresh AdvManager with the stage id set to "1" and starts
 * the given scene. FrameLoop clicks stand for the player's taps.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdvTests : TestScene
{
	AdvManager Open(int advId)
	{
		GlobalData.Get().selectStageDataId = "1";
		AdvManager adv = new GameObject("adv_manager").AddComponent<AdvManager>();
		adv.setActive(true, true);
		adv.startAdvLoad(advId, true);
		return adv;
	}

	static string Letter() { return FrameLoop.Find("adv_letter").GetComponent<UILabel>().text; }

	[Fact]
	public void ScriptSceneIsReadByParamNumberAndPlaysToItsEndByTaps()
	{
		List<List<int>> data = new List<List<int>>();
		List<string> str = new List<string>();
		Assert.True(AdvManager.readScript(Resources.Load<TextAsset>("Adv/adv_1").text, 1, data, str));
		// Each command list holds its code followed by exactly the number of parameters that
		// AdvDefine.paramNumber gives for that code.
		foreach (List<int> command in data) Assert.Equal(AdvDefine.paramNumber[command[0]] + 1, command.Count);
		Assert.Equal(new List<string> { "敵兵", "わかった、お前たちに付こう", "共に戦おう！" }, str);
		Assert.False(AdvManager.readScript("34\n35\n", 1, data, str));

		SoundManager sound = new GameObject("sound_manager").AddComponent<SoundManager>();
		AdvManager adv = Open(0);
		// checkStart is already true right after startAdvLoad, before any frame has run.
		Assert.True(adv.checkStart());
		// The screen fades in first and the talk waits for it.
		FrameLoop.Step(1f / 30f);
		Assert.Null(FrameLoop.Find("adv_letter"));
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("adv_letter") != null, 1f));
		Assert.Equal("敵の斥候だ。\n数は多くない", Letter());
		string screen = FrameLoop.ScreenText();
		Assert.Contains("adv_name  label=\"アレン\"", screen);
		Assert.Contains("adv_place  label=\"王都西の森\"", screen);
		Assert.Contains("adv_bg  sprite=adv_bg_1", screen);
		Assert.Contains("adv_chara_1  sprite=adv_chara_2", screen);
		Assert.Equal(SoundManager.BGM_SAD_PIANO, sound.bgmId);
		// The talk holds on a letter until the touch area is tapped.
		FrameLoop.Run(2f);
		Assert.Equal("敵の斥候だ。\n数は多くない", Letter());
		FrameLoop.Click("adv_touch_area");
		FrameLoop.Step(1f / 30f);
		Assert.Equal("油断は禁物よ", Letter());
		FrameLoop.Click("adv_touch_area");
		// The move to x=200 is waited for before the next letter.
		FrameLoop.Step(1f / 30f);
		Assert.Equal("油断は禁物よ", Letter());
		Assert.True(FrameLoop.RunUntil(() => Letter() == "全員、配置につけ！", 2f));
		Assert.Equal(200f, FrameLoop.Find("adv_chara_1").transform.localPosition.x);
		// The sound effect plays once during the talk, and the list holds nothing else.
		Assert.Equal(new System.Collections.Generic.List<int> { SoundManager.SE_EXCLAMATION_MARK }, sound.seList);
		Assert.False(adv.checkEnd());
		FrameLoop.Click("adv_touch_area");
		FrameLoop.Step(1f / 30f);
		Assert.True(adv.checkEnd());
		Assert.False(adv.checkSkip());
		// At the end, bgmId is back to -1 and the message window is gone.
		Assert.Equal(-1, sound.bgmId);
		Assert.Null(FrameLoop.Find("adv_message_window"));
		// The history holds every letter with its speaker.
		FrameLoop.Click("adv_history");
		Assert.Contains("セラ:油断は禁物よ", FrameLoop.Find("adv_history_text").GetComponent<UILabel>().text);
	}

	[Fact]
	public void SkipEndsTheSceneAndHiddenSkipCannot()
	{
		AdvManager adv = Open(0);
		adv.setSkipHideFlag(true);
		// FrameLoop.Click throws ArgumentException while the skip button is hidden, so the button
		// cannot be tapped at all.
		Assert.Throws<System.ArgumentException>(() => FrameLoop.Click("adv_skip"));
		adv.setSkipHideFlag(false);
		FrameLoop.Click("adv_skip");
		Assert.True(adv.checkEnd());
		Assert.True(adv.checkSkip());
		// A new scene starts unskipped.
		adv.setActive(true, false);
		adv.startAdvLoad(1, true);
		Assert.False(adv.checkSkip());
	}

	[Fact]
	public void MadeListsPlayAndMessageOnlyLeavesThePicturesOut()
	{
		AdvManager adv = new GameObject("adv_manager").AddComponent<AdvManager>();
		adv.setActive(true, false);
		List<List<int>> data = new List<List<int>> {
			new List<int> { AdvDefine.CHARA_SET, 0, 5, 0, 0, 0 },
			new List<int> { AdvDefine.TALK_SET_LETTER, 1 },
			new List<int> { AdvDefine.END } };
		// The letter command's parameter 1 picks the second string; the first string is never
		// shown.
		adv.startAdvLoad(data, new List<string> { "-", "お金で手を打とう" }, true);
		// With setActive's second argument false, unlike Open, one frame is enough for the letter
		// to show.
		FrameLoop.Step(1f / 30f);
		Assert.Equal("お金で手を打とう", Letter());
		Assert.NotNull(FrameLoop.Find("adv_chara_0"));

		GlobalData.Get().selectStageDataId = "1";
		adv.setActive(true, false);
		adv.startAdvMessageOnly(0);
		FrameLoop.Step(1f / 30f);
		// The fade isn't played, so the letter shows at once.
		Assert.Equal("敵の斥候だ。\n数は多くない", Letter());
		// No character picture is left on screen, not even the one the earlier list placed.
		Assert.Null(FrameLoop.Find("adv_chara_0"));
		Assert.Null(FrameLoop.Find("adv_bar_top"));
		Assert.DoesNotContain("王都西の森", FrameLoop.ScreenText());
	}
}
