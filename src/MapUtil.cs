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
		int dx = Mathf.Max(0, Mathf.Max(_chip2.x - (_chip1.x + _w1 - 1), _chip1.x - (_chip2.x + _w2 - 1)));
		int dy = Mathf.Max(0, Mathf.Max(_chip2.y - (_chip1.y + _h1 - 1), _chip1.y - (_chip2.y + _h2 - 1)));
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

	// ダメージ: 魔法武器なら魔力-魔法防御、それ以外は力-防御（0以下はガード）
	public static int getAttackDamage(UnitObject _attack, UnitObject _defense, int _hit, int _damageBefore, bool _normalOrder)
	{
		if (checkMagic(_attack))
		{
			return _attack.getParamMagic() - _defense.getParamMagicDefense();
		}
		return _attack.getParamPower() - _defense.getParamDefense();
	}

	// 命中: 基本値+技×2-相手の速さ×2-地形回避（必中スキルなら必ず当たる）
	public static bool checkBattleHitSuccess(UnitObject _attack, UnitObject _defense, int _terrainAvoid, bool _normalOrder)
	{
		if (_attack.checkSkill(SkillTypeDefine.SKILL_TYPE_ATTACK_CERTAINLY_HIT).type == SkillTypeDefine.SKILL_TYPE_ATTACK_CERTAINLY_HIT)
		{
			return true;
		}
		int percent = HIT_BASE + _attack.getParamTechnique() * 2 - _defense.getParamSpeed() * 2 - _terrainAvoid;
		return Util.successCheck(Mathf.Clamp(percent, 0, 100));
	}

	// クリティカル: (技+運)/2-相手の運
	public static bool checkBattleCriticalSuccess(UnitObject _attack, UnitObject _defense, bool _normalOrder)
	{
		int percent = (_attack.getParamTechnique() + _attack.getParamLuck()) / 2 - _defense.getParamLuck();
		return Util.successCheck(Mathf.Clamp(percent, 0, 100));
	}

	// 反応スキル: 与えたダメージの①%を回復する
	public static int checkSkillReflection(UnitObject _attack, UnitObject _defense, int _hit, int _damage)
	{
		SkillMasterData.Data skill = _attack.checkSkill(SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAL_REACTION);
		if (skill.type != SkillTypeDefine.SKILL_TYPE_ATTACK_ENEMY_DEAL_REACTION)
		{
			return 0;
		}
		return _damage * skill.param[0] / 100;
	}

	// 回復量: 魔力、相手の減っているHPまで
	public static int getHealValue(UnitObject _heal, UnitObject _target)
	{
		return Mathf.Min(_heal.getParamMagic(), _target.getParamHpMax() - _target.getParamHpNow());
	}

	// AIが攻撃対象を選ぶときの見込みダメージ
	public static int getAiAttackTargetSerchDamage(UnitObject _attack, UnitObject _defense, bool _normalOrder)
	{
		return Mathf.Max(0, getAttackDamage(_attack, _defense, 1, 0, _normalOrder));
	}
}
