using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The other sides' turns on the shipped stage, played from the first turn with every player unit
// waiting: the enemies' AI, the reborn groups and the map's devices.
public class EnemyTests : TestScene
{
	GameManager manager;

	public EnemyTests()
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

	static void Click(string name)
	{
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find(name) != null, 30f), name + " never showed");
		FrameLoop.Click(name);
	}

	UnitObject Unit(int mapUnitId)
	{
		return Field<List<UnitObject>>("unitList").Find(u => u.getMapUnitId() == mapUnitId);
	}

	// Plays from the sortie: the player's units end the turn, messages are read, until _until holds.
	void Play(Func<bool> _until, float _seconds = 120f)
	{
		Click("victory_condition(Clone)/bg");
		Click("unit_list/unit_3");
		Click("button_start");
		Assert.True(FrameLoop.RunUntil(() =>
		{
			if (_until()) return true;
			int state = Field<int>("state");
			if (state == 13) FrameLoop.Click("active_battle_window/button_wait");
			if (FrameLoop.Find("select_yes") != null) FrameLoop.Click("select_yes");
			if (state == 136 && FrameLoop.Find("message_ok") != null) FrameLoop.Click("message_ok");
			return false;
		}, _seconds));
	}

	[Fact]
	public void EnemyWalksTowardItsTargetAndAttacksItInABattle()
	{
		UnitObject enemy = null;
		Play(() => (enemy = Field<UnitObject>("actionUnit")) != null && enemy.getMapUnitId() == 21 && Field<int>("state") == 34);
		// Map unit 21 started at (8, 5), four chips a turn away from the allies.
		Assert.NotEqual(8, enemy.getNowMapChip().posX);
		UnitObject target = Field<UnitObject>("attackTargetUnit");
		Assert.Equal(UnitObject.ATTRIBUTE_ALLY, target.attribute);
		Assert.Equal(1, MapUtil.getMapChipDistance(enemy, target));
		// The player's unit answers with its weapon, and the battle scene plays it out.
		Assert.Contains("へ反撃( 距離1 )", FrameLoop.ScreenText());
		FrameLoop.Click("weapon_change_window/button_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 42, 10f));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 50, 30f));
	}

	[Fact]
	public void RebornGroupPopsItsUnitOnItsTurn()
	{
		Play(() => Field<int>("turn") == 2 && Field<int>("state") == 98);
		// Group 1 pops one of its units (map unit ids 0) in the right column (8, 1)-(8, 3).
		UnitObject pop = Unit(0);
		Assert.Equal(UnitObject.ATTRIBUTE_ENEMY, pop.attribute);
		Assert.Equal(8, pop.getNowMapChip().posX);
		Assert.InRange(pop.getNowMapChip().posY, 1, 3);
	}
}
