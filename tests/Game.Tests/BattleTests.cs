using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The battle scene: BattleManager set up as GameManager does for one exchange, then played
// through the frame loop.
public class BattleManagerTests : TestScene
{
	const int ALLY = BattleUnitObject.ATTRIBUTE_ALLY;
	const int ENEMY = BattleUnitObject.ATTRIBUTE_ENEMY;

	readonly BattleManager battleManager;
	readonly SoundManager soundManager;

	public BattleManagerTests()
	{
		soundManager = new GameObject("sound").AddComponent<SoundManager>();
		battleManager = new GameObject("battle").AddComponent<BattleManager>();
		battleManager.setActive(true);
	}

	// The ally (class _classId, weapon _weaponType/_effect) attacks the enemy once; the enemy
	// starts at _hp and loses _damage.
	void setAttack(int _attacker, int _classId, int _weaponType, int _effect, float _hp, float _damage, bool _dead, bool _miss, bool _critical, bool _guard)
	{
		battleManager.setHpDamage(_attacker, 1f, 0f, 0f);
		battleManager.setHpDamage(1 - _attacker, _hp, _damage, 0f);
		battleManager.setHpDrain(_attacker, 0f, 0f);
		battleManager.setHpDrain(1 - _attacker, 0f, 0f);
		battleManager.setData(_attacker, true, false);
		battleManager.setAttackData(_classId, 1);
		battleManager.setDefenseData(BattleManager.CLASS_ROGUE, 2);
		battleManager.setDoubleAttack(false, false, new SkillMasterData.Data(), new SkillMasterData.Data());
		battleManager.setDataWeapon(_weaponType, 1, 10, 20);
		battleManager.setDataWeaponEffect(_effect, DefineData.WEAPON_EFFECT_TYPE_NON);
		battleManager.setDataDead(_dead, false, false, false);
		battleManager.setDataMiss(_miss, false, false, false);
		battleManager.setDataCritical(_critical, false, false, false);
		battleManager.setDataGuard(_guard, false, false, false);
		battleManager.setAbnormalState(DefineData.ABNORMAL_STATE_NON, DefineData.ABNORMAL_STATE_NON, DefineData.ABNORMAL_STATE_NON, DefineData.ABNORMAL_STATE_NON);
		battleManager.dataCommit();
	}

	void play()
	{
		battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		Assert.True(battleManager.checkLoadingEnd());
		battleManager.setState(BattleManager.STATE_BATTLE);
		Assert.True(FrameLoop.RunUntil(() => battleManager.checkBattleEnd(), 60f));
	}

	BattleUnitObject unit(int _attribute)
	{
		foreach (BattleUnitObject u in battleManager.GetComponentsInChildren<BattleUnitObject>(true))
		{
			if (u.attribute == _attribute) return u;
		}
		return null;
	}

	float gauge(int _attribute)
	{
		return unit(_attribute).hpGauge.transform.Find("battle_gauge_1").localScale.x;
	}

	[Fact]
	public void KillingAttackPlaysToTheEndWithTheDefenderGaugeAtZero()
	{
		setAttack(ALLY, BattleManager.CLASS_GUNNER, 2, DefineData.WEAPON_EFFECT_TYPE_NON, 0.6f, 0.6f, true, false, false, false);
		play();
		Assert.Equal(0f, gauge(ENEMY));
		Assert.Equal(1f, gauge(ALLY));
		Assert.False(unit(ENEMY).gameObject.activeSelf);
		Assert.Contains(SoundManager.SE_ATTACK_RIFLE, soundManager.seList);
		Assert.False(battleManager.getSkipFlag());
	}
}
