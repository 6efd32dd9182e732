/*
 * Holds game-wide constants: ailment codes, battle animation and effect ids, weapon element and
 * item result codes, move types, map chip size and level cap. It also keeps a few statics that can
 * change at run time: the ad flags, a back-button position and the platform name.
 */
using UnityEngine;

/// <summary>
/// 定数定義
/// </summary>
public class DefineData {
	// 状態異常
	public const int ABNORMAL_STATE_NON = 0;
	public const int ABNORMAL_STATE_POISON = 1;
	public const int ABNORMAL_STATE_STAN = 2;
	public const int ABNORMAL_STATE_DARK = 3;

	// バトルのアニメーション
	public const int ANIME_ID_WAIT = 0;
	public const int ANIME_ID_DAMAGE = 8;
	public const int ANIME_ID_DAMAGE2_SMALL2 = 24;
	public const int ANIME_ID_MAGIC_CASTING = 25;
	public const int ANIME_ID_MAGIC_CASTING_2 = 26;
	public const int ANIME_ID_ATTACK_MACHINE_GUN = 27;
	public const int ANIME_ID_DRAGON_STAND_BY = 28;
	public const int ANIME_ID_DRAGON_STAND_BY_2 = 29;
	public const int ANIME_ID_DRAGON_FLY = 30;
	public const int ANIME_ID_DRAGON_FLY_2 = 31;
	public const int ANIME_ID_DRAGON_FLY_ATTACK = 32;
	public const int ANIME_ID_DRAGON_FLY_ATTACK_2 = 33;

	// バトルのエフェクト
	public const int EFFECT_SORTING_NUMBER = 1000;
	public const int EFFECT_TYPE_GUARD = 12;
	public const int EFFECT_TYPE_DRAGON_CHARGE = 92;

	// 武器の属性
	public const int WEAPON_EFFECT_TYPE_NON = 0;
	public const int WEAPON_EFFECT_TYPE_FIRE = 1;
	public const int WEAPON_EFFECT_TYPE_ICE = 2;
	public const int WEAPON_EFFECT_TYPE_THUNDER = 3;
	public const int WEAPON_EFFECT_TYPE_LIGHT = 4;
	public const int WEAPON_EFFECT_TYPE_DARK = 5;
	public const int WEAPON_EFFECT_TYPE_POISON = 6;
	public const int WEAPON_EFFECT_TYPE_HEAL = 7;

	// アイテムの効果
	public const int ITEM_RESULT_NON = 0;
	public const int ITEM_RESULT_USE_HEAL_1 = 1;
	public const int ITEM_RESULT_USE_HEAL_2 = 2;
	public const int ITEM_RESULT_USE_REPAIR = 3;
	public const int ITEM_RESULT_MATERIAL = 4;
	public const int ITEM_RESULT_EVENT = 5;
	public const int ITEM_TYPE_AP_RECOVERY = 6;

	// 移動タイプ: up to MOVE_TYPE_WEIGHT a unit walks on the ground
	public const int MOVE_TYPE_NORMAL = 0;
	/// <summary>
	/// GameManager tests chips with MOVE_TYPE_NORMAL when it picks a free chip for a spawned unit
	/// or trap.
	/// </summary>
	public const int MOVE_TYPE_WEIGHT = 1;
	public const int MOVE_TYPE_WARP = 2;

	/// <summary>
	/// This is the pixel size of one chip, so GameManager places chip (3, 2) at panel position
	/// (-192, 128) before clamping.
	/// </summary>
	public const int MAP_CHIP_SIZE = 64;
	public const int MAX_USER_LEVEL = 99;

	// 広告: 1 or 3 uses it
	public static int FLAG_USE_AD_BANNER = 1;
	/// <summary>
	/// These are static fields, not const, so they can be reassigned while the game runs.
	/// </summary>
	public static int FLAG_USE_AD_MOVIE = 1;

	/// <summary>
	/// It is static readonly rather than const because a Vector2 cannot be a C# constant.
	/// </summary>
	public static readonly Vector2 BACK_BUTTON_POS_2 = new Vector2( -500f, 270f );

	/// <summary>
	/// It is read once when the class is first used and holds a PlatformID name such as "Win32NT"
	/// or "Unix".
	/// </summary>
	public static string osInfo = System.Environment.OSVersion.Platform.ToString();
}
