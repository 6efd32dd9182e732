/*
 * Sets BattleManager up for one exchange and then steps FrameLoop until checkBattleEnd, inspecting
 * HP gauges, unit visibility, on-screen labels and the sound effects SoundManager recorded. Each
 * exchange follows the same order. HP and drain are set for both sides, then the roles, class and
 * weapon data, and the outcome flags. dataCommit comes next. The state then goes to asset loading,
 * then to battle. BattleWindowTests separately opens the battle window prefab and checks its
 * opening, plate sprite and skip button.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The battle scene: BattleManager set up as GameManager does for one exchange, then played
// through the frame loop.
public class BattleManagerTests : TestScene
{
	/// <summary>
	/// setAttack and the mirror test take the other side as 1 minus a side, which only works if
	/// these two attributes are 0 and 1.
	/// </summary>
	const int ALLY = BattleUnitObject.ATTRIBUTE_ALLY;
	const int ENEMY = BattleUnitObject.ATTRIBUTE_ENEMY;

	readonly BattleManager battleManager;
	readonly SoundManager soundManager;

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets a fresh SoundManager whose
	/// seList is compared whole in ScriptIsChosenByClassAndWeapon.
	/// </summary>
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
		// The attacker starts full and untouched, and the defender goes from _hp to _hp minus
		// _damage. For example, the killing test passes 0.6 and 0.6, so the defender's gauge must
		// end at 0 while the attacker's stays at 1.
		battleManager.setHpDamage(_attacker, 1f, 0f, 0f);
		battleManager.setHpDamage(1 - _attacker, _hp, _damage, 0f);
		battleManager.setHpDrain(_attacker, 0f, 0f);
		battleManager.setHpDrain(1 - _attacker, 0f, 0f);
		battleManager.setData(_attacker, true, false);
		battleManager.setAttackData(_classId, 1);
		// The defender is always a rogue here, so the tests vary only the attacker's class and
		// weapon.
		battleManager.setDefenseData(BattleManager.CLASS_ROGUE, 2);
		battleManager.setDoubleAttack(false, false, new SkillMasterData.Data(), new SkillMasterData.Data());
		battleManager.setDataWeapon(_weaponType, 1, 10, 20);
		battleManager.setDataWeaponEffect(_effect, DefineData.WEAPON_EFFECT_TYPE_NON);
		battleManager.setDataDead(_dead, false, false, false);
		battleManager.setDataMiss(_miss, false, false, false);
		battleManager.setDataCritical(_critical, false, false, false);
		battleManager.setDataGuard(_guard, false, false, false);
		battleManager.setAbnormalState(DefineData.ABNORMAL_STATE_NON, DefineData.ABNORMAL_STATE_NON, DefineData.ABNORMAL_STATE_NON, DefineData.ABNORMAL_STATE_NON);
		// dataCommit comes after every setter, and setState is called only after it.
		battleManager.dataCommit();
	}

	void play()
	{
		// checkLoadingEnd must already be true right after the loading state is set; play gives
		// the battle up to 60 seconds of frame time to end.
		battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		Assert.True(battleManager.checkLoadingEnd());
		battleManager.setState(BattleManager.STATE_BATTLE);
		Assert.True(FrameLoop.RunUntil(() => battleManager.checkBattleEnd(), 60f));
	}

	BattleUnitObject unit(int _attribute)
	{
		// Passing true includes inactive children: a killed defender is deactivated, and the tests
		// still look it up to check its gauge and activeSelf.
		foreach (BattleUnitObject u in battleManager.GetComponentsInChildren<BattleUnitObject>(true))
		{
			if (u.attribute == _attribute) return u;
		}
		return null;
	}

	float gauge(int _attribute)
	{
		// The x scale of battle_gauge_1 is the shown HP fraction. For example, a defender at 1
		// that takes 0.2 reads 0.8 once the gauge settles.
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
		// A gunner with weapon type 2 plays the rifle sound, and no skip is reported because the
		// battle ran to its end.
		Assert.Contains(SoundManager.SE_ATTACK_RIFLE, soundManager.seList);
		Assert.False(battleManager.getSkipFlag());
	}

	// The sound effects a script plays, in order: what SoundManager must have received.
	static List<int> seOf(List<BattleToken> _tokens)
	{
		List<int> list = new List<int>();
		foreach (BattleToken token in _tokens)
		{
			// Only playSe tokens count, in script order. Comparing the result with the whole
			// seList checks both the order and that nothing else played.
			if (token.type == "playSe") list.Add(token.id);
		}
		return list;
	}

	public delegate void Script(List<BattleToken> _tokens);

	public static IEnumerable<object[]> Scripts()
	{
		int fire = DefineData.WEAPON_EFFECT_TYPE_FIRE;
		// Each row gives an attacker class, a weapon type and the BattleTokenData script that
		// pairing should run. All of them use the fire effect that ScriptIsChosenByClassAndWeapon
		// also passes to setAttack.
		yield return new object[] { 1011, 1, (Script)(t => BattleTokenData.attackGunner(t, 0, false, false, false, false, 0, fire)) };
		yield return new object[] { BattleManager.CLASS_STRIKER, BattleManager.WEAPON_TYPE_MAGIC, (Script)(t => BattleTokenData.attackStrikerMagic(t, 0, false, false, false, false, 0, fire)) };
		yield return new object[] { BattleManager.CLASS_STRIKER, 1, (Script)(t => BattleTokenData.attackStrikerPhysics(t, 0, false, false, false, false, 0, fire)) };
		yield return new object[] { BattleManager.CLASS_HEAVY_ARMOR_2, BattleManager.WEAPON_TYPE_GUN, (Script)(t => BattleTokenData.attackHeavyArmorGun(t, 0, false, false, false, false, 0, fire, 1080)) };
		yield return new object[] { BattleManager.CLASS_HEAVY_ARMOR, 1, (Script)(t => BattleTokenData.attackHeavyArmorPunch(t, 0, false, false, false, false, 0, fire)) };
		yield return new object[] { BattleManager.CLASS_DRAGON, BattleManager.WEAPON_TYPE_LONG_RANGE, (Script)(t => BattleTokenData.attackDoragonLongRange(t, 0, false, false, false, false, 0, fire)) };
		// The last row uses a class id with no named constant and expects the sounds of
		// BattleTokenData.Unimplemented.
		yield return new object[] { 9990, 1, (Script)(t => BattleTokenData.Unimplemented(t, 0)) };
	}

	[Theory]
	[MemberData(nameof(Scripts))]
	public void ScriptIsChosenByClassAndWeapon(int _classId, int _weaponType, Script _script)
	{
		// The defender is at 1 and takes 0.2 with no miss, guard, critical or death, so the plain
		// script of each class and weapon plays.
		setAttack(ALLY, _classId, _weaponType, DefineData.WEAPON_EFFECT_TYPE_FIRE, 1f, 0.2f, false, false, false, false);
		play();
		List<BattleToken> expected = new List<BattleToken>();
		// The expected token list comes from running the same script the battle should have
		// chosen, so the test never hard-codes sound ids.
		_script(expected);
		Assert.Equal(seOf(expected), soundManager.seList);
	}

	[Theory]
	[InlineData(ALLY, 1f)]
	[InlineData(ENEMY, -1f)]
	public void EnemyAttackIsMirrored(int _attacker, float _side)
	{
		setAttack(_attacker, BattleManager.CLASS_ROGUE, 1, DefineData.WEAPON_EFFECT_TYPE_NON, 1f, 0.2f, false, false, false, false);
		battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		// After loading, the attacker stands 300 out on its own side: +300 for the ally and -300
		// for the enemy. Multiplying by _side maps both cases to +300.
		Assert.Equal(300f * _side, unit(_attacker).x);
		battleManager.setState(BattleManager.STATE_BATTLE);
		float far = 0f;
		// Each frame, far keeps the attacker's largest distance out toward its own side, so the
		// same bound of 600 holds for both mirrored runs.
		Assert.True(FrameLoop.RunUntil(() => { far = Mathf.Max(far, unit(_attacker).x * _side); return battleManager.checkBattleEnd(); }));
		// The rogue dashes in from 400 and retreats to 600 on its own side.
		Assert.Equal(600f, far, 1);
		// Whichever side attacks, the defender ends at 1 - 0.2 = 0.8.
		Assert.Equal(0.8f, gauge(1 - _attacker), 3);
	}

	[Theory]
	[InlineData(true, false, false, "MISS", 1f)]
	[InlineData(false, true, false, "GUARD", 1f)]
	[InlineData(false, false, true, "CRITICAL", 0.4f)]
	[InlineData(false, false, false, null, 0.4f)]
	public void MissGuardAndCriticalShowTheirLabel(bool _miss, bool _guard, bool _critical, string _label, float _hpAfter)
	{
		// The damage passed is 1 - _hpAfter. A miss or a guard passes 0 and keeps the gauge at 1,
		// while a critical or plain hit passes 0.6 and ends at 0.4.
		setAttack(ALLY, BattleManager.CLASS_GUNNER, 1, DefineData.WEAPON_EFFECT_TYPE_NON, 1f, 1f - _hpAfter, false, _miss, _critical, _guard);
		battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		battleManager.setState(BattleManager.STATE_BATTLE);
		List<string> shown = new List<string>();
		Assert.True(FrameLoop.RunUntil(() => {
			// Each label is recorded once, on its first appearance, so the list shows which labels
			// appeared in order without counting frames.
			foreach (string label in new[] { "MISS", "GUARD", "CRITICAL" })
			{
				if (FrameLoop.ScreenText().Contains(label) && !shown.Contains(label)) shown.Add(label);
			}
			return battleManager.checkBattleEnd();
		}));
		// A plain hit must show none of the three labels, and each flagged case must show only its
		// own.
		Assert.Equal(_label == null ? new List<string>() : new List<string> { _label }, shown);
		Assert.Equal(_hpAfter, gauge(ENEMY), 3);
	}

	// A guarded critical that still takes damage: the defender's gauge shows all of it while the
	// attack plays, not only once the strike has ended.
	[Theory]
	[InlineData(BattleManager.CLASS_HEAVY_ARMOR, DefineData.WEAPON_EFFECT_TYPE_NON)]
	[InlineData(BattleManager.CLASS_WIZARD, DefineData.WEAPON_EFFECT_TYPE_THUNDER)]
	public void GuardedCriticalShowsTheDamageBeforeTheEnd(int _classId, int _effect)
	{
		// Both critical and guard are set, and the damage of 0.4 takes the defender from 1 to 0.6.
		setAttack(ALLY, _classId, 1, _effect, 1f, 0.4f, false, false, true, true);
		battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		battleManager.setState(BattleManager.STATE_BATTLE);
		// shown starts at float.MaxValue, so if the gauge never reaches 0.6 the difference is
		// negative and the assertion below fails.
		float shown = float.MaxValue;
		Assert.True(FrameLoop.RunUntil(() => {
			if (Mathf.Abs(gauge(ENEMY) - 0.6f) < 0.001f) shown = Mathf.Min(shown, Time.time);
			return battleManager.checkBattleEnd();
		}));
		// The gauge must reach 0.6 more than half a second before the battle ends.
		Assert.True(Time.time - shown > 0.5f, "gauge at 0.6 only " + (Time.time - shown) + " s before the end");
	}

	[Fact]
	public void CounterAndSecondAttacksEndAtTheHpAfterDamageAndDrain()
	{
		// The enemy attacks here. It goes from 1 to 1 - 0.2 = 0.8 and then drains 0.05 + 0.05
		// back, ending at the 0.9 checked below.
		battleManager.setHpDamage(ENEMY, 1f, 0.2f, 0f);
		// The ally takes 0.3 twice: 0.6 - 0.3 - 0.3 = 0, the 0 checked below.
		battleManager.setHpDamage(ALLY, 0.6f, 0.3f, 0.3f);
		battleManager.setHpDrain(ENEMY, 0.05f, 0.05f);
		battleManager.setHpDrain(ALLY, 0f, 0f);
		battleManager.setData(ENEMY, true, true);
		battleManager.setAttackData(BattleManager.CLASS_CARBUNCLE, 1);
		battleManager.setDefenseData(BattleManager.CLASS_GUNSLINGER, 2);
		// The skill passed with the double attack must appear on screen by its name at some frame
		// of the play.
		battleManager.setDoubleAttack(true, false, new SkillMasterData.Data { id = 7, name = "連撃" }, new SkillMasterData.Data());
		battleManager.setDataDead(false, false, true, false);
		battleManager.dataCommit();
		battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		battleManager.setState(BattleManager.STATE_BATTLE);
		bool skillShown = false;
		Assert.True(FrameLoop.RunUntil(() => { skillShown |= FrameLoop.ScreenText().Contains("連撃"); return battleManager.checkBattleEnd(); }));
		Assert.True(skillShown);
		Assert.Equal(0.9f, gauge(ENEMY), 3);
		Assert.Equal(0f, gauge(ALLY), 3);
		Assert.Contains(SoundManager.SE_ATTACK_RIFLE, soundManager.seList);
	}

	[Fact]
	public void SkipEndsAtOnceWithTheFinalHp()
	{
		setAttack(ALLY, BattleManager.CLASS_ZILANT, 1, DefineData.WEAPON_EFFECT_TYPE_ICE, 0.5f, 0.5f, true, false, false, false);
		battleManager.setState(BattleManager.STATE_LOADING_ASSETBUNDLE);
		battleManager.setState(BattleManager.STATE_BATTLE);
		// One second in, setSkip ends the battle at once. The extra half second lets the gauges
		// and objects settle before the final HP, the deactivated enemy and the absence of any
		// effect_ objects are checked.
		FrameLoop.Run(1f);
		battleManager.setSkip();
		Assert.True(battleManager.checkBattleEnd());
		Assert.True(battleManager.getSkipFlag());
		FrameLoop.Run(0.5f);
		Assert.Equal(0f, gauge(ENEMY));
		Assert.False(unit(ENEMY).gameObject.activeSelf);
		Assert.DoesNotContain("effect_", FrameLoop.ScreenText());
	}

	[Fact]
	public void HealRaisesTheTargetGauge()
	{
		battleManager.setHpDamage(ALLY, 1f, 0f, 0f);
		// For the heal target the third argument adds HP: 0.3 + 0.5 = 0.8.
		battleManager.setHpDamage(BattleUnitObject.ATTRIBUTE_ALLY_HEAL, 0.3f, 0.5f, 0f);
		battleManager.setDataHeal(0);
		battleManager.dataCommit();
		play();
		Assert.Equal(0.8f, gauge(BattleUnitObject.ATTRIBUTE_ALLY_HEAL), 3);
	}
}

public class BattleWindowTests : TestScene
{
	[Fact]
	public void WindowOpensAndItsSkipButtonAsksForTheSkip()
	{
		// The window is instantiated straight from the Resources prefab, without a BattleManager.
		BattleWindow window = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Battle/battle_window"))).GetComponent<BattleWindow>();
		window.setAttributePlate(BattleUnitObject.ATTRIBUTE_ALLY, BattleUnitObject.ATTRIBUTE_ENEMY);
		// open(false) shows no skip button, and open(true) shows one.
		window.open(false);
		Assert.Null(FrameLoop.Find("skip_button"));
		window.open(true);
		Assert.False(window.endOpen());
		// endOpen is false right after opening and turns true within 1 second, when the window
		// height is 400.
		Assert.True(FrameLoop.RunUntil(() => window.endOpen(), 1f));
		Assert.Equal(400f, window.windowHeight());
		Assert.Contains("sprite=battle_plate_1", FrameLoop.ScreenText());
		Assert.False(window.checkSkip());
		FrameLoop.Click("skip_button");
		Assert.True(window.checkSkip());
	}
}
