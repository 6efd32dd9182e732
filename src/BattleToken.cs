/*
 * Packs each battle step into one token through Create, so every kind has a fixed slot layout that
 * readers decode by position. Slots are reused: effect tokens put the effect id in unit, playSe
 * puts its pan play type there, and modes, counts and fade or effect types go in id. The
 * overloaded unitMove and effectMove pairs produce different type strings, while effectCreate and
 * effectCreate3D share one. Integer arguments placed in param become float.
 */
using UnityEngine;

/// <summary>
/// 戦闘演出の1ステップ. BattleTokenData builds lists of these with the factories below, and
/// BattleManager plays them in order. Each factory keeps its arguments: the unit (or effect id) in
/// unit, an id in id, a switch in flag and the numbers in param.
/// </summary>
public class BattleToken : BT_Base
{
	/// <summary>
	/// _param is a params array, so each factory call builds a fresh array from its listed values;
	/// a call with no trailing values stores an empty array, not null.
	/// </summary>
	static BattleToken Create(string _type, int _unit, int _id, bool _flag, params float[] _param)
	{
		BattleToken token = new BattleToken();
		token.type = _type;
		token.unit = _unit;
		token.id = _id;
		token.flag = _flag;
		token.param = _param;
		return token;
	}

	//---------------------------------------------------------
	// 待ち
	public static BattleToken waitTime(float _time) { return Create("waitTime", 0, 0, false, _time); }
	public static BattleToken waitAnime(int _unit) { return Create("waitAnime", _unit, 0, false); }
	public static BattleToken waitEffect() { return Create("waitEffect", 0, 0, false); }
	// _mode 1: エフェクトのXが対象ユニットのX+_offset以下になるまで、2: 以上になるまで
	public static BattleToken waitEffectMove(int _effectId, int _mode, int _offset) { return Create("waitEffectMove", _effectId, _mode, false, _offset); }
	// _mode 1: ユニットのXが_x以下になるまで、2: 以上になるまで
	public static BattleToken waitUnitMove(int _unit, int _mode, float _x) { return Create("waitUnitMove", _unit, _mode, false, _x); }

	//---------------------------------------------------------
	// サウンド、画面
	public static BattleToken playSe(int _seId, float _panStart = 0f, float _panEnd = 0f, float _panTime = 0f, float _panDelay = 0f, SoundManager.PAN_PLAYTYPE _type = SoundManager.PAN_PLAYTYPE.ONCE)
	{
		// The pan play type becomes an int in unit, the sound id goes in id, and param holds pan
		// start, end, time and delay; playSe(7) gives unit (int)ONCE, id 7 and param {0, 0, 0, 0}.
		return Create("playSe", (int)_type, _seId, false, _panStart, _panEnd, _panTime, _panDelay);
	}
	public static BattleToken vibrationStart(float _time) { return Create("vibrationStart", 0, 0, false, _time); }
	public static BattleToken screenFadeOn(bool _on, int _type) { return Create("screenFadeOn", 0, _type, _on); }
	/// <summary>
	/// The count travels in id, while power and time go in param[0] and param[1].
	/// </summary>
	public static BattleToken screenShake(float _power, float _time, int _count) { return Create("screenShake", 0, _count, false, _power, _time); }
	/// <summary>
	/// param holds scale, x, y and speed; cameraPosition uses the same first three positions.
	/// </summary>
	public static BattleToken cameraMove(float _scale, float _x, float _y, float _speed) { return Create("cameraMove", 0, 0, false, _scale, _x, _y, _speed); }
	public static BattleToken cameraPosition(float _scale, float _x, float _y) { return Create("cameraPosition", 0, 0, false, _scale, _x, _y); }
	public static BattleToken changeBg() { return Create("changeBg", 0, 0, false); }
	public static BattleToken backgroundSpeed(float _speed) { return Create("backgroundSpeed", 0, 0, false, _speed); }
	public static BattleToken sceneChangeOut(int _unit) { return Create("sceneChangeOut", _unit, 0, false); }
	public static BattleToken sceneChangeIn(int _unit) { return Create("sceneChangeIn", _unit, 0, false); }
	public static BattleToken sceneChangeFadeOut(int _type, float _time) { return Create("sceneChangeFadeOut", 0, _type, false, _time); }
	public static BattleToken sceneChangeFadeIn(float _time) { return Create("sceneChangeFadeIn", 0, 0, false, _time); }

	//---------------------------------------------------------
	// 表示
	public static BattleToken hpGauge(int _unit, float _ratio) { return Create("hpGauge", _unit, 0, false, _ratio); }
	public static BattleToken drawMiss(int _unit) { return Create("drawMiss", _unit, 0, false); }
	public static BattleToken drawGuard(int _unit) { return Create("drawGuard", _unit, 0, false); }
	public static BattleToken drawCritical(int _unit) { return Create("drawCritical", _unit, 0, false); }
	public static BattleToken drawPoison(int _unit) { return Create("drawPoison", _unit, 0, false); }
	public static BattleToken drawStun(int _unit) { return Create("drawStun", _unit, 0, false); }
	public static BattleToken drawSkillTriggerList(int _unit) { return Create("drawSkillTriggerList", _unit, 0, false); }
	public static BattleToken drawSkillTrigger(int _unit, string _text, float _x, float _y)
	{
		// Create takes no text, so the label is set on the token afterwards.
		BattleToken token = Create("drawSkillTrigger", _unit, 0, false, _x, _y);
		token.text = _text;
		return token;
	}

	//---------------------------------------------------------
	// アニメーション
	public static BattleToken animePlay(int _animeId, int _unit, bool _loop) { return Create("animePlay", _unit, _animeId, _loop); }
	public static BattleToken animePause(int _unit) { return Create("animePause", _unit, 0, false); }
	public static BattleToken animeResume(int _unit) { return Create("animeResume", _unit, 0, false); }

	//---------------------------------------------------------
	// ユニット
	public static BattleToken unitActive(int _unit, bool _active) { return Create("unitActive", _unit, 0, _active); }
	public static BattleToken setActiveShadow(int _unit, bool _active) { return Create("setActiveShadow", _unit, 0, _active); }
	public static BattleToken unitPositionX(int _unit, float _x) { return Create("unitPositionX", _unit, 0, false, _x); }
	public static BattleToken unitPositionH(int _unit, float _h) { return Create("unitPositionH", _unit, 0, false, _h); }
	public static BattleToken unitPositionXY(int _unit, float _x, float _y) { return Create("unitPositionXY", _unit, 0, false, _x, _y); }
	public static BattleToken unitScaleReverse(int _unit) { return Create("unitScaleReverse", _unit, 0, false); }
	// 時間をかけて_xへ移動
	public static BattleToken unitMove(int _unit, float _x, float _time) { return Create("unitMoveTime", _unit, 0, false, _x, _time); }
	// 毎秒_speedで移動し続ける（0で止まる）
	public static BattleToken unitMove(int _unit, float _speed) { return Create("unitMoveSpeed", _unit, 0, false, _speed); }
	public static BattleToken unitJump(int _unit, float _height, float _time) { return Create("unitJump", _unit, 0, false, _height, _time); }
	/// <summary>
	/// param[0] is 0, so the time sits in param[1], the same position as in unitJump.
	/// </summary>
	public static BattleToken unitLanding(int _unit, float _time) { return Create("unitLanding", _unit, 0, false, 0f, _time); }
	/// <summary>
	/// Time comes first here, then x, y and speed.
	/// </summary>
	public static BattleToken unitGlide(int _unit, float _time, float _x, float _y, float _speed) { return Create("unitGlide", _unit, 0, false, _time, _x, _y, _speed); }
	/// <summary>
	/// The hit count rides in id and the dead switch in flag, with param holding distance, time and
	/// height. unitBlow(1, 80f, 0.4f, 2, 30f, true) gives unit 1, id 2, flag true and param {80,
	/// 0.4, 30}.
	/// </summary>
	public static BattleToken unitBlow(int _unit, float _distance, float _time, int _count, float _height, bool _deadFlag) { return Create("unitBlow", _unit, _count, _deadFlag, _distance, _time, _height); }
	public static BattleToken unitDead(int _unit) { return Create("unitDead", _unit, 0, false); }

	//---------------------------------------------------------
	// エフェクト（_idで後から動かす、消す）
	public static BattleToken effectCreate(int _unit, int _type, int _id, float _x, float _y, float _time, bool _backFlag = false, float _scale = 1f, int _layer = 0)
	{
		// The type goes in id and the back switch in flag. param holds effect id, x, y, z (0
		// here), time, scale and layer, with the effect id and layer widened to float.
		// effectCreate(0, 5, 3, 10f, 20f, 0.5f) gives id 5, flag false and param {3, 10, 20, 0,
		// 0.5, 1, 0}.
		return Create("effectCreate", _unit, _type, _backFlag, _id, _x, _y, 0f, _time, _scale, _layer);
	}
	public static BattleToken effectCreate3D(int _unit, int _type, int _id, float _x, float _y, float _z, float _time, float _scale = 1f, int _layer = 0)
	{
		// This uses the same type string and layout as effectCreate, with a real z in param[3] and
		// flag false, so the two cannot be told apart by type.
		return Create("effectCreate", _unit, _type, false, _id, _x, _y, _z, _time, _scale, _layer);
	}
	/// <summary>
	/// The unit slot carries the effect id, the one passed as _id to effectCreate; the active
	/// switch goes in flag.
	/// </summary>
	public static BattleToken effectActive(int _id, bool _active) { return Create("effectActive", _id, 0, _active); }
	public static BattleToken effectPositionX(int _id, float _x) { return Create("effectPositionX", _id, 0, false, _x); }
	// 毎秒_speedで移動し続ける
	public static BattleToken effectMove(int _id, float _speed) { return Create("effectMoveSpeed", _id, 0, false, _speed); }
	// 時間をかけて_x, _yへ移動
	public static BattleToken effectMove(int _id, float _x, float _y, float _time) { return Create("effectMoveTime", _id, 0, false, _x, _y, _time); }
	public static BattleToken effectDestroy(int _id) { return Create("effectDestroy", _id, 0, false); }
	public static BattleToken effectDestroyAll() { return Create("effectDestroyAll", 0, 0, false); }
	public static BattleToken effectZangeki(float _angle, int _type) { return Create("effectZangeki", 0, _type, false, _angle); }
	public static BattleToken effectZangekiFadeOut() { return Create("effectZangekiFadeOut", 0, 0, false); }
}
