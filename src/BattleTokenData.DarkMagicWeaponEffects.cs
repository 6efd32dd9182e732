/*
 * Builds battle presentation scripts as lists of BattleToken entries: one long, fixed dark-magic
 * attack sequence, plus small helpers that choose an effect id from a weapon's element. Every
 * method is static and only appends tokens, in order, to the list the caller passes in, so a null
 * list throws on the first Add. attackDarkMagic reads the class's static unit coordinates and
 * mirrors offsets and sound pan by side. The element helpers share one pattern: an if/else chain
 * over the DefineData.WEAPON_EFFECT_TYPE constants with a fallback branch, except zangekiEffect,
 * which has no fallback.
 */
using System.Collections.Generic;
using UnityEngine;
/// 
/// 防御時の演出
/// 
public partial class BattleTokenData
{
    /// 
    /// 闇攻撃魔法
    /// 
    public static void attackDarkMagic(
       List<BattleToken> battleToken
     , int _attribute
     , bool _deadFlag
     , bool _missFlag
     , bool _criticalFlag
     , bool _guardFlag
     , int _abnormalStateId )
    {
        // _rev mirrors the horizontal effect offsets and the sound pan, and _rev_x mirrors the
        // warp position. The ally branch is empty, so an ally attacker, or any attribute that is
        // not the enemy value, keeps both at 1.
        float _rev = 1f;
        float _rev_x = 1f;
        
        if(_attribute == BattleUnitObject.ATTRIBUTE_ALLY)
        {
        }
        else if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            // An enemy attacker flips both signs. For example, an offset of 236 * _rev becomes
            // -236, and the pan argument -_rev becomes +1.
            _rev = -1f;
            _rev_x = -1f;
        }

        // The defender is 1 - _attribute, which swaps sides only when the two side values are 0
        // and 1. For example, attacker 0 gives defender 1.
        int _attacker = _attribute;
        int _defender = 1 - _attribute;

        // These locals are copies, so the swap below leaves the shared static coordinates
        // unchanged for later sequences.
        float _attackUnitX = attackUnitX;
        float _attackUnitY = attackUnitY;
        float _defenseUnitX = defenseUnitX;
        float _defenseUnitY = defenseUnitY;

        float _attackUnitX_2 = attackUnitX_2;
        float _attackUnitY_2 = attackUnitY_2;
        float _defenseUnitX_2 = defenseUnitX_2;
        float _defenseUnitY_2 = defenseUnitY_2;

        // For an enemy attacker the attack and defense coordinates trade places. The defense
        // locals then come from the attack fields, and with _rev_x = -1 the warp later in this
        // method lands at +attackUnitX_2.
        if( _attribute == BattleUnitObject.ATTRIBUTE_ENEMY )
        {
            _attackUnitX  = defenseUnitX;
            _attackUnitY  = defenseUnitY;
            _defenseUnitX = attackUnitX;
            _defenseUnitY = attackUnitY;

            _attackUnitX_2  = defenseUnitX_2;
            _attackUnitY_2  = defenseUnitY_2;
            _defenseUnitX_2 = attackUnitX_2;
            _defenseUnitY_2 = attackUnitY_2;
        }

        //トークン設定開始
        //FadeOut
        battleToken.Add(BattleToken.sceneChangeFadeOut(4, 0.3f));
        //FadeOut待ち
        battleToken.Add(BattleToken.waitEffect());

        //背景を切り替え
        battleToken.Add(BattleToken.changeBg());
        //背景の速度を0にする
        battleToken.Add(BattleToken.backgroundSpeed(0f));
        //パーティ非表示
        battleToken.Add(BattleToken.unitActive(_attacker, false));
        //次攻撃側のパーティ表示
        battleToken.Add(BattleToken.unitActive(_defender, true));

        //攻撃後側をワープ
        battleToken.Add(BattleToken.unitPositionXY(_defender, - _defenseUnitX_2 * _rev_x, _defenseUnitY_2));

        //攻撃後側立ち絵表示
        battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, _defender, true));

        //シーン切替
        battleToken.Add(BattleToken.sceneChangeFadeIn(0.3f));
        //画面をフェードイン
        battleToken.Add(BattleToken.screenFadeOn(false, 0));
        //演出が終わるのをまつ
        battleToken.Add(BattleToken.waitEffect());
        //スキル追加系を表示
        battleToken.Add(BattleToken.drawSkillTriggerList(_defender));
        //少し待つ
        battleToken.Add(BattleToken.waitTime(0.2f));

        // Miss is tested before critical, so a miss wins even when _criticalFlag or _guardFlag is
        // also set. This branch queues no hpGauge token.
        if(_missFlag)
        {
            battleToken.Add(BattleToken.waitTime(0.05f));
            // All three branches open the same way: a 0.05 s lead-in, then 2D effect 71 and 3D
            // effect 73 on the attacker's side.
            battleToken.Add(BattleToken.effectCreate(_attacker, 71, 20, 0,0 ,4, true, 1.0f));
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 73, 20, 0,0 ,0,4, 1.0f, 0));

            // The pan arguments are -_rev, so the dark sound sits at -1 for an ally attacker and
            // at +1 for an enemy attacker.
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARKSIDE, -_rev, -_rev, 0, 0, SoundManager.PAN_PLAYTYPE.ONCE));
            // The 2.4 s wait lets the opening effects play before impact effect 74 appears at
            // offset (0, -100) and depth -242.
            battleToken.Add(BattleToken.waitTime(2.4f));
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 74, 20, 0, -100 ,-242, 2));
            battleToken.Add(BattleToken.waitTime(0.25f));

            // The miss result is shown on the defender, followed by the miss sound and a small
            // damage animation instead of a knockback.
            battleToken.Add(BattleToken.drawMiss(_defender));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS));
            battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defender, true));
        }
        else if(_criticalFlag)
        {
            // The critical branch reuses the same opening, but it splits the wait before impact
            // into 2.0 s, a skeleton sound, and 0.3 s. That totals 2.3 s, against 2.4 s in the
            // other two branches.
            battleToken.Add(BattleToken.waitTime(0.05f));
            battleToken.Add(BattleToken.effectCreate(_attacker, 71 , 20, 0,0 ,4, true, 1.0f));
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 73 , 20, 0,0 ,0,4, 1.0f, 0));

            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARKSIDE, -_rev, -_rev, 0, 0, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.waitTime(2.0f));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_SKELETON, -_rev, -_rev, 0, 0, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.waitTime(0.3f));

            // Before the final blast, effect 77 and two effect 74 hits are layered, and each hit
            // is scaled 1.5.
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 77 , 20, 0, 0 ,0, 1, 1.0f));
            // The two hits sit on opposite sides of the defender. For an ally attacker they land
            // at x = 236 and then x = -203; for an enemy attacker they land at -236 and then 203.
            // The second hit uses sorting value 21, so it layers apart from the first.
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 74 , 20, 236 * _rev, -103 ,100, 1.5f));
            battleToken.Add(BattleToken.waitTime(0.12f));
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 74 , 21, -203 * _rev, -165 , - 226, 1.5f));
            battleToken.Add(BattleToken.waitTime(0.33f));
            // The explosion comes 0.12 + 0.33 = 0.45 s after the first hit, at the deepest depth
            // used here (-500).
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 76 , 20, 0, 0 , -500, 1.5f));//ラストの爆発

            battleToken.Add(BattleToken.waitTime(0.4f));

            // Within a critical, a guard replaces the critical knockback with the smaller guard
            // reaction.
            if(_guardFlag)
            {
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defender, true));
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
                battleToken.Add(BattleToken.drawGuard(_defender));
                battleToken.Add(BattleToken.effectCreate(_defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0 * _rev, -50 ,1));
                // The guard slide target is (-_defenseUnitX_2 - 40) * _rev. For an ally attacker
                // with _defenseUnitX_2 = 200, the target is -240, 40 beyond the warp point at
                // -200. For an enemy attacker with attackUnitX_2 = 200, the target is +240.
                battleToken.Add(BattleToken.unitMove(_defender, (- _defenseUnitX_2 -40) * _rev, 0.2f));
            }
            else
            {
            	 // Without a guard, the critical knockback uses 140 and 110, both larger than the
            	 // 133 and 90 of a normal hit. _deadFlag is passed to unitBlow.
            	 battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, _defender, true));
                battleToken.Add(BattleToken.drawCritical(_defender));
                battleToken.Add(BattleToken.unitBlow(_defender, 140, 0.5f, 1, 110, _deadFlag));
            }

            // The HP gauge updates after either outcome. Only the critical branch adds screen
            // vibration, lasting 0.5 s.
            battleToken.Add(BattleToken.hpGauge(_defender, 1));
            battleToken.Add(BattleToken.vibrationStart(0.5f));
            battleToken.Add(BattleToken.waitTime(0.2f));
        }
        else
        {

            // The normal hit repeats the miss branch's opening and timing up to impact effect 74.
            battleToken.Add(BattleToken.waitTime(0.05f));
            battleToken.Add(BattleToken.effectCreate(_attacker, 71 , 20, 0,0 ,4,true , 1.0f));
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 73 , 20, 0,0 ,0,4, 1.0f, 0));

            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARKSIDE, -_rev, -_rev, 0, 0, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.waitTime(2.4f));
            battleToken.Add(BattleToken.effectCreate3D(_attacker, 74, 20, 0, -100 ,-242,2));

            // The dark attack sound plays at impact with the same side-based pan, and then 0.25 s
            // pass before the reaction.
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_ATK, -_rev, -_rev, 0, 0, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.waitTime(0.25f));
            // The guard reaction here is identical to the one in the critical branch: a small
            // damage animation, the guard sound and label, the guard effect 50 units down, and the
            // same 40-unit slide.
            if(_guardFlag)
            {
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, _defender, true));
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD));
                battleToken.Add(BattleToken.drawGuard(_defender));
                battleToken.Add(BattleToken.effectCreate(_defender, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0 * _rev, -50 ,1));
                battleToken.Add(BattleToken.unitMove(_defender, (- _defenseUnitX_2 -40) * _rev, 0.2f));
            }
            else
            {

            	 battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, _defender, true));
                // The normal knockback uses 133 and 90. _deadFlag is passed on exactly as in the
                // critical branch.
                battleToken.Add(BattleToken.unitBlow(_defender, 133, 0.5f, 1, 90, _deadFlag));
            }

            // The gauge updates with no vibration, which separates a normal hit from a critical.
            battleToken.Add(BattleToken.hpGauge(_defender, 1));

        }

        //被弾後の待ち時間
        battleToken.Add(BattleToken.waitTime(0.4f));
        //攻撃後側死亡
        if(_deadFlag)
        {
            // A dying defender has its animation paused before unitDead. The dead path skips the
            // return to the wait animation and every status-effect display.
            battleToken.Add(BattleToken.animePause(_defender));
            battleToken.Add(BattleToken.unitDead(_defender));
            battleToken.Add(BattleToken.waitTime(0.6f));
        }
        else
        {
            //防御側生存
            if(_guardFlag)
            {
			    // A surviving guard gets 0.8 s more before it returns to the wait animation, which
			    // gives the slide and the guard effect time to finish.
			    battleToken.Add(BattleToken.waitTime(0.8f));
            }
            // The surviving defender returns to the wait animation before any status display is
            // queued.
            battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, _defender, true));

            // Only poison, stan and dark are handled. Any other id adds nothing here. Each status
            // is drawn at y = -60 with x = -90 * _rev, or x = -120 * _rev after a critical, so the
            // icon sits further out on a critical.
            if(_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)
            {
                battleToken.Add(BattleToken.waitTime(0.3f));
                // For example, an ally attacker without a critical draws poison at x = -90, and an
                // enemy attacker with a critical draws it at x = +120.
                if(!_criticalFlag) { drawPoison(battleToken, _defender, 100,  -90 * _rev, -60);}
                else { drawPoison(battleToken, _defender, 100,  -120 * _rev, -60); }
            }
            else if(_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)
            {
                // The stan display uses the same 0.3 s delay and the same offsets as poison.
                battleToken.Add(BattleToken.waitTime(0.3f));
                if(!_criticalFlag) { drawStan(battleToken, _defender, 100,  -90 * _rev, -60);}
                else { drawStan(battleToken, _defender, 100,  -120 * _rev, -60); }
            }
            else if(_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)
            {
                // The dark-status display follows the same delay and offset rule as the other two
                // statuses.
                battleToken.Add(BattleToken.waitTime(0.3f));
                if(!_criticalFlag) { drawDark(battleToken, _defender, 100,  -90 * _rev, -60);}
                else { drawDark(battleToken, _defender, 100,  -120 * _rev, -60); }
            }

        }

        //被弾後の待ち時間
        battleToken.Add(BattleToken.waitTime(0.8f));

        //次戻る時の待ち時間
        battleToken.Add(BattleToken.waitTime(0.8f));
        //エフェクトの削除
        battleToken.Add(BattleToken.effectDestroyAll());
    }

    /// 
    /// 斬撃(武器の属性別)
    ///<param name="_angle">そのままトークンのパラメータに設定。振る角度
    /// 
    public static void zangeki(List<BattleToken> battleToken
                               ,float _angle
                               ,int _attackWeaponEffectId)
    {
        // The chain maps the weapon element to a slash effect id, and _angle passes through
        // unchanged. The branches are tested in order, so the first constant that matches decides
        // the id.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 25));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 51));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 60));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 40));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 81));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 68));
        }
        else
        {
            // Any id that matches none of the six elements, including a weapon with no element,
            // falls back to slash effect 22.
            battleToken.Add(BattleToken.effectZangeki(_angle, 22));
        }
    }

    /// 
    /// 斬撃(武器の属性別)
    ///<param name="_angle">そのままトークンのパラメータに設定。振る角度
    /// 
    public static void zangekiClaw(List<BattleToken> battleToken,
                                float _angle
                                ,int _attackWeaponEffectId)
    {
        // The claw version keeps the same order of element tests but maps every element to a
        // different effect id.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 26));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 57));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 67));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 47));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 89));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectZangeki(_angle, 80));
        }
        else
        {
            // The claw fallback for any unmatched id is effect 23.
            battleToken.Add(BattleToken.effectZangeki(_angle, 23));
        }
    }

    /// 
    /// 大砲ビーム(武器の属性別)
    /// 
    public static void gunBeam(List<BattleToken> battleToken,
                                int _attackAttribute, int _targetId,
                                int _attackWeaponEffectId,float _x, float _y, float _time, bool _backFlag)
    {
        // gunBeam and gunBeamCritical pick the same effect for every element. They differ in the
        // last argument (1.0f against 2.0f) and in the fallback effect (6 against 5).
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            // Every argument except the effect id passes through unchanged. The final 1.0f is the
            // same in every branch of this method.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 37 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 50 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 64 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 46 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 83 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 70 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else
        {
            // Any unmatched id falls back to beam effect 6.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 6 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
    }

    /// <summary>
    /// This method has the same element-to-id table and pass-through arguments as gunBeam, but it
    /// passes 2.0f as the final argument for the six elements.
    /// </summary>
    public static void gunBeamCritical(List<BattleToken> battleToken,
                                int _attackAttribute, int _targetId,
                                int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 37 , _targetId, _x, _y, _time, _backFlag ,2.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 50 , _targetId, _x, _y, _time, _backFlag ,2.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 64 , _targetId, _x, _y, _time, _backFlag ,2.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 46 , _targetId, _x, _y, _time, _backFlag ,2.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 83 , _targetId, _x, _y, _time, _backFlag ,2.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 70 , _targetId, _x, _y, _time, _backFlag ,2.0f ));
        }
        else
        {
            // The critical fallback switches to beam effect 5 and keeps 1.0f as its final
            // argument.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 5 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }

    }

    /// 
    /// ヒットエフェクト(武器の属性別)
    /// 
    public static void hitEffect(List<BattleToken> battleToken
                                , int _attackAttribute, int _targetId
                                , int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {
        // Most elements create a 3D effect at depth 0 on the target. _backFlag has no effect on
        // those branches.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30,  _targetId, _x, _y, 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49,  _targetId, _x, _y, 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58,  _targetId, _x, _y, 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            // Ice is the only element that uses the 2D effectCreate, and so it is the only branch
            // that reads _backFlag.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            // The light effect is placed with y reduced by 110. Every other element uses _y as
            // given.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87,  _targetId, _x, _y - 110, 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78,  _targetId, _x, _y , 0 , _time,1.0f ));
        }
        else
        {
            // Any unmatched id falls back to 3D effect 7 at depth 0.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 7, _targetId, _x, _y, 0 , _time,1.0f ));
        }
    }

    /// 
    /// ヒットエフェクト(武器の属性別)
    /// 
    public static void hitEffectCritical(List<BattleToken> battleToken,
                                int _attackAttribute, int _targetId,
                                int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {

        // This is the deeper variant of hitEffect. Each element has its own depth and height
        // shift: thunder +80, fire +50, light -80 at depth -350, dark +20, and the fallback at
        // depth -250.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            // The critical variant uses the same effect ids as hitEffect, but at depth -450
            // instead of 0.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30,  _targetId, _x, _y, -450 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49,  _targetId, _x, _y + 80, -450 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58,  _targetId, _x, _y + 50, -450 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            // Ice again uses the 2D call, and its final argument rises from 1.0f to 2.0f, where
            // the 3D branches keep 1.0f.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44 , _targetId, _x, _y, _time, _backFlag ,2.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87,  _targetId, _x, _y - 80, -350 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78,  _targetId, _x, _y + 20 , -450 , _time,1.0f ));
        }
        else
        {
            // The critical fallback uses effect 8, not 7.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 8, _targetId, _x, _y, -250,_time,1.0f ));
        }
    }

    /// 
    /// 大砲-ヒットエフェクト(武器の属性別)
    /// 
    public static void zangekiEffect(List<BattleToken> battleToken,
                                int _attackAttribute, int _targetId,
                                int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {

        // For all six elements, this method queues the same tokens as hitEffect. It has no else
        // branch, so an unmatched id appends nothing and leaves the list unchanged.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30,  _targetId, _x, _y , 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49,  _targetId, _x, _y, 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58,  _targetId, _x, _y , 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            // As in the other hit helpers, only ice takes the 2D path and uses _backFlag.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44 , _targetId, _x, _y, _time, _backFlag ,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87,  _targetId, _x, _y  - 110, 0 , _time,1.0f ));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            // The dark branch is the last case, and no fallback follows it.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78,  _targetId, _x, _y , 0 , _time,1.0f ));
        }
    }

    /// 
    /// 見切りエフェクト(武器の属性別)
    /// 
    public static void harpyHitEffect(List<BattleToken> battleToken,
                                int _attackAttribute, int _targetId,
                                int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {

        // For every element, this method queues exactly the same tokens as rogueHitEffect. Only
        // the fallback differs from the other hit helpers: effect 20, 20 units lower, at depth
        // -100.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            // Each element branch queues the same token as the matching branch of hitEffect: the
            // same ids, depth 0, the light effect at y - 110, and ice through the 2D call.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30,  _targetId, _x, _y , 0, _time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49,  _targetId, _x, _y, 0,_time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58,  _targetId, _x, _y , 0,_time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            // Ice takes the 2D path and uses _backFlag, the same as in every sibling helper.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44 , _targetId, _x, _y, _time, _backFlag ,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87,  _targetId, _x, _y - 110, 0,_time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78,  _targetId, _x, _y, 0,_time,1f));
        }
        else
        {
            // Unlike the 3D fallbacks of hitEffect and hitEffectCritical, this one shifts the
            // effect vertically as well as setting its depth.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 20 , _targetId, _x, _y - 20, -100,_time,1f));//ハーピー用の身がわりスキル
        }
    }

    /// 
    /// マッスルスパート(見切りと同じ)
    /// 
    public static void rogueHitEffect(List<BattleToken> battleToken,
                                  int _attackAttribute, int _targetId,
                                  int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {
        // The element branches match harpyHitEffect token for token, so a change to one table has
        // to be made in the other to keep them identical.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30,  _targetId, _x, _y , 0, _time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49,  _targetId, _x, _y, 0,_time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58,  _targetId, _x, _y , 0,_time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
                // Ice uses the 2D path with _backFlag and a final argument of 1f.
                battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44 , _targetId, _x, _y, _time, _backFlag ,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            // Light keeps the same -110 vertical shift as the other non-critical hit helpers.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87,  _targetId, _x, _y - 110, 0,_time,1f));
        }
        else if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78,  _targetId, _x, _y, 0,_time,1f));
        }
        else
        {
            // The fallback is the same as harpyHitEffect's: effect 20 at y - 20 and depth -100.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 20 , _targetId, _x, _y  - 20, -100,_time,1f));//ハーピー用の身がわりスキル
        }
    }
}
