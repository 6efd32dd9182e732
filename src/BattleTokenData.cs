/*
 * Builds the token script for a gunner's ranged attack by appending BattleToken steps to the
 * caller's list in playback order; nothing is played here. The attacker steps in, charges and
 * fires a beam held as effect 21, then a scene change swaps the view to the target, and the same
 * beam effect is reset, re-entered and sent forward. The hit, miss, guard, death and status steps
 * follow. Direction ratios flip X offsets, travel distances and sound pans for enemy attacks, and
 * the poison weapon effect changes beam offsets, distances and when the fade is lifted.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戦闘演出シナリオデータクラス
/// </summary>
public partial class BattleTokenData {

	/// <summary>
	/// ガンナー攻撃
	/// </summary>
	/// <param name="battleToken">Battle token.</param>
	/// <param name="_attribute">攻撃属性.</param>
	/// <param name="_deadFlag">死亡フラグ.</param>
	/// <param name="_missFlag">ミスフラグ.</param>
	/// <param name="_criticalFlag">クリティカルフラグ.</param>
	/// <param name="_guardFlag">ガードフラグ.</param>
	/// <param name="_abnormalStateId">Abnormal state identifier.</param>
	public static void attackGunner( List<BattleToken> battleToken , int _attribute ,
	                                bool _deadFlag , bool _missFlag , bool _criticalFlag , bool _guardFlag , int _abnormalStateId , int _attackWeaponEffectId ) {
		// Both ratios stay at 1 for the ally attribute and for any unmatched value; only the enemy
		// attribute flips them to -1.
		float _directionRatio = 1f;									//! プレイヤーユニットの向き
		float _directionRatio2 = 1f;								//! 敵ユニットの向き
		if( _attribute == BattleUnitObject.ATTRIBUTE_ALLY ) {		//! 自分の攻撃ならば　-> 右向きにしよう
			
		}
		else if( _attribute == BattleUnitObject.ATTRIBUTE_ENEMY ) {	//! 敵の攻撃ならば　―＞　左向きにしよう
			_directionRatio = -1f;
			_directionRatio2 = -1f;
		}
		
		// If attributes are 0 and 1, the target is the other side: attribute 1 gives source 1 and
		// target 0.
		int _source = _attribute;			//! 攻撃属性と同じ数字ならば、現在攻撃中のキャラクター。
		int _target = 1 - _attribute;		//! 攻撃属性と違う数字ならば、攻撃対象のキャラクター。
		
		// Local copies of the shared slot coordinates, so the enemy case can swap them without
		// changing the static fields.
		float _attackX = attackUnitX;
		float _attackY = attackUnitY;
		float _defenseX = defenseUnitX;
		float _defenseY = defenseUnitY;
		
		float _attackX2 = attackUnitX_2;
		float _attackY2 = attackUnitY_2;
		float _defenseX2 = defenseUnitX_2;
		float _defenseY2 = defenseUnitY_2;
		
		// For an enemy attack the attack and defense coordinates swap roles, so _attackX is always
		// the left-side slot and the direction ratio mirrors it to the right.
		if( _attribute == BattleUnitObject.ATTRIBUTE_ENEMY ) {	//! 敵の攻撃ならばシーンチェンジを考慮して座標を反転
			_attackX = defenseUnitX;
			_attackY = defenseUnitY;
			_defenseX = attackUnitX;
			_defenseY = attackUnitY;
			
			_attackX2 = defenseUnitX_2;
			_attackY2 = defenseUnitY_2;
			_defenseX2 = attackUnitX_2;
			_defenseY2 = attackUnitY_2;
		}
		
		//! 攻撃者関連
		battleToken.Add( BattleToken.unitMove( _source , _attackX*_directionRatio , 1f ) );		//! 攻撃位置まで移動させる
		battleToken.Add( BattleToken.waitTime( 2f ) );
		
		//! シーンチェンジやるかどうかフラグ
		bool _isChangeBgFlag = true; 
		// A poison weapon lifts the fade before sceneChangeIn, as attackGunslinger does; other
		// weapons lift it at the end, after the status display.
		if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON) {
			_isChangeBgFlag = false;
		}
		
		// Both branches fade the screen on, play the attacker's charge animation and fire beam 21;
		// the critical branch uses animation 3 and holds it paused for 0.6 s under a spark effect
		// and sound before resuming.
		if( !_criticalFlag ) {
			battleToken.Add(BattleToken.screenFadeOn(true, 0));
			battleToken.Add(BattleToken.animePlay(1, _source, true));
			battleToken.Add(BattleToken.waitAnime(_source));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE_CHARGE, 0, 0, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(_source));
			if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON) {
				// The poison beam starts at X offset 0 and travels -1500. Other weapons start at
				// -133 and travel -2000, both mirrored by the ratio, so an enemy beam starts at
				// 133 and travels +2000.
				BattleTokenData.gunBeam( battleToken , _source , 21 , _attackWeaponEffectId , -0f * _directionRatio , -67f , 10f , false );	//! ビームのエフェクト
				battleToken.Add(BattleToken.effectMove(21, -1500f * _directionRatio));
			} else {
				BattleTokenData.gunBeam( battleToken , _source , 21 , _attackWeaponEffectId , -133f * _directionRatio , -67f , 10f , false );	//! ビームのエフェクト
				battleToken.Add(BattleToken.effectMove(21, -2000f * _directionRatio));
			}
			
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE, _directionRatio, -_directionRatio, 0.25f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			// The recoil step moves 40 past the attack slot: with _attackX 100 on an ally attack
			// the unit ends at 140. The critical branch moves 80.
			battleToken.Add(BattleToken.unitMove( _source , (_attackX + 40f) * _directionRatio , 0.5f ) );		//! チャージで前進
		} else {
			battleToken.Add(BattleToken.screenFadeOn(true, 0));
			battleToken.Add(BattleToken.animePlay(3, _source, true));
			battleToken.Add(BattleToken.waitAnime(_source));
			battleToken.Add(BattleToken.animePause(_source));
			battleToken.Add(BattleToken.effectCreate(_source, 0, 20, -57f * _directionRatio, -64f, 0.6f, false, 1f, 2));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, _directionRatio * 0.8f, _directionRatio * 0.8f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitTime(0.6f));
			battleToken.Add(BattleToken.animeResume(_source));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE_CHARGE_2, 0f, 0f, 0f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.waitAnime(_source));
			
			if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON) {
				BattleTokenData.gunBeamCritical( battleToken , _source , 21 , _attackWeaponEffectId , -0f * _directionRatio , -67f , 10f , false );	//! ビームのエフェクト
				battleToken.Add(BattleToken.effectMove(21, -1500f * _directionRatio));
			} else {
				BattleTokenData.gunBeamCritical( battleToken , _source , 21 , _attackWeaponEffectId , -133f * _directionRatio , -67f , 10f , false );	//! ビームのエフェクト
				battleToken.Add(BattleToken.effectMove(21, -2000f * _directionRatio));
			}
			battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE, _directionRatio, -_directionRatio, 0.25f, 0f, SoundManager.PAN_PLAYTYPE.ONCE));
			battleToken.Add(BattleToken.unitMove( _source , (_attackX + 80f) * _directionRatio , 0.5f ) );		//! チャージで前進
		}
		
		// Pausing after the animation ends holds the firing pose through the scene change.
		battleToken.Add(BattleToken.waitAnime(_source));
		battleToken.Add(BattleToken.animePause(_source));
		
		//! シーンチェンジはここから
		battleToken.Add(BattleToken.sceneChangeOut(_source));
		battleToken.Add(BattleToken.waitEffect());
		
		//! シーンチェンジ終わったら元の座標にエフェクト戻す
		battleToken.Add(BattleToken.effectActive(21, false));
		battleToken.Add(BattleToken.effectPositionX(21, 467f * _directionRatio));
		battleToken.Add(BattleToken.effectMove(21, 0f));
		
		battleToken.Add(BattleToken.changeBg());
		battleToken.Add(BattleToken.backgroundSpeed(0f));
		
		//! 攻撃者側は消しておく
		battleToken.Add(BattleToken.unitActive(_source, false));
		
		//! 移動先キャラを活性化させておく
		battleToken.Add( BattleToken.unitActive( _target , true ) );
		// The target appears at the mirrored defense slot, so an ally attack with _defenseX2 of 200
		// places it at -200.
		battleToken.Add( BattleToken.unitPositionXY( _target , -_defenseX2 * _directionRatio2 , _defenseY2 ) );
		// The target is set to its wait animation before sceneChangeIn, so it is idle when the
		// view is revealed.
		battleToken.Add( BattleToken.animePlay( DefineData.ANIME_ID_WAIT , _target , true ) );
		
		// In the poison case the fade lifts here, before the view returns; other weapons keep it
		// until the end.
		if( !_isChangeBgFlag ) {
			battleToken.Add( BattleToken.screenFadeOn( false , 0 ) );
		}
		
		battleToken.Add( BattleToken.sceneChangeIn( _source ) );	//! そーしーて戻す
		battleToken.Add( BattleToken.waitEffect() );
		
		// Skill trigger display for the target, with a 0.5 s pause before the beam is
		// re-activated.
		battleToken.Add( BattleToken.drawSkillTriggerList( _target ) );
		battleToken.Add( BattleToken.waitTime( 0.5f ) );
		
		// The re-entered beam travels -1500 for poison and -2500 otherwise, mirrored for enemy
		// attacks.
		battleToken.Add( BattleToken.effectActive( 21 , true ) );
		if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON) {
			battleToken.Add( BattleToken.effectMove( 21 , -1500f * _directionRatio ) );					//! ビームを前進させる
		} else {
			battleToken.Add( BattleToken.effectMove( 21 , -2500f * _directionRatio ) );					//! ビームを前進させる
		}
		
		//! 回避とヒットエフェクトの処理
		if( _missFlag ) {																								//! 避けちゃったよ
			// A miss adds no hit effect and leaves beam 21 in place; effectDestroyAll at the end
			// clears it.
			battleToken.Add( BattleToken.waitTime( 0.15f ) );
			battleToken.Add( BattleToken.drawMiss( _target ) );
			battleToken.Add( BattleToken.playSe( SoundManager.SE_BATTLE_MISS , -_directionRatio , -_directionRatio , 0f , 0f , SoundManager.PAN_PLAYTYPE.ONCE ) );
			battleToken.Add( BattleToken.animePlay( DefineData.ANIME_ID_DAMAGE2_SMALL2 , _target , true ) );
		}
		else {																											//! あたっちゃったよ
			
			//! 右向きならば
			if ( _directionRatio > 0f ) {
				// Blocks until beam 21 finishes its movement. The second argument is 1 for a
				// right-facing attack and 2 for a left-facing one.
				battleToken.Add(BattleToken.waitEffectMove(21, 1, 0));
			} else {//! 敵方向（左向き）ならば
				battleToken.Add(BattleToken.waitEffectMove(21, 2, 0));
			}
			
			if( !_criticalFlag ) {																						//! 通常のダメージモーション
				// The impact sits 40 inside the defense slot, mirrored: _defenseX 200 on an ally
				// attack gives -160.
				BattleTokenData.hitEffect( battleToken , _source , 30 , _attackWeaponEffectId , -(_defenseX-40f) * _directionRatio , -67f , 10f , false );	//! 敵にビームが当たるエフェクト
				effectSe( battleToken , _attackWeaponEffectId , _guardFlag , SoundManager.SE_IMPACT_NORMAL , -_directionRatio * 0.8f , -_directionRatio , 0.7f , 0f );
			}
			else {																										//! クリティカルダメージモーション
				BattleTokenData.hitEffectCritical( battleToken , _source , 30 , _attackWeaponEffectId , -(_defenseX-40f) * _directionRatio , -67f , 10f , false );	//! 敵にビームが当たるエフェクト
				effectSe( battleToken , _attackWeaponEffectId , _guardFlag , SoundManager.SE_IMPACT_CRITICAL , -_directionRatio * 0.8f , -_directionRatio , 0.7f , 0f );
			}
			
			// The beam is destroyed one short wait after the impact, then the target's HP gauge
			// update is queued.
			battleToken.Add( BattleToken.waitTime( 0.01f ) );
			battleToken.Add( BattleToken.effectDestroy( 21 ) );										//! ビームエフェクト破棄
			battleToken.Add( BattleToken.hpGauge( _target , 1f ) );													//! 相手HPゲージ減少
			
			// A guard replaces the knockback with a small damage animation and the guard sound,
			// text and effect. It also slides the target 40 beyond its mirrored slot, so
			// _defenseX2 200 on an ally attack gives -240.
			if( _guardFlag ) {
				battleToken.Add( BattleToken.animePlay( DefineData.ANIME_ID_DAMAGE2_SMALL2 , _target , true ) );
				battleToken.Add( BattleToken.playSe( SoundManager.SE_GUARD , -_directionRatio , -_directionRatio , 0f , 0f , SoundManager.PAN_PLAYTYPE.ONCE ) );
				battleToken.Add( BattleToken.drawGuard( _target ) );																//! ガード表示
				battleToken.Add( BattleToken.effectCreate( _target, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0f*_directionRatio, -50f, 1f, false, 1f, 2 ) );	//! ガードエフェクト生成
				battleToken.Add( BattleToken.unitMove( _target , (-_defenseX2 - 40f) * _directionRatio , 0.2f ) );					//! こっちはガードのお知らせで下がらせる
			}
			else {
				// An unguarded hit blows the target back and shakes the screen, and a critical
				// adds the critical text and device vibration.
				battleToken.Add( BattleToken.animePlay( DefineData.ANIME_ID_DAMAGE , _target , true ) );
				battleToken.Add( BattleToken.unitBlow( _target , 100f , 0.33f , 1 , 90f , false ) );										//! 攻撃を受けたのキャラを後退させる
				if( _criticalFlag ) {
					battleToken.Add( BattleToken.drawCritical( _target ) );															//! クリティカル表示
					battleToken.Add( BattleToken.vibrationStart( 0.5f )  );
				}
				
				battleToken.Add( BattleToken.screenShake( 13.333333f , 1f , 20 ) );
			}
		}
		
		//! もしこっから死ぬなら
		battleToken.Add( BattleToken.waitTime( 0.1f ) );
		// A dying target gets the death sequence with a matching 0.6 s wait, and no status effect
		// is shown.
		if( _deadFlag ) {
			BattleTokenData.drawDead( battleToken , _target , 0.6f );
			battleToken.Add( BattleToken.waitTime( 0.6f ) );
		}
		else {
			// A survivor waits 0.1 s, or 0.6 s in total after a guard, before returning to its
			// wait animation.
			battleToken.Add( BattleToken.waitTime( 0.1f ) );										//! ／ここでディレイをかけて、
			if( _guardFlag ) {
				battleToken.Add( BattleToken.waitTime( 0.5f ) );						//! 　ガードしたら余分に
			}
			
			//! 攻撃を受けたキャラを待機モーションに戻す
			battleToken.Add( BattleToken.animePlay( DefineData.ANIME_ID_WAIT , _target , true ) );
			
			// Only poison, stun and dark are drawn, each after 0.2 s. The X offset is -95 on a
			// normal hit and -90 on a critical one, mirrored, and other state ids show nothing.
			if ( _abnormalStateId == DefineData.ABNORMAL_STATE_POISON ) {
				battleToken.Add(BattleToken.waitTime(0.2f));
				if (!_criticalFlag) {
					BattleTokenData.drawPoison(battleToken, _target, 100, -95f * _directionRatio, -60f);
				} else {
					BattleTokenData.drawPoison(battleToken, _target, 100, -90f * _directionRatio, -60f);
				}
			} else if ( _abnormalStateId == DefineData.ABNORMAL_STATE_STAN ) {
				battleToken.Add(BattleToken.waitTime(0.2f));
				if (!_criticalFlag) {
					BattleTokenData.drawStan(battleToken, _target, 100, -95f * _directionRatio, -60f);
				} else {
					BattleTokenData.drawStan(battleToken, _target, 100, -90f * _directionRatio, -60f);
				}
			} else if ( _abnormalStateId == DefineData.ABNORMAL_STATE_DARK ) {
				battleToken.Add(BattleToken.waitTime(0.2f));
				if (!_criticalFlag) {
					BattleTokenData.drawDark(battleToken, _target, 100, -95f * _directionRatio, -60f);
				} else {
					BattleTokenData.drawDark(battleToken, _target, 100, -90f * _directionRatio, -60f);
				}
			}
		}
		
		//! ここからシーンチェンジ元に戻す
		battleToken.Add( BattleToken.waitTime( 0.8f ) );
		// Weapons other than poison lift the fade only here, after all result and status steps.
		if( _isChangeBgFlag ) {
			battleToken.Add( BattleToken.screenFadeOn( false , 0 ) );
		}
		
		battleToken.Add( BattleToken.waitTime( 0.8f ) );
		// The final wait and cleanup remove every remaining effect, including beam 21 left over
		// from a miss.
		battleToken.Add( BattleToken.effectDestroyAll() );									//! エフェクトを全て消す
	}

}
