/*
 * Covers the skill master table and a set of small visual components, each driven through
 * FrameLoop with fixed time steps. The skill tests check the bundled rows, the replacement of
 * circled-number markers by parameters, the answer for an unknown id, and that server rows take
 * effect only after LoadStorageData. The effect tests check HP gauge easing, hover scale and
 * alpha, label and sprite blinking, and the sorting-order shift given to child renderers.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SkillMasterDataTests : TestScene
{
	[Fact]
	public void BundledRowsLoadWithTheirTypesParamCount()
	{
		// The bundled table has 9 rows. Skill 3 keeps three params, and skill 2 has an empty
		// params list rather than null.
		Assert.Equal(9, SkillMasterData.Length);
		SkillMasterData.Data poison = SkillMasterData.Get(3);
		Assert.Equal("毒の刃", poison.name);
		Assert.Equal(SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON, poison.type);
		Assert.Equal(new List<int> { 30, 3, 5 }, poison.param);
		Assert.Empty(SkillMasterData.Get(2).param);
		Assert.Equal("①%の確率で②ターンの毒\n毒ダメージ③", poison.info);
		// conbertSkillInfo replaces each marker ①, ② and ③ with param[0], param[1] and param[2] in
		// turn, so 30, 3 and 5 fill the poison text.
		Assert.Equal("30%の確率で3ターンの毒\n毒ダメージ5", SkillMasterData.conbertSkillInfo(poison.info, poison.param));
		SkillMasterData.Data dark = SkillMasterData.Get(4);
		Assert.Equal("20%の確率で2ターンの間\n命中-15 回避-10", SkillMasterData.conbertSkillInfo(dark.info, dark.param));
		// A marker with no parameter for it stays.
		Assert.Equal("最大HPが5上がる ②", SkillMasterData.conbertSkillInfo("最大HPが①上がる ②", SkillMasterData.Get(1).param));
	}

	[Fact]
	public void UnknownIdGivesTheLastOneFound()
	{
		// Get(5) is called first because the answer for the unknown id 999 depends on what an
		// earlier lookup found.
		SkillMasterData.Get(5);
		Assert.Equal("自己回復", SkillMasterData.Get(999).name);
	}

	[Fact]
	public void ServerDataReplacesTheTableOnceStorageIsLoaded()
	{
		// Server rows arrive as strings. In _info, "@" becomes a line break, and all five _arg
		// values, zeros included, become params.
		Dictionary<string, object> row = new Dictionary<string, object> {
			{ "id", "10" }, { "_name", "剛力" }, { "_info", "攻撃+①@命中+②" }, { "_skillType", "4" },
			{ "_arg_1", "7" }, { "_arg_2", "3" }, { "_arg_3", "0" }, { "_arg_4", "0" }, { "_arg_5", "0" } };
		SkillMasterData.Instance.LoadServerData(new Dictionary<string, object> { { "0", row } });
		// LoadServerData alone leaves the bundled 9 rows in place. Only LoadStorageData swaps in
		// the single server row.
		Assert.Equal(9, SkillMasterData.Length);
		Assert.True(SkillMasterData.Instance.LoadStorageData());
		Assert.Equal(1, SkillMasterData.Length);
		SkillMasterData.Data data = SkillMasterData.Get(10);
		Assert.Equal("攻撃+①\n命中+②", data.info);
		Assert.Equal(new List<int> { 7, 3, 0, 0, 0 }, data.param);
	}

	[Fact]
	public void StorageSettingLeavesTheTableToStoredDataAndNoStoreKeepsIt()
	{
		// With the storage setting, the table starts empty, and LoadStorageData returns false and
		// keeps it empty when nothing is stored.
		GlobalData.Get().developMstDataLoadState = GlobalData.MstDataDevelopTypeDef.USE_STORAGE_DATA;
		try
		{
			Assert.Equal(0, SkillMasterData.Length);
			Assert.False(SkillMasterData.Instance.LoadStorageData());
			Assert.Equal(0, SkillMasterData.Length);
		}
		finally
		{
			// The setting is GlobalData state shared by later tests, so it is set back even if an
			// assertion fails.
			GlobalData.Get().developMstDataLoadState = GlobalData.MstDataDevelopTypeDef.USE_RESOURCES_DATA;
		}
	}
}

public class EffectTests : TestScene
{
	[Fact]
	public void HpGaugeEasesToTheTargetAndStops()
	{
		GameObject parent = new GameObject("unit");
		parent.transform.localPosition = new Vector3(100f, 50f, 0f);
		// The gauge sits at the given offsets with z -1 in the parent's space; the parent's own
		// position (100, 50) plays no part.
		BattleUnitHpGauge gauge = BattleUnitHpGauge.CreateObject(parent, 0f, -30f);
		Transform bar = gauge.transform.Find("battle_gauge_1");
		Assert.Equal(new Vector3(0f, -30f, -1f), gauge.transform.localPosition);
		// From 1 toward 0.25, one 1/30 step covers half the gap: (1 + 0.25) / 2 = 0.625.
		// getHendouFlag stays true while the gauge moves and turns false once it reaches 0.25
		// within 0.2 seconds.
		gauge.setHpNow(1f);
		gauge.setHpTarget(0.25f);
		FrameLoop.Step(1f / 30f);
		Assert.Equal(0.625f, bar.localScale.x, 3);
		Assert.True(gauge.getHendouFlag());
		FrameLoop.Run(0.2f);
		Assert.Equal(0.25f, bar.localScale.x, 3);
		Assert.False(gauge.getHendouFlag());
	}

	[Fact]
	public void ButtonScaleFollowsTheHover()
	{
		GameObject button = new GameObject("button");
		// Starting from scale 2, hover eases toward 1.8 and is between 1.85 and 1.95 after 0.2
		// seconds. Unhover brings it back to 2.
		button.transform.localScale = new Vector3(2f, 2f, 1f);
		MyButtonScale scale = button.AddComponent<MyButtonScale>();
		FrameLoop.Step(0.1f);
		scale.CallOnHover(true);
		FrameLoop.Run(0.2f, 0.1f);
		Assert.InRange(button.transform.localScale.x, 1.85f, 1.95f);
		FrameLoop.Run(0.3f, 0.1f);
		Assert.Equal(1.8f, button.transform.localScale.x, 3);
		scale.CallOnHover(false);
		FrameLoop.Run(0.5f, 0.1f);
		Assert.Equal(2f, button.transform.localScale.x, 3);
	}

	[Fact]
	public void ButtonEffectFadesTheSpritesUnderItsTarget()
	{
		GameObject button = new GameObject("button");
		GameObject target = new GameObject("frame");
		target.transform.parent = button.transform;
		GameObject inner = new GameObject("inner");
		inner.transform.parent = target.transform;
		SpriteRenderer sprite = inner.AddComponent<SpriteRenderer>();
		SpriteRenderer own = target.AddComponent<SpriteRenderer>();
		MyButtonEffect effect = button.AddComponent<MyButtonEffect>();
		// Hover fades the sprites below the target from 1 to 0.7 in 0.3 seconds, while the
		// target's own renderer stays at 1. Unhover restores them at the same rate of 1 per
		// second: 0.85 after 0.15 seconds and 1 after another 0.2.
		effect.startAlpha = 1f;
		effect.targetEffectObject = target;
		effect.CallOnHover(true);
		FrameLoop.Step(0.1f);
		effect.CallOnHover(true);
		FrameLoop.Run(0.3f, 0.1f);
		Assert.Equal(0.7f, sprite.color.a, 3);
		Assert.Equal(1f, own.color.a, 3);
		effect.CallOnHover(false);
		FrameLoop.Run(0.15f, 0.05f);
		Assert.Equal(0.85f, sprite.color.a, 2);
		FrameLoop.Run(0.2f, 0.05f);
		Assert.Equal(1f, sprite.color.a, 3);
	}

	[Fact]
	public void FlashEffectsBlinkOutAndIn()
	{
		GameObject label = new GameObject("prompt");
		UILabel widget = label.AddComponent<UILabel>();
		label.AddComponent<MyLabelFlashEffect>();
		GameObject spriteObject = new GameObject("arrow");
		SpriteRenderer sprite = spriteObject.AddComponent<SpriteRenderer>();
		spriteObject.AddComponent<MySpriteFlashEffect>();
		// The timeline is 0.1 s, then 2.1 s total at full alpha. At 2.4 s both are partly faded,
		// at 2.7 s they are at 0, at 3.9 s they are back to 1, and at 6.0 s the label is fading
		// again.
		FrameLoop.Step(0.1f);
		FrameLoop.Run(2.0f, 0.1f);
		Assert.Equal(1f, widget.alpha, 3);
		Assert.Equal(1f, sprite.color.a, 3);
		FrameLoop.Run(0.3f, 0.1f);
		Assert.InRange(widget.alpha, 0.1f, 0.9f);
		Assert.InRange(sprite.color.a, 0.1f, 0.9f);
		FrameLoop.Run(0.3f, 0.1f);
		Assert.Equal(0f, widget.alpha, 3);
		Assert.Equal(0f, sprite.color.a, 3);
		FrameLoop.Run(1.2f, 0.1f);
		Assert.Equal(1f, widget.alpha, 3);
		Assert.Equal(1f, sprite.color.a, 3);
		FrameLoop.Run(2.1f, 0.1f);
		Assert.InRange(widget.alpha, 0f, 0.9f);
	}

	[Fact]
	public void LayerChangeMovesEveryRendererBelowButNotItsOwn()
	{
		GameObject info = new GameObject("info");
		SpriteRenderer own = info.AddComponent<SpriteRenderer>();
		GameObject a = new GameObject("a");
		a.transform.parent = info.transform;
		SpriteRenderer ra = a.AddComponent<SpriteRenderer>();
		ra.sortingOrder = 2;
		GameObject b = new GameObject("b");
		b.transform.parent = a.transform;
		SpriteRenderer rb = b.AddComponent<SpriteRenderer>();
		rb.sortingOrder = 5;
		// addLayerNumber 10 moves every renderer below to the MAP_INFO layer and adds 10 to its
		// order, so 2 becomes 12 and 5 becomes 15. The component's own renderer keeps the Default
		// layer.
		MySpriteRendererLayerChange change = info.AddComponent<MySpriteRendererLayerChange>();
		change.addLayerNumber = 10;
		FrameLoop.Step(0.1f);
		Assert.Equal("MAP_INFO", ra.sortingLayerName);
		Assert.Equal(12, ra.sortingOrder);
		Assert.Equal(15, rb.sortingOrder);
		Assert.Equal("Default", own.sortingLayerName);
	}
}
