using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A unit's weapons and skills, and MapUtil's battle rules worked from them, on the bundled stage's map.
public class MapUtilTests : TestScene
{
	readonly List<List<MapChipObject>> map;
	readonly UnitObject ally;
	readonly UnitObject enemy;

	public MapUtilTests()
	{
		map = MapTests.BuildMap(new StageData());
		ally = MapTests.CreateUnit(map, 1, UnitObject.ATTRIBUTE_ALLY, 1, 1);
		enemy = MapTests.CreateUnit(map, 4, UnitObject.ATTRIBUTE_ENEMY, 2, 1);
	}

	// A skill added to the first hand item with the values drawn when it was added.
	static void addSkill(UnitObject _unit, int _skillId, params int[] _param)
	{
		_unit.getUnitData().equipItem[0].addSkillData(new ItemData.AddSkillData { id = _skillId, param = new List<int>(_param) });
		_unit.updataSkillIdList(true);
	}

	[Fact]
	public void WeaponsSetTheRangesAndTheOneForTheDistanceIsEquipped()
	{
		UnitData data = ally.getUnitData();
		// Sword 1, long bow 2-3, heal rod 1 and a salve: durability and uses come from the masters.
		ally.addHandItem(1, 1);
		ally.addHandItem(1, 4);
		ally.addHandItem(1, 5);
		ally.addHandItem(2, 1);
		Assert.Equal(25, data.equipItem[1].number);
		Assert.Equal(3, data.equipItem[3].number);
		ally.updateAttackRange();
		Assert.Equal(new[] { 1, 3, 1, 1 }, new[] { ally.getAttackRangeMin(), ally.getAttackRangeMax(), ally.getHealRangeMin(), ally.getHealRangeMax() });
		// It can hit a neighbour with the sword and reach farther with the bow.
		Assert.Equal(1, ally.getAttackRangeMaxShort());
		Assert.True(ally.checkAiAttackTargetShortRange());
		Assert.Equal(0, ally.getAttackPossibleWeaponNumber(4, 4));
		// Distance counts from the nearest chip a unit covers: two wide at (1,1) is next to (3,1).
		Assert.Equal(1, MapUtil.getMapChipDistance(map[1][1], 2, 1, map[3][1], 1, 1));
		Assert.Equal(3, MapUtil.getMapChipDistance(map[3][1], 1, 1, map[1][2], 1, 1));
		Assert.False(ally.checkEquipWeaponRange(2));
		ally.bestWeapon(2);
		Assert.Equal(BattleManager.WEAPON_TYPE_LONG_RANGE, ally.getEquipWeaponType());
		// The next weapon for distance 1 passes over the heal rod and comes round to the sword.
		ally.nextWeapon(1, false);
		Assert.Equal(0, ally.getEquipWeaponIndex());
		ally.nextHealWeapon(-1, false);
		Assert.Equal(DefineData.WEAPON_EFFECT_TYPE_HEAL, ally.getEquipWeaponEffectType());
		// The bow used up leaves the hand; the sword is taken up and the reach shrinks to it.
		ally.bestWeapon(3);
		for (int i = 0; i < 25; i++) ally.useHandItem(ally.getEquipWeaponIndex());
		ally.updateAttackRange();
		Assert.Equal(3, data.equipItem.Count);
		Assert.Equal(0, ally.getEquipWeaponIndex());
		Assert.Equal(1, ally.getAttackRangeMax());
		Assert.False(ally.checkAiAttackTargetShortRange());
		// Of two weapons that reach, the one for the unit's stronger side: magic for the wizard.
		enemy.addHandItem(1, 7);
		enemy.addHandItem(1, 2);
		enemy.bestWeapon(2);
		Assert.Equal(BattleManager.WEAPON_TYPE_MAGIC, enemy.getEquipWeaponType());
	}

	[Fact]
	public void DamageFollowsTheWeaponKindItsSkillAndTheSkillsTriggeredOnThatHit()
	{
		ally.addHandItem(1, 1);
		enemy.addHandItem(1, 2);
		ally.updateAttackRange();
		enemy.updateAttackRange();
		Assert.Equal(ally.getParamPower() - enemy.getParamDefense(), MapUtil.getAttackDamage(ally, enemy, 1, 0, true));
		Assert.Equal(enemy.getParamMagic() - ally.getParamMagicDefense(), MapUtil.getAttackDamage(enemy, ally, 1, 0, false));
		// 剣の心得: +3 attack while a weapon of type 1 is used.
		addSkill(ally, 8, 1, 3, 5);
		int damage = ally.getParamPower() + 3 - enemy.getParamDefense();
		Assert.Equal(damage, MapUtil.getAttackDamage(ally, enemy, 1, 0, true));
		addSkill(enemy, 8, 1, 3, 5);
		Assert.Equal(enemy.getParamMagic() - ally.getParamMagicDefense(), MapUtil.getAttackDamage(enemy, ally, 1, 0, false));
		// 必殺 drawn at 100% doubles the attack on the first hit only, until the battle ends.
		addSkill(ally, 6, 100, 2);
		ally.exeSkillBattleTriggerAT(1, enemy);
		Assert.Equal((ally.getParamPower() + 3) * 2 - enemy.getParamDefense(), MapUtil.getAttackDamage(ally, enemy, 1, 0, true));
		Assert.Equal(damage, MapUtil.getAttackDamage(ally, enemy, 2, 0, true));
		ally.battleEndInit();
		Assert.Equal(damage, MapUtil.getAttackDamage(ally, enemy, 1, 0, true));
	}

	[Fact]
	public void TriggeredSkillsFollowTheirRateAndAGuardDropsTheAbnormalOnes()
	{
		ally.addHandItem(1, 1);
		addSkill(ally, 3, 100, 3, 5);
		addSkill(ally, 6, 0, 2);
		ally.exeSkillBattleTriggerAT(1, enemy);
		Assert.Equal(SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON, ally.checkSkillBattleTriggerAT(1, SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON).type);
		Assert.Equal(SkillTypeDefine.SKILL_TYPE_NON, ally.checkSkillBattleTriggerAT(1, SkillTypeDefine.SKILL_TYPE_SP).type);
		Assert.Empty(ally.getSkillBattleTriggerATList(2));
		ally.deleteAbnormalSkillBattleTriggerATList(1);
		Assert.Empty(ally.getSkillBattleTriggerATList(1));
	}

	[Fact]
	public void HitAndCriticalFollowTechniqueSpeedDarknessAndLuck()
	{
		ally.addHandItem(1, 1);
		ally.updateAttackRange();
		// 80 + technique x2 - the target's speed x2 - terrain: the terrain that makes it 100% hits every time.
		int sure = 80 + ally.getParamTechnique() * 2 - enemy.getParamSpeed() * 2 - 100;
		for (int i = 0; i < 20; i++) Assert.True(MapUtil.checkBattleHitSuccess(ally, enemy, sure, true));
		// Darkness lowers it for this battle.
		ally.addParamAddHit(-100);
		for (int i = 0; i < 20; i++) Assert.False(MapUtil.checkBattleHitSuccess(ally, enemy, sure, true));
		// (technique + luck) / 2 - the target's luck.
		ally.getUnitData().param[5] = 300;
		for (int i = 0; i < 20; i++) Assert.True(MapUtil.checkBattleCriticalSuccess(ally, enemy, true));
		enemy.getUnitData().param[5] = 300;
		for (int i = 0; i < 20; i++) Assert.False(MapUtil.checkBattleCriticalSuccess(ally, enemy, true));
	}
}
