/*
 * Drives the player's turn on stage 1 by touching named scene objects, and reads GameManager's
 * private state, unit list and map by reflection through the StageTestScene helpers. Each test
 * first reaches the first unit's turn, state 13. Many then move an enemy or ally with Place and
 * click through the command, target and weapon windows, waiting at each step for the state number
 * it should reach. Unity's Random is seeded where a blow has to hit, and Trace records the order
 * of states a battle or a door passes through. The base classes reset the scene, save folder and
 * singletons for each test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The player's turn on the shipped stage, from a touch through GameManager's own states.
public class TurnTests : StageTestScene
{
	/// <summary>
	/// Polls the private state field every frame until it equals the given value. It returns false
	/// when the time runs out, which is why callers wrap it in Assert.True.
	/// </summary>
	bool WaitState(int state, float seconds = 30f)
	{
		return FrameLoop.RunUntil(() => Field<int>("state") == state, seconds);
	}

	// Puts a unit on another chip, as the sortie placement does.
	void Place(UnitObject unit, int x, int y)
	{
		// The map is indexed [x][y], so Place(unit, 3, 4) puts the unit on the object named
		// map_chip_3_4, the same one a touch targets.
		unit.deleteUnitObject();
		unit.initMapChip(Field<List<List<MapChipObject>>>("map"), Field<List<List<MapChipObject>>>("map")[x][y]);
		manager.setUnitMapChipCollider();
	}

	// The first turn with enemy 20 at (x, y) before the turn lights the ranges.
	UnitObject StartFirstTurnWithEnemyAt(int x, int y)
	{
		Click("victory_condition(Clone)/bg");
		Click("unit_list/unit_3");
		// Placing here, after the sortie choice and before button_start, has the enemy in position
		// when the turn begins. The other tests call Place only after StartFirstTurn.
		Place(Unit(20), x, y);
		Click("button_start");
		Assert.True(WaitState(13));
		return Unit(20);
	}

	/// <summary>
	/// Records each distinct state in order while frames run for the whole time. The predicate
	/// always returns false, so RunUntil never stops early. A state is added only when it differs
	/// from the last one, so frames showing 13, 13, 42, 42, 13 are kept as 13, 42, 13. A state
	/// entered and left within one frame is never seen.
	/// </summary>
	List<int> Trace(float seconds)
	{
		List<int> states = new List<int>();
		FrameLoop.RunUntil(() => { int s = Field<int>("state"); if (states.Count == 0 || states[states.Count - 1] != s) states.Add(s); return false; }, seconds);
		return states;
	}

	[Fact]
	public void AttackPlaysTheBattleAndTheEnemyLosesHpAndTheAttackerGainsExp()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		UnitObject enemy = Unit(20);
		Place(enemy, 3, 3);
		// A seed on which the blow hits.
		Random.InitState(1);
		FrameLoop.Click("map_chip_3_4");
		Click("unit_command_window/button_attack");
		// Waits for state 36, the target choice. The touch on (8, 5) that follows must leave the
		// state there.
		Assert.True(WaitState(36, 5f));
		// Out of range, nothing happens.
		FrameLoop.Click("map_chip_8_5");
		Assert.Equal(36, Field<int>("state"));
		FrameLoop.Click("map_chip_3_3");
		Assert.True(WaitState(33, 5f));
		Assert.Contains("label_title  label=\"兵士を攻撃( 距離1 )\"", FrameLoop.ScreenText());
		Click("weapon_change_window/button_ok");
		// Trace takes the full 20 seconds, so the battle and the hand-over to the next unit both
		// happen inside it. Its last entry must be 13.
		List<int> states = Trace(20f);
		Assert.Contains(42, states);
		Assert.True(enemy.getParamHpNow() < enemy.getParamHpMax());
		// The whole HP loss must equal the private damageDefenseAll. For example, a max of 20 and
		// a damageDefenseAll of 6 must leave the enemy on 14.
		Assert.Equal(enemy.getParamHpMax() - Field<int>("damageDefenseAll"), enemy.getParamHpNow());
		Assert.True(allen.doFlag);
		Assert.Equal(13, states[states.Count - 1]);
		Assert.True(0 < allen.getUnitData().exp);
	}

	// Stage 1's ai rows: enemy 20 (ai 3) counters, enemy 22 (ai 5) does not.
	[Fact]
	public void EnemyCountersWhereItsAiRowSaysSo()
	{
		StartFirstTurn();
		Place(Unit(20), 3, 3);
		Place(Unit(22), 2, 4);
		FrameLoop.Click("map_chip_3_4");
		Click("unit_command_window/button_attack");
		Assert.True(WaitState(36, 5f));
		FrameLoop.Click("map_chip_2_4");
		Assert.True(WaitState(33, 5f));
		// attackFlag is read at state 33, before any battle has started, so it shows what each
		// enemy's ai row alone decided.
		Assert.False(Unit(22).attackFlag);
		// Cancel in the weapon window goes back to state 36, so the second enemy can be checked
		// within the same turn.
		Click("weapon_change_window/button_cancel");
		Assert.True(WaitState(36, 5f));
		FrameLoop.Click("map_chip_3_3");
		Assert.True(WaitState(33, 5f));
		Assert.True(Unit(20).attackFlag);
	}

	// A counter's attack-up-and-stun stuns the attacker for ③ to ④ turns (plus one), as the
	// attacker's does; ② is its attack up.
	[Fact]
	public void CounterAttackUpAndStunStunsTheAttackerForItsTurns()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		UnitObject enemy = Unit(20);
		// With ③ and ④ both 2, the comment above gives 2 plus one turn of stun: the 3 that the
		// last assertion expects.
		enemy.getSkillBattleTriggerATList(1).Add(new SkillMasterData.Data { type = SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN, param = new List<int> { 100, 9, 2, 2 } });
		// Sets the three private fields directly instead of playing a battle. Allen is the
		// attacker, and the enemy is both the defender and the attack target.
		foreach (string name in new[] { "attackUnit", "defenseUnit", "attackTargetUnit" }) typeof(GameManager).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(manager, name == "attackUnit" ? allen : enemy);
		// No frame runs here, so the stun must already be set when setState(46) returns.
		manager.setState(46);
		Assert.Equal(3, allen.stanTurn);
	}

	// A touched unit's information opens its details on a touch; closing them brings it back.
	[Fact]
	public void UnitInfoOpensTheDetailsWithTheUnitsValuesAndBack()
	{
		StartFirstTurn();
		UnitObject sera = Unit(11);
		FrameLoop.Click("map_chip_2_5");
		Assert.True(WaitState(29, 5f));
		FrameLoop.Run(0.3f);
		FrameLoop.Click("unit_info_window(Clone)/bg");
		Assert.True(WaitState(31, 5f));
		string screen = FrameLoop.ScreenText();
		Assert.Contains("unit_detail_info_window/label_name  label=\"セラ Lv1 EXP 0\"", screen);
		// The expected text is built from Sera's own getters, so the test doesn't hang on stage
		// 1's stat values. The \\n is a literal backslash-n, matching the escaped newlines in
		// ScreenText.
		Assert.Contains("label_param  label=\"HP " + sera.getParamHpNow() + "/" + sera.getParamHpMax() + "\\n速さ " + sera.getParamSpeed(), screen);
		Assert.Contains("\\n装備 " + sera.getEquipWeapon().name + "\"", screen);
		FrameLoop.Click("unit_detail_info_window/bg");
		Assert.True(WaitState(29, 5f));
		Assert.Contains("unit_info_window(Clone)/label_name  label=\"セラ Lv1\"", FrameLoop.ScreenText());
	}

	[Fact]
	public void TouchingAnEnemyInRangeWalksToItAndBackPutsTheUnitWhereItStarted()
	{
		UnitObject enemy = StartFirstTurnWithEnemyAt(3, 3);
		UnitObject allen = Unit(10);
		// A single touch on an enemy in reach moves Allen and opens the weapon choice. The
		// distance check confirms he ended one chip away.
		FrameLoop.Click("map_chip_3_3");
		Assert.True(WaitState(33, 10f));
		Assert.Equal(1, MapUtil.getMapChipDistance(allen, enemy));
		// Back: the unit goes back to where it started.
		Click("weapon_change_window/button_cancel");
		Assert.True(WaitState(13, 5f));
		// (1, 5) is Allen's starting chip from the stage script.
		Assert.Same(allen, Field<List<List<MapChipObject>>>("map")[1][5].getUnitObject());
	}

	[Fact]
	public void TouchingAnAdjacentEnemyOpensTheWeaponChoiceWhereTheUnitStands()
	{
		StartFirstTurnWithEnemyAt(1, 4);
		FrameLoop.Click("map_chip_1_4");
		Assert.True(WaitState(33, 5f));
		// With the enemy already adjacent at (1, 4), Allen doesn't move: his row stays 5.
		Assert.Equal(5, Unit(10).getNowMapChip().posY);
	}

	[Fact]
	public void TouchOutOfRangeDoesNothingAndTouchingTheMovedUnitPutsItBack()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		// Out of its move range: nothing.
		FrameLoop.Click("map_chip_6_6");
		FrameLoop.Run(0.5f);
		Assert.Equal(13, Field<int>("state"));
		FrameLoop.Click("map_chip_3_4");
		// The first touch moves Allen to (3, 4), and state 16 shows the command window. Touching
		// that same chip again undoes the move.
		Assert.True(WaitState(16, 10f));
		FrameLoop.Click("map_chip_3_4");
		Assert.True(WaitState(13, 5f));
		Assert.Equal(1, allen.getNowMapChip().posX);
		Assert.Equal(5, allen.getNowMapChip().posY);
		// Both chips are checked, so the undo must leave nothing on (3, 4) as well as putting
		// Allen back on (1, 5).
		Assert.Equal(allen, Field<List<List<MapChipObject>>>("map")[1][5].getUnitObject());
		Assert.Null(Field<List<List<MapChipObject>>>("map")[3][4].getUnitObject());
	}

	[Fact]
	public void CaneHealsAnAllyInRange()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		FrameLoop.Click("map_chip_1_5");
		Click("unit_command_window/button_wait");
		// Allen waits where he stands so that Sera becomes the acting unit with the heal command.
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") == Unit(11), 10f));
		UnitObject sera = Unit(11);
		allen.damage(10);
		FrameLoop.Click("map_chip_2_5");
		Click("unit_command_window/button_heal");
		Assert.True(WaitState(37, 5f));
		FrameLoop.Click("map_chip_1_5");
		Assert.True(WaitState(35, 5f));
		Click("cane_change_window/button_ok");
		List<int> states = Trace(15f);
		Assert.Contains(43, states);
		Assert.True(15 < allen.getParamHpNow());
		Assert.True(sera.doFlag);
		// The use is the heal rod's, not the fire rod's that she held.
		Assert.Equal(new[] { 20, 14 }, sera.getUnitData().equipItem.Select(i => i.number));
	}

	// With a sword (range 1) and a fire rod (1-2), the window offers only what reaches the enemy,
	// the best of it equipped (the sword next to it, for Allen's power), and the battle uses it;
	// the mage, set to counter, answers next to him.
	[Theory]
	[InlineData(2, 1)]
	[InlineData(3, 0)]
	public void AttackWindowOffersTheWeaponsForTheDistanceAndTheBattleUsesTheChosenOne(int y, int weapon)
	{
		// next is true when the mage stands at row 3, next to Allen on (3, 4). At row 2 it is two
		// chips away, only the fire rod reaches, and list entries keep their hand index, so
		// weapon_0 is absent.
		bool next = weapon == 0;
		StartFirstTurn();
		UnitObject allen = Unit(10);
		// Gives Allen the fire rod of the comment above as his second hand item, after the sword.
		allen.addHandItem(1, 2);
		UnitObject mage = Unit(21);
		mage.aiCounterAttack = 0;
		Place(mage, 3, y);
		// A seed on which the blows hit (a miss uses no weapon).
		Random.InitState(1);
		FrameLoop.Click("map_chip_3_4");
		Click("unit_command_window/button_attack");
		Assert.True(WaitState(36, 5f));
		FrameLoop.Click("map_chip_3_" + y);
		Assert.True(WaitState(33, 5f));
		Assert.NotNull(FrameLoop.Find("weapon_change_window/list/weapon_" + weapon + "/check"));
		Assert.Equal(next, FrameLoop.Find("weapon_change_window/list/weapon_0") != null);
		Click("weapon_change_window/button_ok");
		// The wait ends only when another unit is acting, so the blow and the counter are both
		// over.
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") != allen, 20f));
		// An item's number is its durability, and only the weapon used loses one. The sword goes
		// from 30 to 29 when adjacent; the fire rod goes from 20 to 19 at distance 2.
		Assert.Equal(new[] { weapon == 0 ? 29 : 30, weapon == 1 ? 19 : 20 }, allen.getUnitData().equipItem.Select(i => i.number));
		// The mage's first item drops below 20 only in the adjacent case, so at distance 2 it did
		// not use that weapon.
		Assert.Equal(next, mage.getUnitData().equipItem[0].number < 20);
	}

	[Fact]
	public void EquipCommandEquipsTheTouchedWeaponAndBackReturnsToTheCommands()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		// The added weapon 7 becomes the second entry, weapon_1. Touching it equips it even though
		// the window is then left with cancel.
		allen.addHandItem(1, 7);
		FrameLoop.Click("map_chip_1_5");
		Click("unit_command_window/button_equip");
		Assert.True(WaitState(32, 5f));
		Assert.NotNull(FrameLoop.Find("weapon_change_window/list/weapon_0/check"));
		FrameLoop.Click("weapon_change_window/list/weapon_1");
		Click("weapon_change_window/button_cancel");
		Assert.True(WaitState(16, 5f));
		Assert.Equal(7, allen.getEquipWeapon().id);
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("unit_command_window/button_equip") != null, 5f));
	}

	[Fact]
	public void ChestNextToTheUnitGivesItsItem()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		FrameLoop.Click("map_chip_3_5");
		Click("unit_command_window/button_chest");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("傷薬を手に入れた"), 10f));
		// The chest's item is type 2 and lands in his hand right after the sword.
		Assert.Equal(2, allen.getUnitData().equipItem[1].type);
		// The chest checked is the type 3 map object on row 6. Its opened state is read through
		// checkOpenDoor, as a door's is.
		Assert.True(Field<List<MapObject>>("mapObjectList").Find(o => o.getTypeId() == 3 && o.getMapChipObject().posY == 6).checkOpenDoor());
	}

	[Fact]
	public void DoorNextToTheUnitOpensAndNoLongerBlocksTheRoute()
	{
		StartFirstTurn();
		List<List<MapChipObject>> map = Field<List<List<MapChipObject>>>("map");
		MapObject door = map[6][3].getMapObject();
		Place(Unit(10), 6, 2);
		Place(Unit(11), 6, 4);
		FrameLoop.Click("map_chip_6_2");
		Click("unit_command_window/button_chest");
		List<int> states = Trace(10f);
		// Take(3) compares the first three distinct states seen after the touch, so their order
		// counts.
		Assert.Equal(new[] { 64, 63, 50 }, states.Take(3));
		Assert.True(door.checkOpenDoor());
		Assert.True(Field<int>("state") == 13 && Field<UnitObject>("actionUnit") == Unit(11));
		// Route object 0 on the door chip must be active once the door opens.
		Assert.True(map[6][3].getRouteObject(0).chechActive());
	}

	[Fact]
	public void LockedDoorGivesNoCommandToAUnitWithoutTheOpenKeySkill()
	{
		StartFirstTurn();
		// setChestType(1) on the door chip sets up the locked case.
		Field<List<List<MapChipObject>>>("map")[6][3].setChestType(1);
		Place(Unit(10), 6, 2);
		FrameLoop.Click("map_chip_6_2");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("unit_command_window/button_wait") != null, 5f));
		Assert.DoesNotContain("button_chest", FrameLoop.ScreenText());
	}

	[Fact]
	public void ItemFromTheHandHealsTheUnit()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		// Adds a type 2 item as the second hand item, item_0_1, behind the sword at item_0_0.
		allen.addHandItem(2, 1);
		allen.damage(15);
		FrameLoop.Click("map_chip_1_5");
		// Holding no cane, he is offered no heal of himself.
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.Find("unit_command_window/button_item") != null, 5f));
		Assert.Null(FrameLoop.Find("unit_command_window/button_heal"));
		Click("unit_command_window/button_item");
		// A weapon can't be used: 使う leaves the list open.
		Click("hand_item_window/list_0/item_0_0");
		Click("hand_item_window/button_use");
		FrameLoop.Run(0.5f);
		// The state stays 19 and the sword's durability stays 30, so the refused use spent
		// nothing.
		Assert.Equal(19, Field<int>("state"));
		Assert.Equal(30, allen.getUnitData().equipItem[0].number);
		Click("hand_item_window/list_0/item_0_1");
		Click("hand_item_window/button_use");
		// State 20 asks for confirmation, and only select_yes applies the item.
		Assert.True(WaitState(20, 5f));
		Click("select_yes");
		Assert.True(FrameLoop.RunUntil(() => 10 < allen.getParamHpNow(), 10f));
	}
	[Fact]
	public void OrderChangeLetsTheNextUnitActFirst()
	{
		StartFirstTurn();
		FrameLoop.Click("map_chip_1_5");
		Click("unit_command_window/button_order");
		Click("unit_command_window/button_order_change");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") == Unit(11), 10f));
		// Allen's doFlag stays false, so the order change handed the turn on without spending his
		// action.
		Assert.False(Unit(10).doFlag);
		// Allen acts after her.
		FrameLoop.Click("map_chip_2_5");
		Click("unit_command_window/button_wait");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") == Unit(10), 10f));
	}

	[Fact]
	public void TurnEndLetsTheEnemiesActAndTheNextTurnStarts()
	{
		StartFirstTurn();
		// This wait is pressed on the turn order window, not in a unit's command window. With
		// select_yes and message_ok it ends the turn.
		FrameLoop.Click("active_battle_window/button_wait");
		Click("select_yes");
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("label_turn  label=\"TURN 2\""), 30f));
		Assert.True(WaitState(13));
		Assert.False(Unit(10).doFlag);
	}
	[Fact]
	public void EnemyBroughtToZeroHpDiesAndTheAttackerLevelsUp()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		UnitObject enemy = Unit(20);
		Place(enemy, 3, 3);
		// Leaves the soldier on 1 HP, so any hit kills it. Exp starts at 99, and the kill must
		// take Allen to level 2.
		enemy.damage(enemy.getParamHpNow() - 1);
		allen.getUnitData().exp = 99;
		// A seed on which the blow hits.
		Random.InitState(1);
		FrameLoop.Click("map_chip_3_4");
		Click("unit_command_window/button_attack");
		Assert.True(WaitState(36, 5f));
		FrameLoop.Click("map_chip_3_3");
		Click("weapon_change_window/button_ok");
		// The soldier drops what it carried.
		Click("item_get_window(Clone)/bg");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") != allen, 20f));
		Assert.True(enemy.checkDead());
		Assert.Null(Field<List<List<MapChipObject>>>("map")[3][3].getUnitObject());
		// Its HP gauge and its icon in the turn order go.
		Assert.False(enemy.checkDrawHpBar());
		// The enemy must be gone from both the current and the next row of turn icons.
		Assert.DoesNotContain(manager.uiActiveBattleWindow.iconList.Concat(manager.uiActiveBattleWindow.iconListNext), i => i.unitObject == enemy);
		Assert.Equal(2, allen.getUnitData().level);
		// Allen ends with two items: his sword and what the soldier dropped.
		Assert.Equal(2, allen.getUnitData().equipItem.Count);
	}

	[Fact]
	public void FallenAllyWaitingForRevivalLosesItsGaugeAndIconAndIsSkipped()
	{
		StartFirstTurn();
		UnitObject sera = Unit(11);
		// dead() is called before Allen waits, so Sera is already down when her turn would come.
		sera.dead();
		FrameLoop.Click("map_chip_1_5");
		Click("unit_command_window/button_wait");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") != Unit(10), 30f));
		Assert.NotSame(sera, Field<UnitObject>("actionUnit"));
		Assert.False(sera.checkDrawHpBar());
		Assert.Null(sera.getUiActiveBattleIcon());
	}

	[Fact]
	public void ExchangeHandsAnItemToTheNeighbour()
	{
		StartFirstTurn();
		FrameLoop.Click("map_chip_1_5");
		Click("unit_command_window/button_change");
		// State 21 waits for the neighbour to be touched.
		Assert.True(WaitState(21, 5f));
		FrameLoop.Click("map_chip_2_5");
		// Each list names whose items it holds.
		Assert.Contains("hand_item_window/label_0  label=\"アレン\"", FrameLoop.ScreenText());
		Assert.Contains("hand_item_window/label_1  label=\"セラ\"", FrameLoop.ScreenText());
		Click("hand_item_window/list_0/item_0_0");
		// After the touch Allen's sword appears as Sera's third entry, item_1_2, still at
		// durability 30.
		Assert.Contains("hand_item_window/list_1/item_1_2/label  label=\"ブロードソード ×30\"", FrameLoop.ScreenText());
		Click("hand_item_window/button_close");
		Assert.True(WaitState(16, 5f));
		Assert.Empty(Unit(10).getUnitData().equipItem);
		Assert.Equal(3, Unit(11).getUnitData().equipItem.Count);
	}
	[Fact]
	public void ChestItemForAFullHandSendsTheChosenItemToTheStorage()
	{
		StartFirstTurn();
		UnitObject allen = Unit(10);
		// These four weapons plus the sword give Allen five items, and the chest's item then finds
		// the hand full.
		for (int i = 0; i < 4; i++) allen.addHandItem(1, 7);
		FrameLoop.Click("map_chip_3_5");
		Click("unit_command_window/button_chest");
		Click("item_get_window(Clone)/bg");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("持ち物がいっぱいです"), 10f));
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("label=\"倉庫へ送るアイテムを選択してください\""), 10f));
		Click("message_ok");
		// The sword changes places with the potion and goes to the storage.
		Click("hand_item_window/list_0/item_0_0");
		Click("hand_item_window/button_use");
		Assert.True(FrameLoop.RunUntil(() => FrameLoop.ScreenText().Contains("アイテムを倉庫へ送りました"), 10f));
		Click("message_ok");
		Assert.True(FrameLoop.RunUntil(() => Field<int>("state") == 13 && Field<UnitObject>("actionUnit") != allen, 10f));
		// The potion, type 2, takes the sword's place at index 0.
		Assert.Equal(2, allen.getUnitData().equipItem[0].type);
		// The sent sword waits in the temp item list; as UserDataTests shows, only addTempItemSave
		// moves such items into the storage.
		ItemData sent = Assert.Single(UserLegionData.Get().getTempItemList());
		Assert.Equal(1, sent.id);
	}
	[Fact]
	public void BackInTheWeaponChoiceReturnsToTheTargetAndCancelToTheCommand()
	{
		StartFirstTurn();
		UnitObject enemy = Unit(20);
		Place(enemy, 3, 3);
		FrameLoop.Click("map_chip_3_4");
		Click("unit_command_window/button_attack");
		Assert.True(WaitState(36, 5f));
		FrameLoop.Click("map_chip_3_3");
		Click("weapon_change_window/button_cancel");
		Assert.True(WaitState(36, 5f));
		Assert.Equal(enemy.getParamHpMax(), enemy.getParamHpNow());
		// The first choice's cancel button shrinks away first.
		FrameLoop.Run(0.5f);
		// unit_command_button(Clone) cancels the target choice and leads back to the command
		// window at state 16.
		Click("unit_command_button(Clone)");
		Assert.True(WaitState(16, 5f));
		Assert.Contains("unit_command_window/button_attack/label", FrameLoop.ScreenText());
	}
}
