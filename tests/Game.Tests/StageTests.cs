using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage scene as the start builds it: the shipped stage loads, its script runs to the sortie,
// and the first turn begins; driven by touches.
public class StageTests : StageTestScene
{
	[Fact]
	public void StageLoadsAndTheFastestUnitTakesTheFirstTurnAfterSortie()
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("victory_condition(Clone)") != null, 30f));
		string conditions = FrameLoop.ScreenText();
		Assert.Contains("・敵を全滅させる", conditions);
		Assert.Contains("・アレンが倒れる\\n・10ターン経過する", conditions);
		Assert.NotNull(FrameLoop.Find("map_chip_9_7"));
		StartFirstTurn();
		string screen = FrameLoop.ScreenText();
		Assert.Contains("label_turn  label=\"TURN 1\"", screen);
		Assert.Contains("unit_info_window(Clone)/label_name  label=\"アレン Lv1\"", screen);
		// The acting unit stands at the script's (1, 5); its move range lights around it.
		Assert.Contains("map_chip_1_5/flash  sprite=flash_3", screen);
		Assert.Contains("map_chip_3_4/flash  sprite=flash_0", screen);
		// The sortie unit stands on the first chip of the ally start area (1, 1)-(2, 2).
		UnitObject sortie = Field<List<UnitObject>>("unitList").Find(u => u.growFlag && u.getMapUnitId() < 0);
		Assert.Equal(3, sortie.getParamUnitId());
		Assert.Equal(1, sortie.getNowMapChip().posX);
		Assert.Equal(1, sortie.getNowMapChip().posY);
	}

	// The sortie list leaves out the units the script has put on the map (アレン, セラ); its message
	// follows the choice.
	[Fact]
	public void SortieListOffersOnlyTheUnitsOffTheMap()
	{
		Click("victory_condition(Clone)/bg");
		Click("button_start");
		Assert.Contains("label_message  label=\"出撃するユニットがいません\"", FrameLoop.ScreenText());
		Assert.Null(FrameLoop.Find("unit_list/unit_1"));
		Assert.Null(FrameLoop.Find("unit_list/unit_2"));
		FrameLoop.Click("unit_list/unit_3");
		Assert.Contains("label_message  label=\"出撃するユニットを選んでください\"", FrameLoop.ScreenText());
	}

	[Fact]
	public void OptionPausesTheTurnAndResumeComesBack()
	{
		StartFirstTurn();
		FrameLoop.Click("button_option");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("option_window") != null, 5f));
		Assert.Equal(2, Field<int>("state"));
		FrameLoop.Click("button_resume");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 5f));
		Assert.Contains("map_chip_3_4/flash  sprite=flash_0", FrameLoop.ScreenText());
	}

	[Fact]
	public void TouchInTheMoveRangeWalksTheUnitThereAndWaitHandsTheTurnOn()
	{
		StartFirstTurn();
		UnitObject first = Field<UnitObject>("actionUnit");
		FrameLoop.Click("map_chip_3_4");
		Click("unit_command_window/button_wait");
		Assert.Equal(first, manager.mapLayerPanel[8].transform.Find("map_chip_3_4").GetComponent<MapChipObject>().getUnitObject());
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 10f));
		Assert.True(first.doFlag);
		Assert.Contains("unit_info_window(Clone)/label_name  label=\"セラ Lv1\"", FrameLoop.ScreenText());
	}

	[Fact]
	public void TurnOrderPutsFasterUnitsFirstAndKeepsTiesInPlace()
	{
		StartFirstTurn();
		List<UnitObject> units = Field<List<UnitObject>>("unitList");
		units.Reverse();
		List<UnitObject> expected = units.OrderByDescending(u => u.getParamSpeed()).ToList();
		typeof(GameManager).GetMethod("unitListSortSpeed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);
		Assert.Equal(expected, units);
		Assert.True(units[0].getParamSpeed() > units[units.Count - 1].getParamSpeed());
	}
}
