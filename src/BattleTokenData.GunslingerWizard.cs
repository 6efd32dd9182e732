using UnityEngine;
using System.Collections.Generic;

public partial class BattleTokenData
{
    //-------------------------------------------------------
    // 通常攻撃の演出
    //-------------------------------------------------------
    //銃手
    public static void attackGunslinger(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
    {
        //画面の向き設定
        float reverseX = 1.0f;
        // reverseX mirrors horizontal offsets, effect moves and sound pans, and reverseSide
        // mirrors the target's placement after the scene change. Both start at 1 and become -1
        // only for ATTRIBUTE_ENEMY, so any other attribute value keeps the unmirrored layout.
        float reverseSide = 1.0f;
        if(_attribute == BattleUnitObject.ATTRIBUTE_ALLY)
        {
        }
        else if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            reverseX = -1.0f;
            reverseSide = -1.0f;
        }

        //ユニット番号設定
        int baseUnit = _attribute;
        // The two units are indexed as a pair. With _attribute 0 the target is 1, and with 1 it is
        // 0.
        int targetUnit = 1 - _attribute;

        // The class-level positions are laid out from the ally's side. Base values are copied into
        // locals so the enemy case can swap attack and defense slots below without touching the
        // shared fields.
        float attackBaseX = attackUnitX;
        float attackBaseY = attackUnitY;
        float targetBaseX = defenseUnitX;
        float targetBaseY = defenseUnitY;

        float attackBaseX_2 = attackUnitX_2;
        float attackBaseY_2 = attackUnitY_2;
        float targetBaseX_2 = defenseUnitX_2;
        float targetBaseY_2 = defenseUnitY_2;

        // An enemy attacker stands where the defender normally stands and targets the usual
        // attacker slot, so both the first-scene and second-scene (_2) coordinates trade places.
        if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            attackBaseX = defenseUnitX;
            attackBaseY = defenseUnitY;
            targetBaseX = attackUnitX;
            targetBaseY = attackUnitY;

            attackBaseX_2 = defenseUnitX_2;
            attackBaseY_2 = defenseUnitY_2;
            targetBaseX_2 = attackUnitX_2;
            targetBaseY_2 = attackUnitY_2;
        }

        //毒以外は退避して戻す挙動を行う
        bool effectTakeAndBack = true;

        // Only the poison weapon effect clears effectTakeAndBack. That moves the fade-out to just
        // before sceneChangeIn instead of the very end of the sequence.
        if(_attackWeaponEffectId == DefineData.WEAPON_EFFECT_TYPE_POISON)
        {
            effectTakeAndBack = false;
        }

        //攻撃位置へ移動
        battleToken.Add(BattleToken.unitMove(baseUnit, attackBaseX * reverseX, 1.0f));
        // This waits a fixed two seconds after a move queued with 1.0, so the walk into position
        // finishes before the firing starts.
        battleToken.Add(BattleToken.waitTime(2.0f));

        // Every shot in the first scene uses the rifle sound. Hit sounds in the second scene go
        // through effectSe instead.
        int se = SoundManager.SE_ATTACK_RIFLE;

        //通常
        if(_criticalFlag == false)
        {
            //画面暗転
            battleToken.Add(BattleToken.screenFadeOn(true, 0));

            //エネミーを静止
            battleToken.Add(BattleToken.animePlay(1, baseUnit, true));
            // The fire animation plays once to its end, then is paused for 0.3 seconds and
            // resumed. The short hold comes before the shots are spawned.
            battleToken.Add(BattleToken.waitAnime(baseUnit));

            battleToken.Add(BattleToken.animePause(baseUnit));
            battleToken.Add(BattleToken.waitTime(0.3f));
            battleToken.Add(BattleToken.animeResume(baseUnit));
            battleToken.Add(BattleToken.waitAnime(baseUnit));

            //射撃
            //1
            gunBeam(battleToken, baseUnit, 20, _attackWeaponEffectId, -133.0f * reverseX, -40.0f, 0.5f, false);

            // Each beam is spawned near the attacker's muzzle, then sent 2000 units toward the
            // target side. The shot sound pans from reverseX to -reverseX, so it follows the beam
            // across the screen.
            battleToken.Add(BattleToken.effectMove(20, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            // Each shot steps the attacker back 20 units further than the last. With attackBaseX
            // 100 for an ally, the four shots end at 120, 140, 160 and 180.
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 20.0f) * reverseX, 0.5f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            //2
            gunBeam(battleToken, baseUnit, 21, _attackWeaponEffectId, -138.0f * reverseX, -48.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(21, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 40.0f) * reverseX, 0.5f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            //3
            gunBeam(battleToken, baseUnit, 22, _attackWeaponEffectId, -143.0f * reverseX, -40.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(22, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 60.0f) * reverseX, 0.5f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));
            
            //4
            gunBeam(battleToken, baseUnit, 23, _attackWeaponEffectId, -148.0f * reverseX, -48.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(23, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 80.0f) * reverseX, 0.5f));
        }
        //クリティカル
        else
        {
            //画面暗転
            battleToken.Add(BattleToken.screenFadeOn(true, 0));

            //エネミーを静止
            battleToken.Add(BattleToken.animePlay(3, baseUnit, true));
            // The critical pose uses animation 3 instead of 1, and the attacker is held while the
            // flash effect and sound play.
            battleToken.Add(BattleToken.waitAnime(baseUnit));

            battleToken.Add(BattleToken.animePause(baseUnit));
            battleToken.Add(BattleToken.waitTime(0.3f));

            // The flash is effect 0 with sorting 50, offset 35 units in front of the attacker; the
            // paired sound pans to the attacker's side.
            battleToken.Add(BattleToken.effectCreate(baseUnit, 0, 50, -35.0f * reverseX, -10.0f, 0.6f, false, 1.0f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, reverseX * 0.8f, reverseX * 0.8f, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.waitTime(0.6f));
            battleToken.Add(BattleToken.animeResume(baseUnit));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            //射撃
            //1
            gunBeam(battleToken, baseUnit, 24, _attackWeaponEffectId, -133.0f * reverseX, -40.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(24, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            // The critical volley uses its own effect ids 24 to 31, so its beams never share an id
            // with the normal volley's 20 to 23. The first two shots both move the unit back to
            // attackBaseX+20 over 0.7.
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 20.0f) * reverseX, 0.7f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            //2
            gunBeam(battleToken, baseUnit, 25, _attackWeaponEffectId, -138.0f * reverseX, -48.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(25, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 20.0f) * reverseX, 0.7f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            //3
            battleToken.Add(BattleToken.unitMove(baseUnit, 500.0f * reverseX));
            // The unitMove just above passes only an x of 500 with no duration, and the next one
            // passes 0 the same way. They are separated by waitAnime, before the timed slide to
            // attackBaseX+170 that sets up the rapid burst.
            battleToken.Add(BattleToken.waitAnime(baseUnit));
            battleToken.Add(BattleToken.unitMove(baseUnit, 0.0f * reverseX));

            // From here the retreat goes 170, 180, 190, 200 and 210 past attackBaseX. The vertical
            // beam offsets alternate between -66 and -70 for the last four shots.
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 170.0f) * reverseX, 0.7f));

            gunBeam(battleToken, baseUnit, 26, _attackWeaponEffectId, -138.0f * reverseX, -48.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(26, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            gunBeam(battleToken, baseUnit, 27, _attackWeaponEffectId, -138.0f * reverseX, -48.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(27, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            gunBeam(battleToken, baseUnit, 28, _attackWeaponEffectId, -133.0f * reverseX, -66.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(28, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 180.0f) * reverseX, 0.5f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            gunBeam(battleToken, baseUnit, 29, _attackWeaponEffectId, -138.0f * reverseX, -70.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(29, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 190.0f) * reverseX, 0.5f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            gunBeam(battleToken, baseUnit, 30, _attackWeaponEffectId, -143.0f * reverseX, -66.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(30, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 200.0f) * reverseX, 0.5f));

            battleToken.Add(BattleToken.waitAnime(baseUnit));

            gunBeam(battleToken, baseUnit, 31, _attackWeaponEffectId, -148.0f * reverseX, -70.0f, 0.5f, false);

            battleToken.Add(BattleToken.effectMove(31, -2000.0f * reverseX));
            battleToken.Add(BattleToken.playSe(se, reverseX, -reverseX, 0.25f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.unitMove(baseUnit, (attackBaseX + 210.0f) * reverseX, 0.5f));
        }

        // Both branches end with the attacker's animation finished and then paused, so it is
        // frozen while the scene transition runs.
        battleToken.Add(BattleToken.waitAnime(baseUnit));
        battleToken.Add(BattleToken.animePause(baseUnit));

        //シーン移行
        //エフェクト撤去
        battleToken.Add(BattleToken.sceneChangeOut(baseUnit));
        // waitEffect blocks until the scene-change-out effect completes. The background swap and
        // unit toggles below need the screen to be covered first.
        battleToken.Add(BattleToken.waitEffect());

        //背景変更・対象ユニットの入れ替わり
        battleToken.Add(BattleToken.changeBg());

        // The background scroll speed is set to zero so the second scene starts static.
        battleToken.Add(BattleToken.backgroundSpeed(0.0f));

        // Only one unit is active in each scene. The attacker is hidden and the target is shown
        // for the impact scene.
        battleToken.Add(BattleToken.unitActive(baseUnit, false));
        battleToken.Add(BattleToken.unitActive(targetUnit, true));

        //対象ユニットを移動
        battleToken.Add(BattleToken.unitPositionXY(targetUnit, -targetBaseX_2 * reverseSide, targetBaseY_2));
        battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, targetUnit, true));

        // For a poison weapon the fade is lifted here, before the scene fades back in. Every other
        // weapon lifts it after the results near the end.
        if(effectTakeAndBack == false)
        {
            battleToken.Add(BattleToken.screenFadeOn(false, 0));
        }

        // The scene-in effect is keyed to baseUnit, like the scene-out effect above, and
        // waitEffect makes the skill names below wait for it.
        battleToken.Add(BattleToken.sceneChangeIn(baseUnit));
        battleToken.Add(BattleToken.waitEffect());

        //発動スキル名描画
        battleToken.Add(BattleToken.drawSkillTriggerList(targetUnit));

        //発動スキルエフェクト停止
        battleToken.Add(BattleToken.waitTime(0.5f));

        // attackSpeed is the beam speed passed to gunBeam. It stays 1.0 for the normal volley and
        // becomes 3.0 for the critical one.
        float attackSpeed = 1.0f;

        ///攻撃
        //通常
        if(_criticalFlag == false)
        {
            // The four beams start off-screen beyond the target, 300 units apart. With
            // targetBaseX_2 200 they begin at 750, 1050, 1350 and 1650 (times reverseX), so id 40
            // reaches the target first and id 43 last.
            gunBeam(battleToken, baseUnit, 40, _attackWeaponEffectId, (950.0f - targetBaseX_2) *  reverseX, -60.0f, attackSpeed, false);
            gunBeam(battleToken, baseUnit, 41, _attackWeaponEffectId, (1250.0f - targetBaseX_2) * reverseX, -30.0f, attackSpeed, false);
            gunBeam(battleToken, baseUnit, 42, _attackWeaponEffectId, (1550.0f - targetBaseX_2) * reverseX, -65.0f, attackSpeed, false);
            gunBeam(battleToken, baseUnit, 43, _attackWeaponEffectId, (1850.0f - targetBaseX_2) * reverseX, -25.0f, attackSpeed, false);

            // All four beams are moved 3000 units in the same direction at once, and their
            // staggered starts create the spacing of the hits.
            battleToken.Add(BattleToken.effectMove(40, -3000.0f * reverseX));
            battleToken.Add(BattleToken.effectMove(41, -3000.0f * reverseX));
            battleToken.Add(BattleToken.effectMove(42, -3000.0f * reverseX));
            battleToken.Add(BattleToken.effectMove(43, -3000.0f * reverseX));

            //当たり挙動
            //回避
            if(_missFlag == true)
            {
                // A miss shows its result after only 0.01 seconds and never waits on or destroys
                // beams 40 to 43, so they keep travelling and are cleared by effectDestroyAll at
                // the end.
                battleToken.Add(BattleToken.waitTime(0.01f));

                battleToken.Add(BattleToken.drawMiss(targetUnit));
                battleToken.Add(BattleToken.playSe(SoundManager.SE_BATTLE_MISS, -reverseX, -reverseX, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, targetUnit, true));
            }
            //防御
            else if(_guardFlag == true)
            {
                //四発目
                if(0.0f < reverseX)
                {
                    // The second argument to waitEffectMove is 1 when reverseX is positive and 2
                    // otherwise, paired with the direction the beam travels. The third is the x to
                    // wait for. For a guard these are fixed offsets of 0, -30, -60 and -90 (times
                    // reverseX), not tied to targetBaseX_2.
                    battleToken.Add(BattleToken.waitEffectMove(40, 1, (int)(0.0f * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(40, 2, (int)(0.0f * reverseX)));
                }
                // Only the first blocked beam creates a hit effect (id 44) and plays the recoil
                // animation. The later ones just destroy the beam, nudge the target and play the
                // guard sound.
                hitEffect(battleToken, baseUnit, 44, _attackWeaponEffectId, -targetBaseX_2 * reverseX, -60.0f, 2.0f, false);

                battleToken.Add(BattleToken.waitTime(0.01f));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, targetUnit, true));

                battleToken.Add(BattleToken.effectDestroy(40));
                // Each blocked beam pushes the target back 15 units more. With targetBaseX_2 200
                // for an ally attacker the target goes to -215, -230, -245 and -260.
                battleToken.Add(BattleToken.unitMove(targetUnit, -(targetBaseX_2 + 15.0f) * reverseX, 0.2f));
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -reverseX, -reverseX, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));

                //三発目
                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(41, 1, (int)(-30.0f * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(41, 2, (int)(-30.0f * reverseX)));
                }
                // The beam is destroyed right after its wait, so it disappears at the target
                // instead of flying on.
                battleToken.Add(BattleToken.effectDestroy(41));
                battleToken.Add(BattleToken.unitMove(targetUnit, -(targetBaseX_2 + 30.0f) * reverseX, 0.2f));
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -reverseX, -reverseX, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));

                //二発目
                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(42, 1, (int)(-60.0f * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(42, 2, (int)(-60.0f * reverseX)));
                }
                battleToken.Add(BattleToken.effectDestroy(42));
                battleToken.Add(BattleToken.unitMove(targetUnit, -(targetBaseX_2 + 45.0f) * reverseX, 0.2f));
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -reverseX, -reverseX, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));

                //一発目
                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(43, 1, (int)(-90.0f * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(43, 2, (int)(-90.0f * reverseX)));
                }
                battleToken.Add(BattleToken.effectDestroy(43));
                battleToken.Add(BattleToken.unitMove(targetUnit, -(targetBaseX_2 + 60.0f) * reverseX, 0.2f));
                battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -reverseX, -reverseX, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));

                //演出
                battleToken.Add(BattleToken.drawGuard(targetUnit));
                battleToken.Add(BattleToken.effectCreate(targetUnit, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER, 0.0f * reverseX, -50.0f, 1.0f, false, 1.0f, 2));
            }
            //命中
            else
            {
                //四発目
                if(0.0f < reverseX)
                {
                    // On a hit each beam is awaited at the target's x plus 35 per earlier hit:
                    // targetBaseX_2, +35, +70 and +105. This tracks the target as each unitBlow
                    // knocks it back.
                    battleToken.Add(BattleToken.waitEffectMove(40, 1, (int)(-targetBaseX_2 * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(40, 2, (int)(-targetBaseX_2 * reverseX)));
                }
                // Hit effects 50 to 53 are placed at the same x the matching beam was awaited at,
                // with y alternating between about -60 and -30.
                hitEffect(battleToken, baseUnit, 50, _attackWeaponEffectId, -targetBaseX_2 * reverseX, -60.0f, 2.0f, false);

                battleToken.Add(BattleToken.effectDestroy(40));
                // _guardFlag is always false on this path, since guarded attacks took the branch
                // above.
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                // Each of the four hits passes 0.25 to hpGauge, which sums to 1.0 over the volley.
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.25f));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, targetUnit, true));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                //三発目
                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(41, 1, (int)(-(targetBaseX_2 + 35.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(41, 2, (int)(-(targetBaseX_2 + 35.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 51, _attackWeaponEffectId, -(targetBaseX_2 + 35.0f) * reverseX, -30.0f, 2.0f, false);

                battleToken.Add(BattleToken.effectDestroy(41));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.25f));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                //二発目
                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(42, 1, (int)(-(targetBaseX_2 + 70.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(42, 2, (int)(-(targetBaseX_2 + 70.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 52, _attackWeaponEffectId, -(targetBaseX_2 + 70.0f) * reverseX, -70.0f, 2.0f, false);

                battleToken.Add(BattleToken.effectDestroy(42));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.25f));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, targetUnit, true));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                //一発目
                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(43, 1, (int)(-(targetBaseX_2 + 105.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(43, 2, (int)(-(targetBaseX_2 + 105.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 53, _attackWeaponEffectId, -(targetBaseX_2 + 105.0f) * reverseX, -30.0f, 2.0f, false);

                battleToken.Add(BattleToken.effectDestroy(43));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.25f));
                // Only the last blow receives _deadFlag, so the earlier blows play the same way
                // whether or not the target dies.
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, _deadFlag));
            }
        }
        //クリティカル
        else
        {
            // The critical volley fires eight beams, ids 40 to 47, at three times the normal
            // speed.
            attackSpeed = 3.0f;

            for(int i = 0; i < 8; i++)
            {
                // Start x simplifies to 1000 - targetBaseX_2 + 260*i. With targetBaseX_2 200 this
                // gives 800 for i 0 up to 2620 for i 7. Each y is -30 minus a random float in [1,
                // 30], so between -60 and -31.
                gunBeam(battleToken, baseUnit, 40 + i, _attackWeaponEffectId, (1000.0f - 10.0f * i - targetBaseX_2 + 270.0f * i) *  reverseX, -30.0f - Random.Range(1.0f, 30.0f), attackSpeed, false);
                battleToken.Add(BattleToken.effectMove(40 + i, -3000.0f * reverseX));
            }

            if(_guardFlag == true)
            {
                for(int i = 0; i < 8; i++)
                {
                    if(0.0f < reverseX)
                    {
                        // When guarded, beam i is awaited 20*i units past the target's x, and each
                        // block pushes the target to -(targetBaseX_2 + 40 + 20*i) times reverseX,
                        // 40 to 180 units back.
                        battleToken.Add(BattleToken.waitEffectMove(40 + i, 1, (int)(-(targetBaseX_2 + 20.0f * i) * reverseX)));
                    }
                    else
                    {
                        battleToken.Add(BattleToken.waitEffectMove(40 + i, 2, (int)(-(targetBaseX_2 + 20.0f * i) * reverseX)));
                    }

                    // Only the first blocked beam makes a hit effect (id 50) and plays the recoil
                    // animation. The rest only play the guard sound and add guard effects.
                    if(i == 0)
                    {
                        hitEffect(battleToken, baseUnit, 50, _attackWeaponEffectId, -targetBaseX_2 * reverseX, -60.0f, 2.0f, false);
                        battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE2_SMALL2, targetUnit, true));
                    }

                    battleToken.Add(BattleToken.playSe(SoundManager.SE_GUARD, -reverseX, -reverseX, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
                    battleToken.Add(BattleToken.effectDestroy(40 + i));
                    // Each guard effect gets sorting number EFFECT_SORTING_NUMBER + i and sits
                    // 20*i units further along, so the eight effects stack visibly instead of
                    // overlapping at one point.
                    battleToken.Add(BattleToken.effectCreate(targetUnit, DefineData.EFFECT_TYPE_GUARD, DefineData.EFFECT_SORTING_NUMBER + i, -20.0f * reverseX * i, -50.0f, 1.0f, false, 1.0f, 2));
                    battleToken.Add(BattleToken.unitMove(targetUnit, (-targetBaseX_2 - 40.0f - 20.0f * i) * reverseX, 0.2f));
                }

                battleToken.Add(BattleToken.drawGuard(targetUnit));
            }
            else
            {
                if(0.0f < reverseX)
                {
                    // The critical hits wait 30 units apart, at targetBaseX_2 + 30*i for ids 40 to
                    // 47, and hit effects 50 to 57 follow the same offsets.
                    battleToken.Add(BattleToken.waitEffectMove(40, 1, (int)(-targetBaseX_2 * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(40, 2, (int)(-targetBaseX_2 * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 50, _attackWeaponEffectId, -targetBaseX_2 * reverseX, -60.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(40));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                // The first seven hits each pass 0.1 to hpGauge and the last passes 0.3, so the
                // eight hits also total 1.0.
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.1f));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, targetUnit, true));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(41, 1, (int)(-(targetBaseX_2 + 30.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(41, 2, (int)(-(targetBaseX_2 + 30.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 51, _attackWeaponEffectId, -(targetBaseX_2 + 30.0f) * reverseX, -30.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(41));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.1f));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(42, 1, (int)(-(targetBaseX_2 + 60.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(42, 2, (int)(-(targetBaseX_2 + 60.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 52, _attackWeaponEffectId, -(targetBaseX_2 + 60.0f) * reverseX, -60.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(42));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.1f));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, targetUnit, true));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(43, 1, (int)(-(targetBaseX_2 + 90.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(43, 2, (int)(-(targetBaseX_2 + 90.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 53, _attackWeaponEffectId, -(targetBaseX_2 + 90.0f) * reverseX, -30.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(43));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.1f));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(44, 1, (int)(-(targetBaseX_2 + 120.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(44, 2, (int)(-(targetBaseX_2 + 120.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 54, _attackWeaponEffectId, -(targetBaseX_2 + 120.0f) * reverseX, -60.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(44));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.1f));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, targetUnit, true));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(45, 1, (int)(-(targetBaseX_2 + 150.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(45, 2, (int)(-(targetBaseX_2 + 150.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 55, _attackWeaponEffectId, -(targetBaseX_2 + 150.0f) * reverseX, -30.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(45));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.1f));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(46, 1, (int)(-(targetBaseX_2 + 180.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(46, 2, (int)(-(targetBaseX_2 + 180.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 56, _attackWeaponEffectId, -(targetBaseX_2 + 180.0f) * reverseX, -60.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(46));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.1f));
                battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_DAMAGE, targetUnit, true));
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 30.0f, false));

                if(0.0f < reverseX)
                {
                    battleToken.Add(BattleToken.waitEffectMove(47, 1, (int)(-(targetBaseX_2 + 210.0f) * reverseX)));
                }
                else
                {
                    battleToken.Add(BattleToken.waitEffectMove(47, 2, (int)(-(targetBaseX_2 + 210.0f) * reverseX)));
                }
                hitEffect(battleToken, baseUnit, 57, _attackWeaponEffectId, -(targetBaseX_2 + 210.0f) * reverseX, -30.0f, 1.0f, false);

                battleToken.Add(BattleToken.effectDestroy(47));
                effectSe(battleToken, _attackWeaponEffectId, _guardFlag, SoundManager.SE_IMPACT, -reverseX * 0.8f, -reverseX, 0.7f, 0.0f);
                battleToken.Add(BattleToken.hpGauge(targetUnit, 0.3f));
                // The final blow uses 50 instead of 30 for its fourth value and is the only one
                // given _deadFlag.
                battleToken.Add(BattleToken.unitBlow(targetUnit, 30.0f, 0.2f, 1, 50.0f, _deadFlag));
            }

            //クリティカル演出
            if((_criticalFlag == true) && (_guardFlag == false))
            {
                // Inside this branch _criticalFlag is already true, so the test comes down to
                // _guardFlag. A guarded critical shows the guard text and never the critical text.
                battleToken.Add(BattleToken.waitTime(0.2f));
                battleToken.Add(BattleToken.drawCritical(targetUnit));
            }
        }

        // This pause applies to every outcome (miss, guard or hit) before death or status is
        // shown.
        battleToken.Add(BattleToken.waitTime(0.4f));

        //死亡時
        if(_deadFlag == true)
        {
            // drawDead is given 0.6, and the wait that follows also lasts 0.6 so its display
            // finishes before the closing fade.
            drawDead(battleToken, targetUnit, 0.6f);

            battleToken.Add(BattleToken.waitTime(0.6f));
        }
        //生存時
        else
        {
            // A surviving target returns to its wait animation before any status ailment is drawn.
            // A dead target gets no ailment display even when _abnormalStateId is set.
            battleToken.Add(BattleToken.waitTime(0.2f));
            battleToken.Add(BattleToken.animePlay(DefineData.ANIME_ID_WAIT, targetUnit, true));

            //状態変化あり
            if(_abnormalStateId == DefineData.ABNORMAL_STATE_POISON)
            {
                battleToken.Add(BattleToken.waitTime(0.2f));

                //通常
                if(_criticalFlag == false)
                {
                    // Ailment icons use effect id 100 in every case. The x offset is -125 after a
                    // normal volley and -155 after a critical, where the target ends up knocked
                    // back further.
                    drawPoison(battleToken, targetUnit, 100, -125.0f * reverseX, -60.0f);
                }
                //クリティカル
                else
                {
                    drawPoison(battleToken, targetUnit, 100, -155.0f * reverseX, -60.0f);
                }
            }
            else if(_abnormalStateId == DefineData.ABNORMAL_STATE_STAN)
            {
                battleToken.Add(BattleToken.waitTime(0.2f));

                //通常
                if(_criticalFlag == false)
                {
                    drawStan(battleToken, targetUnit, 100, -125.0f * reverseX, -60.0f);
                }
                //クリティカル
                else
                {
                    drawStan(battleToken, targetUnit, 100, -155.0f * reverseX, -60.0f);
                }
            }
            else if(_abnormalStateId == DefineData.ABNORMAL_STATE_DARK)
            {
                battleToken.Add(BattleToken.waitTime(0.2f));

                //通常
                if(_criticalFlag == false)
                {
                    drawDark(battleToken, targetUnit, 100, -125.0f * reverseX, -60.0f);
                }
                //クリティカル
                else
                {
                    drawDark(battleToken, targetUnit, 100, -155.0f * reverseX, -60.0f);
                }
            }
        }

        // The two 0.8 waits bracket the fade-out for non-poison weapons. Poison already lifted the
        // fade earlier, so for it this is just 1.6 seconds of pause.
        battleToken.Add(BattleToken.waitTime(0.8f));
        if(effectTakeAndBack == true)
        {
            battleToken.Add(BattleToken.screenFadeOn(false, 0));
        }
        battleToken.Add(BattleToken.waitTime(0.8f));
        // Clearing all effects at the end also removes anything not explicitly destroyed, such as
        // beams left flying after a miss.
        battleToken.Add(BattleToken.effectDestroyAll());
    }

    //魔術師の演出
    public static void attackWizard(List<BattleToken> battleToken, int _attribute, bool _deadFlag, bool _missFlag, bool _criticalFlag, bool _guardFlag, int _abnormalStateId, int _attackWeaponEffectId)
    {
        //画面の向き設定
        float reverseX = 1.0f;
        // Same side mirroring and slot swap as the gunslinger, so an enemy wizard casts from the
        // defender slot with x offsets and pans reversed.
        float reverseSide = 1.0f;
        if(_attribute == BattleUnitObject.ATTRIBUTE_ALLY)
        {
        }
        else if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            reverseX = -1.0f;
            reverseSide = -1.0f;
        }

        //ユニット番号設定
        int baseUnit = _attribute;
        // The target index is computed the same way as for the gunslinger, though the wizard's own
        // tokens below act only on baseUnit.
        int targetUnit = 1 - _attribute;

        // Of these positions only attackBaseX and attackBaseY are read below; everything else is
        // left to attackMagic.
        float attackBaseX = attackUnitX;
        float attackBaseY = attackUnitY;
        float targetBaseX = defenseUnitX;
        float targetBaseY = defenseUnitY;

        float attackBaseX_2 = attackUnitX_2;
        float attackBaseY_2 = attackUnitY_2;
        float targetBaseX_2 = defenseUnitX_2;
        float targetBaseY_2 = defenseUnitY_2;

        if(_attribute == BattleUnitObject.ATTRIBUTE_ENEMY)
        {
            attackBaseX = defenseUnitX;
            attackBaseY = defenseUnitY;
            targetBaseX = attackUnitX;
            targetBaseY = attackUnitY;

            attackBaseX_2 = defenseUnitX_2;
            attackBaseY_2 = defenseUnitY_2;
            targetBaseX_2 = attackUnitX_2;
            targetBaseY_2 = attackUnitY_2;
        }

        //攻撃位置へ移動
        battleToken.Add(BattleToken.unitMove(baseUnit, attackBaseX * reverseX, 1.0f));
        battleToken.Add(BattleToken.waitTime(2.0f));

        //チャージモーション
        battleToken.Add(BattleToken.animePlay(23, baseUnit, true));
        // Animation 23 is the charge pose, and the 0.3 second wait lets it start before the hop.
        battleToken.Add(BattleToken.waitTime(0.3f));

        //ジャンプ
        battleToken.Add(BattleToken.unitJump(baseUnit, 40.0f, 0.1f));
        // The hop rises 40 units over 0.1 seconds and lands over 0.1, with matching waits, so the
        // first magic sound plays as the wizard touches down.
        battleToken.Add(BattleToken.waitTime(0.1f));
        battleToken.Add(BattleToken.unitLanding(baseUnit, 0.1f));
        battleToken.Add(BattleToken.waitTime(0.1f));
        battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC00, reverseX * 0.9f, reverseX * 0.9f, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));

        battleToken.Add(BattleToken.waitTime(0.3f));
        // The second magic sound uses LOOP_BACK panning from reverseX to -reverseX. It starts
        // before waitAnime, so it overlaps the rest of the charge animation.
        battleToken.Add(BattleToken.playSe(SoundManager.SE_MAGIC01, reverseX, -reverseX, 0.18f, 0.0f, SoundManager.PAN_PLAYTYPE.LOOP_BACK));

        // The screen darkens only after the charge animation ends, so the jump and charge are seen
        // at normal brightness.
        battleToken.Add(BattleToken.waitAnime(baseUnit));

        //画面暗転
        battleToken.Add(BattleToken.screenFadeOn(true, 0));

        //通常
        if(_criticalFlag == false)
        {
            //実行
            battleToken.Add(BattleToken.animePlay(1, baseUnit, true));
            // In the normal cast the cast sound is timed 1.6 seconds into animation 1. waitAnime
            // then holds until the cast finishes.
            battleToken.Add(BattleToken.waitTime(1.6f));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, reverseX * 0.8f, -reverseX * 0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.waitAnime(baseUnit));
        }
        //クリティカル
        else
        {
            //実行
            battleToken.Add(BattleToken.animePlay(3, baseUnit, true));
            battleToken.Add(BattleToken.waitAnime(baseUnit));

            // The critical cast is frozen at the end of animation 3 while the flash plays, then
            // resumed.
            battleToken.Add(BattleToken.animePause(baseUnit));

            // The flash is placed vertically from attackBaseY plus 67, unlike the gunslinger's
            // fixed offset, and uses scale 2.0 instead of 0.6.
            battleToken.Add(BattleToken.effectCreate(baseUnit, 0, 50, -53.0f * reverseX, attackBaseY + 67.0f, 2.0f, false, 1.0f, 2));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_PIKAN, reverseX * 0.8f, reverseX * 0.8f, 0.0f, 0.0f, SoundManager.PAN_PLAYTYPE.ONCE));
            battleToken.Add(BattleToken.waitTime(0.6f));

            // After resuming, a 0.6 second wait delays the cast sound, so it lands later than in
            // the normal cast.
            battleToken.Add(BattleToken.animeResume(baseUnit));
            battleToken.Add(BattleToken.waitTime(0.6f));
            battleToken.Add(BattleToken.playSe(SoundManager.SE_SYUWA_2, reverseX * 0.8f, -reverseX * 0.8f, 0.4f, 0.1f, SoundManager.PAN_PLAYTYPE.ONCE));
            // Every outcome flag is passed unchanged to attackMagic, which lays out the
            // projectile, result, death, status and ending tokens after these.
            battleToken.Add(BattleToken.waitAnime(baseUnit));
        }

        //魔法攻撃の演出
        attackMagic(battleToken, _attribute, _deadFlag, _missFlag, _criticalFlag, _guardFlag, _abnormalStateId, _attackWeaponEffectId);
    }
}
