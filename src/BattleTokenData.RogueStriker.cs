/*
 * Builds the scripted battle cut-ins for a rogue attack, a physical striker attack and a magical
 * striker attack by appending BattleToken entries to a caller-owned list. The methods only add
 * tokens, so the order of the Add calls is the order the steps are queued, and wait tokens
 * separate one group of steps from the next. Each method flips horizontal offsets with a sign
 * chosen from the attacking side. When the enemy attacks, it also swaps in the other side's stored
 * positions from the shared static fields. The two physical methods then queue an approach, a
 * scene change, the strike with miss, guard, critical and defeat branches, a retreat and status
 * markers. The magic method queues only the cast and passes the same arguments to attackMagic.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class BattleTokenData {
	/// <summary>
	/// Appends the rogue attack sequence to battleToken. _missFlag wins over the guard and critical
	/// flags. Within a hit, _criticalFlag adds a second slash and _guardFlag swaps the knockback
	/// for a short push.
	/// </summary>
	public static void attackRogue(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId) {
		// direction mirrors the attacker's moves, sound pans and most effect offsets, and
		// direction2 mirrors the defender's placement and the hit-effect x. Both are -1 for an
		// enemy attack and stay 1 for the ally or for any other attribute value.
		float direction = 1.0f;
		float direction2 = 1.0f;
		if(_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
			// 自軍攻撃
		}
		else if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			// 敵軍攻撃
			direction = -1.0f;
			direction2 = -1.0f;
		}

		int attackAttribute = _attribute;
		// This gives the other side only when the two attribute values sum to 1, as with 0 and 1.
		int defenseAttribute = 1 - _attribute;

		// The static positions are stored per side, not per role. When the enemy attacks, its own
		// spot comes from defenseUnitX/Y and the ally defender's spot comes from
		// attackUnitX_2/Y_2.
		float attackUnitX = BattleTokenData.attackUnitX;
		float attackUnitY = BattleTokenData.attackUnitY;
		float defenseUnitX_2 = BattleTokenData.defenseUnitX_2;
		float defenseUnitY_2 = BattleTokenData.defenseUnitY_2;
		if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackUnitX = BattleTokenData.defenseUnitX;
			attackUnitY = BattleTokenData.defenseUnitY;
			defenseUnitX_2 = BattleTokenData.attackUnitX_2;
			defenseUnitY_2 = BattleTokenData.attackUnitY_2;
		}

		// Attacker walks to its side's start x, mirrored: for an enemy with a stored x of 200, the
		// target is -200.
		battleToken.Add(BattleToken.unitMove(attackAttribute, attackUnitX*direction, 1.0f));

		battleToken.Add(BattleToken.waitTime(1.4f));

		battleToken.Add(BattleToken.animePlay(19, attackAttribute, true));
		// This blow is on the attacker and passes false as the defeat flag, so it never marks
		// anyone as defeated.
		battleToken.Add(BattleToken.unitBlow(attackAttribute, 100.0f, 0.2f, 1, 0.0f, false));
		battleToken.Add(BattleToken.unitMove(attackAttribute, 60.0f*direction, 0.6f));

		battleToken.Add(BattleToken.waitTime(0.3f));

		battleToken.Add(BattleToken.animePlay(13, attackAttribute, true));
		// The pan runs from direction to -0.6*direction: for the ally that is 1.0 to -0.6, and for
		// the enemy -1.0 to 0.6.
		battleToken.Add(BattleToken.playSe(SoundManager.SE_FAST_RUN, direction, direction*-0.6f, 0.8f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
		// The background scrolls toward +direction while the attacker runs to -500*direction, so
		// the two motions go opposite ways on screen.
		battleToken.Add(BattleToken.backgroundSpeed(5.0f*direction));
		battleToken.Add(BattleToken.unitMove(attackAttribute, -500.0f*direction, 0.5f));

		battleToken.Add(BattleToken.waitTime(0.8f));

		// The waitEffect holds the background swap and unit placement until the outgoing
		// transition has finished.
		battleToken.Add(BattleToken.sceneChangeOut(attackAttribute));
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.changeBg());
		battleToken.Add(BattleToken.backgroundSpeed(0.0f));
		// Clears the attacker's move to 0 before the position is set directly, so the earlier -500
		// run does not carry into the new scene.
		battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));
		battleToken.Add(BattleToken.unitPositionXY(attackAttribute, 400.0f*direction, attackUnitY));
		// The defender is switched on and placed at -defenseUnitX_2*direction2, the opposite side
		// from the attacker's 400*direction.
		battleToken.Add(BattleToken.unitActive(defenseAttribute, true));
		battleToken.Add(BattleToken.unitPositionXY(defenseAttribute, -defenseUnitX_2*direction2, defenseUnitY_2));
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defenseAttribute, true));
		battleToken.Add(BattleToken.sceneChangeIn(attackAttribute));
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.drawSkillTriggerList(defenseAttribute));

		// The attacker runs toward the defender. The wait chooses mode 1 with 100 for the ally and
		// mode 2 with -100 for the enemy, and the sign of the threshold follows direction.
		battleToken.Add(BattleToken.unitMove(attackAttribute, -1600.0f*direction));
		battleToken.Add(BattleToken.animePlay(1, attackAttribute, true));
		if(0.0f < direction) {
			battleToken.Add(BattleToken.waitUnitMove(attackAttribute, 1, 100f*direction));
		}
		else {
			battleToken.Add(BattleToken.waitUnitMove(attackAttribute, 2, 100f*direction));
		}

		battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));

		// 攻撃モーション
		if(_missFlag) {
			// A miss draws no damage, sets the gauge nowhere and skips the defeat draw, whatever
			// _deadFlag holds.
			battleToken.Add(BattleToken.drawMiss(defenseAttribute));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defenseAttribute, true));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
			battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
		}
		else {
			// The attack voice plays only on an unguarded hit; guarded hits get SE_GUARD further
			// down instead.
			if(!_guardFlag) {
				battleToken.Add(BattleToken.playSe(SoundManager.SE_COMMANDER_ATTACK, direction*0.7f, -direction, 0.7f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
			}
			zangeki(battleToken, 185.0f*direction, _attackWeaponEffectId);

			// The attacker snaps to 100*direction after the slash is queued. The waitEffect lets
			// the slash finish before it fades out and the hit effect appears at x 0.
			battleToken.Add(BattleToken.unitPositionXY(attackAttribute, 100.0f*direction, attackUnitY));
			battleToken.Add(BattleToken.waitEffect());
			battleToken.Add(BattleToken.effectZangekiFadeOut());
			zangekiEffect(battleToken, attackAttribute, 30, _attackWeaponEffectId, 0.0f*direction2, attackUnitY+50.0f, 2.0f, false);
			// effectSe is given _guardFlag so the weapon sound can depend on whether the hit was
			// guarded.
			effectSe(battleToken, _attackWeaponEffectId, _guardFlag);
			battleToken.Add(BattleToken.screenShake(20.0f, 0.3f, 4));

			if(_guardFlag) {
				// ガード
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defenseAttribute, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				// On a critical, drawGuard is held back here because the critical guard branch
				// below draws it after the second slash.
				if(!_criticalFlag) {
					battleToken.Add(BattleToken.drawGuard(defenseAttribute));
				}
				battleToken.Add(BattleToken.effectCreate(defenseAttribute, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0.0f*direction, -50.0f, 1.0f, false, 1.0f, 2));
				// Pushes the defender 40 units past its start: with defenseUnitX_2 at 300 on an
				// ally attack, the start is -300 and the target is -340.
				battleToken.Add(BattleToken.unitMove(defenseAttribute, (-defenseUnitX_2-40.0f)*direction, 0.2f));
			}
			else {
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defenseAttribute, true));
				// The defeat flag goes to unitBlow here. A guarded hit never passes it, because
				// the guard branch uses unitMove instead of unitBlow.
				battleToken.Add(BattleToken.unitBlow(defenseAttribute, 100.0f, 0.3f, 1, 30.0f, _deadFlag));
			}

			// A normal hit queues one hpGauge step of 1.0f. A critical queues two steps of 0.5f,
			// one after each slash, and draws the defeat only after the second.
			if(!_criticalFlag) {
				battleToken.Add(BattleToken.hpGauge(defenseAttribute, 1.0f));
				if(_deadFlag) {
					drawDead(battleToken, defenseAttribute, 0.6f);
				}

				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.waitTime(0.1f));
			}
			else {
				battleToken.Add(BattleToken.hpGauge(defenseAttribute, 0.5f));

				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.animePlay(3, attackAttribute, true));
				// This fade is turned off by screenFadeOn(false, 0) at the end of the critical
				// branch, so every critical step between the two runs under it.
				battleToken.Add(BattleToken.screenFadeOn(true, 0));
				battleToken.Add(BattleToken.unitMove(attackAttribute, 400.0f*direction));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				// The attacker's animation is paused while a flash effect and SE_PIKAN play for
				// 0.6 seconds, then it resumes for the second strike.
				battleToken.Add(BattleToken.animePause(attackAttribute));
				battleToken.Add(BattleToken.effectCreate(attackAttribute, 0, 50, 140.0f*direction2, attackUnitY+8.0f, 0.8f, false, 1.0f, 2));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, direction*0.8f, direction*0.8f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				battleToken.Add(BattleToken.waitTime(0.6f));
				battleToken.Add(BattleToken.animeResume(attackAttribute));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.unitMove(attackAttribute, -260.0f*direction, 0.6f));
				if(!_guardFlag) {
					battleToken.Add(BattleToken.playSe(SoundManager.SE_COMMANDER_CRITICAL, direction*0.7f, -direction, 0.6f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
				}
				// The second slash is placed at -95*direction, on the far side from the first
				// slash at 185*direction, after the dash to -260*direction.
				zangeki(battleToken, -95.0f*direction, _attackWeaponEffectId);

				battleToken.Add(BattleToken.vibrationStart(0.5f));
				battleToken.Add(BattleToken.waitEffect());
				battleToken.Add(BattleToken.effectZangekiFadeOut());
				// rogueHitEffect is used for the critical hit instead of zangekiEffect, with index
				// 31 and x -60*direction2.
				rogueHitEffect(battleToken, attackAttribute, 31, _attackWeaponEffectId, -60.0f*direction2, attackUnitY+50.0f, 2.0f, false);
				effectSe(battleToken, _attackWeaponEffectId, _guardFlag);
				battleToken.Add(BattleToken.screenShake(27.0f, 0.4f, 5));

				if(_guardFlag) {
					// ガード
					battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defenseAttribute, true));
					battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
					battleToken.Add(BattleToken.drawGuard(defenseAttribute));
					// The sorting number is one higher than on the first guard, and the push is 80
					// units instead of 40.
					battleToken.Add(BattleToken.effectCreate(defenseAttribute, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER + 1, -40.0f*direction, -50.0f, 1.0f, false, 1.0f, 2));
					battleToken.Add(BattleToken.unitMove(defenseAttribute, (-defenseUnitX_2-80.0f)*direction, 0.2f));
				}
				else {
					// drawCritical is shown only when the critical is not guarded.
					battleToken.Add(BattleToken.drawCritical(defenseAttribute));
					battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defenseAttribute, true));
					battleToken.Add(BattleToken.unitBlow(defenseAttribute, 120.0f, 0.3f, 1, 100.0f, _deadFlag));
				}

				battleToken.Add(BattleToken.vibrationStart(0.5f));
				battleToken.Add(BattleToken.hpGauge(defenseAttribute, 0.5f));
				if(_deadFlag) {
					drawDead(battleToken, defenseAttribute, 0.6f);
				}

				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				// The attacker is left paused when the fade is removed; the retreat below starts a
				// new animation.
				battleToken.Add(BattleToken.animePause(attackAttribute));
				battleToken.Add(BattleToken.screenFadeOn(false, 0));
			}
		}

		// Every outcome, including a miss, ends with the same retreat: animation 19, a move to
		// 600*direction and a jump of 260.
		battleToken.Add(BattleToken.animePlay(19, attackAttribute, true));
		battleToken.Add(BattleToken.unitMove(attackAttribute, 600.0f*direction, 0.8f));
		battleToken.Add(BattleToken.unitJump(attackAttribute, 260.0f, 0.2f));

		// A defeated defender gets only the wait, with no reset to the wait pose and no status
		// marker.
		if(_deadFlag) {
			battleToken.Add(BattleToken.waitTime(0.4f));
		}
		else {
			battleToken.Add(BattleToken.waitTime(0.4f));

			// Only guard and miss return the defender to its wait animation; an unguarded hit
			// leaves the damage animation in place.
			if(_guardFlag || _missFlag) {
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defenseAttribute, true));
			}

			// The status marker sits at -40*direction after a normal hit and -120*direction after
			// a critical, for example 40 and 120 on an enemy attack. Any other _abnormalStateId
			// draws nothing.
			if(_abnormalStateId == DefineData.ABNORMAL_STATE_POISON) {
				if(!_criticalFlag) {
					drawPoison(battleToken, defenseAttribute, 100, -40.0f*direction, -60.0f);
				}
				else {
					drawPoison(battleToken, defenseAttribute, 100, -120.0f*direction, -60.0f);
				}
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_STAN) {
				if(!_criticalFlag) {
					drawStan(battleToken, defenseAttribute, 100, -40.0f*direction, -60.0f);
				}
				else {
					drawStan(battleToken, defenseAttribute, 100, -120.0f*direction, -60.0f);
				}
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_DARK) {
				if(!_criticalFlag) {
					drawDark(battleToken, defenseAttribute, 100, -40.0f*direction, -60.0f);
				}
				else {
					drawDark(battleToken, defenseAttribute, 100, -120.0f*direction, -60.0f);
				}
			}
		}

		battleToken.Add(BattleToken.waitTime(0.8f));

		// The height is reset to 0 after the retreat jump, and all effects created in the sequence
		// are destroyed.
		battleToken.Add(BattleToken.unitPositionH(attackAttribute, 0.0f));
		battleToken.Add(BattleToken.effectDestroyAll());
	}

	/// <summary>
	/// Appends the physical striker sequence. It uses the same side setup, scene change and retreat
	/// as attackRogue, but has a charge animation, a single-hit normal strike and a punching
	/// critical.
	/// </summary>
	public static void attackStrikerPhysics(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId) {
		float direction = 1.0f;
		float direction2 = 1.0f;
		if(_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
			// 自軍攻撃
		}
		else if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			// 敵軍攻撃
			direction = -1.0f;
			direction2 = -1.0f;
		}

		int attackAttribute = _attribute;
		int defenseAttribute = 1 - _attribute;

		float attackUnitX = BattleTokenData.attackUnitX;
		float attackUnitY = BattleTokenData.attackUnitY;
		float defenseUnitX_2 = BattleTokenData.defenseUnitX_2;
		float defenseUnitY_2 = BattleTokenData.defenseUnitY_2;
		if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackUnitX = BattleTokenData.defenseUnitX;
			attackUnitY = BattleTokenData.defenseUnitY;
			defenseUnitX_2 = BattleTokenData.attackUnitX_2;
			defenseUnitY_2 = BattleTokenData.attackUnitY_2;
		}

		battleToken.Add(BattleToken.unitMove(attackAttribute, attackUnitX*direction, 1.0f));
		battleToken.Add(BattleToken.waitTime(1.0f));
		battleToken.Add(BattleToken.animePlay(23, attackAttribute, true));
		battleToken.Add(BattleToken.waitTime(0.2f));
		// The charge sound plays 0.2 seconds into animation 23, and the run starts only after that
		// animation ends.
		battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE_CHARGE, direction, direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
		battleToken.Add(BattleToken.waitAnime(attackAttribute));
		battleToken.Add(BattleToken.animePlay(13, attackAttribute, true));
		battleToken.Add(BattleToken.playSe(SoundManager.SE_FAST_RUN, direction, direction*-0.6f, 0.8f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
		battleToken.Add(BattleToken.backgroundSpeed(5.0f*direction));
		battleToken.Add(BattleToken.unitMove(attackAttribute, -500.0f*direction, 0.5f));

		battleToken.Add(BattleToken.waitTime(0.8f));

		battleToken.Add(BattleToken.sceneChangeOut(attackAttribute));
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.changeBg());
		battleToken.Add(BattleToken.backgroundSpeed(0.0f));
		battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));
		battleToken.Add(BattleToken.unitPositionXY(attackAttribute, 400.0f*direction, attackUnitY));
		battleToken.Add(BattleToken.unitActive(defenseAttribute, true));
		battleToken.Add(BattleToken.unitPositionXY(defenseAttribute, -defenseUnitX_2*direction2, defenseUnitY_2));
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defenseAttribute, true));
		battleToken.Add(BattleToken.sceneChangeIn(attackAttribute));
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.drawSkillTriggerList(defenseAttribute));

		battleToken.Add(BattleToken.unitMove(attackAttribute, 100.0f*direction, 0.2f));
		// The strike animation gets true as its third argument only on a hit with
		// WEAPON_EFFECT_TYPE_NON.
		battleToken.Add(BattleToken.animePlay(1, attackAttribute, (!_missFlag &&  _attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_NON)));

		battleToken.Add(BattleToken.waitAnime(attackAttribute));

		// The lunge to -80*direction is undone by the move back to 0 in the miss, normal and
		// critical paths alike.
		battleToken.Add(BattleToken.unitMove(attackAttribute, -80.0f*direction));
		if(_missFlag) {
			battleToken.Add(BattleToken.drawMiss(defenseAttribute));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defenseAttribute, true));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
			battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
		}
		else {
			// The screen shakes on every non-miss strike, guarded or not.
			battleToken.Add(BattleToken.screenShake(20.0f, 0.3f, 4));

			if(_guardFlag) {
				// ガード（軽減判定）
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defenseAttribute, true));
				if(!_criticalFlag) {
					battleToken.Add(BattleToken.drawGuard(defenseAttribute));
				}
				battleToken.Add(BattleToken.effectCreate(defenseAttribute, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0.0f*direction, -50.0f, 1.0f, false, 1.0f, 2));
				battleToken.Add(BattleToken.unitMove(defenseAttribute, (-defenseUnitX_2-40.0f)*direction, 0.2f));
				// The guard sound is queued five times, 0.1 seconds apart, so it lasts about 0.4
				// seconds after the push.
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				battleToken.Add(BattleToken.waitTime(0.1f));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				battleToken.Add(BattleToken.waitTime(0.1f));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				battleToken.Add(BattleToken.waitTime(0.1f));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				battleToken.Add(BattleToken.waitTime(0.1f));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			}
			else {
				// This blow passes false as the defeat flag. On a normal hit, defeat is shown only
				// through drawDead, and the flag reaches unitBlow only in the critical branch.
				battleToken.Add(BattleToken.unitBlow(defenseAttribute, 40.0f, 0.9f, 5, 60.0f, false));
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defenseAttribute, true));

				// strikerHitEffect_1 gets both direction and -60*direction2. Normal guarded hits
				// get no hit effect and no effectSe.
				strikerHitEffect_1(battleToken, attackAttribute, 30, _attackWeaponEffectId, direction, -60.0f*direction2, attackUnitY+50.0f, 2.0f, false);
			}

			// A normal hit sets the gauge in one 1.0f step, then returns the attacker to 0 between
			// two animation waits.
			if(!_criticalFlag) {
				battleToken.Add(BattleToken.hpGauge(defenseAttribute, 1.0f));
				if(_deadFlag) {
					drawDead(battleToken, defenseAttribute, 0.6f);
				}

				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
			}
			else {
				// The first 0.5f gauge step comes before the critical follow-up, and the second
				// comes after the punch at the end of this branch.
				battleToken.Add(BattleToken.hpGauge(defenseAttribute, 0.5f));

				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.unitMove(attackAttribute, 0.0f*direction));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.animePlay(3, attackAttribute, true));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				// Paired with screenFadeOn(false, 0) at the end of the branch, as in attackRogue.
				battleToken.Add(BattleToken.screenFadeOn(true, 0));
				battleToken.Add(BattleToken.unitMove(attackAttribute, 200.0f*direction, 0.5f));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				// The flash is placed at 240*direction2, ahead of the attacker's 200*direction
				// stop.
				battleToken.Add(BattleToken.effectCreate(attackAttribute, 0, 50, 240.0f*direction2, attackUnitY+30.0f, 2.0f, false, 1.0f, 2));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, direction*0.8f, direction*0.8f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.unitMove(attackAttribute, -400.0f*direction, 0.3f));
				// Unlike the rogue's critical voice, this punch sound is queued whether or not the
				// hit is guarded.
				battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_PUNCH_S, direction*0.7f, -direction, 0.6f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
				zangeki(battleToken, -90.0f*direction, _attackWeaponEffectId);

				battleToken.Add(BattleToken.vibrationStart(0.5f));
				battleToken.Add(BattleToken.waitEffect());
				battleToken.Add(BattleToken.effectZangekiFadeOut());
				// Index 36 and strikerHitEffect_2 mark the critical hit. effectSe follows the
				// effect, as in attackRogue.
				strikerHitEffect_2(battleToken, attackAttribute, 36, _attackWeaponEffectId, -60.0f*direction2, attackUnitY+50.0f, 2.0f, false);
				effectSe(battleToken, _attackWeaponEffectId, _guardFlag);
				battleToken.Add(BattleToken.screenShake(27.0f, 0.4f, 5));

				if(_guardFlag) {
					// ガード（軽減判定）
					battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defenseAttribute, true));
					battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -direction, -direction, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
					battleToken.Add(BattleToken.drawGuard(defenseAttribute));
					// The second guard effect sits one sorting step higher at -40*direction, and
					// the push is 80 units.
					battleToken.Add(BattleToken.effectCreate(defenseAttribute, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER + 1, -40.0f*direction, -50.0f, 1.0f, false, 1.0f, 2));
					battleToken.Add(BattleToken.unitMove(defenseAttribute, (-defenseUnitX_2-80.0f)*direction, 0.2f));
				}
				else {
					battleToken.Add(BattleToken.drawCritical(defenseAttribute));
					battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defenseAttribute, true));
					// Only this critical blow carries _deadFlag in the striker sequence.
					battleToken.Add(BattleToken.unitBlow(defenseAttribute, 120.0f, 0.3f, 1, 100.0f, _deadFlag));
				}

				battleToken.Add(BattleToken.vibrationStart(0.5f));
				battleToken.Add(BattleToken.hpGauge(defenseAttribute, 0.5f));
				if(_deadFlag) {
					drawDead(battleToken, defenseAttribute, 0.6f);
				}

				battleToken.Add(BattleToken.waitAnime(attackAttribute));
				battleToken.Add(BattleToken.animePause(attackAttribute));
				battleToken.Add(BattleToken.screenFadeOn(false, 0));
			}
		}

		battleToken.Add(BattleToken.animePlay(19, attackAttribute, true));
		battleToken.Add(BattleToken.unitMove(attackAttribute, 600.0f*direction, 0.8f));
		battleToken.Add(BattleToken.unitJump(attackAttribute, 260.0f, 0.2f));

		// After a defeat the wait is 1.0 seconds; otherwise it is 0.3 seconds, followed by the
		// wait-pose reset and status marker.
		if(_deadFlag) {
			battleToken.Add(BattleToken.waitTime(1.0f));
		}
		else {
			battleToken.Add(BattleToken.waitTime(0.3f));

			if(_guardFlag || _missFlag) {
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defenseAttribute, true));
			}

			// The striker's markers use -50*direction after a normal hit and -150*direction after
			// a critical; other ids draw nothing.
			if(_abnormalStateId == DefineData.ABNORMAL_STATE_POISON) {
				if(!_criticalFlag) {
					drawPoison(battleToken, defenseAttribute, 100, -50.0f*direction, -60.0f);
				}
				else {
					drawPoison(battleToken, defenseAttribute, 100, -150.0f*direction, -60.0f);
				}
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_STAN) {
				if(!_criticalFlag) {
					drawStan(battleToken, defenseAttribute, 100, -50.0f*direction, -60.0f);
				}
				else {
					drawStan(battleToken, defenseAttribute, 100, -150.0f*direction, -60.0f);
				}
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_DARK) {
				if(!_criticalFlag) {
					drawDark(battleToken, defenseAttribute, 100, -50.0f*direction, -60.0f);
				}
				else {
					drawDark(battleToken, defenseAttribute, 100, -150.0f*direction, -60.0f);
				}
			}
		}

		battleToken.Add(BattleToken.waitTime(0.8f));

		// As in attackRogue, the height is cleared after the jump and every effect is removed.
		battleToken.Add(BattleToken.unitPositionH(attackAttribute, 0.0f));
		battleToken.Add(BattleToken.effectDestroyAll());
	}

	/// <summary>
	/// Queues only the striker's casting motion. No defender attribute or defender position is set
	/// here, and attackMagic appends the remaining steps.
	/// </summary>
	public static void attackStrikerMagic(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId) {
		float direction = 1.0f;
		float direction2 = 1.0f;
		if(_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
			// 自軍攻撃
		}
		else if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			// 敵軍攻撃
			direction = -1.0f;
			direction2 = -1.0f;
		}

		int attackAttribute = _attribute;

		// Only the attacker's own position is needed; an enemy caster takes it from
		// defenseUnitX/Y.
		float attackUnitX = BattleTokenData.attackUnitX;
		float attackUnitY = BattleTokenData.attackUnitY;
		if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackUnitX = BattleTokenData.defenseUnitX;
			attackUnitY = BattleTokenData.defenseUnitY;
		}

		battleToken.Add(BattleToken.unitMove(attackAttribute, attackUnitX*direction, 1.0f));
		battleToken.Add(BattleToken.waitTime(2.0f));
		// A looping magic sound pans from direction toward -direction. The fade is switched on
		// before casting, and this method adds no matching screenFadeOn(false).
		battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC01, direction, -direction, 0.18f, 0f, SoundManager.PAN_PLAYTYPE.LOOP_BACK));
		battleToken.Add(BattleToken.screenFadeOn(true, 0));
		// A normal cast plays animation 5 and starts SE_SYUWA_2 1.6 seconds in. A critical cast
		// plays animation 7, adds a flash at 35*direction with SE_PIKAN, and starts the sound only
		// after two further animation waits.
		if(!_criticalFlag) {
			battleToken.Add(BattleToken.animePlay(5, attackAttribute, true));
			battleToken.Add(BattleToken.waitTime(1.6f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, direction*0.8f, -direction*0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
		}
		else {
			battleToken.Add(BattleToken.animePlay(7, attackAttribute, true));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
			battleToken.Add(BattleToken.effectCreate(attackAttribute, 0, 50, 35.0f*direction, attackUnitY+40.0f, 2.0f, false, 1.0f, 2));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, direction*0.8f, direction*0.8f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, direction*0.8f, -direction*0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(attackAttribute));
		}

		// attackMagic receives the same arguments unchanged and appends its tokens after the cast,
		// so the cast always comes first.
		attackMagic(battleToken, _attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId, _attackWeaponEffectId);
	}
}
