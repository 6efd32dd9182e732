/*
 * Plays one battle exchange as a script of tokens. Callers reset it with setActive(true), then set
 * slots, HP ratios, damage, drain, classes, weapons and per-strike flags. Next they move to
 * STATE_LOADING_ASSETBUNDLE, which builds the field and units from those settings at once, call
 * dataCommit to turn the settings into tokens, and enter STATE_BATTLE. Update runs the tokens in
 * order, each tagged with its strike, and settles the HP gauges at the end of each strike. The
 * state becomes STATE_BATTLE_END once the tokens run out and no shown gauge is moving, or at once
 * through setSkip.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戦闘画面の管理. GameManager sets the outcome of one exchange (who attacks, the HP before, the
/// damage and drain of each hit, dead/miss/critical/guard and the status of each strike), then
/// dataCommit builds the script with BattleTokenData: the attack, the counter and the two second
/// attacks, each chosen by the striker's class and weapon. STATE_BATTLE plays the tokens frame by
/// frame; the HP gauges follow the hpGauge tokens and end each strike at the HP it leaves.
/// </summary>
public class BattleManager : MonoBehaviour
{
	public const int STATE_NON = 0;
	/// <summary>
	/// setState replaces this with STATE_LOADING_END in the same call, after createField, so
	/// loading finishes at once.
	/// </summary>
	public const int STATE_LOADING_ASSETBUNDLE = 1;
	public const int STATE_LOADING_END = 2;
	public const int STATE_BATTLE = 3;
	public const int STATE_BATTLE_END = 4;

	// 攻撃演出を選ぶ基本クラスID（クラスIDの下1桁を除いたもの）
	public const int CLASS_GUNNER = 1010;
	public const int CLASS_GUNSLINGER = 1020;
	public const int CLASS_WIZARD = 1030;
	public const int CLASS_ROGUE = 1040;
	public const int CLASS_STRIKER = 1050;
	public const int CLASS_HEAVY_ARMOR = 1070;
	public const int CLASS_HEAVY_ARMOR_2 = 1080;
	public const int CLASS_CARBUNCLE = 2010;
	public const int CLASS_REISS = 2020;
	public const int CLASS_ZILANT = 2030;
	public const int CLASS_DRAGON = 2040;
	// 演出を分ける武器種別
	public const int WEAPON_TYPE_GUN = 2;
	public const int WEAPON_TYPE_MAGIC = 3;
	public const int WEAPON_TYPE_LONG_RANGE = 5;

	const float UNIT_X = 300f;				// 味方は右、敵は左に立つ
	const float LABEL_TIME = 1f;			// MISSなどの表示時間
	const float SCENE_CHANGE_TIME = 0.5f;
	const float ZANGEKI_TIME = 0.3f;

	// 戦闘中のエフェクト
	class Effect
	{
		public GameObject obj;
		public float life;
		public float speed;
		public float moveTime, moveTimeMax;
		public Vector3 moveFrom, moveTo;
	}

	/// <summary>
	/// Update does nothing unless this is STATE_BATTLE; clearData resets it to STATE_NON.
	/// </summary>
	int state;
	bool skipFlag;
	// 設定されたデータ（ユニットは BattleUnitObject.ATTRIBUTE_* の番号)
	int attackSlot;
	/// <summary>
	/// 1 - attackSlot after setData, or ATTRIBUTE_ALLY_HEAL after setDataHeal; a strike by one slot
	/// targets the other.
	/// </summary>
	int defenseSlot;
	bool healFlag;
	bool attackEnable;
	bool counterEnable;
	bool attackDouble;
	bool defenseDouble;
	/// <summary>
	/// HP before the exchange per attribute, as a ratio: getHpAfter clamps its results to 0..1, and
	/// clearData starts each entry at 1.
	/// </summary>
	float[] hp = new float[3];
	/// <summary>
	/// Damage taken per attribute; the second index is the hit, 0 for the first attack and its
	/// counter, 1 for the second attack and its counter (strike / 2).
	/// </summary>
	float[,] damage = new float[3, 2];
	/// <summary>
	/// HP a striker regains, indexed like damage and added when that unit strikes.
	/// </summary>
	float[,] drain = new float[3, 2];
	int[] classId = new int[2];
	int[] charaId = new int[2];
	int[] weaponType = new int[2];
	int[] weaponImageId = new int[2];
	int[] weaponEffect = new int[2];
	int[] bgId = new int[2];
	int attributeColor;
	// 攻撃ごと（0: 攻撃、1: 反撃、2: 2回目の攻撃、3: 2回目の反撃）
	bool[] deadFlag = new bool[4];
	bool[] missFlag = new bool[4];
	bool[] criticalFlag = new bool[4];
	bool[] guardFlag = new bool[4];
	int[] abnormalState = new int[4];
	List<string>[] skillNameList = new List<string>[4];
	int[] strikeUnit = new int[4];			// 攻撃するユニット（-1: その攻撃なし)

	// 再生
	List<BattleToken> tokenList = new List<BattleToken>();
	/// <summary>
	/// Tokens before this index have finished.
	/// </summary>
	int tokenIndex;
	/// <summary>
	/// Seconds since the previous token finished; it is reset to 0 after each token, and waitTime
	/// reads it.
	/// </summary>
	float tokenTime;
	/// <summary>
	/// The strike whose tokens are playing; -1 before the first strike and after the last.
	/// </summary>
	int strikeNow = -1;
	BattleUnitObject[] unitList = new BattleUnitObject[3];
	/// <summary>
	/// HP shown per attribute during a strike; hpGauge tokens move it by shares of the hit, and
	/// setHpStrikeEnd snaps it to the exact result.
	/// </summary>
	float[] hpView = new float[3];
	/// <summary>
	/// Live effects keyed by the ID in the creating token's p[0].
	/// </summary>
	Dictionary<int, Effect> effectList = new Dictionary<int, Effect>();
	GameObject field;
	GameObject background;
	GameObject screenFade;
	GameObject screenEffect;
	/// <summary>
	/// Seconds left on the current screen effect; waitEffect passes once this is at or below zero.
	/// </summary>
	float screenEffectTime;
	/// <summary>
	/// Scroll per 1/60 second, which updateField turns into movement per second.
	/// </summary>
	float backgroundSpeed;
	float shakeTime, shakePower;
	Vector3 cameraPos = new Vector3(0f, 0f, 1f);		// x, y, 拡大率
	Vector3 cameraTarget = new Vector3(0f, 0f, 1f);
	/// <summary>
	/// The Lerp factor per second used to move cameraPos toward cameraTarget.
	/// </summary>
	float cameraSpeed;

	void Update()
	{
		if (state != STATE_BATTLE)
		{
			return;
		}
		// Effects, background and camera advance before any token runs this frame.
		float dt = Time.deltaTime;
		updateField(dt);
		tokenTime += dt;
		// Several instant tokens can run in one frame; the loop stops only at a waiting token or
		// at the end of the list.
		while (tokenIndex < tokenList.Count)
		{
			BattleToken token = tokenList[tokenIndex];
			// Tokens are grouped by strike, so a new strike tag marks the start of the next
			// strike.
			if (token.strike != strikeNow)
			{
				startStrike(token.strike);
			}
			// A waiting token returns false and is tried again next frame, with tokenIndex
			// unchanged and tokenTime still growing.
			if (!playToken(token))
			{
				return;
			}
			tokenIndex++;
			tokenTime = 0f;
		}
		// 最後のトークンの後、ゲージが止まったら終わり
		if (0 <= strikeNow)
		{
			// Settles the last strike's HP, as startStrike does for the earlier strikes.
			setHpStrikeEnd(strikeNow);
			strikeNow = -1;
		}
		// Waits until every shown gauge has stopped moving; hidden units got their value at once
		// in setGauge. An empty token list reaches this point on the first frame.
		for (int i = 0; i < unitList.Length; i++)
		{
			if (unitList[i] != null && unitList[i].gameObject.activeInHierarchy && unitList[i].hpGauge.getHendouFlag())
			{
				return;
			}
		}
		setState(STATE_BATTLE_END);
	}

	//*************************************
	// GameManagerから
	public void setActive(bool _flag)
	{
		// Turning the manager on clears the last exchange's settings and field, so every setter
		// must come after this call.
		gameObject.SetActive(_flag);
		if (_flag)
		{
			clearData();
		}
	}

	public void setState(int _state)
	{
		state = _state;
		// createField reads the slots, charaId and hp, so those setters must run before this state
		// is entered.
		if (state == STATE_LOADING_ASSETBUNDLE)
		{
			createField();
			state = STATE_LOADING_END;
		}
		else if (state == STATE_BATTLE)
		{
			// Playback restarts from the first token, so dataCommit must already have filled
			// tokenList.
			tokenIndex = 0;
			tokenTime = 0f;
			strikeNow = -1;
		}
	}

	public bool checkLoadingEnd()
	{
		return state == STATE_LOADING_END;
	}

	public bool checkBattleEnd()
	{
		return state == STATE_BATTLE_END;
	}

	public bool getSkipFlag()
	{
		return skipFlag;
	}

	// 最後の結果まで飛ばす
	public void setSkip()
	{
		// skipFlag stays set until the next setActive(true).
		skipFlag = true;
		for (int i = 0; i < unitList.Length; i++)
		{
			if (unitList[i] != null)
			{
				// Strike 3 covers all four strikes; getHpAfter skips the strikes that do not
				// happen.
				hpView[i] = getHpAfter(i, 3);
				unitList[i].hpGauge.setHpNow(hpView[i]);
				unitList[i].hpGauge.setHpTarget(hpView[i]);
				// Only the living units of this exchange stay shown; a unit at HP 0 after the last
				// strike is hidden.
				unitList[i].gameObject.SetActive(0f < hpView[i] && (i == attackSlot || i == defenseSlot));
			}
		}
		// Ends the battle without running the remaining tokens.
		destroyEffectAll();
		setState(STATE_BATTLE_END);
	}

	/// <summary>
	/// _attribute is the unit that takes the damage: _damage1 comes from the first hit aimed at it,
	/// _damage2 from the second.
	/// </summary>
	public void setHpDamage(int _attribute, float _hpNow, float _damage1, float _damage2)
	{
		hp[_attribute] = _hpNow;
		damage[_attribute, 0] = _damage1;
		damage[_attribute, 1] = _damage2;
	}

	public void setHpDrain(int _attribute, float _drain1, float _drain2)
	{
		drain[_attribute, 0] = _drain1;
		drain[_attribute, 1] = _drain2;
	}

	public void setData(int _attackAttribute, bool _attackEnable, bool _counterEnable)
	{
		attackSlot = _attackAttribute;
		// The defending slot is the other of 0 and 1: attribute 0 gives defense 1, and attribute 1
		// gives defense 0.
		defenseSlot = 1 - _attackAttribute;
		attackEnable = _attackEnable;
		counterEnable = _counterEnable;
	}

	// 回復: 回復する側は味方の位置、回復される側は ATTRIBUTE_ALLY_HEAL の位置
	public void setDataHeal(int _attribute)
	{
		// healFlag makes dataCommit build one placeholder strike instead of the four attacks.
		healFlag = true;
		attackSlot = BattleUnitObject.ATTRIBUTE_ALLY;
		defenseSlot = BattleUnitObject.ATTRIBUTE_ALLY_HEAL;
	}

	public void setAttackData(int _classId, int _charaId)
	{
		classId[0] = _classId;
		charaId[0] = _charaId;
	}

	public void setDefenseData(int _classId, int _charaId)
	{
		classId[1] = _classId;
		charaId[1] = _charaId;
	}

	public void setDataWeapon(int _attackType, int _defenseType, int _attackImageId, int _defenseImageId)
	{
		weaponType[0] = _attackType;
		weaponType[1] = _defenseType;
		weaponImageId[0] = _attackImageId;
		weaponImageId[1] = _defenseImageId;
	}

	public void setDataWeaponEffect(int _attackEffect, int _defenseEffect)
	{
		weaponEffect[0] = _attackEffect;
		weaponEffect[1] = _defenseEffect;
	}

	public void setDoubleAttack(bool _attackDouble, bool _defenseDouble, SkillMasterData.Data _attackSkill, SkillMasterData.Data _defenseSkill)
	{
		attackDouble = _attackDouble;
		defenseDouble = _defenseDouble;
		// Skill names go to strike 2 or 3 only for an enabled second attack whose skill ID is not
		// 0; a skill is read only when its flag is true.
		if (_attackDouble && _attackSkill.id != 0)
		{
			skillNameList[2].Add(_attackSkill.name);
		}
		if (_defenseDouble && _defenseSkill.id != 0)
		{
			skillNameList[3].Add(_defenseSkill.name);
		}
	}

	public void setFirstAttack(SkillMasterData.Data _skill)
	{
		skillNameList[0].Add(_skill.name);
	}

	// 攻撃側の_hit回目の攻撃で発動したスキル
	public void setSkillTriggerAttackAT(int _hit, SkillMasterData.Data _skill)
	{
		// _hit 1 maps to strike 0 and _hit 2 to strike 2, the attacker's strikes.
		skillNameList[(_hit - 1) * 2].Add(_skill.name);
	}

	// 防御側が_hit回目の攻撃を受けて発動したスキル
	public void setSkillTriggerDefenseDT(int _hit, SkillMasterData.Data _skill)
	{
		// Uses the same index as setSkillTriggerAttackAT, so the name shows during the attacker's
		// strike it answers.
		skillNameList[(_hit - 1) * 2].Add(_skill.name);
	}

	public void setSkillTriggerDefenseAT(int _hit, SkillMasterData.Data _skill)
	{
		// _hit 1 maps to strike 1 and _hit 2 to strike 3, the counters.
		skillNameList[(_hit - 1) * 2 + 1].Add(_skill.name);
	}

	public void setSkillTriggerAttackDT(int _hit, SkillMasterData.Data _skill)
	{
		skillNameList[(_hit - 1) * 2 + 1].Add(_skill.name);
	}

	/// <summary>
	/// These flag setters take their arguments in strike order: attack, counter, second attack,
	/// second counter.
	/// </summary>
	public void setDataDead(bool _dead1, bool _dead2, bool _dead3, bool _dead4)
	{
		setFlags(deadFlag, _dead1, _dead2, _dead3, _dead4);
	}

	public void setDataMiss(bool _miss1, bool _miss2, bool _miss3, bool _miss4)
	{
		setFlags(missFlag, _miss1, _miss2, _miss3, _miss4);
	}

	public void setDataCritical(bool _critical1, bool _critical2, bool _critical3, bool _critical4)
	{
		setFlags(criticalFlag, _critical1, _critical2, _critical3, _critical4);
	}

	public void setDataGuard(bool _guard1, bool _guard2, bool _guard3, bool _guard4)
	{
		setFlags(guardFlag, _guard1, _guard2, _guard3, _guard4);
	}

	public void setAbnormalState(int _state1, int _state2, int _state3, int _state4)
	{
		abnormalState[0] = _state1;
		abnormalState[1] = _state2;
		abnormalState[2] = _state3;
		abnormalState[3] = _state4;
	}

	/// <summary>
	/// Index 0 is shown during the attacking side's strikes and 1 during the defending side's;
	/// changeBg swaps to the other.
	/// </summary>
	public void setBackgroundImage(int _attackBgId, int _defenseBgId)
	{
		bgId[0] = _attackBgId;
		bgId[1] = _defenseBgId;
	}

	public void setAttributeColor(int _colorType)
	{
		attributeColor = _colorType;
	}

	// 設定したデータから演出を作る
	public void dataCommit()
	{
		// The script is rebuilt from scratch, so calling again replaces it.
		tokenList.Clear();
		BattleTokenData.setUnitPosition(UNIT_X, 0f, UNIT_X, 0f, UNIT_X, 0f, UNIT_X, 0f);
		if (healFlag)
		{
			// A heal has one strike, by the healer, and its tokens come from the placeholder
			// builder.
			strikeUnit[0] = attackSlot;
			BattleTokenData.Unimplemented(tokenList, attackSlot);
			setStrike(0, 0);
			return;
		}
		// Strikes are added in a fixed order: attack, counter, second attack, second counter. A
		// disabled strike adds no tokens and keeps strikeUnit at -1, so playback and getHpAfter
		// skip it.
		addAttack(0, attackEnable, attackSlot, 0);
		addAttack(1, counterEnable, defenseSlot, 1);
		addAttack(2, attackDouble, attackSlot, 0);
		addAttack(3, defenseDouble, defenseSlot, 1);
	}

	// 中断保存用
	public JSONObject getInterruptData()
	{
		// Keys carry the index in their names, and the hit suffix counts from 1: hp[2] is "hp2"
		// and drain[2,1] is "drain2_2".
		JSONObject data = new JSONObject();
		data.AddField("attackSlot", attackSlot);
		data.AddField("defenseSlot", defenseSlot);
		data.AddField("attributeColor", attributeColor);
		for (int i = 0; i < 3; i++)
		{
			data.AddField("hp" + i, hp[i]);
			data.AddField("damage" + i + "_1", damage[i, 0]);
			data.AddField("damage" + i + "_2", damage[i, 1]);
			data.AddField("drain" + i + "_1", drain[i, 0]);
			data.AddField("drain" + i + "_2", drain[i, 1]);
		}
		for (int i = 0; i < 2; i++)
		{
			data.AddField("classId" + i, classId[i]);
			data.AddField("charaId" + i, charaId[i]);
			data.AddField("weaponType" + i, weaponType[i]);
			data.AddField("weaponImageId" + i, weaponImageId[i]);
			data.AddField("weaponEffect" + i, weaponEffect[i]);
			data.AddField("bgId" + i, bgId[i]);
		}
		for (int i = 0; i < 4; i++)
		{
			data.AddField("strikeUnit" + i, strikeUnit[i]);
			data.AddField("dead" + i, deadFlag[i]);
			data.AddField("miss" + i, missFlag[i]);
			data.AddField("critical" + i, criticalFlag[i]);
			data.AddField("guard" + i, guardFlag[i]);
			data.AddField("abnormal" + i, abnormalState[i]);
		}
		return data;
	}
	//*************************************

	void clearData()
	{
		state = STATE_NON;
		skipFlag = false;
		healFlag = false;
		attackEnable = false;
		counterEnable = false;
		attackDouble = false;
		defenseDouble = false;
		attributeColor = 0;
		for (int i = 0; i < 3; i++)
		{
			// Full HP until setHpDamage gives the real value.
			hp[i] = 1f;
			damage[i, 0] = damage[i, 1] = 0f;
			drain[i, 0] = drain[i, 1] = 0f;
		}
		for (int i = 0; i < 4; i++)
		{
			deadFlag[i] = missFlag[i] = criticalFlag[i] = guardFlag[i] = false;
			abnormalState[i] = DefineData.ABNORMAL_STATE_NON;
			// New lists for each exchange, so skill names from the previous battle do not carry
			// over.
			skillNameList[i] = new List<string>();
			// -1 marks a strike that does not happen unless addAttack sets it.
			strikeUnit[i] = -1;
		}
		tokenList.Clear();
		// 前の戦闘の画面を片付ける
		destroyEffectAll();
		// Labels are created under the field and go with it; the screen effect hangs off this
		// object, so destroyEffectAll removes it instead.
		if (field != null)
		{
			Destroy(field);
		}
		// Cleared so that setSkip and setHpStrikeEnd skip every slot until createField makes new
		// units.
		for (int i = 0; i < unitList.Length; i++)
		{
			unitList[i] = null;
		}
	}

	void setFlags(bool[] _flags, bool _flag1, bool _flag2, bool _flag3, bool _flag4)
	{
		_flags[0] = _flag1;
		_flags[1] = _flag2;
		_flags[2] = _flag3;
		_flags[3] = _flag4;
	}

	// _strike番目の攻撃を加える（_side 0: 攻撃側のデータ、1: 防御側のデータ）
	void addAttack(int _strike, bool _enable, int _attribute, int _side)
	{
		if (!_enable)
		{
			return;
		}
		// Records the striker, so startStrike, getTarget and getHpAfter know who hits whom in this
		// strike.
		strikeUnit[_strike] = _attribute;
		// Tokens appended from here on belong to this strike, and setStrike tags them.
		int start = tokenList.Count;
		bool dead = deadFlag[_strike];
		bool miss = missFlag[_strike];
		bool critical = criticalFlag[_strike];
		bool guard = guardFlag[_strike];
		int abnormal = abnormalState[_strike];
		// _side picks the attacker's (0) or the defender's (1) class and weapon data.
		int effect = weaponEffect[_side];
		int type = weaponType[_side];
		// Integer division drops the last digit: class 1053 becomes 1050 and plays the
		// CLASS_STRIKER tokens.
		int baseClassId = classId[_side] / 10 * 10;
		// Striker, heavy armour and dragon classes also branch on weapon type; a class not listed
		// gets the placeholder tokens.
		if (baseClassId == CLASS_GUNNER)
		{
			BattleTokenData.attackGunner(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_GUNSLINGER)
		{
			BattleTokenData.attackGunslinger(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_WIZARD)
		{
			BattleTokenData.attackWizard(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_ROGUE)
		{
			BattleTokenData.attackRogue(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_STRIKER && type == WEAPON_TYPE_MAGIC)
		{
			BattleTokenData.attackStrikerMagic(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_STRIKER)
		{
			BattleTokenData.attackStrikerPhysics(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if ((baseClassId == CLASS_HEAVY_ARMOR || baseClassId == CLASS_HEAVY_ARMOR_2) && type == WEAPON_TYPE_GUN)
		{
			BattleTokenData.attackHeavyArmorGun(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect, baseClassId);
		}
		else if (baseClassId == CLASS_HEAVY_ARMOR || baseClassId == CLASS_HEAVY_ARMOR_2)
		{
			BattleTokenData.attackHeavyArmorPunch(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_CARBUNCLE)
		{
			BattleTokenData.attackCarbuncle(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_REISS)
		{
			BattleTokenData.attackReiss(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_ZILANT)
		{
			BattleTokenData.attackZilant(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_DRAGON && type == WEAPON_TYPE_LONG_RANGE)
		{
			BattleTokenData.attackDoragonLongRange(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else if (baseClassId == CLASS_DRAGON)
		{
			BattleTokenData.attackDoragon(tokenList, _attribute, dead, miss, critical, guard, abnormal, effect);
		}
		else
		{
			BattleTokenData.Unimplemented(tokenList, _attribute);
		}
		setStrike(start, _strike);
	}

	void setStrike(int _start, int _strike)
	{
		for (int i = _start; i < tokenList.Count; i++)
		{
			tokenList[i].strike = _strike;
		}
	}

	// _strike番目の攻撃までが終わった後のHP
	float getHpAfter(int _attribute, int _strike)
	{
		// Applies each strike up to _strike in order, then clamps. Example: an ally at 0.8 is hit
		// in strike 0 with damage[ally,0] = 0.3 and counters in strike 1 with drain[ally,0] = 0.1,
		// so after strike 1 it stands at 0.6.
		float value = hp[_attribute];
		for (int i = 0; i <= _strike; i++)
		{
			if (strikeUnit[i] < 0)
			{
				continue;
			}
			// A strike targets the other slot of the exchange.
			int target = (strikeUnit[i] == attackSlot) ? defenseSlot : attackSlot;
			if (target == _attribute)
			{
				// The heal target gains the amount stored as damage instead of losing it.
				value += (_attribute == BattleUnitObject.ATTRIBUTE_ALLY_HEAL) ? damage[target, i / 2] : -damage[target, i / 2];
			}
			else if (strikeUnit[i] == _attribute)
			{
				value += drain[_attribute, i / 2];
			}
		}
		// Only the total is clamped, so a running value may pass below 0 or above 1 before the
		// end.
		return Mathf.Clamp01(value);
	}

	void setHpStrikeEnd(int _strike)
	{
		for (int i = 0; i < unitList.Length; i++)
		{
			if (unitList[i] != null)
			{
				hpView[i] = getHpAfter(i, _strike);
				setGauge(i, hpView[i]);
			}
		}
	}

	// 攻撃の始め: 攻撃する側の画面にする
	void startStrike(int _strike)
	{
		// The previous strike's gauges snap to their exact end values before the view changes.
		if (0 <= strikeNow)
		{
			setHpStrikeEnd(strikeNow);
		}
		strikeNow = _strike;
		int striker = strikeUnit[_strike];
		int target = (striker == attackSlot) ? defenseSlot : attackSlot;
		// Strikes by the attacking side show background 0, and strikes by the defending side show
		// background 1.
		setBackground(striker == attackSlot ? 0 : 1);
		// Each strike opens with the target hidden and the striker reset to its side's position,
		// ground height, no speed and the wait animation.
		unitList[target].gameObject.SetActive(false);
		BattleUnitObject unit = unitList[striker];
		unit.gameObject.SetActive(true);
		unit.setPosition(getUnitX(striker), 0f);
		unit.setHeight(0f);
		unit.setSpeed(0f);
		unit.setAnime(DefineData.ANIME_ID_WAIT);
		// The fade and camera of the previous strike are reset, so each strike starts centred at
		// zoom 1.
		screenFade.SetActive(false);
		cameraTarget = cameraPos = new Vector3(0f, 0f, 1f);
	}

	float getUnitX(int _attribute)
	{
		// The ally stands at +300; every other attribute, the heal target included, stands at
		// -300.
		return (_attribute == BattleUnitObject.ATTRIBUTE_ALLY) ? UNIT_X : -UNIT_X;
	}

	int getTarget()
	{
		// Valid only while a strike is playing (strikeNow >= 0).
		return (strikeUnit[strikeNow] == attackSlot) ? defenseSlot : attackSlot;
	}

	void createField()
	{
		field = new GameObject("battle_field");
		field.transform.parent = transform;
		background = new GameObject("battle_bg");
		background.transform.parent = field.transform;
		screenFade = new GameObject("screen_fade");
		screenFade.transform.parent = field.transform;
		screenFade.SetActive(false);
		for (int i = 0; i < unitList.Length; i++)
		{
			// Units exist only for the two slots of this exchange; the third entry stays null,
			// which the loops over unitList check.
			if (i == attackSlot || i == defenseSlot)
			{
				// The attacking slot takes charaId[0] and the defending slot charaId[1].
				unitList[i] = BattleUnitObject.CreateObject(field, i, charaId[i == attackSlot ? 0 : 1], hp[i]);
				unitList[i].setPosition(getUnitX(i), 0f);
				// The gauges begin at the stored HP.
				hpView[i] = hp[i];
			}
		}
		setBackground(0);
	}

	void setBackground(int _index)
	{
		background.name = "battle_bg_" + bgId[_index];
	}

	//*************************************
	// トークンを再生する. 待つトークンは終わるまでfalseを返す
	bool playToken(BattleToken _token)
	{
		float[] p = _token.param;
		// unit is null when the token's unit field holds an effect ID at or beyond the number of
		// unit slots.
		BattleUnitObject unit = (_token.unit < unitList.Length) ? unitList[_token.unit] : null;
		switch (_token.type)
		{
		case "waitTime":
			// Passes once p[0] seconds have gone by since the previous token finished.
			return p[0] <= tokenTime;
		case "waitAnime":
			return unit.checkAnimeEnd();
		case "waitEffect":
			return screenEffectTime <= 0f;
		case "waitEffectMove":
			// Here the token's unit is the effect key and its id the direction mode, with p[0] as
			// an offset from the target's x.
			return checkEffectMove(_token.unit, _token.id, p[0]);
		case "waitUnitMove":
			// id 1 waits for the unit's x to reach p[0] or less; any other id waits for p[0] or
			// more.
			return (_token.id == 1) ? unit.x <= p[0] : p[0] <= unit.x;
		case "playSe":
			if (GlobalData.Get().soundManager != null)
			{
				// The token's unit field carries the pan mode here; without a sound manager the
				// sound is skipped.
				GlobalData.Get().soundManager.playSe(_token.id, p[0], p[1], p[2], p[3], (SoundManager.PAN_PLAYTYPE)_token.unit);
			}
			break;
		case "vibrationStart":
			// No device to vibrate here.
			break;
		case "screenFadeOn":
			screenFade.name = "screen_fade_" + _token.id;
			screenFade.SetActive(_token.flag);
			break;
		case "screenShake":
			// p[0] is the range of the random offset and p[1] the seconds the shake lasts.
			shakePower = p[0];
			shakeTime = p[1];
			break;
		case "cameraMove":
			// p[0] is the zoom and p[1], p[2] the point to centre, stored as (x, y, zoom);
			// cameraMove eases there at speed p[3], while cameraPosition jumps there.
			cameraTarget = new Vector3(p[1], p[2], p[0]);
			cameraSpeed = p[3];
			break;
		case "cameraPosition":
			cameraTarget = cameraPos = new Vector3(p[1], p[2], p[0]);
			break;
		case "changeBg":
			// Shows the background opposite to the one startStrike chose for this striker.
			setBackground(strikeUnit[strikeNow] == attackSlot ? 1 : 0);
			break;
		case "backgroundSpeed":
			backgroundSpeed = p[0];
			break;
		case "sceneChangeOut":
		case "sceneChangeIn":
			// These two last SCENE_CHANGE_TIME; the fade variants take their time from p[0].
			startScreenEffect(_token.type, SCENE_CHANGE_TIME);
			break;
		case "sceneChangeFadeOut":
			startScreenEffect(_token.type + "_" + _token.id, p[0]);
			break;
		case "sceneChangeFadeIn":
			startScreenEffect(_token.type, p[0]);
			break;
		case "effectZangeki":
			startScreenEffect("zangeki_" + _token.id, ZANGEKI_TIME);
			// The slash object stays after its time runs out, because updateField spares names
			// starting with "zangeki_"; effectZangekiFadeOut or the next screen effect removes it.
			screenEffect.transform.localRotation = Quaternion.Euler(0f, 0f, p[0]);
			break;
		case "effectZangekiFadeOut":
			Destroy(screenEffect);
			break;
		case "hpGauge":
			// unit is the attribute that is hit, and p[0] is the share of the hit this token
			// shows.
			setHpGauge(_token.unit, p[0]);
			break;
		case "drawMiss":
			createLabel(_token.unit, "battle_miss", "MISS", 0f, 0f);
			break;
		case "drawGuard":
			createLabel(_token.unit, "battle_guard", "GUARD", 0f, 0f);
			break;
		case "drawCritical":
			createLabel(_token.unit, "battle_critical", "CRITICAL", 0f, 0f);
			break;
		case "drawPoison":
			createLabel(_token.unit, "battle_poison", "POISON", 0f, 0f);
			break;
		case "drawStun":
			createLabel(_token.unit, "battle_stun", "STUN", 0f, 0f);
			break;
		case "drawSkillTrigger":
			createLabel(_token.unit, "battle_skill", _token.text, p[0], p[1]);
			break;
		case "drawSkillTriggerList":
			for (int i = 0; i < skillNameList[strikeNow].Count; i++)
			{
				// Every skill name of the current strike, stacked 40 units apart above the unit.
				createLabel(_token.unit, "battle_skill", skillNameList[strikeNow][i], 0f, 40f * i);
			}
			break;
		case "animePlay":
			unit.setAnime(_token.id);
			break;
		case "animePause":
		case "animeResume":
			unit.setAnimePause(_token.type == "animePause");
			break;
		case "unitActive":
			unit.gameObject.SetActive(_token.flag);
			break;
		case "setActiveShadow":
			unit.setActiveShadow(_token.flag);
			break;
		case "unitPositionX":
			unit.setPosition(p[0], unit.y);
			break;
		case "unitPositionH":
			unit.setHeight(p[0]);
			break;
		case "unitPositionXY":
			unit.setPosition(p[0], p[1]);
			break;
		case "unitScaleReverse":
			unit.reverseScale();
			break;
		case "unitMoveTime":
			unit.moveX(p[0], p[1]);
			break;
		case "unitMoveSpeed":
			unit.setSpeed(p[0]);
			break;
		case "unitJump":
		case "unitLanding":
			unit.moveHeight(p[0], p[1]);
			break;
		case "unitGlide":
			// A glide is relative: x moves by p[1] and height by p[2], with p[0] as the second
			// argument of both moves.
			unit.moveX(unit.x + p[1], p[0]);
			unit.moveHeight(unit.h + p[2], p[0]);
			break;
		case "unitBlow":
			unit.blow(p[0], p[1], _token.flag);
			break;
		case "unitDead":
			unit.dead();
			break;
		case "effectCreate":
			createEffect(_token);
			break;
		case "effectActive":
			// Effect tokens use unit as the effect key and do nothing if no effect has that key.
			if (effectList.ContainsKey(_token.unit))
			{
				effectList[_token.unit].obj.SetActive(_token.flag);
			}
			break;
		case "effectPositionX":
			if (effectList.ContainsKey(_token.unit))
			{
				Transform t = effectList[_token.unit].obj.transform;
				t.localPosition = new Vector3(p[0], t.localPosition.y, t.localPosition.z);
			}
			break;
		case "effectMoveSpeed":
			if (effectList.ContainsKey(_token.unit))
			{
				effectList[_token.unit].speed = p[0];
			}
			break;
		case "effectMoveTime":
			if (effectList.ContainsKey(_token.unit))
			{
				Effect effect = effectList[_token.unit];
				// Starts a timed move from the current spot to (p[0], p[1]) over p[2] seconds,
				// keeping depth; updateField drives it.
				effect.moveFrom = effect.obj.transform.localPosition;
				effect.moveTo = new Vector3(p[0], p[1], effect.moveFrom.z);
				effect.moveTime = 0f;
				effect.moveTimeMax = p[2];
			}
			break;
		case "effectDestroy":
			destroyEffect(_token.unit);
			break;
		case "effectDestroyAll":
			destroyEffectAll();
			break;
		}
		// Every token that does not wait, unknown types included, completes at once.
		return true;
	}

	// エフェクトが対象ユニットのX+_offsetを越えたか（消えていれば越えたとする）
	bool checkEffectMove(int _id, int _mode, float _offset)
	{
		// An effect that is gone or was never created counts as having crossed, so the wait ends.
		if (!effectList.ContainsKey(_id))
		{
			return true;
		}
		float x = effectList[_id].obj.transform.localPosition.x;
		float targetX = unitList[getTarget()].x + _offset;
		// Mode 1 waits for the effect to reach the target's x plus the offset from the right,
		// other modes from the left. Example: a target at -300 with offset 50 in mode 1 ends the
		// wait once the effect's x is -250 or less.
		return (_mode == 1) ? x <= targetX : targetX <= x;
	}

	void setHpGauge(int _attribute, float _ratio)
	{
		int striker = strikeUnit[strikeNow];
		// Strikes 0 and 1 use hit 0, and strikes 2 and 3 use hit 1.
		int hit = strikeNow / 2;
		// hpView itself is not clamped, only the value given to the gauge. Example: damage 0.4
		// shown by two tokens of 0.5 lowers the view by 0.2 each time.
		hpView[_attribute] += ((_attribute == BattleUnitObject.ATTRIBUTE_ALLY_HEAL) ? 1f : -1f) * damage[_attribute, hit] * _ratio;
		// The striker gains the same share of its drain that the target loses of its damage.
		hpView[striker] += drain[striker, hit] * _ratio;
		setGauge(_attribute, Mathf.Clamp01(hpView[_attribute]));
		setGauge(striker, Mathf.Clamp01(hpView[striker]));
	}

	// 隠れているユニットのゲージは動かないので、すぐその値にする
	void setGauge(int _attribute, float _hp)
	{
		unitList[_attribute].hpGauge.setHpTarget(_hp);
		if (!unitList[_attribute].gameObject.activeInHierarchy)
		{
			unitList[_attribute].hpGauge.setHpNow(_hp);
		}
	}

	void createLabel(int _attribute, string _name, string _text, float _x, float _y)
	{
		GameObject obj = new GameObject(_name);
		obj.transform.parent = field.transform;
		BattleUnitObject unit = unitList[_attribute];
		// Labels sit 100 units above the unit plus the given offset, and they are removed after
		// LABEL_TIME seconds.
		obj.transform.localPosition = new Vector3(unit.x + _x, unit.y + 100f + _y, 0f);
		obj.AddComponent<UILabel>().text = _text;
		Destroy(obj, LABEL_TIME);
	}

	void startScreenEffect(string _name, float _time)
	{
		// Only one screen effect exists at a time; a new one replaces the old.
		if (screenEffect != null)
		{
			Destroy(screenEffect);
		}
		screenEffect = new GameObject(_name);
		// Parented to this object rather than to the field, so camera zoom and shake do not move
		// it.
		screenEffect.transform.parent = transform;
		screenEffectTime = _time;
	}

	void createEffect(BattleToken _token)
	{
		float[] p = _token.param;
		// p[0] is the effect key, p[1..3] the position, p[4] the lifetime in seconds and p[5] the
		// scale on both axes; the object's name uses the token's id.
		int id = (int)p[0];
		// A reused key replaces the older effect.
		destroyEffect(id);
		Effect effect = new Effect();
		effect.obj = new GameObject("effect_" + _token.id);
		effect.obj.transform.parent = field.transform;
		effect.obj.transform.localPosition = new Vector3(p[1], p[2], p[3]);
		Util.set_scale(effect.obj, p[5], p[5]);
		effect.life = p[4];
		effectList[id] = effect;
	}

	void destroyEffect(int _id)
	{
		if (effectList.ContainsKey(_id))
		{
			Destroy(effectList[_id].obj);
			effectList.Remove(_id);
		}
	}

	void destroyEffectAll()
	{
		foreach (Effect effect in effectList.Values)
		{
			Destroy(effect.obj);
		}
		effectList.Clear();
		if (screenEffect != null)
		{
			Destroy(screenEffect);
		}
	}

	void updateField(float _dt)
	{
		// Ended effects are collected and removed after the loop, since removing from a Dictionary
		// while enumerating it throws.
		List<int> endList = new List<int>();
		foreach (KeyValuePair<int, Effect> pair in effectList)
		{
			Effect effect = pair.Value;
			Transform t = effect.obj.transform;
			if (0f < effect.moveTimeMax)
			{
				effect.moveTime += _dt;
				// Lerp clamps its factor at 1, so the last frame lands exactly on moveTo.
				t.localPosition = Vector3.Lerp(effect.moveFrom, effect.moveTo, effect.moveTime / effect.moveTimeMax);
				if (effect.moveTimeMax <= effect.moveTime)
				{
					// Zero stops the timed move; the constant speed below still applies.
					effect.moveTimeMax = 0f;
				}
			}
			// Speed is in units per second and adds to any timed move in the same frame.
			t.localPosition += new Vector3(effect.speed * _dt, 0f, 0f);
			effect.life -= _dt;
			if (effect.life <= 0f)
			{
				endList.Add(pair.Key);
			}
		}
		for (int i = 0; i < endList.Count; i++)
		{
			destroyEffect(endList[i]);
		}
		if (0f < screenEffectTime)
		{
			screenEffectTime -= _dt;
			// Slash effects are left in place when their time runs out.
			if (screenEffectTime <= 0f && screenEffect != null && !screenEffect.name.StartsWith("zangeki_"))
			{
				Destroy(screenEffect);
			}
		}
		// 背景のスクロール、画面の揺れ、カメラ
		background.transform.localPosition += new Vector3(backgroundSpeed * 60f * _dt, 0f, 0f);
		// Closes cameraSpeed times dt of the remaining gap each frame, so the camera slows as it
		// nears the target; at 30 frames per second, a speed of 3 closes 10% of the gap each
		// frame.
		cameraPos = Vector3.Lerp(cameraPos, cameraTarget, cameraSpeed * _dt);
		Vector3 shake = Vector3.zero;
		if (0f < shakeTime)
		{
			shakeTime -= _dt;
			// Each frame picks a new random offset within plus or minus shakePower until shakeTime
			// runs out.
			shake = new Vector3(Random.Range(-shakePower, shakePower), Random.Range(-shakePower, shakePower), 0f);
		}
		Util.set_scale(field, cameraPos.z, cameraPos.z);
		// Moves the field so the camera point lands at the centre: camera (100, 0) at zoom 2
		// scales the field by 2 and shifts it to x = -200.
		field.transform.localPosition = new Vector3(-cameraPos.x * cameraPos.z, -cameraPos.y * cameraPos.z, 0f) + shake;
	}
}
