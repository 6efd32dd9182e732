/// <summary>
/// Defines consecutive integer codes 0 through 43, grouped by name prefix (wait, character, talk,
/// place, screen, sound, background, image, vibration, message window, start and end). It also
/// holds a table with one parameter count per code.
/// </summary>
public class AdvDefine
{
    /// <summary>
    /// Codes are contiguous from 0 with no gaps, so each code doubles as an index into paramNumber.
    /// </summary>
    public const int WAIT_SET = 0;
    public const int WAIT_WAIT = 1;
    public const int CHARA_SET = 2;
    public const int CHARA_SET_POS = 3;
    public const int CHARA_SET_MOVE = 4;
    public const int CHARA_SET_DIR = 5;
    public const int CHARA_SET_ORDER = 6;
    public const int CHARA_DELETE = 7;
    public const int CHARA_DELETE_ALL = 8;
    public const int CHARA_ACTIVE = 9;
    public const int CHARA_ACTIVE_ALL = 10;
    public const int CHARA_HIDE_ALL = 11;
    public const int TALK_SET_POS_NAME = 12;
    public const int TALK_CLEAR_NAME = 13;
    public const int TALK_SET_LETTER = 14;
    public const int TALK_CLEAR = 15;
    public const int PLACE_SET_NAME = 16;
    public const int PLACE_CLEAR = 17;
    public const int SCREEN_FADE_OUT = 18;
    public const int SCREEN_FADE_IN = 19;
    public const int SOUND_START = 20;
    public const int SOUND_STOP = 21;
    public const int SOUND_SET_FIELD = 22;
    public const int BG_SET = 23;
    public const int BG_SET_POS = 24;
    public const int BG_SET_SCROLL_SPEED = 25;
    public const int IMAGE_SET = 26;
    public const int IMAGE_DELETE = 27;
    public const int VIB_ON = 28;
    public const int VIB_OFF = 29;
    public const int SCREEN_SHAKE = 30;
    public const int SCREEN_FLASH = 31;
    public const int MESSAGE_WINDOW_OPEN = 32;
    public const int MESSAGE_WINDOW_CLOSE = 33;
    public const int START = 34;
    public const int END = 35;
    public const int BG_FADE_OUT = 36;
    public const int BG_FADE_IN = 37;
    /// <summary>
    /// The codes from here on (the _EX and _2 variants, alpha and field stop) come after END rather
    /// than beside their groups, so the earlier values stay unchanged.
    /// </summary>
    public const int TALK_SET_LETTER_EX = 38;
    public const int CHARA_SET_MOVE_2 = 39;
    public const int SCREEN_SHAKE_2 = 40;
	public const int CHARA_SET_ALPHA = 41;
	public const int CHARA_SET_2 = 42;
	public const int SOUND_STOP_FIELD = 43;

    /// <summary>
    /// Holds 44 entries, one per code in the same order; for example paramNumber[CHARA_SET] is 5
    /// and paramNumber[CHARA_SET_2] is 6.
    /// </summary>
    public static int[] paramNumber = {
        1,
        0,
        5,
        2,
        3,
        2,
        1,
        2,
        1,
        1,
        0,
        0,
        2,
        0,
        1,
        0,
        1,
        0,
        2,
        1,
        2,
        1,
        2,
        1,
        1,
        1,
        4,
        1,
        1,
        0,
        3,
        4,
        0,
        0,
        0,
        0,
        2,
        1,
        5,
        3,
        3,
        2,
        6,
        0
    };
}
