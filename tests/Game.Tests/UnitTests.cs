/*
 * Checks unit behaviour on small maps that MapTests.BuildMap builds from an empty StageData:
 * levelling from experience, walking a route, death and resurrection, and turn skills. Each test
 * places units with MapTests.CreateUnit and, where a unit animates, advances frames with
 * FrameLoop.RunUntil until the expected state appears. As a TestScene, each test starts in an
 * empty scene with a fresh save folder.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UnitTests : TestScene
{
	[Fact]
	public void ExpTableLevelsUpAndGrowsParameters()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject unit = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		// Class HP 20 and the class skill HPアップ +5.
		Assert.Equal(25, unit.getParamHpMax());
		unit.setParamExp(90);
		// At 90 exp, 10 more reaches the next level and 9 falls short.
		Assert.True(unit.checkLevelUp(10));
		Assert.False(unit.checkLevelUp(9));
		// 250 from level 1 is two levels up with 50 left; HP grows 0.8 a level, kept in tenths.
		unit.setParamExp(250);
		Assert.Equal(3, unit.getParamLevel());
		Assert.Equal(50, unit.getParamExp());
		// Two levels add 1.6 HP, so max HP goes from 25 to 26.
		Assert.Equal(26, unit.getParamHpMax());
		// Setting param[0] to 3 lifts max HP from 26 to 29.
		unit.getUnitData().param[0] = 3;
		Assert.Equal(29, unit.getParamHpMax());
		// The last row of the table is the level cap: no exp is kept there.
		unit.setParamExp(100 * 30);
		Assert.Equal(20, unit.getParamLevel());
		Assert.True(unit.checkLevelMax());
		Assert.Equal(0, unit.getParamExp());
		Assert.False(unit.checkLevelUp(100));
	}

	[Fact]
	public void UnitWalksItsRouteAndMovesToTheLastChip()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject unit = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		Assert.Same(unit, map[1][1].getUnitObject());
		unit.addNextMapChip(map[2][1]);
		unit.addNextMapChip(map[2][2]);
		// The move end is the last chip queued, known before any walking.
		Assert.Same(map[2][2], unit.getMapChipMoveEnd());
		unit.setState(UnitObject.STATE_WALK);
		Assert.True(FrameLoop.RunUntil(() => unit.checkWalkFinish(), 5));
		Assert.Equal(UnitObject.STATE_WAIT, unit.state);
		Assert.Same(map[2][2], unit.getNowMapChip());
		Assert.Same(unit, map[2][2].getUnitObject());
		// Arriving moves the unit's registration off its starting chip.
		Assert.Null(map[1][1].getUnitObject());
		Assert.Equal(new Vector3(map[2][2].x, map[2][2].y, 0f), unit.transform.localPosition);
	}

	[Fact]
	public void DeadEnemyGoesAndFellowWaitsForResurrection()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject enemy = MapTests.CreateUnit(map, 3, UnitObject.ATTRIBUTE_ENEMY, 7, 2);
		UnitObject ally = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		ally.fellowFlag = true;
		enemy.damage(100);
		Assert.Equal(0, enemy.getParamHpNow());
		enemy.dead();
		ally.dead();
		// The enemy's chip is emptied as soon as dead() is called, before the death animation
		// ends.
		Assert.Null(map[7][2].getUnitObject());
		Assert.True(FrameLoop.RunUntil(() => enemy.state == UnitObject.STATE_DEAD_END && ally.state == UnitObject.STATE_WAIT_RESURRECTION, 5));
		Assert.True(enemy.checkDead());
		Assert.False(ally.checkDead());
		// A fellow ally does not count as dead; it waits to be brought back.
		Assert.True(ally.checkDeadResurrection());
		ally.setState(UnitObject.STATE_RESURRECTION);
		// Entering resurrection restores full HP at once.
		Assert.Equal(ally.getParamHpMax(), ally.getParamHpNow());
		Assert.True(FrameLoop.RunUntil(() => ally.state == UnitObject.STATE_WAIT, 5));
		Assert.Same(ally, map[1][1].getUnitObject());
	}

	[Fact]
	public void TurnSkillsHealAndHurtByTheirParameters()
	{
		List<List<MapChipObject>> map = MapTests.BuildMap(new StageData());
		UnitObject unit = MapTests.CreateUnit(map, 3, UnitObject.ATTRIBUTE_ENEMY, 2, 1);
		Assert.Equal(0, unit.checkSkillSelfHeal());
		// With no double attack skill, the result has id 0.
		Assert.Equal(0, unit.checkSkillDoubleAttack(true).id);
		// A weapon's add skill counts once the skill list is refreshed: 自己回復 heals 10% of max HP.
		ItemData weapon = ItemData.CreateData(1, 1, 20, "1:5:10");
		unit.getUnitData().equipItem.Add(weapon);
		// Equipping the weapon alone changes nothing until the skill list is rebuilt.
		Assert.Equal(0, unit.checkSkillSelfHeal());
		unit.updataSkillIdList(true);
		Assert.Equal(unit.getParamHpMax() / 10, unit.checkSkillSelfHeal());
		// Map damage of type 1 leaves one HP; type 0 can take the last.
		unit.damageOnMap(999, 1);
		Assert.Equal(1, unit.getParamHpNow());
		unit.damageOnMap(999, 0);
		Assert.Equal(0, unit.getParamHpNow());
	}
}
