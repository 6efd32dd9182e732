using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage's events through the stage scene: its script, talk scenes, triggers, persuasion and
// tutorials, driven by touches from the first turn.
public class EventTests : TestScene
{
	GameManager manager;

	public EventTests()
	{
		typeof(UserLegionData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		StageScene.SetUser();
		manager = StageScene.Build("1");
	}

	public override void Dispose()
	{
		typeof(SkillMasterData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		base.Dispose();
	}

	T Field<T>(string name)
	{
		return (T)typeof(GameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
	}

	T Call<T>(string name, params object[] args)
	{
		return (T)typeof(GameManager).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, System.Array.ConvertAll(args, a => a.GetType()), null).Invoke(manager, args);
	}

	static void Click(string name)
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find(name) != null, 30f), name + " never showed");
		FrameLoop.Click(name);
	}

	static string Letter() { return FrameLoop.Find("adv_letter").GetComponent<UILabel>().text; }

	void StartFirstTurn()
	{
		Click("victory_condition(Clone)/bg");
		Click("unit_list/unit_3");
		Click("button_start");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 30f));
	}

	// The first unit walks to (_x, _y) and waits there.
	UnitObject MoveAndWait(int _x, int _y)
	{
		StartFirstTurn();
		UnitObject unit = Field<UnitObject>("actionUnit");
		FrameLoop.Click("map_chip_" + _x + "_" + _y);
		Click("unit_command_window/button_wait");
		return unit;
	}

	[Fact]
	public void ChipTalkSceneOpensItsTutorialThenTapsMoveItOnAndSkipEndsIt()
	{
		UnitObject first = MoveAndWait(3, 6);
		// The reserved tutorial opens as the talk starts and holds the stage until tapped.
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("tutorial_window(Clone)") != null, 10f));
		Assert.Contains("会話は画面をタッチすると進みます\\nスキップで最後まで飛ばせます", FrameLoop.ScreenText());
		int held = Field<int>("state");
		FrameLoop.Run(1f);
		Assert.Equal(held, Field<int>("state"));
		FrameLoop.Click("tutorial_next");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("tutorial_window(Clone)") == null, 1f));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 82 && FrameLoop.Find("adv_letter") != null, 10f));
		Assert.Equal("きれいな泉だ", Letter());
		Assert.Contains("adv_name  label=\"アレン\"", FrameLoop.ScreenText());
		// On a stage not cleared yet there is no skip: taps play the talk to its end.
		Assert.Null(FrameLoop.Find("adv_skip"));
		FrameLoop.Click("adv_touch_area");
		Assert.True(FrameLoop.RunUntil(() => Letter() == "少し休んでいきましょう", 5f));
		FrameLoop.Click("adv_touch_area");
		// The talk ends and the turn goes on to the next unit; the chip's talk is used up.
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		Assert.NotEqual(first, Field<UnitObject>("actionUnit"));
		Assert.Equal(-1, first.getNowMapChip().mapChipAdvEventId);
		Assert.Contains(3, Field<List<int>>("finishAdvIdList"));
	}

	[Fact]
	public void ScriptWaitsForTheTalkThenMovesTheCameraPopsAUnitAndHandsBack()
	{
		// The opening script has put the stage's units where its tokens say and holds at the
		// wait for talk scene 3.
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("victory_condition(Clone)") != null, 30f));
		Assert.Equal(1, Call<UnitObject>("getMapUnitIdObject", 10).getNowMapChip().posX);
		Assert.Equal(8, Call<UnitObject>("getMapUnitIdObject", 21).getNowMapChip().posX);
		Assert.Null(Call<UnitObject>("getMapUnitIdObject", 24));
		// On a stage cleared before, skip ends the talk at once.
		typeof(GameManager).GetField("stageClearFlag", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, true);
		MoveAndWait(3, 6);
		Click("tutorial_next");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 82, 10f));
		Assert.Equal(2, Field<int>("mapEventWaitState"));
		Click("adv_skip");
		// The script goes on: the camera scrolls to (7, 1), the unit's set effect is waited for.
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 87, 10f));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 89, 10f));
		Assert.Equal(Call<Vector2>("getMapPosition", 7, 1), (Vector2)manager.panelMap.transform.localPosition);
		UnitObject pop = Call<UnitObject>("getMapUnitIdObject", 24);
		Assert.Equal(7, pop.getNowMapChip().posX);
		Assert.Equal(UnitObject.ATTRIBUTE_ENEMY, pop.attribute);
		// Then back to the state it names: the unit's end, and the next unit's turn.
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		Assert.True(pop.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ChipTriggerPopsItsUnitOnceAndTheTurnGoesOn()
	{
		int units = 0;
		MoveAndWait(4, 6);
		// Trigger 1 of the chip runs its token: stage unit 5 shows at (6, 6) as map unit 23.
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 97, 10f));
		units = Field<List<UnitObject>>("unitList").Count;
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		UnitObject pop = Field<List<UnitObject>>("unitList").Find(u => u.getMapUnitId() == 23);
		Assert.Equal(6, pop.getNowMapChip().posX);
		Assert.Equal(6, pop.getNowMapChip().posY);
		Assert.Equal(UnitObject.ATTRIBUTE_ENEMY, pop.attribute);
		Assert.True(pop.gameObject.activeInHierarchy);
		Assert.Equal(-1, manager.mapLayerPanel[8].transform.Find("map_chip_4_6").GetComponent<MapChipObject>().mapChipTriggerEventId_1);
		Assert.Contains(1, Field<List<int>>("triggerEventFlagList"));
		Assert.Equal(units, Field<List<UnitObject>>("unitList").Count);
	}
}
