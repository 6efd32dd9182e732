/*
 * Declares the numeric codes and instance state of GameManager, a Unity MonoBehaviour marked
 * partial. The codes are private int constants 0 through 172 for states, public map layer indices
 * 0 through 9, map-event wait codes 0 through 6 and interrupt codes 0 through 2, followed by the
 * instance fields of the class. Because the codes are plain int constants rather than an enum,
 * fields such as state, mapEventWaitState and interruptFlag are ordinary ints, and the compiler
 * will not stop a value outside the declared set from being stored in them. Every field without an
 * initializer starts at its C# default: ints are 0, bools false, and every list, dictionary and
 * object reference null until assigned. A handful of ints start at -1 instead, which keeps them
 * distinct from the zero that unset int fields carry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class GameManager : MonoBehaviour
{

   	/// <summary>
   	/// The state codes are consecutive from 0 to 172 with no gaps and no repeats, and without an
   	/// access modifier they are private to GameManager. A new state needs a value not already
   	/// taken, such as 173 after STATE_QUEST_STATUS_NG_SAVE; reusing an existing number would make
   	/// two names compare equal. As const fields they are substituted into the code that uses them
   	/// at compile time, so every comparison against a name follows a renumbering.
   	/// </summary>
   	const int STATE_INIT = 0; 
	const int STATE_LOAD_STAGE_DATA = 1;
	const int STATE_OPTION = 2;
	const int STATE_SORTIE_UNIT_SELECT = 3; // 出撃ユニット選択
	const int STATE_SORTIE_MAP_SET = 4; // 出撃マップ設置
	const int STATE_TURN_START = 5; // ターン開始
	const int STATE_REBORN_ENEMY = 6; 
	const int STATE_TURN_END = 7; 
	const int STATE_TURN_END_2 = 8;
	const int STATE_TURN_END_3 = 9;
	const int STATE_NEXT_UNIT = 10; // ターゲットユニット選出
	const int STATE_MOVE_MAP = 11; // マップ移動
	const int STATE_UNIT_HEALING = 12;
	const int STATE_INPUT_UNIT = 13;
	const int STATE_MOVE_UNIT = 14; // ユニット移動
	const int STATE_MOVE_UNIT_ATTACK = 15;
	const int STATE_COMMAND_ATTACK = 16;
	const int STATE_COMMAND_ACTION_ORDER = 17;
	const int STATE_COMMAND_ORDER_CHANGE = 18;
	const int STATE_ITEM_LIST = 19; // アイテムリスト表示
	const int STATE_ITEM_USE_CONFIRM = 20; // アイテム使用確認
	const int STATE_ITEM_CHANGE_SELECT_UNIT = 21; // アイテム受け渡しユニット選択
	const int STATE_ITEM_CHANGE = 22; // アイテム受け渡し
	const int STATE_ENEMY_AI_WAIT = 23;
	const int STATE_ENEMY_AI_MOVE = 24;
	const int STATE_ENEMY_AI_MOVE_2 = 25;
	const int STATE_ENEMY_AI_ATTACK = 26;
	const int STATE_ENEMY_AI_HEAL = 27;
	const int STATE_ENEMY_AI_CHEST_OPEN = 28;
	const int STATE_UNIT_INFO = 29; // ユニット情報
	const int STATE_UNIT_INFO_BACK = 30;
	const int STATE_UNIT_INFO_DETAIL = 31;
	const int STATE_UNIT_EQUIP_WEAPON_INFO = 32;
	const int STATE_UNIT_WEAPON_SELECT = 33;
	const int STATE_UNIT_COUNTER_SELECT = 34;
	const int STATE_UNIT_CANE_SELECT = 35;
	const int STATE_UNIT_ATTACK_SELECT = 36; // 攻撃対象選択
	const int STATE_UNIT_HEAL_SELECT = 37;
	const int STATE_NPC_BATTLE_WAIT = 38;
	const int STATE_BATTLE_LOADING = 39; // バトル開始
	const int STATE_BATTLE_START_WINDOW = 40; // バトル開始
	const int STATE_BATTLE_START = 41; // バトル開始
	const int STATE_BATTLE = 42; // バトル開始
	const int STATE_BATTLE_RESULT = 43; // バトル終了
	const int STATE_BATTLE_RESULT_EXP_LEARNING = 44;
	const int STATE_BATTLE_DEAD = 45;
	const int STATE_BATTLE_RESULT_2 = 46; // バトル終了
	const int STATE_BATTLE_END = 47;
	const int STATE_BATTLE_KEGA = 48;
	const int STATE_BATTLE_KEGA_2 = 49;
	const int STATE_UNIT_END = 50; // ユニット行動終了
	const int STATE_UNIT_END_CHECK = 51; // ユニット行動終了
	const int STATE_UNIT_DEAD = 52; // ユニット死亡
	const int STATE_UNIT_DEAD_EVENT = 53; // ユニット死亡演出
	const int STATE_UNIT_GET_UP = 54;
	const int STATE_UNIT_ITEM_EFFECT = 55;
	const int STATE_UNIT_OPEN_CHEST = 56; // 宝箱を空ける
	const int STATE_UNIT_ITEM_DROP_CHECK = 57; // アイテムドロップ
	const int STATE_UNIT_ITEM_DROP = 58; // アイテムドロップ
	const int STATE_UNIT_ITEM_HAND_OVER_MESSAGE = 59; 
	const int STATE_UNIT_ITEM_HAND_OVER_MESSAGE_2 = 60; 	
	const int STATE_UNIT_ITEM_HAND_OVER_WINDOW = 61; 
	const int STATE_UNIT_ITEM_SEND_STORAGE = 62;
	const int STATE_DOOR_OPEN = 63;
	const int STATE_DOOR_GO_MOVE = 64;
	const int STATE_DOOR_BACK_MOVE = 65;
	const int STATE_UI_ACTIVE_ICON_WAIT = 66;
	const int STATE_STAGE_START = 67;
	const int STATE_STAGE_CLEAR = 68;
	const int STATE_STAGE_CLEAR_REWARD_GET = 69;
	const int STATE_STAGE_CLEAR_TURN = 70;
	const int STATE_STAGE_CLEAR_CHECK = 71;
	const int STATE_STAGE_CLEAR_REWARD_CONNECT = 72;
	const int STATE_STAGE_CLEAR_REWARD_LOAD = 73;
	const int STATE_STAGE_CLEAR_REWARD_WINDOW = 74;
	const int STATE_USER_RANK_UP = 75;
	const int STATE_USER_RANK_UP_2 = 76;
	const int STATE_GAMEOVER = 77;
	const int STATE_GAMEOVER_2 = 78;
	const int STATE_GAMEOVER_WINDOW = 79;
	const int STATE_EVENT_ADV_LOAD = 80;
	const int STATE_EVENT_ADV_START = 81;
	const int STATE_EVENT_ADV = 82;
	const int STATE_EVENT_ADV_END = 83;
	const int STATE_EVENT_ADV_END_2 = 84;
	const int STATE_EVENT_ADV_AFTER_EVENT = 85;
	const int STATE_EVENT_MAP = 86;
	const int STATE_EVENT_MAP_MOVE_CAMERA = 87;
	const int STATE_EVENT_MAP_STAGE_START = 88;
	const int STATE_EVENT_MAP_WAIT_UNIT_SET_EFFECT = 89;
	const int STATE_EVENT_MAP_WAIT_UNIT_MOVE = 90;
	const int STATE_EVENT_MAP_WAIT_UNIT_EFFECT = 91;
	const int STATE_EVENT_MAP_WAIT_UNIT_RETREAT = 92;
	const int STATE_EVENT_MAP_WAIT_SCREEN_FADE_IN = 93;
	const int STATE_EVENT_MAP_WAIT_SCREEN_FADE_OUT = 94;
	const int STATE_EVENT_MAP_WAIT_TUTORIAL_MESSAGE = 95;
	const int STATE_EVENT_BATTLE_LOADING = 96;
	const int STATE_EVENT_UNIT_POP_MOVE = 97;
	const int STATE_EVENT_UNIT_POP_WAIT = 98;
	const int STATE_EVENT_UNIT_RESURRECTION_MOVE = 99;
	const int STATE_EVENT_UNIT_RESURRECTION_WAIT = 100;
	const int STATE_EVENT_UNIT_RESURRECTION_WAIT_2 = 101;
	const int STATE_EVENT_PERSUASION_WINDOW = 102;
	const int STATE_EVENT_PERSUASION_START = 103;
	const int STATE_EVENT_PERSUASION_SUCCESS = 104;   
	const int STATE_EVENT_PERSUASION_FAIL_1 = 105;
	const int STATE_EVENT_PERSUASION_FAIL_2 = 106;
	const int STATE_EVENT_PERSUASION_FAIL_3 = 107;
	const int STATE_EVENT_PERSUASION_FAIL_4 = 108;
	const int STATE_EVENT_PERSUASION_LEAVE = 109;
	const int STATE_EVENT_PERSUASION_SELECT_TARGET = 110;
	const int STATE_EVENT_DIALOG_STAGE_CONTINUE_1 = 111;
	const int STATE_EVENT_DIALOG_STAGE_CONTINUE_2 = 112;
	const int STATE_STAGE_CLEAR_CONDITION = 113;
	const int STATE_CONTIUNE_DIALOG_1 = 114;
	const int STATE_CONTIUNE_DIALOG_2 = 115;
	const int STATE_CONTIUNE_EFFECT = 116;
	const int STATE_GAMEOVER_CONTINUE_DIALOG = 117;
	const int STATE_GAMEOVER_GIVEUP_DIALOG = 118;
	const int STATE_CONNECT_STAGE_CLEAR = 119;
	const int STATE_CONNECT_STAGE_CLEAR_2 = 120;
	const int STATE_CONNECT_STAGE_CLEAR_3 = 121;
	const int STATE_CONNECT_CONTINUE = 122;
	const int STATE_CONNECT_PERSUATION_GOLD_USE = 123;
	const int STATE_CONNECT_ACT_PAY = 124;
	const int STATE_CONNECT_ACT_RECOVERY = 125;
	const int STATE_CONNECT_ACT_PAY_SCENE_END = 126;
	const int STATE_ACT_NOT_ENOUGH = 127;
	const int STATE_ACT_NOT_ENOUGH_DIALOG_1 = 128;
	const int STATE_ACT_NOT_ENOUGH_DIALOG_2 = 129;
	const int STATE_ACT_NOT_ENOUGH_USE_GOLD_DIALOG = 130;
	const int STATE_AD_MOVIE_WINDOW = 131;
	const int STATE_DIALOG_INTERRUPT = 132;
	const int STATE_MESSAGE_INTERRUPT = 133;
	const int STATE_JEM_BUY = 134;
	const int STATE_WAIT_MAP_OBJECT_INFO_WINDOW = 135;
	const int STATE_WAIT_MESSAGE = 136;
	const int STATE_RESUME_CONNECT_START = 137;
	const int STATE_RESUME_CONNECT_RETRY = 138;
	const int STATE_MAP_SHAKE = 139;
    const int STATE_UNIT_MAP_REPAIR_CAMERA_MOVE = 140;
    const int STATE_UNIT_MAP_WARP_CAMERA_MOVE = 141;
    const int STATE_UNIT_MAP_WARP_START = 142;
	const int STATE_UNIT_MAP_WARP_END = 143;
	const int STATE_UNIT_DEAD_CONTINUE = 144;
	const int STATE_UNIT_TRAP_ON = 145;
	const int STATE_DRAW_BATTLE_SKIP = 146;
	const int STATE_DIALOG_TURN_END = 147;
	const int STATE_WAIT_TURN_END = 148;
	const int STATE_DEMO_START = 149;
	const int STATE_DEMO_END = 150;
	const int STATE_ADV_START_MESSAGE_ONLY = 151;

	/// <summary>
	/// The blank lines between groups do not restart the numbering: this group continues at 152,
	/// right after STATE_ADV_START_MESSAGE_ONLY at 151, and the sequence runs on unbroken to 172.
	/// </summary>
	const int STATE_TRIGGER_EVENT = 152;
	const int STATE_BACK_STATE = 153;

	const int STATE_WAIT_TIME = 154;
	const int STATE_WAIT_TIME_2 = 155;

	const int STATE_WAIT_LOAD_CONTINUE = 156;
	const int STATE_WAIT_LOAD_ALLY_MAP_UNIT = 157;
	const int STATE_WAIT_LOAD_ALLY_BATTLE_UNIT = 158;
	const int STATE_WAIT_SCENE_OUT = 159;

	// 対戦用
	const int STATE_VS_PLAYER_WAIT_1 = 160;
	/// <summary>
	/// The group after the comment above occupies 160 to 166, and STATE_VS_BACK_SCENE takes 167
	/// after a blank line, so the numbers stay contiguous with the wait states that end at 159.
	/// </summary>
	const int STATE_VS_PLAYER_WAIT_2 = 161;
	const int STATE_VS_PLAYER_DRAW = 162;
	const int STATE_VS_SORTIE_WAIT = 163;
	const int STATE_VS_WAIT_LOAD_BATTLE_UNIT = 164;
	const int STATE_VS_ACTION_WAIT = 165;
	const int STATE_VS_WIN = 166;

	const int STATE_VS_BACK_SCENE = 167;

	const int STATE_RANKING_DRAW = 168;

	const int STATE_CONNECT_ERROR = 169;

	const int STATE_QUEST_STATUS_NG = 170;
	const int STATE_QUEST_STATUS_NG_RESET = 171;
	const int STATE_QUEST_STATUS_NG_SAVE = 172;

	/// <summary>
	/// Unlike the state codes, the map layer indices are public, so other classes can refer to them
	/// as GameManager.MAP_LAYER_1 and so on. There are ten values, 0 through 9: the six numbered
	/// layers take 0 to 5, and the effect, unit, touch and water layers take 6 to 9.
	/// </summary>
	public const int MAP_LAYER_1 = 0;
    public const int MAP_LAYER_2 = 1;
    public const int MAP_LAYER_3 = 2;
    public const int MAP_LAYER_4 = 3;
    public const int MAP_LAYER_5 = 4;
    public const int MAP_LAYER_6 = 5;
    public const int MAP_LAYER_EFFECT = 6;
    public const int MAP_LAYER_UNIT = 7;
    public const int MAP_LAYER_TOUCH = 8;
    public const int MAP_LAYER_WATER = 9;

	// ステージイベント
	const int MAP_EVENT_WAIT_STATE_TURN = 0;
	/// <summary>
	/// Stage event wait codes run 0 to 6, but MAP_EVENT_WIN is 5 and
	/// MAP_EVENT_WAIT_ENEMY_NUMBER_LESS is 6. Numeric order therefore does not follow the name
	/// grouping, and a range test such as value &lt;= 4 would not pick out every WAIT code.
	/// </summary>
	const int MAP_EVENT_WAIT_ENEMY_DESTROY = 1;
	const int MAP_EVENT_WAIT_ADV = 2;
	const int MAP_EVENT_WAIT_WIN_CONDTION_END = 3;
	const int MAP_EVENT_WAIT_TRIGGER_EVENT = 4;
	const int MAP_EVENT_WIN = 5;
	const int MAP_EVENT_WAIT_ENEMY_NUMBER_LESS = 6;

	// 割り込み種類
	const int INTERRUPT_TYPE_NORMAL = 0;
	/// <summary>
	/// Interrupt kinds run 0 to 2. INTERRUPT_TYPE_NORMAL is 0, which is also the default of any int
	/// field, so an int such as interruptFlag that has never been assigned already compares equal
	/// to it.
	/// </summary>
	const int INTERRUPT_TYPE_BATTLE = 1;
	const int INTERRUPT_TYPE_PERSUASION = 2;

	/// <summary>
	/// state starts at 0, which equals STATE_INIT, so a fresh instance compares equal to that code
	/// before anything assigns it.
	/// </summary>
	private int state;
	private float mapChipMagn = 1f;
	/// <summary>
	/// subRoutineFinishState and persuasionTargetUnitMapId start at -1, below every declared state
	/// code (the lowest is 0), so -1 can never be mistaken for a valid state.
	/// </summary>
	int subRoutineFinishState = -1;
	int persuasionTargetUnitMapId = -1;

	int mapEventTokenIndex;
	/// <summary>
	/// These three start at -1 while mapEventTokenIndex starts at 0; a check against -1 therefore
	/// tells an id that was never set apart from a real id of 0.
	/// </summary>
	int mapEventWaitAdvId = -1;
	int mapEventWaitTriggerEventId = -1;
	int mapEventFinishState = -1;
	
	public SoundManager soundManager;
	ConnectObject connectObject;

	int usedCoinCounter = 1;
	int gameModeType;


	string continueStageNextStageId;
	int continueStageCounter;
	string continueStageFirstStageId;

	int battleBgmId;
	bool battleBgmSkipFlag;

	bool battleBgmSkipOrder;

	int system_sound_set;

	int turn;
	int clearTurn;
	int activeIndex;
	bool sortieOverFlag;
	bool mapEventSkipFlag;

	UnitObject actionUnit;
	UnitObject attackTargetUnit;
	UnitObject deadUnit;
	UnitObject deadMessageUnit;

	UnitObject treasureUnit;
	bool treasureEnemyDropFlag;
	MapChipObject chestOnMapChipObect;
	MapChipObject doorOnMapChipObect;


	int searchAiDamage;

	UnitObject attackUnit;
	UnitObject defenseUnit;

	int damageAttack;
	int damageDefense;
	int damageAttackAll;
	int damageDefenseAll;
	int drainAttack;
	int drainDefense;

	int shortDrawAttack;
	int shortDrawDefense;

	bool firstAttackFlag;

	/// <summary>
	/// These lists and the dictionary have no initializers, so each is null until assigned, and
	/// calling Add or Count on one before it is created throws NullReferenceException. loadUnitList
	/// is keyed by string: Dictionary.Add throws ArgumentException on a repeated key, whereas
	/// assignment through the indexer silently replaces the earlier unit.
	/// </summary>
	List<UnitObject> unitList;
	List<UnitObject> deadUnitList;
	Dictionary<string, UnitObject> loadUnitList;
	List<MapObject> mapObjectList;
	List<TrapObject> trapObjectList;

	WaitTimeObject waitTime;

	UnitObject targetAttackEnemy;
	UnitObject targetHealEnemy;
	UnitObject targetMedicalEnemy;

	MapObject targetChest;

	UnitObject selectUnit;
	UnitObject expLearningUnit;
	int expLearningValue;
		
	TreasureManager treasureManager;
	
	int dropItemTreasureId;
	int dropItemItemType;
	int dropItemItemId;
	List<ItemData> sendItemList;

	UnitObject orderUnitNext;
	UnitObject orderUnitLast;

	MapObject waitAnimationObject;

	int waitAnimationBackX;
	int waitAnimationBackY;

	UnitObject popUnitObject;

	// ブロックに入ってきた時に、ユニットのアクションAI変更
	int unitGroupSetFlag;

	// マップ関連
	public GameObject panelMap;
    /// <summary>
    /// map is a list of lists, so reading a chip takes two indices and both the outer list and the
    /// inner list must exist. Nothing in the type keeps the grid rectangular, so inner lists may
    /// differ in length.
    /// </summary>
    List<List<MapChipObject>> map;
    List<MapChipWaterObject> mapWater;    
    /// <summary>
    /// mapLayerPanel is a public GameObject array, which Unity serializes, so its length and
    /// entries come from the Inspector rather than from the ten MAP_LAYER constants. Indexing it
    /// with MAP_LAYER_WATER (9) needs at least ten entries, or it throws IndexOutOfRangeException.
    /// </summary>
    public GameObject[] mapLayerPanel;

	bool mapMoveFlag;
	

	MapChipObject selectMapObject;
	MapChipAreaOutSprite mapChipAreaOutSpriteLeft;
	MapChipAreaOutSprite mapChipAreaOutSpriteRight;
	MapChipAreaOutSprite mapChipAreaOutSpriteTop;
	MapChipAreaOutSprite mapChipAreaOutSpriteBottom;
	public GameObject rootMapEffect3D;
	public MapFilterObject mapFilterObject;
	public MapCloudManager mapCloudManager;
	int cloudSpeed;
	int cloudKakudo;
	int cloudNumber;
	int cloudSize;
	
	public BattleAnimeSkipEffect battleAnimeSkipEffect;
	
	public FadeObject fade;
	Loading textLoading;

	public DragArea dragArea;

	public List<UnitObject> attackTargetList;
	public List<UnitObject> healTargetList;
	public List<UnitObject> medicalTargetList;

	public int moveRangeMax;

	int mapEventWaitState;
	int waitEnemyNumberLess;
	List<MapChipObject> eventMapChipList;
	List<EventMapChipData> eventMapChipDataList;
	int mapEventWaitTurnNumber;
	bool mapEventOneFlag;
	bool mapEventNewUnit;
	
	MessageWindow messageWindow;
	SelectWindow selectWindow;
	SelectPayJemWindow selectPayJemWindow;
	JemBuyListWindow jemBuyListWindow;

	public UiTitleWindow titleWindow;
	private NGUITitleWindow nguiTitleWindow;
	
	UiSelectNextStageWindow uiSelectNextStageWindow;
	public UiTerrainWindow uiTerrainWindow;
	public UiActWindow uiActWindow;

	UiUnitCommandButton cancelButton;
	MapObjectDetailWindow mapObjectDetailWindow;

	// 季節ステージクリア
	int stageClearState;
	bool stageClearFlag;
	private int leavingQuestStatus;
	
	int unitFrameNumber;
	int apMaxNumber;
	float cameraSavePositionX;
	float cameraSavePositionY;

	int sortieNumberMax;

	bool payActBackgroundFlag;
	bool payActFlag;
	int payActTemp;
	int payActPost;
	int payActConnectCounter;

	int gameOverType;
	int weaponZeroFlag;

	// 次のステージをシーン読み込み時にロードするか否か(ステージ移行の時間短縮のため)
	int nextStageLoadState;

	/// <summary>
	/// assetbundleLoadFlg is public and explicitly false, the same as the bool default. Because
	/// Unity serializes public bools, a value saved in the Inspector replaces this initializer when
	/// the component loads.
	/// </summary>
	public bool assetbundleLoadFlg = false;
    bool searchUnitRouteFlg = false;

    // フェード処理が途中か否か
    bool duringFadeFlag;

    List<int> unitSortieConditionList;

    TutorialWindow tutorialWindow;

    List<TutorialReservData> tutorialList;

    public int tutorialButtonState;
    public int tutorialButtonId;
    
	List<AdvEventData> advEventDataList;

	Dictionary<int, int> subRoutineExecBackIndexList;
	
	public AdvManager advManager;
	

	StageData stageData;
	int advId;
	List<List<int>> persuasionAdvData;
	List<string> persuasionAdvString;
	UnitObject.PersuasionEventData persuasionEventData;
	List<int> finishAdvIdList;

	/// <summary>
	/// talkAdvId starts at -1 like the map event ids above, while advId has no initializer and
	/// starts at 0.
	/// </summary>
	int talkAdvId = -1;

	
	/// <summary>
	/// checkStageEndClearTurnFlag starts true, unlike every other bool in the class, which starts
	/// false.
	/// </summary>
	bool checkStageEndClearTurnFlag = true;

	/// <summary>
	/// These upper-case values are ordinary instance fields, not const. Each GameManager therefore
	/// holds its own copy, and code can change them at run time.
	/// </summary>
	float BATTLE_WINDOW_OPEN_SPEED = 6000f;
	float BATTLE_WINDOW_OPEN_TIME = 0.6f;
	
	/// <summary>
	/// The int literal 16 is implicitly converted, so ADV_WINDOW_OPEN_SPEED holds 16f.
	/// </summary>
	float ADV_WINDOW_OPEN_SPEED =16;
	float ADV_WINDOW_OPEN_TIME = 0.6f;

	//ゲーム設定
	float BATTLE_WINDOW_OPEN_HEIGHT = 400f;
	
	List<TriggerEventWaitTurn> triggerEventWaitTurnList;



	
	List<TriggerEventExamineData> triggerEventExamineDataList;
	List<TriggerEventExamineData> triggerEventCallDataList;



	UnitObject persuasionUnit;
	UnitObject.PersuasionEventData persuasionData;
	List<UnitObject> persuasionUnitList;
	bool persuasionSuccessFlag;

	List<AllyUnitInitPos> allyUnitInitPosList;

	List<RebornEnemyData> rebornEnemyList;
	List<ActionBeforEffect> actionBeforEffectList;

	public UiUnitCommandWindow uiUnitCommandWindow;
	NGUIFadeObject uiFade;
	public BattleWindow battleWindow;
	
	NGUILabel battleAllyUnitName;
	NGUILabel battleAllyUnitLevel;
	NGUILabel battleEnemyUnitName;
	NGUILabel battleEnemyUnitLevel;
	bool section_reward_flag;
	bool chapter_reward_flag;

	public UiSortiePrepareWindow uiSortiePrepareWindow;
	public UiBattleResultWindow uiBattleResultWindow;
	public UiBattleDeadWindow uiBattleDeadWindow;
	public UiActiveBattleWindow uiActiveBattleWindow;
	public StageClearWindow stageClearWindow;
	public UiUnitInfoWindow uiUnitInfoWindow;
	public UiUnitDetailInfoWindow uiUnitDetailInfoWindow;
	public UiUnitHandItemWindow uiUnitHandItemWindow;
	public UiWeaponChangeWindow uiWeaponChangeWindow;
	public UiCaneChangeWindow uiCaneChangeWindow;
	public UiPersuasionWindow uiPersuasionWindow;

	
	public UiSortieUnitSelect uiSortieUnitSelect;
	UiVictoryCondition uiVictoryCondition;
	UiRankingDataWindow uiRankingDataWindow;
	
	public UiOptionWindow uiOptionWindow;
	UiGameoverWindow uiGameoverWindow;
	UiStageClearTurnWindow uiStageClearTurnWindow;
	UiStageClearRewardWindow uiStageClearRewardWindow;
	ItemGetWindow itemGetWindow;
	RankingItemGetWindow rankingItemGetWindow;

	public GameObject layerUi;
	public UIPanel uiPanel;

	List<AiWaitReleaseAreaData> aiWaitReleaseAreaData;

	public CameraBattle cameraBattle;
	public CameraMap cameraOther;
	public CameraBattle cameraBattleEffect3D;
	public GameObject cameraMapEffect3D;

	float cameraYNow;
	



	public BattleManager battleManager;
	


	/// <summary>
	/// battleWindowOpenHeight has no initializer and starts at 0f. It is a separate field from
	/// BATTLE_WINDOW_OPEN_HEIGHT, which starts at 400f.
	/// </summary>
	float battleWindowOpenHeight;

	bool battleHealFlag;

	bool eventBattleFlag;
	int eventBattleAllyUnitId;
	int eventBattleAllyDamage;
	int eventBattleAllyAttackType;
	int eventBattleEnemyUnitId;
	int eventBattleEnemyDamage;
	int eventBattleEnemyAttackType;
	bool eventBattleSkipFlag;

	List<int> unLoadAssetBundleClassId;
	List<int> unLoadAssetBundleCharaId;

	UnitObject useItemUnit;
	int useItemIndex;
	
	List<UnitObject> changeItemTargetList;
	UnitObject changeItemTarget;

	List<int> backState;

	UnitObject itemResultTargetUnit;
	int itemResultType;
	int itemResultValue;

	/// <summary>
	/// Both drop amounts start at -1 rather than 0, so a check against -1 can tell a value never
	/// set from a real amount of zero.
	/// </summary>
	int itemDropAmountHitPoint = -1;
	int itemDropAmount = -1;

	List<int> setSortieConditionList;
	List<int> winConditionsTarget;
	List<int> loseConditionsTarget;
	List<int> loseConditionsTargetUnitId;

	/// <summary>
	/// The three turn limits start at -1 while turn starts at 0. A test such as turn &gt;=
	/// winConditionsTurn is therefore already true for every non-negative turn until a real limit
	/// is assigned.
	/// </summary>
	int winConditionsTurn = -1;
	int loseConditionsTurn = -1;
	int loseConditionsCourseTurn = -1;

	List<ConditionsArriveData> winConditionsArrive;
	List<ConditionsArriveData> loseConditionsArrive;

	bool winConditionStep;
	bool winStepFlag;
	int winStepType;
	int winStepTargetUnitMapId;

	List<int> winConditionText;
	List<int> loseConditionText;

	List<int> winConditionItemId;
	List<int> winConditionItemCounter;
	List<int> winConditionItemMax;

	int winConditionTalkTargetMapUnitId;
	int winConditionTalkUnitId;
	bool winConditionTalkFlag;
	bool winConditionEnemyAllDeadFlag;
	bool winConditionTrigger;

	bool loseConditionOneDeadFlag;
	bool systemResurrectionFlag;

	bool debugWinFlag;

	EntangledInt apRecoveryItemCounter;

	int gameOverSayId;


	int uniqueTitleMessageSetId;

	int uniqueLoseCharaSetId;
	int uniqueLoseNameSetId;

	int uniqueLoseMessageSetId;

	UnitObject mapEventTargetUnitObject;

	Loading loadingObject;

	WaitTimeObject unitTouchProtectTime;

	EnvironSoundObject environSoundObject;

	List<mapChipDamageData> mapChipDamageDataList;
	List<mapWarpArea> mapWarpAreaList;
	/// <summary>
	/// mapWarpIndex starts at -1, which is not a valid List index. Using it on mapWarpAreaList
	/// before it is set throws ArgumentOutOfRangeException.
	/// </summary>
	int mapWarpIndex = -1;
	int mapWarpType;

	public List<MapChipAddHistoryData> mapChipAddHistoryDataList;

	/// <summary>
	/// These five trigger event ids, and unitHpParcentTriggerEventId below, start at -1. Looking up
	/// -1 in triggerEventList, a Dictionary&lt;int, List&lt;int&gt;&gt;, finds nothing unless -1
	/// was added as a key: the indexer then throws KeyNotFoundException, while TryGetValue returns
	/// false.
	/// </summary>
	int triggerEventId = -1;
	int unitDeadTriggerEventId = -1;
	int battleTriggerEventId = -1;

	int callTriggerEventId = -1;
	int examineTriggerEventId = -1;

	int unitHpParcentTriggerEventId = -1;
	int unitHpParcentTriggerEventUnitId;
	int unitHpParcentTriggerEventHpParcent;

	Dictionary<int, List<int>> triggerEventList;
	Dictionary<int, int> triggerEventDropItemList;
	List<triggerUnitEventData> deadTriggerEventList;
	List<triggerUnitEventData> battleTriggerEventList;

	List<triggerUnitEventData> openChestTriggerEventList;

	List<mapWarpCounterTriggerData> mapWarpCounterTriggerDataList;


    List<int> triggerEventFlagList;

	string nextSceneName;

	int interruptFlag;
	bool interruptSaveFlag;
	bool saveInterruptDataForcingFlag;
	int waitTimeNextState;
	int optionType;
	// 0 : ポーズしていない
	// 1 : ポーズしている。ポーズ解除しても何も表示しない
	int pauseFlag;

	bool turnEndSelectFlag;

	int rankingClearStageCounter;
	int rankingAllTurn;
	int rankingEnemyKillCounter;
	int rankingDamageScore;
	/// <summary>
	/// rankingStageUnitLevel starts at 9. rankingLotUp and rankingPointItemId start at -1, and the
	/// remaining ranking counters start at 0.
	/// </summary>
	int rankingStageUnitLevel = 9;
	int rankingPoint;
	int rankingLotUp = -1;
	int rankingPointItemId = -1;

	// エフェクトがどれか判別する
	int snowEffectId;

	
	MapEffectSnowstorm mapEffectSnowstorm;
	MapEffectFallingSnow mapEffectFallingSnow;

	// 画面を揺らす処理(ボス登場)
	int screenShakeState;

	float screenShakeHeight;
	float screenShakeSpeed;
	float screenShakeKakudo;


	/// <summary>
	/// vsOpponentList is set to null explicitly, which matches the default. vsOpponentIndex starts
	/// at 0, so it addresses an opponent only once the list has been created and holds at least one
	/// entry.
	/// </summary>
	List<string> vsOpponentList = null;
	int vsOpponentIndex;
	NGUIVsEnemyTurn nguiVsEnemyTurn;

	int vsWinPoint;
	int vsWinPoint1P;
	int vsWinPoint2P;

	int vsDamageAttackAll;
	int vsDamageDefenseAll;

	int vsTurnLimit;
	int vsLevelCap;

	bool vsOffLineModeFlag;


	Dictionary<int, int> rankingStageGroupUnitId;

	public MyAdMovieManager myAdMovieManager;

	ApRecoverySelectWindow apRecoverySelectWindow;

    public DemoManager demoManager;

	float debugTime;


	bool testStateFlag;


	/// <summary>
	/// unitListComparison is static, so one delegate is shared by every GameManager instance and
	/// outlives any single instance being destroyed. It starts null, and
	/// List&lt;T&gt;.Sort(Comparison&lt;T&gt;) throws ArgumentNullException if given it before
	/// assignment. A Comparison&lt;T&gt; returns a negative number, zero or a positive number to
	/// say whether the first unit sorts before, together with, or after the second.
	/// </summary>
	static Comparison<UnitObject> unitListComparison;
}
