using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The other sides' turns on the shipped stage, played from the first turn with every player unit
// waiting: the enemies' AI, the reborn groups and the map's devices.
public class EnemyTests : StageTestScene
{
	// The unit's icons in the turn order.
	int Icons(UnitObject _unit)
	{
		UiActiveBattleWindow window = manager.uiActiveBattleWindow;
		return window.iconList.FindAll(i => i.unitObject == _unit).Count + window.iconListNext.FindAll(i => i.unitObject == _unit).Count;
	}

	// The acting unit walks to chip (_x, _y) and waits there.
	UnitObject MoveAndWait(int _x, int _y)
	{
		UnitObject unit = Field<UnitObject>("actionUnit");
		FrameLoop.Click("map_chip_" + _x + "_" + _y);
		Click("unit_command_window/button_wait");
		return unit;
	}

	// Plays on: the player's units end the turn and answer attacks with their weapon, messages are
	// read, until _until holds.
	void Play(Func<bool> _until, float _seconds = 120f)
	{
		Assert.True(FrameLoop.RunUntil(() =>
		{
			if (_until()) return true;
			int state = Field<int>("state");
			if (state == 13) FrameLoop.Click("active_battle_window/button_wait");
			if (FrameLoop.Find("select_yes") != null) FrameLoop.Click("select_yes");
			if ((state == 136 || state == 28) && FrameLoop.Find("message_ok") != null) FrameLoop.Click("message_ok");
			if (state == 34 && FrameLoop.Find("weapon_change_window/button_ok") != null) FrameLoop.Click("weapon_change_window/button_ok");
			return false;
		}, _seconds));
	}

	[Fact]
	public void EnemyWalksTowardItsTargetAndAttacksItInABattle()
	{
		UnitObject enemy = null;
		StartFirstTurn();
		// Each ally holds a longbow (range 2-3) equipped, which can't answer from next to it.
		foreach (UnitObject ally in Field<List<UnitObject>>("unitList").FindAll(u => u.attribute == UnitObject.ATTRIBUTE_ALLY))
		{
			ally.addHandItem(1, 4);
			ally.getUnitData().equipItemIndex = ally.getUnitData().equipItem.Count - 1;
		}
		Play(() => (enemy = Field<UnitObject>("actionUnit")) != null && enemy.getMapUnitId() == 21 && Field<int>("state") == 34);
		// Map unit 21 started at (8, 5), four chips a turn away from the allies.
		Assert.NotEqual(8, enemy.getNowMapChip().posX);
		UnitObject target = Field<UnitObject>("attackTargetUnit");
		Assert.Equal(UnitObject.ATTRIBUTE_ALLY, target.attribute);
		Assert.Equal(1, MapUtil.getMapChipDistance(enemy, target));
		// Map unit 20 waits for an ally in its release area.
		Assert.Equal(7, Unit(20).getNowMapChip().posX);
		// The player's unit answers with its weapon, and the battle scene plays it out.
		Assert.Contains("へ反撃( 距離1 )", FrameLoop.ScreenText());
		// The window offers the weapons that reach, the best of them equipped.
		Assert.DoesNotContain("ロングボウ", FrameLoop.ScreenText());
		Assert.True(target.checkEquipWeaponRange(1));
		FrameLoop.Click("weapon_change_window/button_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 42, 10f));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 50, 30f));
		// The next attack on the player's side opens the window again, and it stays open.
		Play(() => Field<int>("state") == 34);
		FrameLoop.Run(1f);
		Assert.NotNull(FrameLoop.Find("weapon_change_window/button_ok"));
	}

	[Fact]
	public void RebornGroupPopsItsUnitOnItsTurn()
	{
		StartFirstTurn();
		Play(() => Field<int>("turn") == 2 && Field<int>("state") == 98);
		// Group 1 pops one of its units (map unit ids 0) in the right column (8, 1)-(8, 3).
		UnitObject pop = Unit(0);
		Assert.Equal(UnitObject.ATTRIBUTE_ENEMY, pop.attribute);
		Assert.Equal(8, pop.getNowMapChip().posX);
		Assert.InRange(pop.getNowMapChip().posY, 1, 3);
	}

	[Fact]
	public void WarpChipMovesTheUnitToItsPair()
	{
		StartFirstTurn();
		UnitObject unit = MoveAndWait(1, 6);
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 141, 1f));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 143, 10f));
		Assert.Equal(6, unit.getNowMapChip().posX);
		Assert.Equal(1, unit.getNowMapChip().posY);
		Assert.Equal(unit, manager.mapLayerPanel[8].transform.Find("map_chip_6_1").GetComponent<MapChipObject>().getUnitObject());
	}

	[Fact]
	public void TrapsPoisonAndExplodeOnTheUnitThatStepsOnThem()
	{
		// With this seed the stage's traps fall on (5, 5) (poison) and (3, 2) (explosion).
		UnityEngine.Random.InitState(3);
		StartFirstTurn();
		UnitObject first = MoveAndWait(5, 5);
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 145, 1f));
		Assert.True(first.poisonFlag);
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13, 10f));
		UnitObject second = Field<UnitObject>("actionUnit");
		int hp = second.getParamHpNow();
		MoveAndWait(3, 2);
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 145, 1f));
		Assert.Equal(hp - 5, second.getParamHpNow());
		// The trap is spent; the poison hurts at the unit's next turn and counts down.
		Assert.Null(manager.mapLayerPanel[8].transform.Find("map_chip_3_2").GetComponent<MapChipObject>().getTrapObject());
		Play(() => Field<int>("turn") == 2 && Field<UnitObject>("actionUnit") == first && Field<int>("state") == 12);
		Assert.Equal(1, first.poisonTurn);
	}

	[Fact]
	public void DamagingAndHealingChipsActAtTheUnitsTurn()
	{
		StartFirstTurn();
		UnitObject unit = Field<UnitObject>("actionUnit");
		unit.damageOnMap(10, 0);
		int hp = unit.getParamHpNow();
		// The spring (1, 4) hurts by 5% (the stage's damage floor), then heals, at the start of
		// the unit's turn.
		MoveAndWait(1, 4);
		Play(() => Field<int>("turn") == 2 && Field<UnitObject>("actionUnit") == unit && Field<int>("state") == 12);
		hp = unit.getParamHpNow();
		int least = hp;
		Assert.True(FrameLoop.RunUntil(() => { least = Math.Min(least, unit.getParamHpNow()); return Field<int>("state") == 13; }, 10f));
		Assert.Equal(hp - 1, least);
		Assert.True(hp < unit.getParamHpNow());
	}

	[Fact]
	public void WaitingEnemyStaysUntilAnAllyEntersItsReleaseArea()
	{
		StartFirstTurn();
		UnitObject waiting = Unit(20);
		Assert.Equal(2, waiting.aiMoveState);
		// (3, 4) is in the release area (3, 3)-(3, 4) of its link.
		MoveAndWait(3, 4);
		Assert.True(FrameLoop.RunUntil(() => waiting.aiMoveState == 1, 1f));
		Play(() => Field<UnitObject>("actionUnit") == waiting && Field<int>("state") == 50);
		Assert.NotEqual(7, waiting.getNowMapChip().posX);
	}

	[Fact]
	public void EnemyHealerHealsAWoundedAlly()
	{
		StartFirstTurn();
		UnitObject hurt = Unit(21);
		UnitObject healer = Unit(23);
		hurt.damageOnMap(10, 0);
		int hp = hurt.getParamHpNow();
		Play(() => Field<UnitObject>("actionUnit") == healer && Field<int>("state") == 27);
		Assert.Equal(hurt, Field<UnitObject>("targetHealEnemy"));
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 50, 30f));
		Assert.True(hp < hurt.getParamHpNow());
	}

	[Fact]
	public void EnemyWalksToTheChestItsAiGoesForAndOpensIt()
	{
		StartFirstTurn();
		// Map unit 22 starts at (8, 2); its AI (ai 5) goes for the chest at (3, 6).
		UnitObject thief = Unit(22);
		MapChipObject chestChip = manager.mapLayerPanel[8].transform.Find("map_chip_3_6").GetComponent<MapChipObject>();
		Assert.Equal(chestChip, thief.targetChestMapChip);
		int slot = thief.getUnitData().getBlankHandItemIndex();
		Play(() => Field<UnitObject>("actionUnit") == thief && Field<int>("state") == 28);
		Assert.Equal(1, Math.Abs(thief.getNowMapChip().posX - 3) + Math.Abs(thief.getNowMapChip().posY - 6));
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("message_ok") != null, 10f));
		Assert.Contains("魔術師は傷薬を手に入れた", FrameLoop.ScreenText());
		Assert.Equal(-1, chestChip.getMapObject().treasureId);
		Assert.Equal(slot, thief.chestGetItemIndex);
		Assert.NotNull(thief.getHandItem(slot));
		Assert.Null(thief.targetChestMapChip);
	}

	[Fact]
	public void FallenWolfRisesAgainWhenItsCounterEnds()
	{
		StartFirstTurn();
		// The wolf (map unit 24) pops at the end of turn 2; its skill raises it 2 turns after it falls.
		Play(() => Unit(24) != null && Field<int>("state") == 9);
		UnitObject wolf = Unit(24);
		// It falls at the start of its turn.
		wolf.damageOnMap(wolf.getParamHpNow(), 0);
		Play(() => wolf.state == UnitObject.STATE_WAIT_RESURRECTION && Field<int>("state") == 13);
		Assert.Equal(2, wolf.resurrectionTurnCounter);
		Assert.Null(wolf.getNowMapChip().getUnitObject());
		Assert.False(wolf.checkDrawHpBar());
		Assert.Equal(0, Icons(wolf));
		// Downed, it takes no turn until it rises at the start of turn 5.
		bool acted = false;
		Play(() =>
		{
			acted |= Field<int>("turn") == 4 && Field<UnitObject>("actionUnit") == wolf;
			return Field<int>("turn") == 5 && Field<int>("state") == 13;
		}, 240f);
		Assert.False(acted);
		Assert.Equal(wolf.getParamHpMax(), wolf.getParamHpNow());
		Assert.Equal(wolf, wolf.getNowMapChip().getUnitObject());
		Assert.True(wolf.checkDrawHpBar());
		Assert.Equal(1, Icons(wolf));
		Assert.Equal(-1, wolf.resurrectionTurnCounter);
		// It rises once: fallen again, it is gone.
		wolf.dead();
		Assert.Equal(-1, wolf.resurrectionTurnCounter);
		Assert.True(wolf.checkDead());
	}

	[Fact]
	public void SnowFallsWhereTheStageSetsIt()
	{
		StartFirstTurn();
		Assert.Contains("map_effect_3d/falling_snow(Clone)", FrameLoop.ScreenText());
		Assert.True(manager.cameraMapEffect3D.activeSelf);
		// The snowstorm takes its place from the end of turn 1 to the end of turn 2.
		Play(() => Field<int>("turn") == 2 && Field<int>("state") == 13);
		Assert.Contains("snowstorm(Clone)", FrameLoop.ScreenText());
		Assert.DoesNotContain("falling_snow(Clone)", FrameLoop.ScreenText());
		Play(() => Field<int>("turn") == 3 && Field<int>("state") == 13);
		Assert.DoesNotContain("snowstorm(Clone)", FrameLoop.ScreenText());
		Assert.Contains("falling_snow(Clone)", FrameLoop.ScreenText());
	}
}
