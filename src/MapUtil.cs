/*
 * Static battle and distance rules. getAttackDamage, checkBattleHitSuccess and
 * checkBattleCriticalSuccess read unit parameters and skills, and getWeaponSkillUp adds bonuses
 * from up to two weapon-matched skills. Results from checkSkill count only when the returned
 * data's type equals the type asked for. Hit and critical percentages are clamped to 0..100 before
 * Util.successCheck rolls them.
 */
using UnityEngine;

/// <summary>
/// マップと戦闘の計算: distances on the map, and the battle rules (damage, hit, critical,
/// reflection, heal) worked from the units' parameters.
/// </summary>
public class MapUtil
{
	const int HIT_BASE = 80;		// 命中率の基本値（%）

	// マップチップ間の距離（幅_w、高さ_hのユニットが占める範囲どうし）
	public static int getMapChipDistance(MapChipObject _chip1, int _w1, int _h1, MapChipObject _chip2, int _w2, int _h2)
	{
		// Per axis this is the gap between the two occupied rectangles, or 0 when they overlap: a
		// 2×2 unit at (2,3) and a 1×1 unit at (6,3) give dx 3, dy 0 and distance 3.
		int dx = Mathf.Max(0, Mathf.Max(_chip2.posX - (_chip1.posX + _w1 - 1), _chip1.posX - (_chip2.posX + _w2 - 1)));
		int dy = Mathf.Max(0, Mathf.Max(_chip2.posY - (_chip1.posY + _h1 - 1), _chip1.posY - (_chip2.posY + _h2 - 1)));
		return dx + dy;
	}

	public static int getMapChipDistance(UnitObject _unit1, UnitObject _unit2)
	{
		return getMapChipDistance(_unit1.getNowMapChip(), _unit1.sizeWidth, _unit1.sizeHeight, _unit2.getNowMapChip(), _unit2.sizeWidth, _unit2.sizeHeight);
	}

	static bool checkMagic(UnitObject _unit)
	{
		return _unit.getEquipWeaponType() == BattleManager.WEAPON_TYPE_MAGIC;
	}

	// 武器に合うスキルの上乗せ（_index 1: 攻撃力、2: 命中）: 属性①の攻撃時、武器タイプ①の装備時
	static int getWeaponSkillUp(UnitObject _unit, int _index)
	{
		int value = 0;
		SkillMasterData.Data skill = _unit.checkSkill(SkillTypeDefine.SKILL_TYPE_AT_ATTRIBUTE_SELF_PARAM_UP);
		// param[0] is the matching condition and _index picks the bonus column, so the same skill
		// can add to both attack and hit.
		if (skill.type == SkillTypeDefine.SKILL_TYPE_AT_ATTRIBUTE_SELF_PARAM_UP && skill.param[0] == _unit.getEquipWeaponEffectType())
		{
			value += skill.param[_index];
		}
		skill = _unit.checkSkill(SkillTypeDefine.SKILL_TYPE_EQUIP_ALLY_SELF_UP_ATTACK_HIT);
		if (skill.type == SkillTypeDefine.SKILL_TYPE_EQUIP_ALLY_SELF_UP_ATTACK_HIT && skill.param[0] == _unit.getEquipWeaponType())
		{
			value += skill.param[_index];
		}
		return value;
	}

	// ダメージ: 魔法武器なら魔力-魔法防御、それ以外は力-防御（0以下はガード）。
	// _hit回目の攻撃で発動したスキル: 攻撃力+②、必殺は攻撃力×②、相手のダメージ軽減は②%減
	public static int getAttackDamage(UnitObject _attack, UnitObject _defense, int _hit, int _damageBefore, bool _normalOrder)
	{
		bool magic = checkMagic(_attack);
		int attack = (magic ? _attack.getParamMagic() : _attack.getParamPower()) + getWeaponSkillUp(_attack, 1);
		int rate = 1;
		foreach (SkillMasterData.Data skill in _attack.getSkillBattleTriggerATList(_hit))
		{
			if (skill.type == SkillTypeDefine.SKILL_TYPE_SP)
			{
				rate *= skill.param[1];
			}
			else if (skill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP || skill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN)
			{
				attack += skill.param[1];
			}
		}
		// For example, power 10, a weapon bonus of 2, an SP skill with param[1] 3 and defence 8
		// give 12 × 3 − 8 = 28, and a 50% cut then makes 14. The result can be zero or negative.
		int damage = attack * rate - (magic ? _defense.getParamMagicDefense() : _defense.getParamDefense());
		foreach (SkillMasterData.Data skill in _defense.getSkillBattleTriggerDTList(_hit))
		{
			if (skill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_POWER || skill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_MAGIC || skill.type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE)
			{
				damage = damage * (100 - skill.param[1]) / 100;
			}
		}
		return damage;
	}

	// 命中: 基本値+技×2+武器のスキル+戦闘中の増減-暗闇-相手の速さ×2-地形回避（必中スキルなら必ず当たる）
	public static bool checkBattleHitSuccess(UnitObject _attack, UnitObject _defense, int _terrainAvoid, bool _normalOrder)
	{
		if (_attack.checkSkill(SkillTypeDefine.SKILL_TYPE_ATTACK_CERTAINLY_HIT).type == SkillTypeDefine.SKILL_TYPE_ATTACK_CERTAINLY_HIT)
		{
			return true;
		}
		// For example, technique 10 with no other bonus, defender speed 8 and terrain avoid 20
		// give 80 + 20 − 16 − 20 = 64%.
		int percent = HIT_BASE + _attack.getParamTechnique() * 2 + getWeaponSkillUp(_attack, 2) + _attack.getParamAddHit() - (_attack.darkFlag ? _attack.darkDownHit : 0) - _defense.getParamSpeed() * 2 - _terrainAvoid;
		return Util.successCheck(Mathf.Clamp(percent, 0, 100));
	}

	// クリティカル: (技+運)/2-相手の運
	public static bool checkBattleCriticalSuccess(UnitObject _attack, UnitObject _defense, bool _normalOrder)
	{
		// Uses integer division: technique 12 and luck 6 against luck 4 give 9 − 4 = 5%.
		int percent = (_attack.getParamTechnique() + _attack.getParamLuck()) / 2 - _defense.getParamLuck();
		return Util.successCheck(Mathf.Clamp(percent, 0, 100));
	}

	// 反応スキル: 与えたダメージの①%を回復する。_hit回目に相手の跳ね返しが発動していれば、その②%を受ける
	public static int checkSkillReflection(UnitObject _attack, UnitObject _defense, int _hit, int _damage)
	{
		int value = 0;
		SkillMasterData.Data skill = _attack.checkSkill(SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAL_REACTION);
		if (skill.type == SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAL_REACTION)
		{
			value += _damage * skill.param[0] / 100;
		}
		foreach (SkillMasterData.Data reflection in _defense.getSkillBattleTriggerDTList(_hit))
		{
			if (SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_ATTACK <= reflection.type && reflection.type <= SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE)
			{
				value -= _damage * reflection.param[1] / 100;
			}
		}
		// A positive value means the attacker recovers and a negative one that it takes damage:
		// damage 20 with a 25% reaction and a 50% reflection gives 5 − 10 = −5.
		return value;
	}

	// 回復量: 魔力、相手の減っているHPまで
	public static int getHealValue(UnitObject _heal, UnitObject _target)
	{
		// A target at full HP gets 0.
		return Mathf.Min(_heal.getParamMagic(), _target.getParamHpMax() - _target.getParamHpNow());
	}

	// AIが攻撃対象を選ぶときの見込みダメージ
	public static int getAiAttackTargetSerchDamage(UnitObject _attack, UnitObject _defense, bool _normalOrder)
	{
		// Uses the first hit's triggered skills and treats negative damage as 0.
		return Mathf.Max(0, getAttackDamage(_attack, _defense, 1, 0, _normalOrder));
	}
}
