/*
 * Moves one battle unit each frame from its own state: a timed lerp of x, a steady speed added on
 * top, a timed lerp of the height h, a countdown for one anime cycle, and a countdown that hides
 * the object after dead(). Setters only arm these values. Update advances them and writes (x, y +
 * h) to the local position, so position changes go through the fields and methods rather than the
 * transform.
 */
using UnityEngine;

/// <summary>
/// 戦闘画面のユニット. BattleManager creates one per side and drives it with the tokens: x on
/// the field (the ally stands on the right, the enemy on the left), h the height above its line,
/// timed moves and steady speeds, the anime it plays, and its HP gauge.
/// </summary>
public class BattleUnitObject : MonoBehaviour
{
	public const int ATTRIBUTE_ALLY = 0;
	public const int ATTRIBUTE_ENEMY = 1;
	public const int ATTRIBUTE_ALLY_HEAL = 2;

	const float ANIME_TIME = 0.5f;		// アニメ1回分の長さ
	const float DEAD_TIME = 0.6f;		// 消えるまでの時間
	const float GAUGE_Y = -80f;

	public int attribute;
	public float x;
	public float y;
	public float h;
	public BattleUnitHpGauge hpGauge;
	float speed;
	float animeTime;
	bool animePauseFlag;
	float deadTime;
	float moveTime, moveTimeMax, moveFromX, moveToX;
	float heightTime, heightTimeMax, heightFrom, heightTo;
	SpriteRenderer chara;
	GameObject shadow;
	int charaId;

	void Update()
	{
		float dt = Time.deltaTime;
		if (0f < moveTimeMax)
		{
			moveTime += dt;
			// Mathf.Lerp clamps t to 0..1, so the frame that overshoots lands exactly on moveToX.
			// Moving from 0 to 100 over 0.5 s, t reaches 0.2 after 0.1 s, giving 20.
			x = Mathf.Lerp(moveFromX, moveToX, moveTime / moveTimeMax);
			if (moveTimeMax <= moveTime)
			{
				moveTimeMax = 0f;
			}
		}
		// Speed is added after the lerp. During a timed move the lerp rewrites x each frame, so
		// speed only adds that frame's step; once the move ends, speed accumulates.
		x += speed * dt;
		if (0f < heightTimeMax)
		{
			heightTime += dt;
			h = Mathf.Lerp(heightFrom, heightTo, heightTime / heightTimeMax);
			if (heightTimeMax <= heightTime)
			{
				heightTimeMax = 0f;
			}
		}
		if (!animePauseFlag && 0f < animeTime)
		{
			animeTime -= dt;
		}
		if (0f < deadTime)
		{
			deadTime -= dt;
			if (deadTime <= 0f)
			{
				gameObject.SetActive(false);
			}
		}
		transform.localPosition = new Vector3(x, y + h, 0f);
	}

	//*************************************
	// 戦闘画面に生成する
	public static BattleUnitObject CreateObject(GameObject _parent, int _attribute, int _charaId, float _hp)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/battle_unit"));
		obj.transform.parent = _parent.transform;
		obj.name = "battle_unit_" + _attribute;
		BattleUnitObject unit = obj.GetComponent<BattleUnitObject>();
		unit.attribute = _attribute;
		unit.charaId = _charaId;
		unit.chara = obj.transform.Find("chara").GetComponent<SpriteRenderer>();
		unit.shadow = obj.transform.Find("shadow").gameObject;
		unit.hpGauge = BattleUnitHpGauge.CreateObject(obj, 0f, GAUGE_Y);
		unit.hpGauge.setHpNow(_hp);
		unit.setAnime(DefineData.ANIME_ID_WAIT);
		return unit;
	}
	//*************************************

	public void setAnime(int _animeId)
	{
		animeTime = ANIME_TIME;
		animePauseFlag = false;
		chara.sprite = new Sprite { name = "chara_" + charaId + "_" + _animeId };
	}

	public void setAnimePause(bool _flag)
	{
		animePauseFlag = _flag;
	}

	// 1回分が終わったか、止められているか
	public bool checkAnimeEnd()
	{
		return animeTime <= 0f || animePauseFlag;
	}

	public void setPosition(float _x, float _y)
	{
		x = _x;
		y = _y;
		moveTimeMax = 0f;
	}

	public void setHeight(float _h)
	{
		h = _h;
		heightTimeMax = 0f;
	}

	public void setActiveShadow(bool _flag)
	{
		shadow.SetActive(_flag);
	}

	public void reverseScale()
	{
		Util.set_scale(gameObject, -transform.localScale.x, transform.localScale.y);
	}

	// _time秒で_xへ
	public void moveX(float _x, float _time)
	{
		moveFromX = x;
		moveToX = _x;
		moveTime = 0f;
		moveTimeMax = _time;
		// A non-positive time jumps at once. Update then skips the lerp because moveTimeMax is not
		// above 0, so there is no division by zero.
		if (_time <= 0f)
		{
			x = _x;
		}
	}

	// 毎秒_speedで動き続ける
	public void setSpeed(float _speed)
	{
		speed = _speed;
	}

	// _time秒で高さ_hへ
	public void moveHeight(float _h, float _time)
	{
		heightFrom = h;
		heightTo = _h;
		heightTime = 0f;
		heightTimeMax = _time;
		if (_time <= 0f)
		{
			h = _h;
		}
	}

	// 攻撃を受けて自分の側（味方は右、敵は左）へ飛ばされる
	public void blow(float _distance, float _time, bool _deadFlag)
	{
		// Every attribute but ATTRIBUTE_ENEMY, including ATTRIBUTE_ALLY_HEAL, goes +1. An ally at
		// x 100 blown 50 ends at 150, while an enemy ends at 50.
		float side = (attribute == ATTRIBUTE_ENEMY) ? -1f : 1f;
		moveX(x + _distance * side, _time);
		setAnimePause(_deadFlag);
	}

	public void dead()
	{
		deadTime = DEAD_TIME;
	}
}
