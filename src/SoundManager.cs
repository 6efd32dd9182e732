using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// サウンド管理. No sound comes out here: it keeps what plays (the BGM, the field BGM, the jingle
/// and the sound effects in the order they were played) so that the tests can read it.
/// </summary>
public class SoundManager : MonoBehaviour
{
	// パンの再生タイプ
	public enum PAN_PLAYTYPE
	{
		ONCE,
		LOOP_BACK,
	}

	// BGM
	public const int BGM_BATTLE = 0;
	public const int BGM_BATTLE_HEAL = 1;
	public const int BGM_DALTON_THEATER = 2;
	public const int BGM_SAD_PIANO = 3;
	public const int BGM_SMITH = 4;

	// ジングル
	public const int JINGLE_ITEM_GET = 0;
	public const int JINGLE_LEVELUP = 1;
	public const int JINGLE_OVER = 2;
	public const int JINGLE_PARTY = 3;
	public const int JINGLE_STAGECLEAR = 4;
	public const int JINGLE_START = 5;

	// SE
	public const int SE_ATTACK_PUNCH_S = 0;
	public const int SE_ATTACK_RIFLE = 1;
	public const int SE_ATTACK_RIFLE_CHARGE = 2;
	public const int SE_ATTACK_RIFLE_CHARGE_2 = 3;
	public const int SE_BATTLE_MISS = 4;
	public const int SE_BLIZZARD = 5;
	public const int SE_CANCEL = 6;
	public const int SE_COMMANDER_ATTACK = 7;
	public const int SE_COMMANDER_CRITICAL = 8;
	public const int SE_DARKSIDE = 9;
	public const int SE_DARK_ATK = 10;
	public const int SE_DARK_SKELETON = 11;
	public const int SE_DISAPPEAR = 12;
	public const int SE_DRAGONFIRE = 13;
	public const int SE_DRAGON_ATTACK = 14;
	public const int SE_DRAGON_SWING_CONNECT = 15;
	public const int SE_DRAGON_VOICE = 16;
	public const int SE_EXCLAMATION_MARK = 17;
	public const int SE_FAST_RUN = 18;
	public const int SE_GUARD = 19;
	public const int SE_HEAL02_03 = 20;
	public const int SE_HEAVYARMOR_BATTLEWALK = 21;
	public const int SE_HEAVYARMOR_FIELDWALK_2 = 22;
	public const int SE_HEAVYARMOR_PUNCH = 23;
	public const int SE_HEAVYARMOR_PUNCH_CRITICAL = 24;
	public const int SE_ICE = 25;
	public const int SE_ICE_FINISH = 26;
	public const int SE_IMPACT = 27;
	public const int SE_IMPACT_CRITICAL = 28;
	public const int SE_IMPACT_NORMAL = 29;
	public const int SE_LIGHT_FLASH = 30;
	public const int SE_LIGHT_GATHERING_POWER = 31;
	public const int SE_LIGHT_SHOWER = 32;
	public const int SE_MAGIC00 = 33;
	public const int SE_MAGIC01 = 34;
	public const int SE_MAGIC04 = 35;
	public const int SE_PIKAN = 36;
	public const int SE_POISON_CRITICAL = 37;
	public const int SE_POISON_ECO = 38;
	public const int SE_POISON_WORSEN = 39;
	public const int SE_SYUWA_2 = 40;
	public const int SE_THUNDER = 41;
	public const int SE_THUNDER_BEAM_2 = 42;
	public const int SE_THUNDER_BRIBRI_MIX = 43;
	public const int SE_ZILANT_ATK = 44;
	public const int SE_ZILANT_FLY = 45;

	public int bgmId = -1;				// 再生中のBGM（戦闘、イベント）
	public int bgmFieldId = -1;			// フィールドBGM
	public bool bgmFieldPauseFlag;		// フィールドBGMの一時停止中
	public int jingleId = -1;
	public List<int> seList = new List<int>();	// 再生したSE（古い順）

	void Awake()
	{
		GlobalData.Get().soundManager = this;
	}

	public void playSe(int _id, float _panStart = 0f, float _panEnd = 0f, float _panTime = 0f, float _panDelay = 0f, PAN_PLAYTYPE _type = PAN_PLAYTYPE.ONCE)
	{
		// The pan only moves the sound between the speakers; with no sound coming out, the id is all that is kept.
		seList.Add(_id);
	}

	public void playBgm(int _id, bool _loop)
	{
		bgmId = _id;
	}

	public void stopBgm()
	{
		bgmId = -1;
	}

	// No sound comes out, so a fade-out ends at once.
	public void stopDownBgm(float _time)
	{
		stopBgm();
	}

	// タイトルから引き継いだBGMを忘れる
	public void clearTitleBgm()
	{
		bgmId = -1;
	}

	public void playBgmField(int _id, bool _loop)
	{
		bgmFieldId = _id;
		bgmFieldPauseFlag = false;
	}

	public int getBgmFieldId()
	{
		return bgmFieldId;
	}

	public void pauseBgmField(float _time)
	{
		bgmFieldPauseFlag = true;
	}

	public void resumeBgmField(float _time)
	{
		bgmFieldPauseFlag = false;
	}

	public void stopBgmField()
	{
		bgmFieldId = -1;
		bgmFieldPauseFlag = false;
	}

	public void stopDownBgmField(float _time)
	{
		stopBgmField();
	}

	public void playJingle(int _id, bool _loop)
	{
		jingleId = _id;
	}
}
