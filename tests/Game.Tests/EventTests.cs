using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stage's events through the stage scene: its script, talk scenes, triggers, persuasion and
// tutorials, driven by touches from the first turn.
public class EventTests : StageTestScene
{
	static string Letter() { return FrameLoop.Find("adv_letter").GetComponent<UILabel>().text; }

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
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 82 && FrameLoop.Find("adv_letter") != null, 10f), "state " + Field<int>("state"));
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

	// Enemy 21, whom アレン may persuade, is brought next to (3, 5) before the first turn; アレン
	// walks there (or to _chip), chooses persuasion and sees the window with the chance. _hit draws the lot.
	UnitObject OpenPersuasion(bool _hit, string _chip = "map_chip_3_5")
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("victory_condition(Clone)") != null, 30f));
		UnitObject enemy = Place(21, 4, 5);
		StartFirstTurn();
		FrameLoop.Click(_chip);
		Click("unit_command_window/button_persuasion");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("persuasion_window") != null, 5f));
		Assert.Equal(102, Field<int>("state"));
		manager.uiPersuasionWindow.lotAmount = _hit ? 0 : 99;
		manager.uiPersuasionWindow.lotAmountHitPoint = 0;
		return enemy;
	}

	UnitObject Place(int _mapUnitId, int _x, int _y)
	{
		UnitObject unit = Call<UnitObject>("getMapUnitIdObject", _mapUnitId);
		unit.deleteUnitObject();
		unit.initMapChip(Field<List<List<MapChipObject>>>("map"), Field<List<List<MapChipObject>>>("map")[_x][_y]);
		return unit;
	}

	// The stage's first talk also opens the reserved tutorial.
	void TapTalkToItsEnd()
	{
		Click("tutorial_next");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 82 && FrameLoop.Find("adv_letter") != null, 10f), "state " + Field<int>("state"));
		for (int i = 0; i < 10 && Field<int>("state") == 82; i++)
		{
			FrameLoop.Click("adv_touch_area");
			FrameLoop.Run(1f);
		}
		Assert.NotEqual(82, Field<int>("state"));
	}

	[Fact]
	public void PersuasionThatHitsPlaysItsSceneAndTheEnemyJoins()
	{
		UnitObject enemy = OpenPersuasion(true);
		Assert.Contains("label_title  label=\"" + enemy.getParamName() + "を説得しますか？\"", FrameLoop.ScreenText());
		Assert.Contains("label_percent  label=\"成功率 ", FrameLoop.ScreenText());
		FrameLoop.Click("button_ok");
		// Success plays scene 1 of the script, then tells that the enemy joined.
		TapTalkToItsEnd();
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 104, 10f));
		Assert.Contains(1, Field<List<int>>("finishAdvIdList"));
		Assert.Contains(enemy.getParamName() + "が\\n仲間になった", FrameLoop.ScreenText());
		Assert.Equal(UnitObject.ATTRIBUTE_ALLY, enemy.attribute);
		Assert.False(enemy.checkPersuasionEvent());
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
	}

	[Fact]
	public void PersuasionThatMissesPlaysTheFailureSceneAndCanBeTriedAgain()
	{
		UnitObject enemy = OpenPersuasion(false);
		FrameLoop.Click("button_ok");
		TapTalkToItsEnd();
		Assert.Contains(2, Field<List<int>>("finishAdvIdList"));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 107, 10f));
		Assert.Contains(enemy.getParamName() + "の\\n説得に失敗した", FrameLoop.ScreenText());
		Assert.Equal(UnitObject.ATTRIBUTE_ENEMY, enemy.attribute);
		Assert.True(enemy.checkPersuasionEvent());
		Assert.Equal(1, enemy.getPersuasionEvent(1).persuasionCounter);
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
	}

	[Fact]
	public void StopInThePersuasionWindowGoesBackToTheCommandsAndPersuasionOpensItAgain()
	{
		OpenPersuasion(true);
		FrameLoop.Click("button_cancel");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 16, 5f));
		Assert.Null(FrameLoop.Find("persuasion_window"));
		// Chosen again, the window stays open: the shrink of its last close no longer closes it.
		Click("unit_command_window/button_persuasion");
		FrameLoop.Run(1f);
		Assert.NotNull(FrameLoop.Find("persuasion_window/button_ok"));
		Assert.Equal(102, Field<int>("state"));
	}

	// From the bottom row the camera's target lies below the map: it is kept to where the map scrolls.
	[Fact]
	public void PersuasionFromTheBottomRowOpensTheWindowAndTheCameraStaysOnTheMap()
	{
		OpenPersuasion(true, "map_chip_4_6");
		Assert.True(FrameLoop.RunUntil(() => !Field<bool>("mapMoveFlag"), 2f));
		Assert.Equal(Call<Vector2>("getMapPosition", 4, 6), (Vector2)manager.panelMap.transform.localPosition);
	}

	// Stage 2 in place of stage 1.
	void BuildStage2()
	{
		FrameLoop.Reset();
		manager = StageScene.Build("2");
	}

	// Stage 2's script holds at each wait and hands back to the game: talk scene 1 (then its
	// trigger, the camera and a new enemy), the turn's end, one enemy left, then the win.
	[Fact]
	public void Stage2ScriptWaitsForTheTalkTheTurnAndTheEnemyCount()
	{
		BuildStage2();
		MoveAndWait(3, 3);
		Assert.Equal(2, Field<int>("mapEventWaitState"));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 82 && FrameLoop.Find("adv_letter") != null, 10f), "state " + Field<int>("state"));
		Assert.Equal("砦が見えた", Letter());
		FrameLoop.Click("adv_touch_area");
		Assert.True(FrameLoop.RunUntil(() => Letter() == "敵が来るわ", 5f));
		FrameLoop.Click("adv_touch_area");
		// The talk's own trigger runs first (its snowstorm), then the script goes on.
		Assert.True(FrameLoop.RunUntil(() => Field<MapEffectSnowstorm>("mapEffectSnowstorm") != null, 10f));
		Assert.Null(Call<UnitObject>("getMapUnitIdObject", 21));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 89, 10f));
		Assert.Equal(Call<Vector2>("getMapPosition", 6, 4), (Vector2)manager.panelMap.transform.localPosition);
		// It pops at (6, 4) and walks to (5, 4); back to the next unit of the turn, the script waits
		// for the turn's end.
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		Assert.Equal(5, Call<UnitObject>("getMapUnitIdObject", 21).getNowMapChip().posX);
		Assert.Equal(1f, Call<UnitObject>("getMapUnitIdObject", 21).GetComponentInChildren<SpriteRenderer>().color.a);
		Assert.Equal(0, Field<int>("mapEventWaitState"));
		FrameLoop.Click("active_battle_window/button_wait");
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<int>("turn") == 2, 30f));
		Assert.Equal(6, Field<int>("mapEventWaitState"));
		// One of the two enemies falls: the script goes on to wait for the win.
		UnitObject enemy = Place(20, 5, 2);
		manager.setUnitMapChipCollider();
		enemy.damage(enemy.getParamHpNow() - 1);
		Random.InitState(1);
		FrameLoop.Click("map_chip_4_2");
		Click("unit_command_window/button_attack");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 36, 5f));
		FrameLoop.Click("map_chip_5_2");
		Click("weapon_change_window/button_ok");
		Assert.True(FrameLoop.RunUntil(() => enemy.checkDead() && Field<int>("state") == 13, 30f), "state " + Field<int>("state"));
		Assert.Equal(3, Field<int>("mapEventWaitState"));
	}

	[Fact]
	public void PersuasionWithTwoTargetsAsksWhichAndPersuadesTheTouchedOne()
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("victory_condition(Clone)") != null, 30f));
		Place(21, 4, 5);
		UnitObject second = Place(20, 3, 4);
		Call<bool>("mapEventTokenAnalysis", new List<int> { 230, 20, 1, 60, 3, 0, 2, 3, 0, 0 });
		Call<bool>("mapEventTokenAnalysis", new List<int> { 231, 0, 0, 0, 0 });
		StartFirstTurn();
		FrameLoop.Click("map_chip_3_5");
		Click("unit_command_window/button_persuasion");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 110, 5f));
		Assert.Contains("誰を説得しますか？", FrameLoop.ScreenText());
		FrameLoop.Click("map_chip_3_4");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("persuasion_window") != null, 5f));
		Assert.Equal(second, Field<UnitObject>("persuasionUnit"));
		Assert.Equal(102, Field<int>("state"));
	}

	[Fact]
	public void OnAClearedStageSkipEndsTheTalkAtOnce()
	{
		GlobalData.Get().quest_select_section_clear_flag = 1;
		MoveAndWait(3, 6);
		Click("tutorial_next");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 82, 10f));
		Click("adv_skip");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		Assert.Contains(3, Field<List<int>>("finishAdvIdList"));
	}

	// Skipped, a scripted walk off the map puts the unit on the map's edge, where the walk ends.
	[Fact]
	public void SkippedWalkOffTheMapPutsTheUnitOnTheEdge()
	{
		StartFirstTurn();
		typeof(GameManager).GetField("mapEventSkipFlag", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(manager, true);
		Call<bool>("mapEventTokenAnalysis", new List<int> { 22, -3, 2, 20, 4, 0, 0 });
		Assert.Equal(0, Unit(20).getNowMapChip().posX);
		Assert.Equal(2, Unit(20).getNowMapChip().posY);
	}

	// Stage 2's trigger at (2, 4) runs its rows through the script's token code: the camera
	// scrolls, the snowstorm begins; then the script is back at its wait and the turn goes on.
	[Fact]
	public void ChipTriggerRunsItsRowsAndHandsBackToTheScriptAndTheTurn()
	{
		BuildStage2();
		StartFirstTurn();
		int index = Field<int>("mapEventTokenIndex");
		FrameLoop.Click("map_chip_2_4");
		Click("unit_command_window/button_wait");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 87, 10f));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") != 87, 10f));
		Assert.Equal(Call<Vector2>("getMapPosition", 6, 1), (Vector2)manager.panelMap.transform.localPosition);
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		Assert.NotNull(Field<MapEffectSnowstorm>("mapEffectSnowstorm"));
		Assert.Contains(5, Field<List<int>>("triggerEventFlagList"));
		Assert.Equal(index, Field<int>("mapEventTokenIndex"));
		Assert.Equal(2, Field<int>("mapEventWaitState"));
	}

	// The examine command on (3, 2) fires that place's trigger: stage unit 2 shows at (6, 3); the
	// next unit's call command on (4, 1) fires that place's trigger: the triggers' rows run.
	[Fact]
	public void ExamineAndCallCommandsFireThePlacesTriggers()
	{
		BuildStage2();
		StartFirstTurn();
		FrameLoop.Click("map_chip_3_2");
		Click("unit_command_window/button_examine");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 97, 10f));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		Assert.Equal(3, Call<UnitObject>("getMapUnitIdObject", 22).getNowMapChip().posY);
		FrameLoop.Click("map_chip_4_1");
		Click("unit_command_window/button_event");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 87, 10f));
		Assert.Equal(new List<int> { 6, 5 }, Field<List<int>>("triggerEventFlagList"));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		// Each place's trigger runs once.
		Assert.Equal(-1, Call<int>("getTriggerEventExamine", 3, 2));
		Assert.Equal(-1, Call<int>("getTriggerEventCall", 4, 1));
	}

	// The event command on a place that calls a talk scene plays it once, then the unit's action ends.
	[Fact]
	public void EventCommandPlaysTheTalkSceneThePlaceCalls()
	{
		BuildStage2();
		StartFirstTurn();
		FrameLoop.Click("map_chip_1_3");
		Click("unit_command_window/button_event");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("adv_letter") != null && Letter() == "砦まであと少しだ", 10f));
		FrameLoop.Click("adv_touch_area");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 20f));
		Assert.Equal(-1, Field<List<List<MapChipObject>>>("map")[1][3].mapChipCallAdvEventId);
	}

	// The states the stage goes through until _until holds; message windows are closed as they come.
	List<int> Trace(System.Func<bool> _until)
	{
		List<int> states = new List<int>();
		Assert.True(FrameLoop.RunUntil(() => { if (FrameLoop.Find("message_ok") != null) FrameLoop.Click("message_ok"); int s = Field<int>("state"); if (states.Count == 0 || states[states.Count - 1] != s) states.Add(s); return _until(); }, 40f), string.Join(",", states));
		return states;
	}

	// Stage 2's triggers on enemy 20: its fall (5), a battle (7) and its HP at half or less (8) each
	// run the triggers' rows (the camera scrolls three times) in that order after the blow; then
	// the turn goes on.
	[Fact]
	public void DeathBattleAndHpTriggersFireTheirRows()
	{
		BuildStage2();
		StartFirstTurn();
		UnitObject first = Field<UnitObject>("actionUnit");
		UnitObject enemy = Place(20, 3, 2);
		manager.setUnitMapChipCollider();
		enemy.damage(enemy.getParamHpNow() - 1);
		Random.InitState(1);
		FrameLoop.Click("map_chip_2_2");
		Click("unit_command_window/button_attack");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 36, 5f));
		FrameLoop.Click("map_chip_3_2");
		Click("weapon_change_window/button_ok");
		List<int> states = Trace(() => Field<int>("state") == 13);
		Assert.True(enemy.checkDead());
		Assert.Equal(new List<int> { 5, 7, 8 }, Field<List<int>>("triggerEventFlagList"));
		Assert.Equal(3, states.FindAll(s => s == 87).Count);
		Assert.NotNull(Field<MapEffectSnowstorm>("mapEffectSnowstorm"));
		Assert.NotEqual(first, Field<UnitObject>("actionUnit"));
	}

	// アレン waits on (1, 4) and warps to (4, 4); the warp's first use runs the triggers' rows.
	// Enemy 20, given the AI that goes for the chest at (6, 2), opens it next: its trigger brings
	// stage unit 2 at (6, 3); then the script is where it was and the turn goes on.
	[Fact]
	public void WarpAndEnemyChestTriggersFireTheirRows()
	{
		BuildStage2();
		StartFirstTurn();
		Call<bool>("mapEventTokenAnalysis", new List<int> { 18, 20, 2 });
		int index = Field<int>("mapEventTokenIndex");
		UnitObject first = Field<UnitObject>("actionUnit");
		FrameLoop.Click("map_chip_1_4");
		Click("unit_command_window/button_wait");
		List<int> states = Trace(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") != first);
		Assert.Equal(new[] { 143, 86, 87 }, states.GetRange(states.IndexOf(143), 3));
		Assert.Equal(4, first.getNowMapChip().posX);
		Assert.Equal(new[] { 28, 97 }, states.GetRange(states.IndexOf(28), 2));
		Assert.Equal(new List<int> { 5, 6 }, Field<List<int>>("triggerEventFlagList"));
		Assert.Equal(3, Call<UnitObject>("getMapUnitIdObject", 22).getNowMapChip().posY);
		Assert.Equal(index, Field<int>("mapEventTokenIndex"));
		Assert.Equal(2, Field<int>("mapEventWaitState"));
	}
}
