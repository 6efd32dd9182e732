/*
 * Builds the token sequence for three spell attacks (ice, thunder and light) by appending
 * BattleToken entries, in order, to the list the caller passes in. Each method mirrors its X
 * offsets for an enemy attack and swaps the stored unit positions so that the defense values
 * follow the unit being hit. Each then runs the same frame: fade out, change the background, hide
 * the attacker and place the defender, fade in, play one of three outcome branches, then either
 * death or recovery with an optional status mark, and finally a closing wait and effect cleanup.
 * The miss flag is tested before the critical flag. Inside the critical and normal branches, the
 * guard flag chooses a push-back move instead of a blow. The methods read only the static position
 * fields of BattleTokenData, and drawPoison, drawStan and drawDark add their tokens to the same
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class BattleTokenData
{
	/// <summary>
	/// 戦闘によるトークンの作成　氷属性魔法.
	/// </summary>
	/// <param name="battleToken">token.</param>
	public static void attackIceMagic(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId)
	{
		// direction and side stay 1 for an ally attack and are -1 for an enemy attack. Every X offset
		// multiplied by them is mirrored, so the same numbers work from either side. Any other
		// _attribute value leaves both at 1.
		float direction = 1, side = 1;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
		} else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			//数値の方向を反転
			direction = -1;
			side = -1;
		}

		// attacker is the attribute value itself and defender is 1 - _attribute, so the two
		// indexes are 0 and 1 swapped: attribute 0 gives defender 1, and attribute 1 gives
		// defender 0.
		int attacker = _attribute;
		int defender = 1 - _attribute;

		// These are local copies of the stored positions. For an enemy attack the block below
		// swaps the attack and defense values, so defenseUnitX_2 and defenseUnitY_2 always hold
		// the position of whichever unit is being hit.
		float attackUnitX = BattleTokenData.attackUnitX, attackUnitY = BattleTokenData.attackUnitY, defenseUnitX = BattleTokenData.defenseUnitX, defenseUnitY = BattleTokenData.defenseUnitY;
		float attackUnitX_2 = BattleTokenData.attackUnitX_2, attackUnitY_2 = BattleTokenData.attackUnitY_2, defenseUnitX_2 = BattleTokenData.defenseUnitX_2, defenseUnitY_2 = BattleTokenData.defenseUnitY_2;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackUnitX = BattleTokenData.defenseUnitX;
			attackUnitY = BattleTokenData.defenseUnitY;
			defenseUnitX = BattleTokenData.attackUnitX;
			defenseUnitY = BattleTokenData.attackUnitY;
			attackUnitX_2 = BattleTokenData.defenseUnitX_2;
			attackUnitY_2 = BattleTokenData.defenseUnitY_2;
			defenseUnitX_2 = BattleTokenData.attackUnitX_2;
			defenseUnitY_2 = BattleTokenData.attackUnitY_2;
		}

		//画面遷移
		battleToken.Add(BattleToken.sceneChangeFadeOut(4, 0.3f)); //遷移前のUIを消す
		// A waitEffect token sits between the fade-out and changeBg, and the same pairing follows
		// the fade-in further down. This queues each background or skill-list change behind its
		// fade.
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.changeBg());

		//演出
		battleToken.Add(BattleToken.backgroundSpeed(0f));
		// The attacker is hidden and only the defender is on screen. Spell effects are still
		// created on the attacker.
		battleToken.Add(BattleToken.unitActive(attacker, false));
		battleToken.Add(BattleToken.unitActive(defender, true));

		// With defenseUnitX_2 = 150, an ally attack places the defender at x = -150. For an enemy
		// attack side = -1 and the swapped stored attack X is used, so a stored attack X of 150
		// places the defender at x = +150.
		battleToken.Add(BattleToken.unitPositionXY(defender, -defenseUnitX_2 * side, defenseUnitY_2));

		// The defender starts in its wait animation. A damage branch replaces it, and the recovery
		// block restores it when the defender survives.
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));

		battleToken.Add(BattleToken.sceneChangeFadeIn(0.3f)); //画面フェード
		battleToken.Add(BattleToken.waitEffect());
		// The buff and debuff list is drawn once the fade-in has finished and before any spell
		// effect is created.
		battleToken.Add(BattleToken.drawSkillTriggerList(defender)); //バフ、デバフ発動中エフェクト
		battleToken.Add(BattleToken.waitTime(0.2f));
		// Miss is tested first, so a call with both _missFlag and _criticalFlag set plays the miss
		// sequence. This branch does not read _guardFlag, but that flag still adds the 0.8 s wait
		// further down when the defender survives.
		if (_missFlag) {
			//miss
			battleToken.Add(BattleToken.waitTime(0.05f));

			//エフェクト
			battleToken.Add(BattleToken.effectCreate3D(attacker, 43, 20, 0f, -20f, -100f, 1.45f, 1.0f, 2));//吹雪
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BLIZZARD));

			battleToken.Add(BattleToken.waitTime(1.3f));
			// The miss creates its second effect with effectCreate3D. The normal branch creates
			// the same id 41 with effectCreate, and the critical branch uses id 42.
			battleToken.Add(BattleToken.effectCreate3D(attacker, 41, 30, 0f, -60f, -700f, 1.2f, 1.0f, 2));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
			//miss
			battleToken.Add(BattleToken.drawMiss(defender));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));
			//ディフェンス
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
		} else if (_criticalFlag) {
			//critical

			battleToken.Add(BattleToken.waitTime(0.05f));

			//エフェクト
			battleToken.Add(BattleToken.effectCreate3D(attacker, 43, 20, 0f, -20f, -100f, 1.45f, 1.0f, 2));//吹雪
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BLIZZARD));

			// Critical timing: after the blizzard there are 1.3 s to the second effect, then 0.2 s
			// and 0.3 s between sounds before the shake. The critical shake therefore lands 1.8 s
			// after the blizzard, against 1.2 s in the normal branch, which shakes straight after
			// its second effect.
			battleToken.Add(BattleToken.waitTime(1.3f));
			battleToken.Add(BattleToken.effectCreate(attacker, 42, 30, 0f, -80f, 2f, false, 1f, 2));//ウェーブエフェクト
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
			battleToken.Add(BattleToken.waitTime(0.2f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE_FINISH));
			battleToken.Add(BattleToken.waitTime(0.3f));

			//揺れ
			battleToken.Add(BattleToken.screenShake(12.0f, 0.8f, 10));

			//critical吹き飛びとガード
			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				// In the critical branch the guard and critical labels are exclusive: drawGuard
				// replaces drawCritical when the hit is guarded.
				battleToken.Add(BattleToken.drawGuard(defender));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト
				// Worked example for an ally attack with defenseUnitX_2 = 150: the defender was
				// placed at -150 and this passes -190. For an enemy attack with a stored attack X
				// of 150, the defender was placed at +150 and this passes (-150 - 40) * -1 = +190.
				// Either way the X is 40 further from the centre than the start X.
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 40) * direction, 0.3f));
			} else {
				//critical
				battleToken.Add(BattleToken.drawCritical(defender));
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				// Only the blow receives _deadFlag. The guard path moves the unit instead and
				// never passes the flag, and the critical blow uses 140 and 110 against 133 and 90
				// for a normal hit.
				battleToken.Add(BattleToken.unitBlow(defender, 140f, 0.5f, 1, 110f, _deadFlag));
			}
			// The gauge token follows either sub-branch. vibrationStart appears only in critical
			// branches.
			battleToken.Add(BattleToken.hpGauge(defender, 1.0f));
			battleToken.Add(BattleToken.vibrationStart(0.5f));


		}else {
			battleToken.Add(BattleToken.waitTime(0.05f));

			//エフェクト
			battleToken.Add(BattleToken.effectCreate3D(attacker, 43, 20, 0f, -40f, -100f, 1.45f, 1.0f, 2));//吹雪
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BLIZZARD));

			battleToken.Add(BattleToken.waitTime(1.2f));
			battleToken.Add(BattleToken.effectCreate(attacker, 41, 30, 0f, -70f, 2f, false, 1f, 2));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));

			//揺れ
			battleToken.Add(BattleToken.screenShake(6.0f, 0.8f, 10));

			// A normal hit shakes the screen at 6.0, against 12.0 for a critical, and starts no
			// vibration. Apart from that, the guard sub-branch matches the critical one, with the
			// same 40 push and 0.3 s duration.
			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.drawGuard(defender));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 40) * direction, 0.3f));

			} else {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				// The non-critical blow still forwards _deadFlag, so a plain hit can be the
				// killing one.
				battleToken.Add(BattleToken.unitBlow(defender, 133f, 0.5f, 1, 90f, _deadFlag));
			}
			battleToken.Add(BattleToken.hpGauge(defender, 1.0f));

		}

		// There is a 0.4 s settle after every branch and before the death check.
		battleToken.Add(BattleToken.waitTime(0.4f));

		// Death is decided by _deadFlag alone, whichever branch ran above. For a dead defender,
		// animePause freezes the current damage animation before unitDead, and the wait animation
		// and status marks are skipped.
		if (_deadFlag)
		{
			battleToken.Add(BattleToken.animePause(defender));
			battleToken.Add(BattleToken.unitDead(defender));
			battleToken.Add(BattleToken.waitTime(0.6f));
		}
		else
		{
			// A guarded hit gets an extra 0.8 s before the wait animation resumes.
			if (_guardFlag) {
				battleToken.Add(BattleToken.waitTime(0.8f));
			}

			//待機状態に戻す
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));

			// Status marks are drawn only when the defender survives, and only for poison, stun or
			// darkness; any other id adds nothing. The X offset is mirrored by direction, so -90 becomes
			// +90 for an enemy attack. After a critical the offset is -120, which goes with the
			// larger critical unitBlow values (140 against 133).
			if (_abnormalStateId == DefineData.ABNORMAL_STATE_POISON){
				// Because the checks are chained with else-if, at most one status mark is drawn
				// per call. The 0.3 s lead-in is queued only for the id that matched.
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					drawPoison(battleToken, defender, 100, -90f*direction, -60f);
				}else {
					drawPoison(battleToken, defender, 100, -120f*direction, -60f);
				}
			}else if (_abnormalStateId == DefineData.ABNORMAL_STATE_STAN){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					drawStan(battleToken, defender, 100, -90f*direction, -60f);
				}else {
					drawStan(battleToken, defender, 100, -120f*direction, -60f);
				}
			}else if (_abnormalStateId == DefineData.ABNORMAL_STATE_DARK){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					drawDark(battleToken, defender, 100, -90f*direction, -60f);
				}else {
					drawDark(battleToken, defender, 100, -120f*direction, -60f);
				}
			}
		}

		//次のコマに進むまで
		battleToken.Add(BattleToken.waitTime(0.8f));
		//フェードアウト
		battleToken.Add(BattleToken.screenFadeOn(false, 0));
		// screenFadeOn(false, 0) is queued just before this line. The 0.8 s wait then separates it
		// from effectDestroyAll, which comes last so that every effect created on either unit
		// during the sequence is removed.
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.effectDestroyAll()); //生成されたエフェクトの破棄
	}

	/// <summary>
	/// 戦闘によるトークンの作成　雷属性魔法.
	/// </summary>
	/// <param name="battleToken">token.</param>
	public static void attackThunderMagic(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId)
	{
		// The mirroring, the unit indexes and the position swap match attackIceMagic. Only the
		// spell effects, timings, push distances and status offsets differ.
		float direction = 1, side = 1;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
		} else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			//数値の方向を反転
			direction = -1;
			side = -1;
		}

		int attacker = _attribute;
		int defender = 1 - _attribute;

		float attackUnitX = BattleTokenData.attackUnitX, attackUnitY = BattleTokenData.attackUnitY, defenseUnitX = BattleTokenData.defenseUnitX, defenseUnitY = BattleTokenData.defenseUnitY;
		float attackUnitX_2 = BattleTokenData.attackUnitX_2, attackUnitY_2 = BattleTokenData.attackUnitY_2, defenseUnitX_2 = BattleTokenData.defenseUnitX_2, defenseUnitY_2 = BattleTokenData.defenseUnitY_2;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackUnitX = BattleTokenData.defenseUnitX;
			attackUnitY = BattleTokenData.defenseUnitY;
			defenseUnitX = BattleTokenData.attackUnitX;
			defenseUnitY = BattleTokenData.attackUnitY;
			attackUnitX_2 = BattleTokenData.defenseUnitX_2;
			attackUnitY_2 = BattleTokenData.defenseUnitY_2;
			defenseUnitX_2 = BattleTokenData.attackUnitX_2;
			defenseUnitY_2 = BattleTokenData.attackUnitY_2;
		}

		//画面遷移
		battleToken.Add(BattleToken.sceneChangeFadeOut(4, 0.3f)); //遷移前のUIを消す
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.changeBg());

		//演出
		battleToken.Add(BattleToken.backgroundSpeed(0f));
		battleToken.Add(BattleToken.unitActive(attacker, false));
		battleToken.Add(BattleToken.unitActive(defender, true));

		// The defender is placed from the swapped defense position, exactly as in the ice method,
		// so the push-back offsets below start from this X.
		battleToken.Add(BattleToken.unitPositionXY(defender, -defenseUnitX_2 * side, defenseUnitY_2));

		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));

		battleToken.Add(BattleToken.sceneChangeFadeIn(0.3f)); //画面フェード
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.drawSkillTriggerList(defender)); //バフ、デバフ発動中エフェクト
		battleToken.Add(BattleToken.waitTime(0.2f));
		// As in the ice method, miss wins over critical and this branch does not read _guardFlag.
		if (_missFlag) {
			//miss
			battleToken.Add(BattleToken.waitTime(0.3f));

			//エフェクト
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_GATHERING_POWER));
			// The miss and normal branches charge with effect 52 and SE_LIGHT_GATHERING_POWER. The
			// critical branch uses effect 53 with SE_THUNDER_BEAM_2 instead.
			battleToken.Add(BattleToken.effectCreate3D(attacker, 52, 20, 0f, -22f, 0f, 0.8f, 1f, 2));//電気をためて

			battleToken.Add(BattleToken.waitTime(0.75f));
			// The two bolts land at 97*direction and -195*direction, 0.15 s apart, and the explosion follows 0.15
			// s later.
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 30, 97f*direction, -192f, -475f, 1f, 1f, 2));//電気１つ目
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));
			battleToken.Add(BattleToken.waitTime(0.15f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 31, -195f*direction, -170f, -366f, 1f, 1f, 2));//電気2つ目
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));
			battleToken.Add(BattleToken.waitTime(0.15f));
			// The explosion is centred at -8 * direction. Only the miss adds the second effect
			// below: id 54 with the next third argument, 33, at scale 2.
			battleToken.Add(BattleToken.effectCreate(attacker, 55, 32, -8f*direction, -100, 1f, false, 1f, 2));//電気爆発
			battleToken.Add(BattleToken.effectCreate(attacker, 54, 33, -8f*direction, -100f, 2f, false, 1f, 2));
			//miss
			battleToken.Add(BattleToken.drawMiss(defender));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));
			//ディフェンス
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));

			// This extra 0.5 s wait exists only in the miss branch, after the miss label and the
			// damage animation.
			battleToken.Add(BattleToken.waitTime(0.5f));
		}else if (_criticalFlag) {
			//critical

			//エフェクト
			battleToken.Add(BattleToken.waitTime(0.3f));

			// The critical is split into three reaction points, each preceded by beams or
			// explosions. The first two are light hits with a 5.0 shake, and the last is heavy
			// with a 12.0 shake. Each effect in the sequence gets its own third argument, from 30
			// to 36.
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BEAM_2));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 53, 20, 0f, 0f, 10f, 0.8f, 1f, 2));//電気をためて

			battleToken.Add(BattleToken.waitTime(0.75f));
			battleToken.Add(BattleToken.effectCreate(attacker, 55, 30, 6f*direction, -114f, 0.5f, false, 1f, 2));//電気爆発
			battleToken.Add(BattleToken.waitTime(0.15f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 31, 116f*direction, -143f, -586f, 0.5f, 1f, 2));//電気ビーム
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));

			//critical1打目 吹き飛びとガード
			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				// The guard pushes grow by 50 per reaction: 44, 94 and 144. With defenseUnitX_2 =
				// 150 on an ally attack, the passed X goes -194, -244, -294, each 0.2 s long.
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 44) * direction, 0.2f));
			} else {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				// The first two blows pass false instead of _deadFlag, so only the last hit
				// carries the death flag. Each of these light blows moves the gauge by 0.25.
				battleToken.Add(BattleToken.unitBlow(defender, 33, 0.3f, 1, 50f, false));
				battleToken.Add(BattleToken.hpGauge(defender, 0.25f));
			}

			//揺れ
			battleToken.Add(BattleToken.screenShake(5.0f, 0.2f, 4));

			//----------
			battleToken.Add(BattleToken.waitTime(0.2f));

			//エフェクト
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 32, -257f*direction, -197f, -431f, 0.5f, 1f, 2));//電気ビーム
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));

			battleToken.Add(BattleToken.waitTime(0.17f));
			battleToken.Add(BattleToken.effectCreate(attacker, 55, 33, -38f*direction, -112f, 0.5f, false, 1f, 2));//電気爆発

			battleToken.Add(BattleToken.waitTime(0.13f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 34, -460f*direction, -150f, -12f, 0.5f, 1f, 2));//電気ビーム
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));

			battleToken.Add(BattleToken.waitTime(0.13f));
			//critical2打目 吹き飛びとガード
			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				// The sorting number is raised by one for each guard effect (+0, +1, +2), so the
				// three guard effects get distinct values.
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER + 1, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト2
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 94) * direction, 0.2f));
			} else {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				battleToken.Add(BattleToken.unitBlow(defender, 33, 0.3f, 1, 50f, false));
				battleToken.Add(BattleToken.hpGauge(defender, 0.25f));
			}

			//揺れ
			battleToken.Add(BattleToken.screenShake(5.0f, 0.2f, 4));
			battleToken.Add(BattleToken.waitTime(0.05f));

			//エフェクト
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 35, 263f*direction, -210f, -304f, 0.5f, 1f, 2));//電気ビーム
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));
			battleToken.Add(BattleToken.waitTime(0.13f));
			battleToken.Add(BattleToken.effectCreate(attacker, 55, 36, -88f*direction, -102f, 0.5f, false, 1f, 2));//電気爆発

			//揺れ
			battleToken.Add(BattleToken.waitTime(0.15f));
			battleToken.Add(BattleToken.screenShake(12.0f, 0.8f, 10));

			//critical4打目 吹き飛びとガード
			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.drawGuard(defender));
				// drawGuard is shown only on the last reaction. The two earlier guarded hits play
				// only the animation, effect and sound.
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER + 2, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト3
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 144) * direction, 0.2f));
				// The guarded critical updates the gauge once, with 1.0, at the end. The unguarded
				// one spreads it as 0.25 + 0.25 + 0.5 = 1.0 over the three blows.
				battleToken.Add(BattleToken.hpGauge(defender, 1.0f));
			} else {
				//critical
				battleToken.Add(BattleToken.drawCritical(defender));
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				// The final blow is the only one in the combo that forwards _deadFlag, and
				// drawCritical is shown only here.
				battleToken.Add(BattleToken.unitBlow(defender, 133, 0.3f, 1, 50f, _deadFlag));
				battleToken.Add(BattleToken.hpGauge(defender, 0.5f));
			}
			// Vibration starts after the last reaction, whichever sub-branch ran.
			battleToken.Add(BattleToken.vibrationStart(0.5f));


		}else {
			//エフェクト
			battleToken.Add(BattleToken.waitTime(0.3f));

			// The normal hit replays the miss effects (charge, two bolts, explosion) without the
			// extra scale-2 effect, then shakes at 6.0.
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_GATHERING_POWER));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 52, 20, 0f, -22f, 0f, 0.8f, 1f, 2));//電気をためて

			battleToken.Add(BattleToken.waitTime(0.75f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 30, 97*direction, -192f, -475f, 1f, 1f, 2));//電気１つ目
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));
			battleToken.Add(BattleToken.waitTime(0.15f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 54, 31, -195*direction, -170f, -366f, 1f, 1f, 2));//電気2つ目
			battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER_BRIBRI_MIX));
			battleToken.Add(BattleToken.waitTime(0.15f));
			battleToken.Add(BattleToken.effectCreate(attacker, 55, 32, -8f*direction, -100, 1f, false, 1f, 2));//電気爆発

			//揺れ
			battleToken.Add(BattleToken.screenShake(6.0f, 0.8f, 10));

			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.drawGuard(defender));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト
				// Thunder pushes a guarded defender over 0.2 s, where the ice method uses 0.3 s.
				// The distance is the same 40.
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 40) * direction, 0.2f));

			} else {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				battleToken.Add(BattleToken.unitBlow(defender, 133f, 0.3f, 1, 50f, _deadFlag));
			}
			// Here the gauge token sits after the guard choice and applies to both sub-branches.
			// In the critical branch each sub-branch adds its own gauge tokens.
			battleToken.Add(BattleToken.hpGauge(defender, 1.0f));

		}

		battleToken.Add(BattleToken.waitTime(0.4f));

		if (_deadFlag)
		{
			battleToken.Add(BattleToken.animePause(defender));
			battleToken.Add(BattleToken.unitDead(defender));
			battleToken.Add(BattleToken.waitTime(0.6f));
		}
		else
		{
			if (_guardFlag) {
				battleToken.Add(BattleToken.waitTime(0.8f));
			}

			//待機状態に戻す
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));

			if (_abnormalStateId == DefineData.ABNORMAL_STATE_POISON){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					// The thunder status offsets are -60 for a normal hit and -165 after a
					// critical, which follows the larger critical push-back. For an enemy attack,
					// -165 * -1 gives +165.
					drawPoison(battleToken, defender, 100, -60f*direction, -60f);
				}else {
					drawPoison(battleToken, defender, 100, -165f*direction, -60f);
				}
			}else if (_abnormalStateId == DefineData.ABNORMAL_STATE_STAN){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					drawStan(battleToken, defender, 100, -60f*direction, -60f);
				}else {
					drawStan(battleToken, defender, 100, -165*direction, -60f);
				}
			}else if (_abnormalStateId == DefineData.ABNORMAL_STATE_DARK){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					drawDark(battleToken, defender, 100, -60f*direction, -60f);
				}else {
					drawDark(battleToken, defender, 100, -165f*direction, -60f);
				}
			}
		}

		//次のコマに進むまで
		battleToken.Add(BattleToken.waitTime(0.8f));
		//フェードアウト
		battleToken.Add(BattleToken.screenFadeOn(false, 0));
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.effectDestroyAll()); //生成されたエフェクトの破棄
	}

	/// <summary>
	/// 戦闘によるトークンの作成　光属性魔法.
	/// </summary>
	/// <param name="battleToken">token.</param>
	public static void attackLightMagic(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId)
	{
		// The setup matches the ice and thunder methods. What differs is the screen fade after the
		// fade-in, the effects, and the ending.
		float direction = 1, side = 1;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
		} else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			//数値の方向を反転
			direction = -1;
			side = -1;
		}

		int attacker = _attribute;
		int defender = 1 - _attribute;

		float attackUnitX = BattleTokenData.attackUnitX, attackUnitY = BattleTokenData.attackUnitY, defenseUnitX = BattleTokenData.defenseUnitX, defenseUnitY = BattleTokenData.defenseUnitY;
		float attackUnitX_2 = BattleTokenData.attackUnitX_2, attackUnitY_2 = BattleTokenData.attackUnitY_2, defenseUnitX_2 = BattleTokenData.defenseUnitX_2, defenseUnitY_2 = BattleTokenData.defenseUnitY_2;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackUnitX = BattleTokenData.defenseUnitX;
			attackUnitY = BattleTokenData.defenseUnitY;
			defenseUnitX = BattleTokenData.attackUnitX;
			defenseUnitY = BattleTokenData.attackUnitY;
			attackUnitX_2 = BattleTokenData.defenseUnitX_2;
			attackUnitY_2 = BattleTokenData.defenseUnitY_2;
			defenseUnitX_2 = BattleTokenData.attackUnitX_2;
			defenseUnitY_2 = BattleTokenData.attackUnitY_2;
		}

		//画面遷移
		battleToken.Add(BattleToken.sceneChangeFadeOut(4, 0.3f)); //遷移前のUIを消す
		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.changeBg());

		//演出
		battleToken.Add(BattleToken.backgroundSpeed(0f));
		battleToken.Add(BattleToken.unitActive(attacker, false));
		battleToken.Add(BattleToken.unitActive(defender, true));

		battleToken.Add(BattleToken.unitPositionXY(defender, -defenseUnitX_2 * side, defenseUnitY_2));

		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));

		battleToken.Add(BattleToken.sceneChangeFadeIn(0.3f)); //画面フェード

		// Light calls screenFadeOn(false, 0) right after the fade-in. Ice and thunder call it only
		// at the end of the sequence, and this method does not call it again there.
		battleToken.Add(BattleToken.screenFadeOn(false, 0)); //光属性では暗くならない

		battleToken.Add(BattleToken.waitEffect());
		battleToken.Add(BattleToken.drawSkillTriggerList(defender)); //バフ、デバフ発動中エフェクト
		battleToken.Add(BattleToken.waitTime(0.2f));
		if (_missFlag) {
			//miss
			battleToken.Add(BattleToken.waitTime(0.05f));

			//エフェクト
			battleToken.Add(BattleToken.effectCreate(attacker, 84, 20, 0f, 0f, 4f, true, 1f, 2));//光の傘
			battleToken.Add(BattleToken.effectCreate3D(attacker, 85, 20, 0f, 60f, 0f, 4f, 1f, 0));//光の雨
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_SHOWER));

			battleToken.Add(BattleToken.waitTime(1.3f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 86, 20, 0f, 0f, 0f, 4f, 1f, 0));//光の爆発
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
			// The miss waits 0.4 s after the flash before the miss label. The normal branch waits
			// 0.3 s before its reaction.
			battleToken.Add(BattleToken.waitTime(0.4f));

			//miss
			battleToken.Add(BattleToken.drawMiss(defender));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));
			//ディフェンス
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
		} else if (_criticalFlag) {
			//critical

			//エフェクト
			battleToken.Add(BattleToken.waitTime(0.05f));

			battleToken.Add(BattleToken.effectCreate(attacker, 84, 20, 0f, 0f, 4f, true, 1f, 2));//光の傘
			battleToken.Add(BattleToken.effectCreate3D(attacker, 85, 20, 0f, 60f, 0f, 4f, 1f, 0));//光の雨
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_SHOWER));
			battleToken.Add(BattleToken.waitTime(1.3f));
			// There are three flashes 0.2 s apart, at 213*direction, then -179*direction, then 0, each with its
			// own third argument: 20, 21 and 22.
			battleToken.Add(BattleToken.effectCreate3D(attacker, 86, 20, 213f*direction, -26f, -141f, 4f, 1f, 0));//光の爆発
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
			battleToken.Add(BattleToken.waitTime(0.2f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 86, 21, -179f*direction, -25f, -144f, 4f, 1f, 0));//光の爆発
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
			battleToken.Add(BattleToken.waitTime(0.2f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 86, 22, 0f, 0f, 0f, 4f, 1f, 0));//光の爆発
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
			// Timeline: flashes at 0, 0.2 and 0.4 s after the 1.3 s shower, then this 0.3 s wait,
			// so the reaction comes 0.7 s after the first flash.
			battleToken.Add(BattleToken.waitTime(0.3f));

			//critical
			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				battleToken.Add(BattleToken.drawGuard(defender));
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト
				// A guarded light critical is pushed 60 over 0.2 s. A guarded normal hit is pushed
				// 40 over 0.3 s.
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 60) * direction, 0.2f));
			} else {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				battleToken.Add(BattleToken.drawCritical(defender));
				// Here drawCritical is queued after the damage animation, the reverse of the ice
				// method's order. The blow uses the same 140 and 110 as the ice critical.
				battleToken.Add(BattleToken.unitBlow(defender, 140, 0.5f, 1, 110f, _deadFlag));
			}
			battleToken.Add(BattleToken.hpGauge(defender, 1.0f));
			battleToken.Add(BattleToken.vibrationStart(0.5f));
			// The 0.2 s tail appears only in the critical branch, after the vibration starts.
			battleToken.Add(BattleToken.waitTime(0.2f));


		}else {
			battleToken.Add(BattleToken.waitTime(0.05f));

			//エフェクト
			battleToken.Add(BattleToken.effectCreate(attacker, 84, 20, 0f, 0f, 4f, true, 1f, 2));//光の傘
			battleToken.Add(BattleToken.effectCreate3D(attacker, 85, 20, 0f, 60f, 0f, 4f, 1f, 0));//光の雨
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_SHOWER));

			battleToken.Add(BattleToken.waitTime(1.3f));
			battleToken.Add(BattleToken.effectCreate3D(attacker, 86, 20, 0f, 0f, 0f, 4f, 1f, 0));//光の爆発
			battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
			battleToken.Add(BattleToken.waitTime(0.3f));

			if (_guardFlag) {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defender, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				battleToken.Add(BattleToken.drawGuard(defender));
				battleToken.Add(BattleToken.effectCreate(defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f * direction, -50f, 1f, false, 1f, 2));//guardエフェクト
				// The guard move matches the ice normal branch: 40 further out, over 0.3 s.
				battleToken.Add(BattleToken.unitMove(defender, (-defenseUnitX_2 - 40) * direction, 0.3f));
			} else {
				//ディフェンス
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defender, true));
				// The blow values 133 and 90 match the ice normal hit, and _deadFlag is forwarded.
				battleToken.Add(BattleToken.unitBlow(defender, 133f, 0.5f, 1, 90f, _deadFlag));
			}
			battleToken.Add(BattleToken.hpGauge(defender, 1.0f));

		}

		battleToken.Add(BattleToken.waitTime(0.4f));

		if (_deadFlag)
		{
			battleToken.Add(BattleToken.animePause(defender));
			battleToken.Add(BattleToken.unitDead(defender));
			battleToken.Add(BattleToken.waitTime(0.6f));
		}
		else
		{
			if (_guardFlag) {
				battleToken.Add(BattleToken.waitTime(0.8f));
			}

			//待機状態に戻す
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defender, true));

			if (_abnormalStateId == DefineData.ABNORMAL_STATE_POISON){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					// The light status offsets are -100 for a normal hit and -120 after a
					// critical. For an enemy attack they become +100 and +120.
					drawPoison(battleToken, defender, 100, -100f*direction, -60f);
				}else {
					drawPoison(battleToken, defender, 100, -120f*direction, -60f);
				}
			}else if (_abnormalStateId == DefineData.ABNORMAL_STATE_STAN){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					drawStan(battleToken, defender, 100, -100f*direction, -60f);
				}else {
					drawStan(battleToken, defender, 100, -120f*direction, -60f);
				}
			}else if (_abnormalStateId == DefineData.ABNORMAL_STATE_DARK){
				battleToken.Add(BattleToken.waitTime(0.3f));
				if (!_criticalFlag) {
					drawDark(battleToken, defender, 100, -100f*direction, -60f);
				}else {
					drawDark(battleToken, defender, 100, -120f*direction, -60f);
				}
			}
		}

		//次のコマに進むまで
		battleToken.Add(BattleToken.waitTime(0.8f));
		// Two 0.8 s waits stand in for the wait, fade and wait that ice and thunder use at this
		// point, since the screen fade was already queued after the fade-in.
		battleToken.Add(BattleToken.waitTime(0.8f));
		// All effects created during the sequence are destroyed last, after both waits.
		battleToken.Add(BattleToken.effectDestroyAll()); //生成されたエフェクトの破棄
	}
}
