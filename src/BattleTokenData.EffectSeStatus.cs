/*
 * Builds battle presentation sequences by appending BattleToken entries to a list the caller
 * passes in: element hit bursts, breath effects, element sound effects, unit death, status-ailment
 * visuals and a fixed skill label. Every method only appends, so list order is the sequence, and
 * waitTime entries between effects space them apart. The element-dispatching methods test the same
 * six DefineData weapon effect types in the same order. strikerHitEffect_2 and
 * dragonBreathHitEffect reuse, for each element, the effect number of the bursts in
 * strikerHitEffect_1.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleTokenData
{
    //攻撃切り替えを含むエフェクト座標
    public static void strikerHitEffect_1(List<BattleToken> battleToken, int _attackAttribute, int _targetId, int _attackWeaponEffectId, float _direction, float _x, float _y, float _time, bool _backFlag)
    {
        // Each branch queues effects on consecutive ids from _targetId upward, up to _targetId +
        // 3, so the caller must keep those ids free. X offsets are multiplied by _direction:
        // with _direction = -1 the first poison burst lands at _x + 17 instead of _x - 17.
        if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            // Poison: three offset bursts spaced by 0.06, 0.06 and 0.13 seconds (0.25 s in all),
            // then a fourth at exactly (_x, _y) with 0 where the offset bursts pass 450; every
            // burst gets its own SE.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30, _targetId, _x - (_direction * 17), _y - 283, 450, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));
            battleToken.Add(BattleToken.waitTime(0.06f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30, _targetId + 1, _x - (_direction * 169), _y - 57, 450, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));
            battleToken.Add(BattleToken.waitTime(0.06f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30, _targetId + 2, _x + (_direction * 37), _y + 163, 450, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));
            battleToken.Add(BattleToken.waitTime(0.13f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30, _targetId + 3, _x, _y, 0, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            // Thunder uses only three bursts, ids _targetId to _targetId + 2, with waits of 0.13
            // and 0.2 s; the third passes -100 where the first two pass 100.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49, _targetId, _x - (_direction * 56), _y - 164, 100, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER));
            battleToken.Add(BattleToken.waitTime(0.13f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49, _targetId + 1, _x + (_direction * 76), _y + 81, 100, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER));
            battleToken.Add(BattleToken.waitTime(0.2f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49, _targetId + 2, _x - (_direction * 10), _y, -100, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            // Fire has the same timing as thunder (0.13 then 0.2 s); the first burst is offset
            // toward +_direction and the other two toward -_direction.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58, _targetId, _x + (_direction * 46), _y - 196, 200, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
            battleToken.Add(BattleToken.waitTime(0.13f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58, _targetId + 1, _x - (_direction * 112), _y - 62, 200, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
            battleToken.Add(BattleToken.waitTime(0.2f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58, _targetId + 2, _x - (_direction * 19), _y - 82, -200, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            // Ice is the only element branch built with effectCreate instead of effectCreate3D, so
            // it is the only element that passes _backFlag; the first three shards use 0.4f and
            // the last, after a longer 0.15 s wait, uses 0.8f, twice the others.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44, _targetId, _x + (_direction * 69), _y - 64, _time, _backFlag, 0.4f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
            battleToken.Add(BattleToken.waitTime(0.08f));
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44, _targetId + 1, _x + (_direction * 3), _y - 11, _time, _backFlag, 0.4f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
            battleToken.Add(BattleToken.waitTime(0.08f));
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44, _targetId + 2, _x + (_direction * 29), _y + 38, _time, _backFlag, 0.4f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
            battleToken.Add(BattleToken.waitTime(0.15f));
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44, _targetId + 3, _x + (_direction * 20), _y, _time, _backFlag, 0.8f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            // Light y offsets are written relative to _y - 110, the same base as the final burst
            // and the light hit in strikerHitEffect_2; the first burst therefore sits at _y - 41
            // and the second at _y - 451.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87, _targetId, _x + (_direction * 141), _y - 110 + 69, 520, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
            battleToken.Add(BattleToken.waitTime(0.08f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87, _targetId + 1, _x - (_direction * 67), _y - 110 - 341, 520, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
            battleToken.Add(BattleToken.waitTime(0.08f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87, _targetId + 2, _x - (_direction * 131), _y - 110 - 208, 520, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
            battleToken.Add(BattleToken.waitTime(0.15f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87, _targetId + 3, _x, _y - 110, 100, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78, _targetId, _x + (_direction * 121), _y - 339, 600, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_ATK));
            battleToken.Add(BattleToken.waitTime(0.15f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78, _targetId + 1, _x - (_direction * 65), _y - 37, 600, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_ATK));
            battleToken.Add(BattleToken.waitTime(0.15f));
            // This SE and wait have no matching effect, so the third dark burst comes two 0.15 s
            // beats after the second, 0.45 s after the first.
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_ATK));
            battleToken.Add(BattleToken.waitTime(0.15f));
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78, _targetId + 2, _x + (_direction * 32), _y - 30, -100, _time, 1f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_ATK));
        }
        else
        {
            // Any id that matches none of the six elements falls through here: four 2D hits with
            // effect 17 and no SE; the last uses 0.9f against 0.5f for the rest and follows a 0.2
            // s wait, 0.4 s in all.
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 17, _targetId, _x + (_direction * 69), _y - 64, _time, _backFlag, 0.5f, 2));
            battleToken.Add(BattleToken.waitTime(0.1f));
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 17, _targetId + 1, _x + (_direction * 3), _y - 37, _time, _backFlag, 0.5f, 2));
            battleToken.Add(BattleToken.waitTime(0.1f));
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 17, _targetId + 2, _x + (_direction * 55), _y + 29, _time, _backFlag, 0.5f, 2));
            battleToken.Add(BattleToken.waitTime(0.2f));
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 17, _targetId + 3, _x + (_direction * 20), _y, _time, _backFlag, 0.9f, 2));
        }
    }


    //攻撃切り替えを含むエフェクト座標２段階目
    public static void strikerHitEffect_2(List<BattleToken> battleToken, int _attackAttribute, int _targetId, int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {
        // Second stage: one burst at (_x, _y) using the same effect number per element as
        // strikerHitEffect_1, with 0 as the value after _y; this method adds no SE and no wait.
        if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30, _targetId, _x, _y, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49, _targetId, _x, _y, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58, _targetId, _x, _y, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            // Light keeps the 110 shift of its first stage, so this hit lands where the last light
            // burst of strikerHitEffect_1 did.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87, _targetId, _x, _y - 110, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78, _targetId, _x, _y, 0, _time, 1f, 2));
        }
        else
        {
            // The fallback uses effect 20 as a 3D effect at _y - 20, not the 2D effect 17 of the
            // first stage.
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 20, _targetId, _x, _y - 20, -100, _time, 1f, 2));
        }



    }

    //ドラゴンブレスを含むエフェクト座標
    public static void dragonBreath(List<BattleToken> battleToken, int _attackAttribute, int _targetId, int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {
        // Each element maps to a breath effect number distinct from its hit effect (poison 38 here
        // against 30 on hit); an id that matches no element adds nothing, since there is no else
        // branch.
        if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 38, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 48, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 65, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 45, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 82, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 69, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
    }

    //ドラゴンブレスを含むエフェクト座標２段階目
    public static void dragonBreathHitEffect(List<BattleToken> battleToken, int _attackAttribute, int _targetId, int _attackWeaponEffectId, float _x, float _y, float _time, bool _backFlag)
    {
        // Same element table as strikerHitEffect_2, but an unmatched id adds no token instead of
        // falling back to effect 20.
        if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 30, _targetId, _x, _y, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 49, _targetId, _x, _y, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 58, _targetId, _x, _y, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.effectCreate(_attackAttribute, 44, _targetId, _x, _y, _time, _backFlag, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 87, _targetId, _x, _y - 110, 0, _time, 1f, 2));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.effectCreate3D(_attackAttribute, 78, _targetId, _x, _y, 0, _time, 1f, 2));
        }
    }


    /// <summary>
    /// Picks the SE each element uses in strikerHitEffect_1; any other id adds nothing to the list.
    /// </summary>
    public static void effectSe(List<BattleToken> battleToken, int _attackWeaponEffectId, bool _guardFlag)
    {
        // A guarded hit gets no element sound; the method returns before touching the list.
        if (_guardFlag) return;

        if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_ATK));
        }
    }


    /// <summary>
    /// Same element mapping as the three-argument overload, but ids outside the six elements play
    /// defalutSe instead of nothing.
    /// </summary>
    public static void effectSe(List<BattleToken> battleToken, int _attackWeaponEffectId, bool _guardFlag, int defalutSe, float _panStart, float _panEnd, float _panTime, float _panDelay)
    {
        if (_guardFlag) return;

        if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_POISON_ECO));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_THUNDER)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_THUNDER));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_FIRE)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC04));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_ICE)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_ICE));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_LIGHT)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_LIGHT_FLASH));
        }
        else if (_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_DARK)
        {
            battleToken.Add(BattleToken.playSe(SoundManager.SE_DARK_ATK));
        }
        else
        {
            // Pan start, end, time and delay apply only to this fallback, played once; element SEs
            // are queued without pan arguments.
            battleToken.Add(BattleToken.playSe(defalutSe,_panStart,_panEnd,_panTime,_panDelay,SoundManager.PAN_PLAYTYPE.ONCE));
        }
    }

    /// <summary>
    /// Queues two tokens for the given unit, the animation pause before the death token, with no
    /// wait after them.
    /// </summary>
    public static void drawDead(List<BattleToken> battleToken, int _attribute, float waitTime)
    {
        battleToken.Add(BattleToken.animePause(_attribute));
        battleToken.Add(BattleToken.unitDead(_attribute));
    }

    /// <summary>
    /// Brackets poison effect 39 and the poison status token with 0.2 s waits, 0.4 s in total; the
    /// effect gets 1f where other calls pass _time, and false for the back flag.
    /// </summary>
    public static void drawPoison(List<BattleToken> battleToken, int _attribute,int targetId,float dx,float dy)
    {
        battleToken.Add(BattleToken.waitTime(0.2f));
        battleToken.Add(BattleToken.effectCreate(_attribute, 39, targetId, dx, dy, 1f, false, 1f, 2));
        battleToken.Add(BattleToken.drawPoison(_attribute));
        battleToken.Add(BattleToken.waitTime(0.2f));
    }

    /// <summary>
    /// Same 0.2 s bracket as drawPoison, but effect 91 gets 3f where other calls pass _time, and
    /// the status token is drawStun.
    /// </summary>
    public static void drawStan(List<BattleToken> battleToken, int _attribute, int targetId, float dx, float dy)
    {
        battleToken.Add(BattleToken.waitTime(0.2f));
        battleToken.Add(BattleToken.effectCreate(_attribute, 91, targetId, dx, dy, 3f, false, 1f, 2));
        battleToken.Add(BattleToken.drawStun(_attribute));
        battleToken.Add(BattleToken.waitTime(0.2f));
    }

    /// <summary>
    /// Unlike drawPoison and drawStan, only effect 90 is queued between the waits; no status token
    /// is added.
    /// </summary>
    public static void drawDark(List<BattleToken> battleToken, int _attribute, int targetId, float dx, float dy)
    {
        battleToken.Add(BattleToken.waitTime(0.2f));
        battleToken.Add(BattleToken.effectCreate(_attribute, 90, targetId, dx, dy, 3f, false, 1f, 2));
        battleToken.Add(BattleToken.waitTime(0.2f));
    }


    //未実装スキル
    public static void Unimplemented(List<BattleToken> battleToken,int _attackAttribute)
    {
        // Shows a fixed label through the skill-trigger token at 0, 0, then holds the sequence for
        // 2 s.
        battleToken.Add(BattleToken.drawSkillTrigger(_attackAttribute, "未実装", 0, 0));
        battleToken.Add(BattleToken.waitTime(2f));
    }
}
