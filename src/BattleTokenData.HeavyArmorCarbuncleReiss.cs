/*
 * Builds battle animation scripts for four attacks by appending BattleToken entries, in play
 * order, to a list the caller owns: a heavy-armor gun shot, a heavy-armor punch, and two magic
 * windups that hand off to attackMagic. Each method first picks a sign (direction, side) from the
 * attacker's attribute. When the enemy attacks, it also swaps the shared static attack/defense
 * unit coordinates, so one script serves both sides mirrored. The gun and punch scenes change
 * scene mid-attack, show the defender, then branch on miss, guard, critical, death and abnormal
 * state. Effect ids such as 20, 30 and 31 link later tokens to effects created earlier in the same
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleTokenData
{
	/// <summary>
	/// Gun scene. The attacker moves in, charges and fires beam effect 20, then recoils. After a
	/// scene change the attacker is hidden and the defender is shown, and effect 20 is fired again.
	/// _baseClassId only changes the beam's Y offset.
	/// </summary>
	public static void attackHeavyArmorGun(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId, int _baseClassId)
	{
		// direction and side are 1 for an ally and -1 for an enemy; any other attribute keeps 1. X
		// offsets are multiplied by them to mirror the layout, e.g. the beam's -133 becomes 133
		// when the enemy fires.
		float direction = 1f;
		float side = 1f;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY)
		{
		}
		else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			direction = -1f;
			side = -1f;
		}
		int attacker = _attribute;
		// One minus the attribute picks the other side: attribute 0 gives defender 1, and
		// attribute 1 gives defender 0.
		int defender = 1 - _attribute;
		float attackerX = BattleTokenData.attackUnitX;
		float attackerY = BattleTokenData.attackUnitY;
		float defenderX = BattleTokenData.defenseUnitX;
		float defenderY = BattleTokenData.defenseUnitY;
		float attackerX2 = BattleTokenData.attackUnitX_2;
		float attackerY2 = BattleTokenData.attackUnitY_2;
		float defenderX2 = BattleTokenData.defenseUnitX_2;
		float defenderY2 = BattleTokenData.defenseUnitY_2;
		// The shared static fields are read by side. For an enemy attack, the defense* values
		// become the attacker's and the attack* values the defender's, so the rest of the method
		// can always use attackerX and defenderX.
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			attackerX = BattleTokenData.defenseUnitX;
			attackerY = BattleTokenData.defenseUnitY;
			defenderX = BattleTokenData.attackUnitX;
			defenderY = BattleTokenData.attackUnitY;
			attackerX2 = BattleTokenData.defenseUnitX_2;
			attackerY2 = BattleTokenData.defenseUnitY_2;
			defenderX2 = BattleTokenData.attackUnitX_2;
			defenderY2 = BattleTokenData.attackUnitY_2;
		}
		// Timed move to attackerX * direction over 1; with an attackerX of 200, an enemy attacker
		// goes to -200.
		battleToken.Add(BattleToken.unitMove(attacker, attackerX * direction, 1f));
		battleToken.Add(BattleToken.waitTime(2f));
		// The two branches run in parallel. They differ in animations (17/5 versus 18/7), charge
		// sound, beam helper and recoil distance (40 versus 80).
		if (!_criticalFlag)
		{
			battleToken.Add(BattleToken.screenFadeOn(true, 0));
			battleToken.Add(BattleToken.animePlay(17, attacker, true));
			battleToken.Add(BattleToken.waitAnime(attacker));
			battleToken.Add(BattleToken.animePlay(5, attacker, true));
			battleToken.Add(BattleToken.waitAnime(attacker));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE_CHARGE, 0f, 0f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attacker));
			// The second heavy-armor class fires from a lower point: Y -67 instead of -50
			// (critical: -66 instead of -49). X is -133 * direction in every case.
			if (_baseClassId == BattleManager.CLASS_HEAVY_ARMOR_2)
			{
				BattleTokenData.gunBeam(battleToken, attacker, 20, _attackWeaponEffectId, -133f * direction, -67f, 10f, false);
			}
			else
			{
				BattleTokenData.gunBeam(battleToken, attacker, 20, _attackWeaponEffectId, -133f * direction, -50f, 10f, false);
			}
			// Effect 20 must already exist from the beam helper above. Its move value flips sign
			// with direction.
			battleToken.Add(BattleToken.effectMove(20, -2000f * direction));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE, direction, -direction, 0.25f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			// Recoil: with an attackerX of 200, an ally moves to 240 and an enemy to -240. The
			// critical branch uses +80, giving 280 or -280.
			battleToken.Add(BattleToken.unitMove(attacker, (attackerX + 40f) * direction, 0.5f));
		}
		else
		{
			battleToken.Add(BattleToken.screenFadeOn(true, 0));
			battleToken.Add(BattleToken.animePlay(18, attacker, true));
			battleToken.Add(BattleToken.waitAnime(attacker));
			battleToken.Add(BattleToken.animePlay(7, attacker, true));
			battleToken.Add(BattleToken.waitAnime(attacker));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE_CHARGE_2, 0f, 0f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attacker));
			if (_baseClassId == BattleManager.CLASS_HEAVY_ARMOR_2)
			{
				BattleTokenData.gunBeamCritical(battleToken, attacker, 20, _attackWeaponEffectId, -133f * direction, -66f, 10f, false);
			}
			else
			{
				BattleTokenData.gunBeamCritical(battleToken, attacker, 20, _attackWeaponEffectId, -133f * direction, -49f, 10f, false);
			}
			battleToken.Add(BattleToken.effectMove(20, -2000f * direction));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE, direction, -direction, 0.25f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.unitMove(attacker, (attackerX + 80f) * direction, 0.5f));
		}
		// The attacker's animation is paused before the scene-out. waitEffect comes before
		// changeBg and the unit swap in the sequence.
		battleToken.Add(BattleToken.waitAnime(attacker));
		battleToken.Add(BattleToken.animePause(attacker));
		battleToken.Add(BattleToken.sceneChangeOut(attacker));
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.changeBg());
		battleToken.Add(BattleToken.backgroundSpeed(0f));
		// The attacker is hidden and the defender shown at the mirrored second position: a
		// defenderX2 of 300 places it at -300 for an ally attack and at 300 for an enemy one.
		battleToken.Add(BattleToken.unitActive(attacker, false));
		battleToken.Add(BattleToken.unitActive(defender, true));
		battleToken.Add(BattleToken.unitPositionXY(defender, -defenderX2 * side, defenderY2));
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));
		// Effect 20 survives the scene change. It is placed at 467 on the attacker's side and
		// stopped, then fired again at -2500. Its id must match the one passed to
		// gunBeam/gunBeamCritical.
		battleToken.Add(BattleToken.effectPositionX(20, 467f * direction));
		battleToken.Add(BattleToken.effectMove(20, 0f));
		battleToken.Add(BattleToken.sceneChangeIn(attacker));
		battleToken.Add(BattleToken.waitEffect());
		// The defender's skill trigger list is drawn only after the scene-in and its wait.
		battleToken.Add(BattleToken.drawSkillTriggerList(defender));
		battleToken.Add(BattleToken.waitTime(0.5f));
		// After 0.5 the beam, still effect 20, is sent on with -2500 * direction.
		battleToken.Add(BattleToken.effectMove(20, -2500f * direction));
		// A miss adds no hpGauge and no effectDestroy(20), so the beam stays until
		// effectDestroyAll at the end.
		if (_missFlag)
		{
			battleToken.Add(BattleToken.waitTime(0.15f));
			battleToken.Add(BattleToken.drawMiss(defender));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
			battleToken.Add(BattleToken.waitTime(0.4f));
		}
		else
		{
			// The second argument is 1 when the ally fires (direction > 0) and 2 otherwise, so it
			// must stay in step with direction.
			if (0f < direction)
			{
				battleToken.Add(BattleToken.waitEffectMove(20, 1, 0));
			}
			else
			{
				battleToken.Add(BattleToken.waitEffectMove(20, 2, 0));
			}
			if (!_criticalFlag)
			{
				// Hit effect 30 sits at the defender's mirrored X, -defenderX * direction. Its Y
				// is -67 whatever the class.
				BattleTokenData.hitEffect(battleToken, attacker, 30, _attackWeaponEffectId, -defenderX * direction, -67f, 10f, false);
			}
			else
			{
				BattleTokenData.hitEffectCritical(battleToken, attacker, 30, _attackWeaponEffectId, -defenderX * direction, -67f, 10f, false);
			}
			battleToken.Add(BattleToken.effectDestroy(20));
			// The impact sound is passed to effectSe together with the guard flag, panned toward
			// the defender's side.
			BattleTokenData.effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -direction * 0.8f, -direction, 0.7f, 0f);
			// The gauge moves by 1 in a single step, whether or not the hit is guarded.
			battleToken.Add(BattleToken.hpGauge(defender, 1f));
			if (_guardFlag)
			{
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				battleToken.Add(BattleToken.drawGuard(defender));
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));
				// Guard pushback: a defenderX2 of 300 moves from -300 to -340 over 0.2 for an ally
				// attack, mirrored for an enemy one.
				battleToken.Add(BattleToken.unitMove(defender, (-defenderX2 - 40f) * direction, 0.2f));
			}
			else
			{
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				// Unlike the punch, this blow receives _deadFlag directly.
				battleToken.Add(BattleToken.unitBlow(defender, 100f, 0.33f, 1, 90f, _deadFlag));
				// Critical text and vibration appear only on an unguarded hit. A guarded critical
				// shows just the guard text.
				if (_criticalFlag)
				{
					battleToken.Add(BattleToken.drawCritical(defender));
					battleToken.Add(BattleToken.vibrationStart(0.5f));
				}
				battleToken.Add(BattleToken.screenShake(13.333333f, 1f, 20));
			}
		}
		battleToken.Add(BattleToken.waitTime(0.4f));
		// A dead defender is paused and marked dead, and no abnormal state is drawn. A living
		// guarded defender waits an extra 0.8 before returning to its wait animation.
		if (_deadFlag)
		{
			battleToken.Add(BattleToken.animePause(defender));
			battleToken.Add(BattleToken.unitDead(defender));
			battleToken.Add(BattleToken.waitTime(0.6f));
		}
		else
		{
			if (_guardFlag)
			{
				battleToken.Add(BattleToken.waitTime(0.8f));
			}
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));
			// At most one abnormal state is drawn, and ids other than the three listed draw
			// nothing. Position and size are the same for both critical values.
			if (_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)
			{
				if (!_criticalFlag)
				{
					BattleTokenData.drawPoison(battleToken, defender, 100, -95f * direction, -60f);
				}
				else
				{
					BattleTokenData.drawPoison(battleToken, defender, 100, -95f * direction, -60f);
				}
			}
			else if (_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)
			{
				if (!_criticalFlag)
				{
					BattleTokenData.drawStan(battleToken, defender, 100, -95f * direction, -60f);
				}
				else
				{
					BattleTokenData.drawStan(battleToken, defender, 100, -95f * direction, -60f);
				}
			}
			else if (_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)
			{
				if (!_criticalFlag)
				{
					BattleTokenData.drawDark(battleToken, defender, 100, -95f * direction, -60f);
				}
				else
				{
					BattleTokenData.drawDark(battleToken, defender, 100, -95f * direction, -60f);
				}
			}
		}
		// Closes the fade opened at the start of either branch, then clears all effects, including
		// effect 20 left by a miss.
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.screenFadeOn(false, 0));
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.effectDestroyAll());
	}
	
	/// <summary>
	/// Punch scene. The attacker walks off-screen, the scene changes, and the attacker is put back
	/// close to the defender for one swing, or two on a critical. The attacker stays active
	/// throughout, and its shadow is hidden until the last token.
	/// </summary>
	public static void attackHeavyArmorPunch(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
	{
		float direction = 1f;
		float side = 1f;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY)
		{
		}
		else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			direction = -1f;
			side = -1f;
		}
		int attacker = _attribute;
		int defender = 1 - _attribute;
		float attackerX = BattleTokenData.attackUnitX;
		float attackerY = BattleTokenData.attackUnitY;
		float defenderX = BattleTokenData.defenseUnitX;
		float defenderY = BattleTokenData.defenseUnitY;
		float attackerX2 = BattleTokenData.attackUnitX_2;
		float attackerY2 = BattleTokenData.attackUnitY_2;
		float defenderX2 = BattleTokenData.defenseUnitX_2;
		float defenderY2 = BattleTokenData.defenseUnitY_2;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			attackerX = BattleTokenData.defenseUnitX;
			attackerY = BattleTokenData.defenseUnitY;
			defenderX = BattleTokenData.attackUnitX;
			defenderY = BattleTokenData.attackUnitY;
			attackerX2 = BattleTokenData.defenseUnitX_2;
			attackerY2 = BattleTokenData.defenseUnitY_2;
			defenderX2 = BattleTokenData.attackUnitX_2;
			defenderY2 = BattleTokenData.attackUnitY_2;
		}
		battleToken.Add(BattleToken.unitMove(attacker, attackerX * direction, 1f));
		battleToken.Add(BattleToken.waitTime(1f));
		battleToken.Add(BattleToken.animePlay(17, attacker, true));
		battleToken.Add(BattleToken.waitAnime(attacker));
		// The walking sound pans from direction to -0.6 * direction, following the walk.
		battleToken.Add(BattleToken.playSe(SoundManager.SE_HEAVYARMOR_BATTLEWALK, direction, direction * -0.6f, 0.6f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
		battleToken.Add(BattleToken.animePlay(13, attacker, true));
		// The background scrolls while the attacker walks out and is stopped after the
		// scene change.
		battleToken.Add(BattleToken.backgroundSpeed(4f * direction));
		battleToken.Add(BattleToken.waitTime(0.6f));
		// This two-argument move has no duration, unlike the timed moves elsewhere.
		battleToken.Add(BattleToken.unitMove(attacker, -1200f * direction));
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.sceneChangeOut(attacker));
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.changeBg());
		battleToken.Add(BattleToken.backgroundSpeed(0f));
		// Stops the off-screen run. Unlike the gun scene, the attacker is not deactivated; it is
		// repositioned at 120.
		battleToken.Add(BattleToken.unitMove(attacker, 0f * direction));
		// The defender is shown at the same mirrored second position as in the gun scene,
		// -defenderX2 * side.
		battleToken.Add(BattleToken.unitActive(defender, true));
		battleToken.Add(BattleToken.unitPositionXY(defender, -defenderX2 * side, defenderY2));
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));
		battleToken.Add(BattleToken.sceneChangeIn(attacker));
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.drawSkillTriggerList(defender));
		// The shadow stays hidden during the close-range part and is restored at the end, after the
		// attacker is moved back.
		battleToken.Add(BattleToken.setActiveShadow(attacker, false));
		// The attacker is placed at 120 * direction, at its own Y, for the close-range swing.
		battleToken.Add(BattleToken.unitPositionXY(attacker, 120f * direction, attackerY));
		battleToken.Add(BattleToken.animePlay(1, attacker, true));
		battleToken.Add(BattleToken.waitAnime(attacker));
		// The same move pattern as the walk-out: a two-argument move, then a zero move, then a
		// timed move to 60 * direction over 0.6.
		battleToken.Add(BattleToken.unitMove(attacker, -1000f * direction));
		battleToken.Add(BattleToken.waitAnime(attacker));
		battleToken.Add(BattleToken.unitMove(attacker, 0f * direction));
		battleToken.Add(BattleToken.unitMove(attacker, 60f * direction, 0.6f));
		// A miss changes no gauge and never turns the fade on. The defender returns to its wait
		// animation and the attacker queues animation 2 after its current one.
		if (_missFlag)
		{
			battleToken.Add(BattleToken.drawMiss(defender));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
			battleToken.Add(BattleToken.waitTime(0.4f));
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));
			battleToken.Add(BattleToken.waitAnime(attacker));
			battleToken.Add(BattleToken.animePlay(2, attacker, true));
		}
		else
		{
			// The first hit shakes with 20; the critical second hit below uses 40.
			battleToken.Add(BattleToken.screenShake(20f, 0.3f, 4));
			// First hit effect id 30, at X 0 and 20 above the attacker's Y.
			BattleTokenData.rogueHitEffect(battleToken, attacker, 30, _attackWeaponEffectId, 0f * side, attackerY + 20f, 2f, false);
			if (_guardFlag)
			{
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				// On a critical, the guard text is drawn on the second hit instead, so it
				// appears once.
				if (!_criticalFlag)
				{
					battleToken.Add(BattleToken.drawGuard(defender));
				}
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));
				// First guard pushback is 40. A guarded critical pushes a further 40 on the second
				// hit, to -defenderX2 - 80.
				battleToken.Add(BattleToken.unitMove(defender, (-defenderX2 - 40f) * direction, 0.2f));
				battleToken.Add(BattleToken.waitTime(0.5f));
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));
			}
			else
			{
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_HEAVYARMOR_PUNCH, -direction * 0.8f, -direction * 0.8f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				// Death is never passed to unitBlow here; it is shown by drawDead after both hits.
				battleToken.Add(BattleToken.unitBlow(defender, 40f, 0.25f, 1, 80f, false));
				battleToken.Add(BattleToken.waitTime(0.1f));
				// effectSe is called with only the effect id and the guard flag, without the
				// explicit sound used in the gun scene.
				BattleTokenData.effectSe(battleToken, _attackWeaponEffectId, _guardFlag);
			}
			// A non-critical hit moves the gauge by 1. A critical moves it 0.5 here, and the
			// second hit adds the other 0.5.
			if (!_criticalFlag)
			{
				battleToken.Add(BattleToken.hpGauge(defender, 1f));
			}
			else
			{
				battleToken.Add(BattleToken.hpGauge(defender, 0.5f));
				battleToken.Add(BattleToken.waitAnime(attacker));
				battleToken.Add(BattleToken.animePlay(3, attacker, true));
				// The fade turned on here is turned off near the end only when _criticalFlag is set.
				// Both must change together.
				battleToken.Add(BattleToken.screenFadeOn(true, 0));
				battleToken.Add(BattleToken.waitAnime(attacker));
				battleToken.Add(BattleToken.unitMove(attacker, -1000f * direction));
				battleToken.Add(BattleToken.waitAnime(attacker));
				battleToken.Add(BattleToken.unitMove(attacker, 0f * direction));
				battleToken.Add(BattleToken.unitMove(attacker, 60f * direction, 0.6f));
				battleToken.Add(BattleToken.screenShake(40f, 0.3f, 4));
				// The second hit effect uses id 31, not the first hit's 30, and sits 10 higher
				// (attackerY + 30).
				BattleTokenData.rogueHitEffect(battleToken, attacker, 31, _attackWeaponEffectId, 0f * side, attackerY + 30f, 2f, false);
				if (_guardFlag)
				{
					battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
					battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
					battleToken.Add(BattleToken.drawGuard(defender));
					// The second guard effect uses a sorting number one higher and is shifted -40
					// * direction from the first.
					battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER + 1, -40f * direction, -50f, 1f, false, 1f, 2));
					battleToken.Add(BattleToken.unitMove(defender, (-defenderX2 - 80f) * direction, 0.2f));
					battleToken.Add(BattleToken.hpGauge(defender, 0.5f));
					battleToken.Add(BattleToken.waitTime(0.4f));
					battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));
				}
				else
				{
					battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
					battleToken.Add(BattleToken.drawCritical(defender));
					battleToken.Add(BattleToken.playSe(SoundManager.SE_HEAVYARMOR_PUNCH_CRITICAL, direction * 0.7f, -direction, 0.6f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
					// The critical blow is stronger than the first hit's: 90/0.32/3/140 against
					// 40/0.25/1/80.
					battleToken.Add(BattleToken.unitBlow(defender, 90f, 0.32f, 3, 140f, false));
					battleToken.Add(BattleToken.hpGauge(defender, 0.5f));
					battleToken.Add(BattleToken.vibrationStart(0.5f));
					battleToken.Add(BattleToken.waitTime(0.1f));
					BattleTokenData.effectSe(battleToken, _attackWeaponEffectId, _guardFlag);
				}
			}
			// Death takes precedence over abnormal states. Both are reached only on the hit path.
			if (_deadFlag)
			{
				BattleTokenData.drawDead(battleToken, defender, 0.2f);
				battleToken.Add(BattleToken.waitTime(0.2f));
			}
			else if (_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)
			{
				// Abnormal-state markers sit at -80 * direction after one hit and at -220 *
				// direction after a critical, so they are placed further out when the second blow
				// lands.
				battleToken.Add(BattleToken.waitTime(0.2f));
				if (!_criticalFlag)
				{
					BattleTokenData.drawPoison(battleToken, defender, 100, -80f * direction, -60f);
				}
				else
				{
					BattleTokenData.drawPoison(battleToken, defender, 100, -220f * direction, -60f);
				}
			}
			else if (_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)
			{
				battleToken.Add(BattleToken.waitTime(0.2f));
				if (!_criticalFlag)
				{
					BattleTokenData.drawStan(battleToken, defender, 100, -80f * direction, -60f);
				}
				else
				{
					BattleTokenData.drawStan(battleToken, defender, 100, -220f * direction, -60f);
				}
			}
			else if (_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)
			{
				battleToken.Add(BattleToken.waitTime(0.2f));
				if (!_criticalFlag)
				{
					BattleTokenData.drawDark(battleToken, defender, 100, -80f * direction, -60f);
				}
				else
				{
					BattleTokenData.drawDark(battleToken, defender, 100, -220f * direction, -60f);
				}
			}
			// The walking sound pans the opposite way from the walk-in. The return animation is 2
			// after one hit and 4 after a critical.
			battleToken.Add(BattleToken.waitAnime(attacker));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_HEAVYARMOR_BATTLEWALK, -direction, direction * 0.6f, 0.6f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			if (!_criticalFlag)
			{
				battleToken.Add(BattleToken.animePlay(2, attacker, true));
			}
			else
			{
				battleToken.Add(BattleToken.animePlay(4, attacker, true));
			}
		}
		// Common tail for miss and hit: wait for the attacker's animation, then 0.8, then the
		// critical-only fade-off.
		battleToken.Add(BattleToken.waitAnime(attacker));
		battleToken.Add(BattleToken.waitTime(0.8f));
		if (_criticalFlag)
		{
			battleToken.Add(BattleToken.screenFadeOn(false, 0));
		}
		battleToken.Add(BattleToken.waitTime(0.6f));
		battleToken.Add(BattleToken.effectDestroyAll());
		// The attacker is parked at 600 * direction (-600 for an enemy) before its shadow is
		// restored.
		battleToken.Add(BattleToken.unitPositionXY(attacker, 600f * direction, attackerY));
		battleToken.Add(BattleToken.setActiveShadow(attacker, true));
	}
	
	/// <summary>
	/// Magic windup: move in, start a looping magic sound, fade on and play the cast animation. A
	/// critical also adds a sparkle effect while the animation is paused. attackMagic then
	/// continues the same list.
	/// </summary>
	public static void attackCarbuncle(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
	{
		float direction = 1f;
		float side = 1f;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY)
		{
		}
		else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			direction = -1f;
			side = -1f;
		}
		int attacker = _attribute;
		int defender = 1 - _attribute;
		float attackerX = BattleTokenData.attackUnitX;
		float attackerY = BattleTokenData.attackUnitY;
		float defenderX = BattleTokenData.defenseUnitX;
		float defenderY = BattleTokenData.defenseUnitY;
		float attackerX2 = BattleTokenData.attackUnitX_2;
		float attackerY2 = BattleTokenData.attackUnitY_2;
		float defenderX2 = BattleTokenData.defenseUnitX_2;
		float defenderY2 = BattleTokenData.defenseUnitY_2;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			attackerX = BattleTokenData.defenseUnitX;
			attackerY = BattleTokenData.defenseUnitY;
			defenderX = BattleTokenData.attackUnitX;
			defenderY = BattleTokenData.attackUnitY;
			attackerX2 = BattleTokenData.defenseUnitX_2;
			attackerY2 = BattleTokenData.defenseUnitY_2;
			defenderX2 = BattleTokenData.attackUnitX_2;
			defenderY2 = BattleTokenData.attackUnitY_2;
		}
		battleToken.Add(BattleToken.unitMove(attacker, attackerX * direction, 1f));
		battleToken.Add(BattleToken.waitTime(1.4f));
		// This LOOP_BACK sound is started here and not stopped in this method.
		battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC01, direction, -direction, 0.18f, 0f, SoundManager.PAN_PLAYTYPE.LOOP_BACK));
		battleToken.Add(BattleToken.waitTime(0.2f));
		// The fade is turned on here but not turned off in this method.
		battleToken.Add(BattleToken.screenFadeOn(true, 0));
		if (!_criticalFlag)
		{
			battleToken.Add(BattleToken.animePlay(1, attacker, true));
			battleToken.Add(BattleToken.waitTime(1.6f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, direction * 0.8f, -direction * 0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attacker));
		}
		else
		{
			battleToken.Add(BattleToken.animePlay(3, attacker, true));
			battleToken.Add(BattleToken.waitAnime(attacker));
			battleToken.Add(BattleToken.animePause(attacker));
			// Critical sparkle: effect type 0, sorting 30, at (-40 * direction, attackerY - 8).
			// The cast animation stays paused for 0.6 around it.
			battleToken.Add(BattleToken.effectCreate(attacker, 0, 30, -40f * direction, attackerY - 8f, 2f, false, 1f, 2));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, direction * 0.8f, direction * 0.8f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitTime(0.6f));
			battleToken.Add(BattleToken.animeResume(attacker));
			battleToken.Add(BattleToken.waitTime(0.6f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, direction * 0.8f, -direction * 0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attacker));
		}
		// Every flag and the effect id go through unchanged, so the tokens from attackMagic follow
		// the windup in the same list.
		BattleTokenData.attackMagic(battleToken, _attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId, _attackWeaponEffectId);
	}
	
	/// <summary>
	/// Like attackCarbuncle, with an extra animation 23 and a sound before the fade. Here the
	/// looping magic sound starts inside each branch, after the fade, and the animation is never
	/// paused.
	/// </summary>
	public static void attackReiss(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
	{
		float direction = 1f;
		float side = 1f;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY)
		{
		}
		else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			direction = -1f;
			side = -1f;
		}
		int attacker = _attribute;
		int defender = 1 - _attribute;
		float attackerX = BattleTokenData.attackUnitX;
		float attackerY = BattleTokenData.attackUnitY;
		float defenderX = BattleTokenData.defenseUnitX;
		float defenderY = BattleTokenData.defenseUnitY;
		float attackerX2 = BattleTokenData.attackUnitX_2;
		float attackerY2 = BattleTokenData.attackUnitY_2;
		float defenderX2 = BattleTokenData.defenseUnitX_2;
		float defenderY2 = BattleTokenData.defenseUnitY_2;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
		{
			attackerX = BattleTokenData.defenseUnitX;
			attackerY = BattleTokenData.defenseUnitY;
			defenderX = BattleTokenData.attackUnitX;
			defenderY = BattleTokenData.attackUnitY;
			attackerX2 = BattleTokenData.defenseUnitX_2;
			attackerY2 = BattleTokenData.defenseUnitY_2;
			defenderX2 = BattleTokenData.attackUnitX_2;
			defenderY2 = BattleTokenData.attackUnitY_2;
		}
		battleToken.Add(BattleToken.unitMove(attacker, attackerX * direction, 1f));
		battleToken.Add(BattleToken.waitTime(2f));
		battleToken.Add(BattleToken.animePlay(23, attacker, true));
		battleToken.Add(BattleToken.waitAnime(attacker));
		battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC00, direction * 0.9f, direction * 0.9f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
		battleToken.Add(BattleToken.waitAnime(attacker));
		battleToken.Add(BattleToken.screenFadeOn(true, 0));
		if (!_criticalFlag)
		{
			battleToken.Add(BattleToken.animePlay(1, attacker, true));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC01, direction, -direction, 0.18f, 0f, SoundManager.PAN_PLAYTYPE.LOOP_BACK));
			battleToken.Add(BattleToken.waitTime(1.6f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, direction * 0.8f, -direction * 0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attacker));
		}
		else
		{
			battleToken.Add(BattleToken.animePlay(3, attacker, true));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC01, direction, -direction, 0.18f, 0f, SoundManager.PAN_PLAYTYPE.LOOP_BACK));
			battleToken.Add(BattleToken.waitAnime(attacker));
			// Critical sparkle is placed at (-53 * direction, attackerY + 67), followed by a 0.3
			// wait before the next sound.
			battleToken.Add(BattleToken.effectCreate(attacker, 0, 30, -53f * direction, attackerY + 67f, 2f, false, 1f, 2));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, direction * 0.8f, direction * 0.8f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitTime(0.3f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, direction * 0.8f, -direction * 0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attacker));
		}
		// attackMagic receives the same arguments as in attackCarbuncle. The fade and looping
		// sound started above are still on when it begins.
		BattleTokenData.attackMagic(battleToken, _attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId, _attackWeaponEffectId);
	}
}
