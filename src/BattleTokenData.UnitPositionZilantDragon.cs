/*
 * Builds the scripted token sequences for two dragon attacks, a flying Zilant dive and a breath
 * attack, by appending BattleToken commands to a list the caller passes in, in the order they are
 * to play. setUnitPosition stores two sets of ally and enemy standing positions in static fields,
 * and both builders read those fields. It therefore has to be called before either builder, or
 * they use whatever was last stored, which is zero until first set. Each builder mirrors
 * horizontal offsets with a sign of -1 when the enemy attacks, and swaps the stored positions so
 * its locals always describe attacker and defender. Flags for miss, guard, critical and defeat
 * pick which token branches are appended; nothing plays here, the list is only filled.
 */
using UnityEngine;
using System.Collections.Generic;
//======================================================================
/**
 * バトルトークンデータ
 */
//======================================================================
public partial class BattleTokenData
{
	//---------------------------------------------------------
	//位置
    private static float attackUnitX;
    private static float attackUnitY;
    private static float defenseUnitX;
    private static float defenseUnitY;
    /// <summary>
    /// Both builders read the _2 set only for the defender, placing it after the background has
    /// been changed; from the first set, attackZilant reads only the attacker's Y and attackDoragon
    /// only the attacker's X.
    /// </summary>
    private static float attackUnitX_2;
    private static float attackUnitY_2;
    private static float defenseUnitX_2;
    private static float defenseUnitY_2;
    private static BT_Base battleToken;

    // 立ち位置の設定（味方側、敵側。_2はシーン切り替え後）
    public static void setUnitPosition(float _attackX, float _attackY, float _defenseX, float _defenseY, float _attackX2, float _attackY2, float _defenseX2, float _defenseY2)
    {
        // The attack fields hold the ally side's position and the defense fields the enemy's,
        // because the builders swap the pairs themselves when the enemy attacks; callers should
        // not pre-swap them.
        attackUnitX = _attackX;
        attackUnitY = _attackY;
        defenseUnitX = _defenseX;
        defenseUnitY = _defenseY;
        attackUnitX_2 = _attackX2;
        attackUnitY_2 = _attackY2;
        defenseUnitX_2 = _defenseX2;
        defenseUnitY_2 = _defenseY2;
    }

	//---------------------------------------------------------
	//各スキルトークン
    //---------------------------------------------------------
    //新竹
    public static void attackZilant(List<BattleToken> battleToken
            , int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
    {
        // mirrorReverse is 1 for the ally and -1 for the enemy. It multiplies each horizontal
        // offset and sets the sign of the playSe arguments, so the dive position of 220 becomes
        // -220 when the enemy attacks. Any attribute other than the enemy value leaves both signs
        // at 1. mirrorReverse2 holds the same value but is used only for the defender's placement
        // and the second slash effect's X.
        float mirrorReverse = 1;
        float mirrorReverse2 = 1;
        if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) { }
        else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            mirrorReverse = -1;
            mirrorReverse2 = -1;
        }
        int _offensiveSide = _attribute;
        // Assumes the sides are indexed 0 and 1: an attacker of 0 gives a defender of 1, and an
        // attacker of 1 gives a defender of 0.
        int _defenseSide = (1 - _attribute);
        float _attackUnitX = attackUnitX;
        float _attackUnitY = attackUnitY;
        float _defenseUnitX = defenseUnitX;
        float _defenseUnitY = defenseUnitY;
        float _attackUnitX2 = attackUnitX_2;
        float _attackUnitY2 = attackUnitY_2;
        float _defenseUnitX2 = defenseUnitX_2;
        float _defenseUnitY2 = defenseUnitY_2;

        // For an enemy attack the stored pairs are swapped, so the _attack locals always hold the
        // attacking unit's position. For example, with attackUnitX_2 = 250 and defenseUnitX_2 =
        // 300, an enemy attack gives _defenseUnitX2 = 250 and _attackUnitX2 = 300.
        if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            _attackUnitX = defenseUnitX;
            _attackUnitY = defenseUnitY;
            _defenseUnitX = attackUnitX;
            _defenseUnitY = attackUnitY;
            _attackUnitX2 = defenseUnitX_2;
            _attackUnitY2 = defenseUnitY_2;
            _defenseUnitX2 = attackUnitX_2;
            _defenseUnitY2 = attackUnitY_2;
        }
        // Tokens play in list order, so the position of each Add is its time in the sequence; a
        // wait token holds back everything added after it.
        battleToken.Add(BattleToken.backgroundSpeed(0));//スクロールストップ
        battleToken.Add(BattleToken.cameraMove(1f, 0, 0, 7f));//カメラ位置移動
        //攻撃開始位置
        battleToken.Add(BattleToken.unitMove(_offensiveSide, 0, 1f));//ユニット移動
        battleToken.Add(BattleToken.waitTime(1.8f)); //Wait
        battleToken.Add(BattleToken.setActiveShadow(_offensiveSide, false));//影のアクティブ、非アクティブ

        // A critical uses the second casting animation, waits for it to finish and then fades the
        // screen on. That fade is undone only in the critical tail by screenFadeOn(false, 0), so
        // the two must stay paired.
        if (!_criticalFlag)
        {
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_MAGIC_CASTING, _offensiveSide, true));//アニメーション再生
        }
        else
        {
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_MAGIC_CASTING_2, _offensiveSide, true));//アニメーション再生
            battleToken.Add(BattleToken.waitAnime(_offensiveSide));
            battleToken.Add(BattleToken.screenFadeOn(true, 0));
        }
        // This wait covers whichever casting animation was started, so the fly sound comes only
        // after casting ends in both cases.
        battleToken.Add(BattleToken.waitAnime(_offensiveSide));
        battleToken.Add(BattleToken.playSe(SoundManager.SE_ZILANT_FLY, mirrorReverse, -mirrorReverse, 0.7f, 0));

        if (!_criticalFlag)
        {
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_DRAGON_FLY, _offensiveSide, true));//アニメーション再生
        }
        else
        {
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_DRAGON_FLY_2, _offensiveSide, true));//アニメーション再生
        }
        // Sets the dragon at X 220 and height 140, turns its shadow back on, then glides. For an
        // enemy attack the X becomes -220 and the glide's X offset of -1400 becomes 1400, so the
        // dive runs the other way.
        battleToken.Add(BattleToken.unitPositionX(_offensiveSide, 220 * mirrorReverse));//ユニットの位置移動
        battleToken.Add(BattleToken.unitPositionH(_offensiveSide, 140));//ユニットの位置移動
        battleToken.Add(BattleToken.setActiveShadow(_offensiveSide, true));//影のアクティブ、非アクティブ
        battleToken.Add(BattleToken.unitGlide(_offensiveSide, 0.8f, -1400 * mirrorReverse, (-800), 2200));//ユニット滑空移動

        // The background scrolls at 4 in the attacker's direction during the glide and is set back
        // to 0 once the background has been swapped, so the new scene starts still.
        battleToken.Add(BattleToken.backgroundSpeed(4 * mirrorReverse));
        battleToken.Add(BattleToken.waitTime(0.8f)); //Wait
        // The background swap comes after the waitEffect that follows the out transition, so it
        // happens while the transition is fully shown; moving changeBg above the wait would swap
        // it in view.
        battleToken.Add(BattleToken.sceneChangeOut(_offensiveSide));//シーン切り替え
        battleToken.Add(BattleToken.waitEffect());
        battleToken.Add(BattleToken.changeBg());
        battleToken.Add(BattleToken.backgroundSpeed(0));

        battleToken.Add(BattleToken.unitPositionH(_offensiveSide, 0));//ユニットの位置移動
        battleToken.Add(BattleToken.unitMove(_offensiveSide, 0 * mirrorReverse));//ユニット移動
        // The defender is placed at its negated post-change X. With defenseUnitX_2 = 300 an ally
        // attack puts it at -300; an enemy attack with attackUnitX_2 = 250 puts it at -250 * -1 =
        // 250.
        battleToken.Add(BattleToken.unitPositionXY(_defenseSide, -_defenseUnitX2 * mirrorReverse2, _defenseUnitY2));//ユニット位置指定
        battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_WAIT, _defenseSide, true));//アニメーション再生

        // The defender is activated before sceneChangeIn so it is already in place when the new
        // scene opens.
        battleToken.Add(BattleToken.unitActive(_defenseSide, true));//防御側のユニットをアクティブ
        battleToken.Add(BattleToken.sceneChangeIn(_offensiveSide));//シーン切り替え
        battleToken.Add(BattleToken.waitEffect());
        battleToken.Add(BattleToken.drawSkillTriggerList(_defenseSide));//スキル名描画

        // For the strike the shadow is hidden and the dragon sits at X 20 and height 0 in front of
        // the defender.
        battleToken.Add(BattleToken.setActiveShadow(_offensiveSide, false));//影のアクティブ、非アクティブ
        battleToken.Add(BattleToken.unitPositionX(_offensiveSide, 20 * mirrorReverse));//ユニットの位置移動
        battleToken.Add(BattleToken.unitPositionH(_offensiveSide, 0));//ユニットの位置移動
        if (_criticalFlag)
        {
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_DRAGON_FLY_ATTACK_2, _offensiveSide, true));//アニメーション再生
        }
        else
        {
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_DRAGON_FLY_ATTACK, _offensiveSide, true));//アニメーション再生
        }
        battleToken.Add(BattleToken.waitAnime(_offensiveSide));
        // On a miss the defender only flinches, shows the miss label and returns to its wait
        // animation. No HP token is added, and the critical second hit is skipped because it sits
        // inside the non-miss branch.
        if (_missFlag)
        {
            battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defenseSide, true));//アニメーション再生
            battleToken.Add(BattleToken.drawMiss(_defenseSide));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS, -mirrorReverse, -mirrorReverse, 0));
            battleToken.Add(BattleToken.waitTime(0.3f));
            battleToken.Add(BattleToken.animePlay
                                (DefineData.ANIME_ID_WAIT, _defenseSide, true));//アニメーション再生
        }
        else
        {
            if (!_guardFlag)
            {
                battleToken.Add(BattleToken.playSe(SoundManager.SE_ZILANT_ATK, mirrorReverse * 0.9f, -mirrorReverse, 0.6f, 0));
            }
            // The first slash is drawn at X -80 and faded only after waitEffect, then
            // zangekiEffect is placed 30 above the attacker's stored Y.
            zangeki(battleToken, -80 * mirrorReverse, _attackWeaponEffectId);
            battleToken.Add(BattleToken.waitEffect());
            battleToken.Add(BattleToken.effectZangekiFadeOut());
            zangekiEffect(battleToken, _offensiveSide, 30, _attackWeaponEffectId, 0 * mirrorReverse2, (_attackUnitY + 30), 2f, false);
            battleToken.Add(BattleToken.waitTime(0.05f)); //Wait
            effectSe(battleToken, _attackWeaponEffectId, _guardFlag);

            // On guard the defender is pushed 40 past its post-change X: with _defenseUnitX2 = 300
            // an ally attack moves it to -340. The guard label appears here only when not
            // critical, because the critical second hit draws it instead.
            if (_guardFlag)
            {
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defenseSide, true));//アニメーション再生
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -mirrorReverse, -mirrorReverse, 0));
                if (!_criticalFlag)
                {
                    battleToken.Add(BattleToken.drawGuard(_defenseSide));
                }
                battleToken.Add(BattleToken.effectCreate
                                    (_defenseSide, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0 * mirrorReverse, -50, 1f, false));//エフェクト生成
                battleToken.Add(BattleToken.unitMove(_defenseSide, (-_defenseUnitX2 - 40) * mirrorReverse, 0.2f)); //ユニット移動
                battleToken.Add(BattleToken.waitTime(0.3f));
                battleToken.Add(BattleToken.animePlay
                                    (DefineData.ANIME_ID_WAIT, _defenseSide, true));//アニメーション再生
            }
            else
            {
                battleToken.Add(BattleToken.animePlay
                                (DefineData.ANIME_ID_DAMAGE, _defenseSide, true));//アニメーション再生
                // The last argument is _deadFlag && !_criticalFlag, so on a critical the defeat is
                // passed only to the second blow further down.
                battleToken.Add(BattleToken.unitBlow(_defenseSide, (50), 0.28f, 1, (50), _deadFlag && !_criticalFlag));//ユニット吹き飛び
                // The gauge amount is 1 for a normal hit and 0.5 on a critical, where the second
                // hit adds another 0.5, giving the same total of 1.
                if (!_criticalFlag)
                {
                    battleToken.Add(BattleToken.hpGauge(_defenseSide, 1f));
                }
                else
                { 
                    battleToken.Add(BattleToken.hpGauge(_defenseSide, 0.5f));
                }
                battleToken.Add(BattleToken.screenShake(15, 0.3f, 4));//画面シェイク
                battleToken.Add(BattleToken.waitTime(0.3f));
            }

            // The critical second hit runs only when the attack did not miss.
            if (_criticalFlag)
            {
                battleToken.Add(BattleToken.waitTime(0.4f)); //Wait
                battleToken.Add(BattleToken.unitPositionX(_offensiveSide, -20 * mirrorReverse));//ユニットの位置移動
                battleToken.Add(BattleToken.animePlay
                                (DefineData.ANIME_ID_ATTACK_MACHINE_GUN, _offensiveSide, true));//アニメーション再生
                battleToken.Add(BattleToken.waitAnime(_offensiveSide));
                if (!_guardFlag)
                {
                    // The first two sound arguments here are swapped compared with the first
                    // slash's sound, matching the second slash on the opposite side.
                    battleToken.Add(BattleToken.playSe(SoundManager.SE_ZILANT_ATK, -mirrorReverse, mirrorReverse * 0.9f, 0.6f, 0));
                }
                // The second slash is drawn at X 85, on the other side from the first at -80, and
                // its zangekiEffect uses 31 instead of 30 and X -60.
                zangeki(battleToken, 85 * mirrorReverse, _attackWeaponEffectId);
                battleToken.Add(BattleToken.vibrationStart(0.5f));
                battleToken.Add(BattleToken.waitEffect());
                battleToken.Add(BattleToken.effectZangekiFadeOut());
                zangekiEffect(battleToken, _offensiveSide, 31, _attackWeaponEffectId, -60 * mirrorReverse2, (_attackUnitY + 30), 2f, false);
                battleToken.Add(BattleToken.waitTime(0.05f)); //Wait
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag);

                if (_guardFlag)
                {
                    // The defender is reversed before the guard reaction and reversed back after
                    // it, so it ends facing its original way. The pushback here is 80 instead of
                    // 40: with _defenseUnitX2 = 300 an ally attack moves it to -380.
                    battleToken.Add(BattleToken.unitScaleReverse(_defenseSide));//反転
                    battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defenseSide, true));//アニメーション再生
                    battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -mirrorReverse, -mirrorReverse, 0));
                    battleToken.Add(BattleToken.drawGuard(_defenseSide));
                    battleToken.Add(BattleToken.effectCreate(_defenseSide, DefineData.EFFECT_TYPE_GUARD
                        , DefineData.EFFECT_SORTING_NUMBER + 1, (-40) * mirrorReverse, -50, 1f, false));//エフェクト生成
                    battleToken.Add(BattleToken.unitMove(_defenseSide, (-_defenseUnitX2 - 80) * mirrorReverse, 0.2f)); //ユニット移動

                    battleToken.Add(BattleToken.waitTime(0.3f));
                    battleToken.Add(BattleToken.animePlay
                                        (DefineData.ANIME_ID_WAIT, _defenseSide, true));//アニメーション再生

                    battleToken.Add(BattleToken.unitScaleReverse(_defenseSide));//反転
                }
                else
                {
                    battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, _defenseSide, true));//アニメーション再生
                    // This second blow receives _deadFlag unchanged, completing the defeat held
                    // back from the first blow, and the critical label is drawn here.
                    battleToken.Add(BattleToken.unitBlow(_defenseSide, (80), 0.3f, 1, (50), _deadFlag));//ユニット吹き飛び
                    battleToken.Add(BattleToken.hpGauge(_defenseSide, 0.5f));
                    battleToken.Add(BattleToken.screenShake(15, 0.3f, 4));//画面シェイク
                    battleToken.Add(BattleToken.drawCritical(_defenseSide));
                    battleToken.Add(BattleToken.waitTime(0.4f));
                }
            }
        }

        // A non-critical attack ends with the dragon flying off: its shadow is shown, it is
        // flipped, raised to 300 above its stored Y, and moved from X -500 toward 1000. The flip
        // is undone by the unitScaleReverse near the end, under the same condition.
        if (!_criticalFlag)
        {
            battleToken.Add(BattleToken.waitTime(0.3f)); //Wait
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_DRAGON_FLY, _offensiveSide, true));//アニメーション再生
            battleToken.Add(BattleToken.setActiveShadow(_offensiveSide, true));//影のアクティブ、非アクティブ
            battleToken.Add(BattleToken.unitScaleReverse(_offensiveSide));
            battleToken.Add(BattleToken.unitPositionH(_offensiveSide, (_attackUnitY + 300)));//ユニットの位置移動
            battleToken.Add(BattleToken.unitPositionX(_offensiveSide, -500 * mirrorReverse));//ユニットの位置移動
            battleToken.Add(BattleToken.unitMove(_offensiveSide, 1000 * mirrorReverse));//ユニット移動
        }
        // A defeat takes precedence, so status effects are drawn only for a surviving defender.
        // Their X offset is -40 normally and -100 on a critical.
        if (_deadFlag)
        {
            drawDead(battleToken, _defenseSide, 0.6f);
            battleToken.Add(BattleToken.waitTime(0.6f)); //Wait
        }
        else if (_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)
        {
            if (!_criticalFlag)
            {
                drawPoison(battleToken, _defenseSide, 100, -40 * mirrorReverse, -60);
            }
            else
            {
                drawPoison(battleToken, _defenseSide, 100, -100 * mirrorReverse, -60);
            }
        }
        else if (_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)
        {
            if (!_criticalFlag)
            {
                drawStan(battleToken, _defenseSide, 100, -40 * mirrorReverse, -60);
            }
            else
            {
                drawStan(battleToken, _defenseSide, 100, -100 * mirrorReverse, -60);
            }
        }
        else if (_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)
        {
            if (!_criticalFlag)
            {
                drawDark(battleToken, _defenseSide, 100, -40 * mirrorReverse, -60);
            }
            else
            {
                drawDark(battleToken, _defenseSide, 100, -100 * mirrorReverse, -60);
            }
        }
        // After a guard or miss the defender is set back to its wait animation once more, after
        // any status effect has been drawn.
        if (_guardFlag || _missFlag)
        {
            battleToken.Add(BattleToken.animePlay
                                (DefineData.ANIME_ID_WAIT, _defenseSide, true));//アニメーション再生
        }

        battleToken.Add(BattleToken.waitTime(1f)); //Wait
        // The critical tail turns off the fade started before the fly animation and places the
        // dragon at X 600 without flipping it.
        if (_criticalFlag)
        {
            battleToken.Add(BattleToken.screenFadeOn(false, 0));
            battleToken.Add(BattleToken.setActiveShadow(_offensiveSide, true));//影のアクティブ、非アクティブ
            battleToken.Add(BattleToken.unitPositionX(_offensiveSide, 600 * mirrorReverse));//ユニットの位置移動
        }
        battleToken.Add(BattleToken.waitTime(1f)); //Wait
        // Both paths end with the dragon at height 0 moving to X 0.
        battleToken.Add(BattleToken.unitPositionH(_offensiveSide, 0));//ユニットの位置移動
        battleToken.Add(BattleToken.unitMove(_offensiveSide, 0 * mirrorReverse));//ユニット移動
        if (!_criticalFlag)
        {
            battleToken.Add(BattleToken.unitScaleReverse(_offensiveSide));
        }
        // Removes any effects still present at the end of the sequence.
        battleToken.Add(BattleToken.effectDestroyAll());
    }
    //----------------------------------------
    //ドラゴン
    public static void attackDoragon(List<BattleToken> battleToken
                , int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
    {
        // Same side sign and position swap as in attackZilant: -1 and swapped pairs for an enemy
        // attack.
        float mirrorReverse = 1;
        float mirrorReverse2 = 1;
        if (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) { }
        else if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            mirrorReverse = -1;
            mirrorReverse2 = -1;
        }
        int _offensiveSide = _attribute;
        int _defenseSide = (1 - _attribute);
        float _attackUnitX = attackUnitX;
        float _attackUnitY = attackUnitY;
        float _defenseUnitX = defenseUnitX;
        float _defenseUnitY = defenseUnitY;
        float _attackUnitX2 = attackUnitX_2;
        float _attackUnitY2 = attackUnitY_2;
        float _defenseUnitX2 = defenseUnitX_2;
        float _defenseUnitY2 = defenseUnitY_2;

        if (_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            _attackUnitX = defenseUnitX;
            _attackUnitY = defenseUnitY;
            _defenseUnitX = attackUnitX;
            _defenseUnitY = attackUnitY;
            _attackUnitX2 = defenseUnitX_2;
            _attackUnitY2 = defenseUnitY_2;
            _defenseUnitX2 = attackUnitX_2;
            _defenseUnitY2 = attackUnitY_2;
        }
        // The dragon walks to its stored X and later moves to X + 120 and X + 667. With
        // _attackUnitX = 200 an ally attack gives 200, 320 and 867; an enemy attack with
        // defenseUnitX = 200 gives -200, -320 and -867.
        battleToken.Add(BattleToken.unitMove(_offensiveSide, _attackUnitX * mirrorReverse, 1f));//ユニット移動
        battleToken.Add(BattleToken.waitTime(1)); //Wait
        // Every branch fades the screen on. The second argument is 5 for fire and for any
        // unmatched effect id, 6 for ice, and 0 for the rest. The single screenFadeOn(false, 0)
        // near the end undoes it for every case.
        if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.screenFadeOn(true, 0));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        { 
            battleToken.Add(BattleToken.screenFadeOn(true, 0));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.screenFadeOn(true, 5));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.screenFadeOn(true, 6));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.screenFadeOn(true, 0));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.screenFadeOn(true, 0));
        }
        else
        {
            battleToken.Add(BattleToken.screenFadeOn(true, 5));
        }
        // A normal attack plays the stand-by animation with two camera moves and fires one breath,
        // whose number 20 is reused later by effectMove, effectPositionX, waitEffectMove and
        // effectDestroy, so these must stay in step.
        if (!_criticalFlag)
        {
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_DRAGON_STAND_BY, _offensiveSide, true));//アニメーション再生

            battleToken.Add(BattleToken.cameraMove(1.25f, -90 * mirrorReverse, 220, 5f));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGON_VOICE, mirrorReverse * 0.9f, mirrorReverse * 0.9f, 0));//SE再生

            battleToken.Add(BattleToken.waitAnime(_offensiveSide));

            battleToken.Add(BattleToken.cameraMove(1f, -170 * mirrorReverse, 0, 8.5f));
            battleToken.Add(BattleToken.waitAnime(_offensiveSide));

            // A poison breath starts closer to the dragon, at X -150 instead of -285.
            if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
            {
                dragonBreath(battleToken, _offensiveSide, 20, _attackWeaponEffectId, -150 * mirrorReverse, -40, 10, true);
            }
            else
            {
                dragonBreath(battleToken, _offensiveSide, 20, _attackWeaponEffectId, -285 * mirrorReverse, -40, 10, true);
            }
            // The dragon moves forward 120 while the breath effect is sent away at -1000 in its
            // direction.
            battleToken.Add(BattleToken.unitMove(_offensiveSide, (_attackUnitX + 120) * mirrorReverse, 2f));//ユニット移動
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGONFIRE, mirrorReverse * 0.9f, -mirrorReverse * 0.6f, 0.5f, 0.2f));
            battleToken.Add(BattleToken.screenShake(4, 1.6f, 75));//画面シェイク
            battleToken.Add(BattleToken.effectMove(20, -1000 * mirrorReverse));
        }
        else
        {
            // A critical pauses the stand-by animation while a charge effect plays for 0.7
            // seconds, resumes it, and then fires two breaths numbered 20 and 21.
            battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_DRAGON_STAND_BY_2, _offensiveSide, true));//アニメーション再生

            battleToken.Add(BattleToken.cameraMove(1.25f, -90 * mirrorReverse, 220, 5f));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGON_VOICE, mirrorReverse * 0.9f, mirrorReverse * 0.9f, 0));//SE再生

            battleToken.Add(BattleToken.waitTime(0.3f));
            battleToken.Add(BattleToken.waitAnime(_offensiveSide));

            battleToken.Add(BattleToken.cameraMove(1f, -210 * mirrorReverse, 0, 8.5f));
            battleToken.Add(BattleToken.waitAnime(_offensiveSide));

            // animePause and the later animeResume form a pair; without the resume the following
            // waitAnime would have no running animation to finish.
            battleToken.Add(BattleToken.animePause(_offensiveSide));
            battleToken.Add(BattleToken.effectCreate(_offensiveSide, DefineData.EFFECT_TYPE_DRAGON_CHARGE, 50, -265 * mirrorReverse, -50, 0.8f, false));//エフェクト生成
            battleToken.Add(BattleToken.playSe(SoundManager.SE_ATTACK_RIFLE_CHARGE, 0, 0, 0, 0));
            battleToken.Add(BattleToken.waitTime(0.7f));

            battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGON_SWING_CONNECT, mirrorReverse * 0.9f, mirrorReverse * 0.9f, 0, 0));//SE再生
            battleToken.Add(BattleToken.animeResume(_offensiveSide));

            battleToken.Add(BattleToken.waitAnime(_offensiveSide));

            if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
            {
                dragonBreath(battleToken, _offensiveSide, 20, _attackWeaponEffectId, -200 * mirrorReverse, -15, 10, true);
            }
            else
            {
                dragonBreath(battleToken, _offensiveSide, 20, _attackWeaponEffectId, -350 * mirrorReverse, -15, 10, true);
            }
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGONFIRE, mirrorReverse * 0.9f, -mirrorReverse * 0.6f, 0.5f, 0.2f));
            battleToken.Add(BattleToken.effectMove(20, -1000 * mirrorReverse));
            battleToken.Add(BattleToken.unitMove(_offensiveSide, (_attackUnitX + 40) * mirrorReverse, 2f));//ユニット移動
            battleToken.Add(BattleToken.screenShake(4, 1.6f, 75));//画面シェイク

            battleToken.Add(BattleToken.waitAnime(_offensiveSide));

            // The second breath uses 21; its poison offset is -130 and the other offset -280, and
            // it is sent away just like the first.
            if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
            {
                dragonBreath(battleToken, _offensiveSide, 21, _attackWeaponEffectId, -130 * mirrorReverse, -15, 10, true);
            }
            else
            {
                dragonBreath(battleToken, _offensiveSide, 21, _attackWeaponEffectId, -280 * mirrorReverse, -15, 10, true);
            }

            battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGONFIRE, mirrorReverse * 0.9f, -mirrorReverse * 0.6f, 0.5f, 0.2f));

            battleToken.Add(BattleToken.effectMove(21, -1000 * mirrorReverse));
            battleToken.Add(BattleToken.unitMove(_offensiveSide, (_attackUnitX + 120) * mirrorReverse, 2f));//ユニット移動
            battleToken.Add(BattleToken.screenShake(4, 1.6f, 75));//画面シェイク
        }

        // The background scrolls at 2 while the dragon leaves toward X + 667 before the scene
        // change.
        battleToken.Add(BattleToken.backgroundSpeed(2 * mirrorReverse));
        battleToken.Add(BattleToken.unitMove(_offensiveSide, (_attackUnitX + 667) * mirrorReverse, 2f));//ユニット移動

        battleToken.Add(BattleToken.waitTime(1)); //Wait
        battleToken.Add(BattleToken.sceneChangeOut(_offensiveSide));//シーン切り替え
        battleToken.Add(BattleToken.waitEffect());
        battleToken.Add(BattleToken.cameraPosition(1, 0, 0));
        battleToken.Add(BattleToken.changeBg());
        battleToken.Add(BattleToken.backgroundSpeed(0));

        // After the scene change the attacker is hidden and only the defender is shown, placed at
        // its negated post-change X as in attackZilant.
        battleToken.Add(BattleToken.unitActive(_offensiveSide, false));//攻撃側のユニット非アクティブ
        battleToken.Add(BattleToken.unitActive(_defenseSide, true));//防御側のユニットアクティブ
        battleToken.Add(BattleToken.unitPositionXY(_defenseSide, -_defenseUnitX2 * mirrorReverse2, _defenseUnitY2));//ユニット位置指定
        battleToken.Add(BattleToken.animePlay
                (DefineData.ANIME_ID_WAIT, _defenseSide, true));//アニメーション再生
        
        // The breath effects are repositioned to X 460 in the attacker's direction and stopped
        // before sceneChangeIn, so they re-enter from that point. Breath 21 is handled only on a
        // critical, the one case where it was created.
        battleToken.Add(BattleToken.effectPositionX(20, 460 * mirrorReverse));
        battleToken.Add(BattleToken.effectMove(20, 0));
        if (_criticalFlag)
        {
            battleToken.Add(BattleToken.effectPositionX(21, 460 * mirrorReverse));
            battleToken.Add(BattleToken.effectMove(21, 0));
        }
        battleToken.Add(BattleToken.sceneChangeIn(_offensiveSide));//シーン切り替え
        battleToken.Add(BattleToken.waitEffect());
        battleToken.Add(BattleToken.drawSkillTriggerList(_defenseSide));//スキル名描画
        battleToken.Add(BattleToken.waitTime(0.5f)); //Wait
        // Breath 20 is released toward the defender at -2500 in the attacker's direction.
        battleToken.Add(BattleToken.effectMove(20, -2500 * mirrorReverse));

        // On a miss no hit effect is made and breath 20 is not destroyed here; it is removed by
        // effectDestroyAll at the end.
        if (_missFlag)
        {
            battleToken.Add(BattleToken.waitTime(0.15f)); //Wait
            battleToken.Add(BattleToken.drawMiss(_defenseSide));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));
            battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defenseSide, true));//アニメーション再生
        }
        else
        {
            // The second argument is 1 for an ally attack and 2 for an enemy attack, chosen by the
            // sign of mirrorReverse.
            if (0 < mirrorReverse)
            {
                battleToken.Add(BattleToken.waitEffectMove(20, 1, 0)); //Wait
            }
            else
            {
                battleToken.Add(BattleToken.waitEffectMove(20, 2, 0)); //Wait
            }

            // A hit effect numbered 50 is created and then breath 20 is removed.
            dragonBreathHitEffect(battleToken, _offensiveSide, 50, _attackWeaponEffectId, 0 * mirrorReverse, -50, 1f, false);
            battleToken.Add(BattleToken.effectDestroy(20));

            // The gauge token is added before the guard check, so a guarded hit also gets it. On a
            // critical 0.5 is given here and another 0.5 after the second breath.
            if (_criticalFlag)
            {
                battleToken.Add(BattleToken.hpGauge(_defenseSide, 0.5f));
            }
            else
            {
                battleToken.Add(BattleToken.hpGauge(_defenseSide, 1f));
            }

            // On guard the defender is pushed back 40; the guard label is skipped on a critical
            // because the second breath draws it.
            if (_guardFlag)
            {
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defenseSide, true));//アニメーション再生
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -mirrorReverse, -mirrorReverse, 0));
                if (!_criticalFlag)
                {
                    battleToken.Add(BattleToken.drawGuard(_defenseSide));
                }
                battleToken.Add(BattleToken.effectCreate(_defenseSide, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0 * mirrorReverse, -50, 1f, false));//エフェクト生成
                battleToken.Add(BattleToken.unitMove(_defenseSide, (-_defenseUnitX2 - 40) * mirrorReverse, 0.2f)); //ユニット移動
            }
            else
            {
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, _defenseSide, true));//アニメーション再生

                // The weapon effect sound is played only for an unguarded hit.
                battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGON_ATTACK, -mirrorReverse * 0.4f, -mirrorReverse, 0.6f, 0));

                battleToken.Add(BattleToken.unitBlow(_defenseSide, (90), 0.4f, 1, (50), _deadFlag));//ユニット吹き飛び
                battleToken.Add(BattleToken.screenShake(13, 1f, 20));//画面シェイク
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag);
            }

            // Only a critical fires the second breath. The third argument of waitEffectMove is 50
            // in the attacker's direction, converted to int: 50 for the ally and -50 for the
            // enemy.
            if (_criticalFlag)
            {
                battleToken.Add(BattleToken.waitTime(0.15f)); //Wait
                
                battleToken.Add(BattleToken.effectMove(21, -2500 * mirrorReverse));
                if (0 < mirrorReverse)
                {
                    battleToken.Add(BattleToken.waitEffectMove(21, 1, (int)(50 * mirrorReverse))); //Wait
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(21, 2, (int)(50 * mirrorReverse))); //Wait
                }
                // A hit effect numbered 51 at X 50, then breath 21 is removed and the second half
                // of the gauge is given.
                dragonBreathHitEffect(battleToken, _offensiveSide, 51, _attackWeaponEffectId, 50 * mirrorReverse, -50, 1f, false);
                battleToken.Add(BattleToken.effectDestroy(21));

                battleToken.Add(BattleToken.hpGauge(_defenseSide, 0.5f));
                

                if (_guardFlag)
                {
                    battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defenseSide, true));//アニメーション再生
                    battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -mirrorReverse, -mirrorReverse, 0));
                    battleToken.Add(BattleToken.drawGuard(_defenseSide));
                    battleToken.Add(BattleToken.effectCreate
                                    (_defenseSide, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER + 1, 0 * mirrorReverse, -50, 1f, false));//エフェクト生成
                    // The second guard pushes the defender back 80: with _defenseUnitX2 = 300 an
                    // ally attack moves it to -380.
                    battleToken.Add(BattleToken.unitMove(_defenseSide, (-_defenseUnitX2 - 80) * mirrorReverse, 0.2f)); //ユニット移動
                }
                else
                {
                    battleToken.Add(BattleToken.drawCritical(_defenseSide));

                    battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, _defenseSide, true));//アニメーション再生

                    battleToken.Add(BattleToken.playSe(SoundManager.SE_DRAGON_ATTACK, -mirrorReverse * 0.4f, -mirrorReverse, 0.6f, 0));

                    // The critical blow uses larger values than the first blow, and _deadFlag is
                    // passed unchanged to both blows in this method.
                    battleToken.Add(BattleToken.unitBlow(_defenseSide, (120), 0.4f, 2, (80), _deadFlag));//ユニット吹き飛び
                    battleToken.Add(BattleToken.screenShake(13, 1f, 20));//画面シェイク

                    effectSe(battleToken, _attackWeaponEffectId, _guardFlag);
                }
            }
            // One vibration follows all hits; a miss gets none.
            battleToken.Add(BattleToken.vibrationStart(0.5f));
        }
        battleToken.Add(BattleToken.waitTime(0.4f));
        // A defeat takes precedence; otherwise a guard or miss waits another 0.8 seconds, the
        // defender returns to its wait animation and any status effect is drawn with an X offset
        // of -40 normally or -125 on a critical.
        if (_deadFlag)
        {
            drawDead(battleToken, _defenseSide, 0.6f);
            battleToken.Add(BattleToken.waitTime(0.6f)); //Wait
        }
        else
        {
            if (_guardFlag || _missFlag)
            {
                battleToken.Add(BattleToken.waitTime(0.8f));
            }
            battleToken.Add(BattleToken.animePlay
                                    (DefineData.ANIME_ID_WAIT, _defenseSide, true));//アニメーション再生

            if (_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)
            {
                if (!_criticalFlag)
                {
                    drawPoison(battleToken, _defenseSide, 100, -40 * mirrorReverse, -60);
                }
                else
                {
                    drawPoison(battleToken, _defenseSide, 100, -125 * mirrorReverse, -60);
                }
            }
            else if (_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)
            {
                if (!_criticalFlag)
                {
                    drawStan(battleToken, _defenseSide, 100, -40 * mirrorReverse, -60);
                }
                else
                {
                    drawStan(battleToken, _defenseSide, 100, -125 * mirrorReverse, -60);
                }
            }
            else if (_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)
            {
                if (!_criticalFlag)
                {
                    drawDark(battleToken, _defenseSide, 100, -40 * mirrorReverse, -60);
                }
                else
                {
                    drawDark(battleToken, _defenseSide, 100, -125 * mirrorReverse, -60);
                }
            }
        }
        
        // Always turns off the fade that every weapon-effect branch turned on at the start.
        battleToken.Add(BattleToken.screenFadeOn(false, 0));
        battleToken.Add(BattleToken.waitTime(0.8f)); //Wait
        // Removes any breath or hit effects still present, such as breath 20 after a miss or
        // breath 21 after a critical miss.
        battleToken.Add(BattleToken.effectDestroyAll());
    }
}
