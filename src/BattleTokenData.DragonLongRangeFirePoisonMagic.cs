/*
 * Builds the animation token sequences for a dragon's long-range attack and for magic attacks by
 * appending BattleToken steps, in running order, to a list the caller supplies. attackMagic picks
 * one magic routine by weapon effect id and falls back to the fire routine. The dragon, fire and
 * poison routines follow the same pattern. Each mirrors X values for an enemy attacker and swaps
 * the shared static unit positions so its locals describe the attacker and the defender. Each then
 * hides the attacker behind a fade and shows only the defender, branches on miss, guard and (for
 * magic) critical, and ends with HP, death or ailment tokens before destroying all effects.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトル用アニメーションデータを生成.
/// </summary>
public partial class BattleTokenData {

	/// <summary>
	/// Appends the dragon long-range sequence. The attacker moves, rises under a black fade and
	/// charges backward behind a flame effect. The scene then turns dark and comes back with only
	/// the defender, where dragon, eye and claw effects land before the hit outcome. Miss takes
	/// precedence over guard, and guard over damage. The HP gauge token is added after all three
	/// outcomes.
	/// </summary>
	public static void attackDoragonLongRange(List<BattleToken> battleToken,int _attribute,bool _deadFlag , bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
	{
		// 敵の攻撃時はX座標を反転する
		float direction = 1f;
		float effectDirection = 1f;
		// Only ATTRIBUTE_ENEMY mirrors the scene. Any other attribute value keeps direction at 1 and
		// plays as an ally attack.
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
			// ATTRIBUTE_ALLYと等しいならそのままでOK
		} else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			direction = -1f;
			effectDirection = -1f;
		}
		
		// 攻撃者 防御側
		int attack = _attribute;
		// The defender is the other side's index: an attribute of 0 gives a defender of 1, and 1
		// gives 0. Every unit token below addresses units through attack and defense.
		int defense = 1 - _attribute; 

		// 座標
		float attackX = attackUnitX;
		float attackY = attackUnitY;
		float defenseX = defenseUnitX;
		float defenseY = defenseUnitY;

		float attackX_2 = attackUnitX_2;
		float attackY_2 = attackUnitY_2;
		float defenseX_2 = defenseUnitX_2;
		float defenseY_2 = defenseUnitY_2;
		
		// With no swap, an ally attacker reads attackUnit* as its own spot. For an enemy attacker
		// the pairs are swapped, so attackX* always holds the attacker's position and defenseX*
		// the defender's. Only the _2 defender values are read after the scene switch.
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackX = defenseUnitX;
			attackY = defenseUnitY;
			defenseX = attackUnitX;
			defenseY = attackUnitY;
			
			attackX_2 = defenseUnitX_2;
			attackY_2 = defenseUnitY_2;
			defenseX_2 = attackUnitX_2;
			defenseY_2 = attackUnitY_2;
		}
		
		// 待機
		battleToken.Add(BattleToken.unitMove(attack, attackX *direction, 1f));	// 手前に移動
		battleToken.Add(BattleToken.waitTime(1f));
		
		// 黒画面
		battleToken.Add(BattleToken.screenFadeOn(true, 5));	// 黒フェードON
		// Animation 5 is started while the black fade is on, and the waitAnime tokens that follow
		// hold the sequence on the attacker's animation before the camera and charge steps.
		battleToken.Add(BattleToken.animePlay(5, attack,true));	// ドラゴン浮く
		battleToken.Add(BattleToken.waitTime(0.1f));
		// カメラ補正
		battleToken.Add(BattleToken.cameraMove(1.25f, 30f*direction, -60f, 12f));
		// SE
		battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGON_VOICE,0.9f*direction,0.9f*direction));
		// ドラゴンバンク
		battleToken.Add(BattleToken.waitAnime(attack));
		
		// カメラ補正2
		battleToken.Add(BattleToken.cameraMove(1f, (-3*50f)*direction, 180, 4));
		battleToken.Add(BattleToken.waitAnime(attack));
		// The attacker goes 150 past its own X. For example, attackX 100 gives 250 for an ally and
		// -250 for an enemy.
		battleToken.Add(BattleToken.unitMove(attack, (attackX+150f)*direction, 2f));	// 後ろに突っ込む
		battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGONFIRE,0.9f*direction,-0.6f*direction,0.5f,0.2f));
		// Effect slot 20 is also the target of effectMove on the next line, so the two values
		// must stay equal or the flame will not move.
		battleToken.Add(BattleToken.effectCreate(attack, 66, 20, -178*direction, 165, 1.0f, false, 1.0f, 2));	// 龍の炎
		// The flame travels -1518 in X for an ally attacker and +1518 for an enemy, the opposite
		// way from the attacker's charge.
		battleToken.Add(BattleToken.effectMove(20, -506*3*direction, 725, 3f));	// 龍の炎が突っ込む
		battleToken.Add(BattleToken.screenShake(30.0f, 0.7f, 12));
		battleToken.Add(BattleToken.waitTime(0.7f));

		// シーンダーク切り替え
		battleToken.Add(BattleToken.sceneChangeOut(attack));
		battleToken.Add(BattleToken.waitEffect());		// ダーク完了まで待つ
		
		// 防御側
		battleToken.Add(BattleToken.cameraPosition(1f,0,0));
		battleToken.Add(BattleToken.changeBg());		// 背景切り替え
		battleToken.Add(BattleToken.backgroundSpeed(0));// BGスクロール停止
		battleToken.Add(BattleToken.unitActive(attack, false));		// 攻撃ユニット非表示
		battleToken.Add(BattleToken.unitActive(defense, true));		// 防御ユニット表示
		// The defender is placed at the mirrored _2 spot. For example, defenseX_2 200 gives -200
		// for an ally attacker and +200 for an enemy.
		battleToken.Add(BattleToken.unitPositionXY(defense, -defenseX_2*direction, defenseY_2));	// 防御ユニットを画面外に配置
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defense, true));		// 防御ユニットポーズ0
		
		// シーンライト切り替え
		battleToken.Add(BattleToken.sceneChangeIn(attack));

		battleToken.Add(BattleToken.waitEffect());		// ダーク完了まで待つ
		////////////////////////////////////////////////

		// スキル情報
		battleToken.Add(BattleToken.drawSkillTriggerList(defense));
		battleToken.Add(BattleToken.waitTime(0.3f));

		// ドラゴン
		battleToken.Add(BattleToken.effectCreate(attack, 9, 24, 244*direction, -90, 1.2f, true, 1.0f, 2));	// ドラゴン
		battleToken.Add(BattleToken.waitTime(0.2f));
		battleToken.Add(BattleToken.screenShake(6.66666651f, 0.8f, 10));
		battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04, -0.4f*direction,-1*direction, 0.6f));
		battleToken.Add(BattleToken.waitTime(0.02f));
		// 目
		battleToken.Add(BattleToken.effectCreate(attack, 9, 25, 149*direction, -173f, 1.2f, false, 1.0f, 2));	// 目
		battleToken.Add(BattleToken.waitTime(0.2f));
		battleToken.Add(BattleToken.screenShake(6.66666651f, 0.8f, 10));
		battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04, -0.4f*direction,-1*direction, 0.6f));
		// 爪
		battleToken.Add(BattleToken.waitTime(0.1f));
		battleToken.Add(BattleToken.effectCreate(attack, 9, 26, 10*direction, -143f, 1.2f, false, 1.0f, 2));	// 爪
		battleToken.Add(BattleToken.waitTime(0.2f));
		// The claw hit shakes twice as hard as the first two (13.33 against 6.67), with the next
		// two values also raised (1 against 0.8, and 20 against 10).
		battleToken.Add(BattleToken.screenShake(13.3333330f, 1f, 20));
		battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04, -0.4f*direction,-1*direction, 0.6f));

		battleToken.Add(BattleToken.waitTime(0.1f));
		
		// Only one outcome runs. A miss overrides _guardFlag, and damage runs only when neither
		// flag is set.
		if(_missFlag)
		{
			battleToken.Add(BattleToken.drawMiss(defense));		// ミス表示
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));			// 防御モーション
		}
		else if(_guardFlag)
		{
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));			// 防御モーション
			battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
			battleToken.Add(BattleToken.drawGuard(defense));		// 防御表示
			battleToken.Add(BattleToken.effectCreate(defense,DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER,0, -50, 1.0f, false, 1.0f, 2));	// 防御演出
			// The guard push moves the defender 40 further out from where it was placed. For
			// example, with defenseX_2 200 and an ally attacker it goes from -200 to -240.
			battleToken.Add(BattleToken.unitMove(defense, (-defenseX_2-40)*direction, 0.3f));	// 衝撃のため前進
		}
		else
		{
			// ダメージ
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defense, true));		// ダメージモーション
			// _deadFlag goes into the blow token as well as into the death check below.
			battleToken.Add(BattleToken.unitBlow(defense, 133.333333f, 0.35f, 1, 60, _deadFlag));	// 吹き飛ばし argumentFlag 1:ドラゴンがロングレンジで爪で攻撃したように奥にとばす。
		}
		// The gauge token is added after a miss, a guard and damage alike.
		battleToken.Add(BattleToken.hpGauge(defense, 1f));
		battleToken.Add(BattleToken.waitTime(0.4f));
		
		
		// drawDead receives 0.6, and the wait after it is also 0.6. Ailment effects are drawn only
		// for a defender that survives.
		if(_deadFlag)
		{
			// 死亡演出(消えていく)
			drawDead(battleToken, defense, 0.6f);
			
			battleToken.Add(BattleToken.waitTime(0.6f));
		}
		else
		{
			// A guarded or missed defender is held 0.8 longer before returning to the wait pose. A
			// damaged defender returns straight away.
			if(_guardFlag || _missFlag)
			{
				battleToken.Add(BattleToken.waitTime(0.8f));
			}
			// 通常待機モーションに戻す
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defense, true));

			// 状態異常のエフェクトを追加
			if(_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)			// 毒状態
			{
				// The ailment offset is mirrored by direction so it sits on the same side of the
				// defender for either attacker.
				drawPoison(battleToken, defense, 100, -60*direction, -60);
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)		// スタン状態
			{
				// All three ailments use the same mirrored offset. Ailment ids other than the
				// three checked draw nothing.
				drawStan(battleToken, defense, 100, -60*direction, -60);
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)		// エスナ(目眩状態)
			{
				drawDark(battleToken, defense, 100, -60*direction, -60);
			}
		}
		
		// 安全処理
		battleToken.Add(BattleToken.screenFadeOn(false, 0));	// 黒フェードOFF
		battleToken.Add(BattleToken.waitTime(1.5f));
		battleToken.Add(BattleToken.effectDestroyAll());	// 画面上のエフェクトを全て破棄する
	}
	
	
	
	/**
	 *	攻撃魔法アニメ
	 *	@param	$attribute					自身の属性
	 *	@param	$deadFlag					1体でも生存している
	 *	@param	$missFlag					ミスしたかどうか
	 *	@param	$criticalFlag				クリティカルかどうか
	 *	@param	$guardFlag					ガード時に攻撃を受けたか
	 *	@param	$abnormalStateId			状態異常タイプ
	 *	@param	$attackWeaponEffectId		武器素材効果タイプ
	 */
	public static void attackMagic(List<BattleToken> battleToken,int _attribute,bool _deadFlag , bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
	{
		// The first matching id wins. Ids that match none take the same fire routine as the fire
		// id. The weapon effect id itself is not passed on to the chosen routine.
		if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
		{
			// 毒
			attackPoisonMagic(battleToken, _attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId);
		}
		else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
		{
			// 雷
			attackThunderMagic(battleToken,_attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId);
		}
		else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
		{
			// 火
			attackFireMagic(battleToken,_attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId);
		}
		else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
		{
			// 氷
			attackIceMagic(battleToken,_attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId);
		}
		else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
		{
			// 聖
			attackLightMagic(battleToken, _attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId);
		}
		else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
		{
			// 闇
			attackDarkMagic(battleToken, _attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId);
		}
		else
		{
			// 魔法攻撃素材が不明な場合は火をデフォルト
			attackFireMagic(battleToken,_attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId);
		}
	}
	
	/**
	 *	攻撃アニメ:火
	 *	@param	$attribute			自身の属性
	 *	@param	$deadFlag			1体でも生存している
	 *	@param	$missFlag			ミスしたかどうか
	 *	@param	$criticalFlag		クリティカルかどうか
	 *	@param	$guardFlag			ガード時に攻撃を受けたか
	 *	@param	$abnormalStateId	状態異常タイプ
	 */
	public static void attackFireMagic(List<BattleToken> battleToken,int _attribute,bool _deadFlag , bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId)
	{
		// 敵の攻撃時はX座標を反転する
		float direction = 1.0f;
		// effectDirection mirrors the fireball offsets and sound pans in the critical branch,
		// while direction mirrors unit and ailment positions.
		float effectDirection = 1.0f;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
			// ATTRIBUTE_ALLYと等しいならそのままでOK
		} else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			direction = -1f;
			effectDirection = -1f;
		}

		// 攻撃者 防御側
		int attack = _attribute;
		// An attribute of 0 gives a defender of 1, and 1 gives 0.
		int defense = 1 - _attribute; 
		
		// 座標
		float attackX = attackUnitX;
		float attackY = attackUnitY;
		float defenseX = defenseUnitX;
		float defenseY = defenseUnitY;
		
		float attackX_2 = attackUnitX_2;
		float attackY_2 = attackUnitY_2;
		float defenseX_2 = defenseUnitX_2;
		float defenseY_2 = defenseUnitY_2;
		
		// The positions are swapped for an enemy attacker so that defenseX_2 below is always the
		// defender's spot.
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackX = defenseUnitX;
			attackY = defenseUnitY;
			defenseX = attackUnitX;
			defenseY = attackUnitY;
			
			attackX_2 = defenseUnitX_2;
			attackY_2 = defenseUnitY_2;
			defenseX_2 = attackUnitX_2;
			defenseY_2 = attackUnitY_2;
		}
		////////////////////////////////////////////////
		// 黒画面切り替え
		battleToken.Add(BattleToken.sceneChangeFadeOut(4, 0.3f));
		battleToken.Add(BattleToken.waitEffect());		// ダーク完了まで待つ
		
		// 防御側
		battleToken.Add(BattleToken.changeBg());		// 背景切り替え
		battleToken.Add(BattleToken.backgroundSpeed(0));// BGスクロール停止
		battleToken.Add(BattleToken.unitActive(attack,false));		// 攻撃ユニット非表示
		battleToken.Add(BattleToken.unitActive(defense, true));		// 防御ユニット表示
		battleToken.Add(BattleToken.unitPositionXY(defense, -defenseX_2*direction, defenseY_2));	// 防御ユニットを画面外に配置
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT,defense,true));		// 防御ユニットポーズ0
		
		// シーンライト切り替え
		battleToken.Add(BattleToken.sceneChangeFadeIn(0.3f));
		
		// シーンマスク解除
		battleToken.Add(BattleToken.screenFadeOn(false, 0));



		battleToken.Add(BattleToken.waitEffect());		// ダーク完了まで待つ
		////////////////////////////////////////////////
		
		// スキル情報
		battleToken.Add(BattleToken.drawSkillTriggerList(defense));
		battleToken.Add(BattleToken.waitTime(0.2f));
		// A miss overrides both critical and guard. Guard is checked only inside the critical and
		// normal branches, so a missed guarded attack shows only the miss.
		if(_missFlag)
		{
			// ミス演出
			battleToken.Add(BattleToken.waitTime(0.05f));
			// The miss and normal branches play the same charge and a single fireball at offset 0.
			// They differ only in what the defender shows afterward.
			battleToken.Add(BattleToken.effectCreate(attack, 63, 20, 0, 0, 2, true, 1.0f, 2));	// 火球チャージ
			battleToken.Add(BattleToken.effectCreate3D(attack, 61, 20, 0, 0, 0.0f, 2.0f, 1.0f, 0));
			battleToken.Add(BattleToken.waitTime(0.4f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
			battleToken.Add(BattleToken.waitTime(0.4f));
			
			// ミス表示
			battleToken.Add(BattleToken.drawMiss(defense));		// ミス表示
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));

			// 防御モーション
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));
		}
		else if(_criticalFlag)
		{
			// クリティカル演出
			battleToken.Add(BattleToken.waitTime(0.05f));
			battleToken.Add(BattleToken.effectCreate(attack, 63, 20, 0, 0, 2, true, 1.0f, 2));	// 火球チャージ
			// Each of the three critical fireballs uses its own slot (20, 21, 22), so the earlier
			// ones are not replaced. Their X offsets use effectDirection so they mirror for an enemy
			// attacker.
			battleToken.Add(BattleToken.effectCreate3D(attack, 61, 20, 204*effectDirection, -114, -332f, 2.0f, 1.0f, 0));
			battleToken.Add(BattleToken.waitTime(0.4f));

			// Panned with effectDirection toward the side of the first fireball at +204.
			battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04, 1 * effectDirection, 1 * effectDirection));
			
			// The second fireball sits at -282, on the opposite side of the first at +204. Its
			// sound pan (-0.8) follows that side.
			battleToken.Add(BattleToken.effectCreate3D(attack, 61, 21, -282*effectDirection, -43, -291, 2.0f, 1.0f, 0));
			battleToken.Add(BattleToken.waitTime(0.4f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04, -0.8f * effectDirection, -0.8f * effectDirection));
			
			battleToken.Add(BattleToken.waitTime(0.4f));
			// The third fireball is centred at X 0 after an extra 0.4 wait, and its sound is
			// played without panning.
			battleToken.Add(BattleToken.effectCreate3D(attack, 61, 22, 0, -20, -500, 2.0f, 1.0f, 0));
			battleToken.Add(BattleToken.waitTime(0.4f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
			battleToken.Add(BattleToken.waitTime(0.4f));

			
			if(_guardFlag)
			{
				// 防御モーション
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				
				// 防御表示
				battleToken.Add(BattleToken.drawGuard(defense));
				battleToken.Add(BattleToken.effectCreate(defense,DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER,0, -50, 1.0f, false, 1.0f, 2));	// 防御演出
				
				// A critical guard pushes 60 over 0.2, against 40 over 0.3 in the normal branch.
				battleToken.Add(BattleToken.unitMove(defense, (-defenseX_2-60)*direction, 0.2f));	// 衝撃のため前進
			}
			else
			{
				// クリティカル演出
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defense, true));
				// クリティカル表示
				battleToken.Add(BattleToken.drawCritical(defense));
				
				// ダメージ処理
				battleToken.Add(BattleToken.unitBlow(defense, 140f, 0.5f, 1, 110, _deadFlag));
			}
		
			// HP変動
			battleToken.Add(BattleToken.hpGauge(defense, 1.0f));
			
			// Vibration is started only in the critical branch of this routine, after both the
			// guard and the damage case.
			battleToken.Add(BattleToken.vibrationStart(0.5f));
			battleToken.Add(BattleToken.waitTime(0.2f));
		}
		else
		{
			// 通常演出
			battleToken.Add(BattleToken.waitTime(0.05f));
			battleToken.Add(BattleToken.effectCreate(attack, 63, 20, 0, 0, 2, true, 1.0f, 2));	// 火球チャージ
			battleToken.Add(BattleToken.effectCreate3D(attack, 61, 20, 0, 0, 0.0f, 2.0f, 1.0f, 0));
			battleToken.Add(BattleToken.waitTime(0.4f));
			battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
			battleToken.Add(BattleToken.waitTime(0.4f));
			

			if(_guardFlag)
			{
				// 防御モーション
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));

				// 防御表示
				battleToken.Add(BattleToken.drawGuard(defense));
				battleToken.Add(BattleToken.effectCreate(defense,DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER,0, -50, 1.0f, false, 1.0f, 2));	// 防御演出
				
				battleToken.Add(BattleToken.unitMove(defense, (-defenseX_2-40)*direction, 0.3f));	// 衝撃のため前進
			}
			else
			{
				// ダメージ
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defense, true));	// ダメージモーション
				battleToken.Add(BattleToken.unitBlow(defense, 133f, 0.5f, 1, 90, _deadFlag));	// 吹き飛ばし argumentFlag 1:ドラゴンがロングレンジで爪で攻撃したように奥にとばす。
			}
			// The gauge token is added here and in the critical branch. The miss branch adds none.
			battleToken.Add(BattleToken.hpGauge(defense, 1f));
		}

		battleToken.Add(BattleToken.waitTime(0.4f));

		if(_deadFlag)
		{
			// 死亡演出(消えていく)
			drawDead(battleToken, defense, 0.6f);

			battleToken.Add(BattleToken.waitTime(0.6f));
		}
		else
		{
			// Only a guard adds the extra 0.8 here. A miss does not, unlike in the dragon routine.
			if(_guardFlag)
			{
				battleToken.Add(BattleToken.waitTime(0.8f));
			}
			// 通常待機モーションに戻す
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defense, true));
			
			// 状態異常のエフェクトを追加
			if(_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)			// 毒状態
			{
				battleToken.Add(BattleToken.waitTime(0.3f));
				// A critical hit moves the ailment 30 further out. For an ally attacker the offset
				// is -90 or -120, and for an enemy it is +90 or +120.
				if(!_criticalFlag)	drawPoison(battleToken, defense, 100, -90*direction, -60);
				else				drawPoison(battleToken, defense, 100, -120*direction, -60);
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)		// スタン状態
			{
				battleToken.Add(BattleToken.waitTime(0.3f));
				if(!_criticalFlag)	drawStan(battleToken, defense, 100, -90*direction, -60);
				else					drawStan(battleToken, defense, 100, -120*direction, -60);
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)		// エスナ(目眩状態)
			{
				battleToken.Add(BattleToken.waitTime(0.3f));
				if(!_criticalFlag)	drawDark(battleToken, defense, 100, -90*direction, -60);
				else					drawDark(battleToken, defense, 100, -120*direction, -60);
			}
		}
		// The two waits add up to 1.6 before all effects are destroyed.
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.effectDestroyAll());	// 画面上のエフェクトを全て破棄する
	}
	
	
	
	
	/**
	 * 毒魔法
	 */
	public static void attackPoisonMagic(List<BattleToken> battleToken,int _attribute,bool _deadFlag , bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId)
	{
		// 敵の攻撃時はX座標を反転する
		float direction = 1.0f;
		float effectDirection = 1.0f;
		if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) {
			// ATTRIBUTE_ALLYと等しいならそのままでOK
		} else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			direction = -1f;
			effectDirection = -1f;
		}

		// 攻撃者 防御側
		int attack = _attribute;
		// An attribute of 0 gives a defender of 1, and 1 gives 0.
		int defense = 1 - _attribute; 
		
		// 座標
		float attackX = attackUnitX;
		float attackY = attackUnitY;
		float defenseX = defenseUnitX;
		float defenseY = defenseUnitY;
		
		float attackX_2 = attackUnitX_2;
		float attackY_2 = attackUnitY_2;
		float defenseX_2 = defenseUnitX_2;
		float defenseY_2 = defenseUnitY_2;
		
		// The positions are swapped for an enemy attacker so that defenseX_2 is always the
		// defender's spot.
		if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY) {
			attackX = defenseUnitX;
			attackY = defenseUnitY;
			defenseX = attackUnitX;
			defenseY = attackUnitY;
			
			attackX_2 = defenseUnitX_2;
			attackY_2 = defenseUnitY_2;
			defenseX_2 = attackUnitX_2;
			defenseY_2 = attackUnitY_2;
		}
		
		////////////////////////////////////////////////
		// シーンマスク解除
		battleToken.Add(BattleToken.screenFadeOn(false, 0));
		// 黒画面切り替え
		battleToken.Add(BattleToken.sceneChangeFadeOut(4, 0.3f));
		battleToken.Add(BattleToken.waitEffect());		// ダーク完了まで待つ
		
		// 防御側
		battleToken.Add(BattleToken.changeBg());		// 背景切り替え
		battleToken.Add(BattleToken.backgroundSpeed(0));// BGスクロール停止
		battleToken.Add(BattleToken.unitActive(attack, false));		// 攻撃ユニット非表示
		battleToken.Add(BattleToken.unitActive(defense, true));		// 防御ユニット表示
		battleToken.Add(BattleToken.unitPositionXY(defense, -defenseX_2*direction, defenseY_2));	// 防御ユニットを画面外に配置
		battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defense, true));		// 防御ユニットポーズ0
		
		// シーンライト切り替え
		battleToken.Add(BattleToken.sceneChangeFadeIn(0.3f));



		battleToken.Add(BattleToken.waitEffect());		// ダーク完了まで待つ
		////////////////////////////////////////////////
		
		// スキル情報
		battleToken.Add(BattleToken.drawSkillTriggerList(defense));
		battleToken.Add(BattleToken.waitTime(0.2f));
		
		if(_missFlag)
		{
			// ミス演出
			battleToken.Add(BattleToken.waitTime(0.05f));
			// The miss and normal branches use effects 35 and 32 in slots 20 and 30. The critical
			// branch uses 36, 34 and 33 in slots 20, 30 and 31, adding a third burst.
			battleToken.Add(BattleToken.effectCreate3D(attack, 35, 20, 0.0f, 0.0f, -750, 4.0f, 1.0f, 2));	// エフェクト蓄積
			battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_WORSEN));
			battleToken.Add(BattleToken.waitTime(1.0f));
			battleToken.Add(BattleToken.effectCreate3D(attack, 32, 30, 0.0f, -50, -700.0f, 2.0f, 1.0f, 0));		// エフェクト後続
			battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));
			battleToken.Add(BattleToken.waitTime(0.4f));
			
			// ミス表示
			battleToken.Add(BattleToken.drawMiss(defense));		// ミス表示
			battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));

			// 防御モーション
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));
		}
		else if(_criticalFlag)
		{
			// クリティカル演出
			battleToken.Add(BattleToken.waitTime(0.05f));
			battleToken.Add(BattleToken.effectCreate3D(attack, 36, 20, 0, 20, -650f, 4.0f, 1.0f, 2));	// エフェクト蓄積
			battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_WORSEN));
			battleToken.Add(BattleToken.waitTime(1.0f));
			
			battleToken.Add(BattleToken.effectCreate3D(attack, 34, 30, 0, -50, -750f, 2.0f, 1.0f, 0));		// エフェクト後続
			battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_CRITICAL));
			battleToken.Add(BattleToken.waitTime(0.5f));
			
			battleToken.Add(BattleToken.effectCreate3D(attack, 33, 31, 0, -30, -850f, 2.0f, 1.0f, 0));		// エフェクト後続
			battleToken.Add(BattleToken.waitTime(0.1f));

			// The critical shake is 30, against 6 in the normal branch.
			battleToken.Add(BattleToken.screenShake(30f, 0.8f, 12));

			battleToken.Add(BattleToken.waitTime(0.6f));
			
			
			if(_guardFlag)
			{
				// 防御モーション
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
				
				// 防御表示
				battleToken.Add(BattleToken.drawGuard(defense));
				battleToken.Add(BattleToken.effectCreate(defense,DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER,0, -50, 1.0f, false, 1.0f, 2));	// 防御演出
				
				battleToken.Add(BattleToken.unitMove(defense, (-defenseX_2-40)*direction, 0.3f));	// 衝撃のため前進
			}
			else
			{
				// クリティカル演出
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defense, true));
				
				// ダメージ処理
				battleToken.Add(BattleToken.unitBlow(defense, 140f, 0.5f, 1, 110, _deadFlag));
				battleToken.Add(BattleToken.waitTime(0.2f));
				// The critical text is drawn 0.2 after the blow starts, whereas the fire routine
				// draws it before the blow.
				battleToken.Add(BattleToken.drawCritical(defense));
			}
			// Vibration follows both the guard and the damage case of a critical.
			battleToken.Add(BattleToken.vibrationStart(0.5f));
			// HP変動
			battleToken.Add(BattleToken.hpGauge(defense, 1f));

		}
		else
		{
			// 通常演出
			battleToken.Add(BattleToken.waitTime(0.05f));
			battleToken.Add(BattleToken.effectCreate3D(attack, 35, 20, 0.0f, 0.0f, -750f, 4.0f, 1.0f, 2));	// エフェクト蓄積
			battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_WORSEN));
			battleToken.Add(BattleToken.waitTime(1.0f));
			
			battleToken.Add(BattleToken.effectCreate3D(attack, 32, 30, 0.0f, -50, -700, 2.0f, 1.0f, 0));		// エフェクト後続
			battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));

			// The hit follows the second effect with no wait, while the miss branch waits 0.4
			// before showing the miss.
			battleToken.Add(BattleToken.screenShake(6f, 0.8f, 10));
			
			if(_guardFlag)
			{
				// 防御モーション
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, defense, true));
				battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));

				// 防御表示
				battleToken.Add(BattleToken.drawGuard(defense));
				battleToken.Add(BattleToken.effectCreate(defense,DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER,0, -50, 1.0f, false, 1.0f, 2));	// 防御演出
				
				battleToken.Add(BattleToken.unitMove(defense, (-defenseX_2-40)*direction, 0.3f));	// 衝撃のため前進
			}
			else
			{
				// ダメージ
				battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, defense, true));	// ダメージモーション
				battleToken.Add(BattleToken.unitBlow(defense, 133f, 0.5f, 1, 90, _deadFlag));	// 吹き飛ばし argumentFlag 1:ドラゴンがロングレンジで爪で攻撃したように奥にとばす。
			}
			battleToken.Add(BattleToken.hpGauge(defense, 1f));
		}
		battleToken.Add(BattleToken.waitTime(0.4f));

		// Death here pauses the defender's animation and adds unitDead directly instead of calling
		// drawDead.
		if(_deadFlag)
		{

			// アニメポーズ
			battleToken.Add(BattleToken.animePause(defense));
			// 死亡演出(消えていく)
			battleToken.Add(BattleToken.unitDead(defense));
			battleToken.Add(BattleToken.waitTime(0.6f));
		}
		else
		{
			// Only a guard adds the extra 0.8 before the defender returns to the wait pose.
			if(_guardFlag)
			{
				battleToken.Add(BattleToken.waitTime(0.8f));
			}

			// 通常待機モーションに戻す
			battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, defense, true));
			
			// 状態異常のエフェクトを追加
			if(_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)			// 毒状態
			{
				battleToken.Add(BattleToken.waitTime(0.3f));
				// A critical hit moves the ailment 30 further out: -90 or -120 for an ally
				// attacker, and the mirrored values for an enemy.
				if(!_criticalFlag)	drawPoison(battleToken, defense, 100, -90*direction, -60);
				else				drawPoison(battleToken, defense, 100, -120*direction, -60);
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)		// スタン状態
			{
				battleToken.Add(BattleToken.waitTime(0.3f));
				if(!_criticalFlag)	drawStan(battleToken, defense, 100, -90*direction, -60);
				else					drawStan(battleToken, defense, 100, -120*direction, -60);
			}
			else if(_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)		// エスナ(目眩状態)
			{
				battleToken.Add(BattleToken.waitTime(0.3f));
				if(!_criticalFlag)	drawDark(battleToken, defense, 100, -90*direction, -60);
				else					drawDark(battleToken, defense, 100, -120*direction, -60);
			}
		}
		// The two waits add up to 1.6 before all effects from slots 20, 30 and 31 are destroyed.
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.waitTime(0.8f));
		battleToken.Add(BattleToken.effectDestroyAll());	// 画面上のエフェクトを全て破棄する
	}
}
