/*
 * Represents one unit on the battle map: it holds its UnitData and master row, derives stats from
 * both, and tracks HP, tile position and walking, AI settings, status ailments, hand weapons,
 * skills, persuasion and talk events. State changes go through setState, and Update advances timed
 * presentation states each frame, ending them in STATE_WAIT or a dead or retreat end state.
 * CreateObject runs the init steps in a fixed order, because HP and weapon ranges need the data
 * and master row set first and the tile is placed last. Tile occupancy is two-way: the unit keeps
 * nowMapChip, the chip keeps the unit, and setUnitObject keeps the two in step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マップ上のユニット：陣営、パラメータ（兵種×レベル＋育成値）、HP、マスと歩き、AI、状態異常、
/// 手持ちアイテム、説得、会話、復活、中断データ。state が演出の状態で、Update が時間で進める
/// </summary>
public class UnitObject : MonoBehaviour {

	//----------
	//	陣営
	//----------
	public const int ATTRIBUTE_ALLY = 0;
	public const int ATTRIBUTE_ENEMY = 1;
	public const int ATTRIBUTE_FRIEND = 2;
	public const int ATTRIBUTE_OTHER = 3;

	//----------
	//	状態
	//----------
	public const int STATE_NON = 0;
	public const int STATE_WAIT = 1;
	public const int STATE_WAIT_ACTIVE = 2;
	public const int STATE_WALK = 3;
	public const int STATE_SET_EFFECT = 4;
	public const int STATE_SET_EFFECT_2 = 5;
	public const int STATE_DAMAGE_TEXT_EFFECT = 6;
	public const int STATE_HEAL_TEXT_EFFECT = 7;
	public const int STATE_HEAL_EFFECT = 8;
	public const int STATE_CRITICAL_EFFECT = 9;
	public const int STATE_MISS_EFFECT = 10;
	public const int STATE_GAUDE_EFFECT = 11;
	public const int STATE_POISON_EFFECT = 12;
	public const int STATE_POISON_DAMAGE_EFFECT = 13;
	public const int STATE_STAN_EFFECT = 14;
	public const int STATE_DARK_EFFECT = 15;
	public const int STATE_EXPLOSION_EFFECT = 16;
	public const int STATE_GET_UP_EFFECT = 17;
	public const int STATE_DEAD_3 = 18;
	public const int STATE_DEAD_END = 19;
	public const int STATE_WAIT_RESURRECTION = 20;
	public const int STATE_RESURRECTION = 21;
	public const int STATE_RESURRECTION_EFFECT = 22;
	public const int STATE_RETREAT = 23;
	public const int STATE_RETREAT_END = 24;
	public const int STATE_RETREAT_2 = 25;
	public const int STATE_RETREAT_END_2 = 26;
	public const int STATE_MOVE_WARP_START = 27;
	public const int STATE_WARP_START_EFFECT = 28;
	public const int STATE_WARP_END_EFFECT = 29;
	/// <summary>
	/// These two are set only from inside the class, by dead() and setStateWaitTime.
	/// </summary>
	private const int STATE_DEAD = 30;
	private const int STATE_WAIT_TIME = 31;

	// 演出の長さ（秒）
	private const float EFFECT_TIME = 1.0f;
	/// <summary>
	/// FADE_TIME is the fade-in length for set-effect and resurrection-effect states; EFFECT_TIME
	/// is used for fade-outs and the other timed effects in Update.
	/// </summary>
	private const float FADE_TIME = 0.5f;

	/// <summary>
	/// 説得イベント
	/// </summary>
	public class PersuasionEventData {
		public int persuasionEventTargetUnitId;		// 説得できるユニットID
		public int persuasionEventParcent;
		public int persuasionCounter;
		public int persuasionCounterMax;
		public int persuasionEventState;
		public int persuasionEventType;
		public int persuationMoney;
		public int persuasinEventFailSetting;
		public int persuasinEventSuccessAdvId = -1;
		public int persuasinEventSuccessAdvId_2 = -1;
		public int persuasinEventFailAdvId = -1;
		public int persuasinEventFailAdvId_2 = -1;
		public int persuasinEventFailAdvId_3 = -1;
		public int changeParcentUnitId;
		public int changeParcent;
		public int failAfter;
	}

	/// <summary>
	/// 会話イベント
	/// </summary>
	private class TalkEventData {
		public int unitId;
		public int targetMapUnitId;
		public int advId;
	}

	/// <summary>
	/// Gives each created unit a distinct createIndex, which goes into its object name so two
	/// copies of the same unit id don't share a name.
	/// </summary>
	public static int createIndexCounter;

	/// <summary>
	/// Writing state directly skips what setState does: resetting stateTime and the side effects
	/// for effect, ailment and resurrection states.
	/// </summary>
	public int state;
	public int attribute;
	public int attributeColorId;
	public int dataType;
	public int hpNow;
	public int initX;
	public int initY;
	public int payExp;
	public int sizeWidth = 1;
	public int sizeHeight = 1;

	public bool autoFlag;
	public bool growFlag;
	public bool fellowFlag;
	public bool doFlag;
	public bool actionFlag;
	public bool attackFlag;
	public bool areaDrawFlag;
	public bool useHealFlag;
	public bool repairFlag;
	public bool turnOnceEffectFlag;
	public bool winConditionStepFlag;
	public bool findExclamationFlag;
	public bool deadAfterFlag;
	public bool moveAfterExecFlag;
	public int moveAfterRetreat;

	// 死亡と復活
	public int deadCounter;
	public int deadAdvId = -1;
	public int resurrectionTurnCounter = -1;
	public RebornEnemyData reborn;

	// 戦闘
	public int battleBgm = -1;
	public int battleFinishHealValue;
	public UnitObject skillAttackTargetUnitObject;
	public int chestGetItemIndex = -1;
	public int chestGetItemDropPercent;

	// AI
	public int aiState;
	public int aiMoveState;
	public int aiMoveTurn;
	public int aiAttackPriority;
	public int aiCounterAttack;
	public int aiHealParcent;
	public int aiNearAttack;
	public int aiLinkId = -1;
	public bool aiAttackObject;
	public int healSearchRange = -1;
	public int moveTargetUnitId = -1;
	public int moveTargetUnitMapId = -1;
	public int moveTargetClassId = -1;
	public int moveTargetMapChipAdvEventId = -1;
	public MapChipObject moveTargetMapChip;
	public MapChipObject targetChestMapChip;
	public MapObject mapObject;

	// 状態異常
	public bool poisonFlag;
	public int poisonDamage;
	public int poisonTurn;
	public bool stanFlag;
	public int stanTurn;
	public bool darkFlag;
	public int darkTurn;
	public int darkDownHit;
	public bool sleepFlag;

	private UnitData unitData;
	private UnitMasterData.Data masterData;
	private string paramName;
	private int paramNameId = -1;
	private int mapUnitId = -1;
	private int createIndex;
	private bool appearWaitFlag;
	private bool nonMoveSkill;
	private int actionOrderValue;
	private int addHit;
	private int attackRangeMin;
	private int attackRangeMax;
	private int healRangeMin;
	private int healRangeMax;

	/// <summary>
	/// Indexed as map[x][y], as setMovePositionAbsolutely and readStageDataAi use it.
	/// </summary>
	private List<List<MapChipObject>> map;
	private MapChipObject nowMapChip;
	/// <summary>
	/// Where the unit stood before moving; checkMove compares it with nowMapChip.
	/// </summary>
	private MapChipObject startMapChip;
	/// <summary>
	/// Tiles still to walk, front first; offScreenPositionList is walked only after this list is
	/// empty.
	/// </summary>
	private List<MapChipObject> nextMapChipList = new List<MapChipObject>();
	private List<Vector2> offScreenPositionList = new List<Vector2>();
	private List<MapChipObject> patrolRouteList = new List<MapChipObject>();
	private int patrolRouteIndex;
	/// <summary>
	/// In tiles per second; updateWalk multiplies it by the tile size and the frame time.
	/// </summary>
	private float moveSpeed = 4f;
	private float moveSpeedDefault = 4f;

	private List<PersuasionEventData> persuasionEventList = new List<PersuasionEventData>();
	private List<TalkEventData> talkEventList = new List<TalkEventData>();
	private List<int> shortEffectList = new List<int>();
	private List<SkillMasterData.Data> skillList;
	// 戦闘で発動したスキル（何回目の攻撃か → スキル）
	private Dictionary<int, List<SkillMasterData.Data>> triggerATList = new Dictionary<int, List<SkillMasterData.Data>>();
	/// <summary>
	/// Holds both the damage-cut and the reflection skills for a hit, since exeSkillBattleTriggerDT
	/// clears this list and exeSkillBattleTriggerReflection appends to it.
	/// </summary>
	private Dictionary<int, List<SkillMasterData.Data>> triggerDTList = new Dictionary<int, List<SkillMasterData.Data>>();
	private List<SkillMasterData.Data> triggerHealList = new List<SkillMasterData.Data>();

	private UiActiveBattleIcon uiActiveBattleIcon;
	private BattleUnitHpGauge hpGauge;
	private SpriteRenderer charaSprite;
	private Color defaultColor = Color.white;
	/// <summary>
	/// Seconds since the last setState; setStateWaitTime starts it negative so it reaches zero when
	/// the wait is over.
	/// </summary>
	private float stateTime;
	private int stateAfterWait;

	/// <summary>
	/// マップ上に生成
	/// </summary>
	public static UnitObject CreateObject( GameObject _parent, UnitData _unitData, int _attribute, MapChipObject _mapChip, List<List<MapChipObject>> _map, int _dataType ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Map/map_unit" ), _parent.transform );
		UnitObject component = obj.GetComponent<UnitObject>();
		component.createIndex = createIndexCounter++;
		component.InitAttribute( _attribute );
		component.InitSet( _unitData, _dataType );
		component.InitObject();
		component.InitData();
		// The tile comes last: it registers the unit on the chip and moves the object to the
		// chip's position.
		component.initMapChip( _map, _mapChip );
		return component;
	}

	//======================================================================
	//	初期化
	//======================================================================
	public void InitAttribute( int _attribute ) {
		attribute = _attribute;
		// Both fields start equal; getFellow resets them together through InitAttribute.
		attributeColorId = _attribute;
	}

	public void InitSet( UnitData _unitData, int _dataType ) {
		unitData = _unitData;
		dataType = _dataType;
		masterData = UnitMasterData.Get( _unitData.getClassId() );
		paramName = masterData.name;
		// Clearing the cached list makes getSkillList rebuild it from the new master row on its
		// next use.
		skillList = null;
	}

	public void InitObject() {
		charaSprite = transform.Find( "chara" ).GetComponent<SpriteRenderer>();
		resetCharaSprite();
		// E.g. unit id 12 created as the fourth object overall gets the name "unit_12_3".
		gameObject.name = "unit_" + getParamUnitId() + "_" + createIndex;
	}

	public void InitData() {
		// Max HP includes skill bonuses through getParam, so this also builds the skill list.
		hpNow = getParamHpMax();
		state = STATE_WAIT;
		deadCounter = 0;
		setPoison( false );
		setStan( false, false );
		setDark( false, false );
		setSleep( false );
		turnInit();
		updateAttackRange();
		// A unit on the map shows its HP bar, full.
		setHpGaugeDraw( true );
		hpGauge.setHpNow( 1f );
	}

	public void initMapChip( List<List<MapChipObject>> _map, MapChipObject _mapChip ) {
		setMap( _map );
		setNowMapChip( _mapChip );
		setUnitObject( true );
		setXY( _mapChip.x, _mapChip.y );
		// initX and initY keep the grid position, while setXY above used the chip's local
		// coordinates.
		initX = _mapChip.posX;
		initY = _mapChip.posY;
	}

	public void setMap( List<List<MapChipObject>> _map ) {
		map = _map;
	}

	/// <summary>
	/// ターン開始
	/// </summary>
	public void turnInit() {
		doFlag = false;
		actionFlag = false;
		attackFlag = false;
		useHealFlag = false;
		repairFlag = false;
		turnOnceEffectFlag = false;
	}

	/// <summary>
	/// 行動終了
	/// </summary>
	public void actionEndInit() {
		// doFlag marks the unit as done for the turn; turnInit clears it again.
		doFlag = true;
		actionFlag = false;
		attackFlag = false;
		clearNextMapChip();
		// 倒れたユニットは倒れたまま
		if( ! checkDead() && ! checkDeadResurrection() ) setState( STATE_WAIT );
	}

	public void battleEndInit() {
		// Clears everything that lasts a single battle: the heal value, the skill target, the hit
		// bonus, the queued effects and all trigger lists.
		battleFinishHealValue = 0;
		skillAttackTargetUnitObject = null;
		addHit = 0;
		clearShortEffectList();
		triggerATList.Clear();
		triggerDTList.Clear();
		triggerHealList.Clear();
	}

	//======================================================================
	//	パラメータ
	//======================================================================
	public UnitData getUnitData() {
		return unitData;
	}

	public int getParamUnitId() {
		return unitData.getUnitId();
	}

	public int getParamClassId() {
		return masterData.classId;
	}

	public int getParamCharaId() {
		return masterData.charaId;
	}

	public bool checkUnitId( int _unitId ) {
		return getParamUnitId() == _unitId;
	}

	public bool checkClassId( int _classId ) {
		// A negative class id matches any unit.
		return _classId < 0 || getParamClassId() == _classId;
	}

	public bool checkMonster() {
		return masterData.monster;
	}

	public bool checkHealClass() {
		return masterData.healClass;
	}

	public string getParamName() {
		return paramName;
	}

	/// <summary>
	/// 名前を変える（strList の番号を覚える）。引数なしで元の名前に戻す
	/// </summary>
	public void setParamName( string _name, int _nameId ) {
		paramName = _name;
		paramNameId = _nameId;
	}

	public void setParamName() {
		paramName = masterData.name;
		paramNameId = -1;
	}

	public int getParamLevel() {
		return unitData.level;
	}

	public int getParamExp() {
		return unitData.exp;
	}

	/// <summary>
	/// 経験値を設定し、次のレベルに届いた分だけレベルアップ（最大レベルでは止まる）
	/// </summary>
	public void setParamExp( int _exp ) {
		ExpTableMasterData table = ExpTableMasterData.Instance;
		// Each pass spends one level's requirement: if getNextExp gives 100 at level 3 and 150 at
		// level 4, setParamExp(260) leaves level 5 with 10 exp.
		while( ! checkLevelMax() && table.getNextExp( unitData.level ) <= _exp ) {
			_exp -= table.getNextExp( unitData.level );
			unitData.level++;
		}
		// At the maximum level any leftover is dropped and exp is stored as 0.
		unitData.exp = checkLevelMax() ? 0 : _exp;
	}

	/// <summary>
	/// この経験値を足すとレベルが上がるか
	/// </summary>
	public bool checkLevelUp( int _exp ) {
		// Changes nothing; it compares stored exp plus the gain with the next level's requirement
		// only.
		return ! checkLevelMax() && ExpTableMasterData.Instance.getNextExp( unitData.level ) <= unitData.exp + _exp;
	}

	public bool checkLevelMax() {
		return ExpTableMasterData.Instance.getLevelMax() <= unitData.level;
	}

	// パラメータを上げるスキル（HP,力,魔力,技,速さ,運,魅力,守備,魔防 の順、魅力は無し）
	private static readonly int[] SELF_UP_SKILL_TYPE = {
		SkillTypeDefine.SKILL_TYPE_SELF_UP_HP, SkillTypeDefine.SKILL_TYPE_SELF_UP_POWER, SkillTypeDefine.SKILL_TYPE_SELF_UP_MAGIC,
		SkillTypeDefine.SKILL_TYPE_SELF_UP_TECHNIQUE, SkillTypeDefine.SKILL_TYPE_SELF_UP_SPEED, SkillTypeDefine.SKILL_TYPE_SELF_UP_LUCK, -1,
		SkillTypeDefine.SKILL_TYPE_SELF_UP_DEFENSE, SkillTypeDefine.SKILL_TYPE_SELF_UP_MAGIC_DEFENSE };

	/// <summary>
	/// パラメータ（兵種のレベル値＋育成値＋スキル）
	/// </summary>
	private int getParam( int _index ) {
		// Sum of the master value at this level, the unit's own bonus and the matching self-up
		// skills; charm's -1 entry adds only skills whose type is -1.
		return masterData.getParam( _index, unitData.level ) + unitData.param[_index] + getSkillParamTotal( SELF_UP_SKILL_TYPE[_index] );
	}

	public int getParamHpMax() {
		return getParam( 0 );
	}

	public int getParamPower() {
		return getParam( 1 );
	}

	public int getParamMagic() {
		return getParam( 2 );
	}

	public int getParamTechnique() {
		return getParam( 3 );
	}

	public int getParamSpeed() {
		return getParam( 4 );
	}

	public int getParamLuck() {
		return getParam( 5 );
	}

	public int getParamDefense() {
		return getParam( 7 );
	}

	public int getParamMagicDefense() {
		return getParam( 8 );
	}

	public int getParamCharm() {
		return getParam( 6 );
	}

	public int getParamMove() {
		return masterData.move;
	}

	public int getParamMoveType() {
		return masterData.moveType;
	}

	public void addParamAddHit( int _value ) {
		addHit += _value;
	}

	/// <summary>
	/// この戦闘だけの命中の増減（暗闇を受けた時など）
	/// </summary>
	public int getParamAddHit() {
		return addHit;
	}

	public int getParamHpNow() {
		return hpNow;
	}

	public float getParamHpNowPercent() {
		// E.g. 15 of 60 HP gives 25.
		return hpNow * 100f / getParamHpMax();
	}

	//======================================================================
	//	HP
	//======================================================================
	/// <summary>
	/// 戦闘ダメージ（0 で止まる）
	/// </summary>
	public void damage( int _value ) {
		// Lowers HP and the gauge only; no state changes here, even at 0.
		hpNow = Mathf.Max( 0, hpNow - _value );
		updateHpGauge();
	}

	/// <summary>
	/// マップ上のダメージ（毒・罠・床）。_type 0 は倒れることがあり、1 は 1 残る
	/// </summary>
	public void damageOnMap( int _value, int _type ) {
		// Type 1 floors HP at 1 unless it is already 0: HP 5 taking 9 ends at 1; type 0 floors at
		// 0.
		hpNow = Mathf.Max( _type == 1 ? Mathf.Min( 1, hpNow ) : 0, hpNow - _value );
		updateHpGauge();
	}

	public void healing( int _value ) {
		// The result stays within 0 and max HP, so a negative value can lower HP but not below 0.
		hpNow = Mathf.Clamp( hpNow + _value, 0, getParamHpMax() );
		updateHpGauge();
	}

	public void healingOnMap( int _value ) {
		healing( _value );
	}

	public void setUnitHp( int _hp ) {
		hpNow = Mathf.Clamp( _hp, 0, getParamHpMax() );
		updateHpGauge();
	}

	private void updateHpGauge() {
		// The gauge gets the HP fraction, e.g. 30 of 40 gives 0.75; nothing happens while no gauge
		// exists.
		if( hpGauge != null ) hpGauge.setHpTarget( (float)hpNow / getParamHpMax() );
	}

	public void setHpGaugeDraw( bool _flag ) {
		// The gauge is made the first time it is shown, half a tile below the unit's centre.
		if( _flag && hpGauge == null ) {
			hpGauge = BattleUnitHpGauge.CreateObject( gameObject, 0f, -DefineData.MAP_CHIP_SIZE / 2f );
			hpGauge.setHpNow( (float)hpNow / getParamHpMax() );
		}
		if( hpGauge != null ) hpGauge.gameObject.SetActive( _flag );
		// また出す時は今の HP に合わせる
		if( _flag ) updateHpGauge();
	}

	public bool checkDrawHpBar() {
		return hpGauge != null && hpGauge.gameObject.activeSelf;
	}

	//======================================================================
	//	死亡と復活
	//======================================================================
	/// <summary>
	/// 倒れる（HPゲージを消す）。復活できるユニットは倒れたまま待ち（STATE_WAIT_RESURRECTION）、他は消える（STATE_DEAD_END）
	/// </summary>
	public void dead() {
		// 復活スキル：初めて倒れた時だけ、① ターン後に起き上がる
		SkillMasterData.Data resurrection = checkSkill( SkillTypeDefine.SKILL_TYPE_TURN_RESURRECTION );
		// A missing skill comes back with id 0; the counter is armed only while deadCounter is 0,
		// so a second death does not arm it again.
		if( resurrection.id != 0 && deadCounter == 0 ) resurrectionTurnCounter = getSkillParam( resurrection, 0 );
		hpNow = 0;
		deadCounter++;
		unitData.addLogLose();
		// The tile is freed at once, so another unit can enter while the fall plays.
		deleteUnitObject();
		setHpGaugeDraw( false );
		// STATE_DEAD_3 waits EFFECT_TIME and becomes STATE_WAIT_RESURRECTION; STATE_DEAD fades out
		// over EFFECT_TIME and becomes STATE_DEAD_END.
		setState( checkResurrection() ? STATE_DEAD_3 : STATE_DEAD );
	}

	/// <summary>
	/// 復活できるか（仲間、または復活ターンが残っている）
	/// </summary>
	public bool checkResurrection() {
		return fellowFlag || 0 < resurrectionTurnCounter;
	}

	public bool checkDead() {
		// Both retreat end states count as dead, so checkAttackTarget also excludes retreated
		// units.
		return state == STATE_DEAD || state == STATE_DEAD_END || state == STATE_RETREAT_END || state == STATE_RETREAT_END_2;
	}

	/// <summary>
	/// 倒れて復活待ち
	/// </summary>
	public bool checkDeadResurrection() {
		return state == STATE_DEAD_3 || state == STATE_WAIT_RESURRECTION;
	}

	//======================================================================
	//	マスと移動
	//======================================================================
	public MapChipObject getNowMapChip() {
		return nowMapChip;
	}

	public void setNowMapChip( MapChipObject _mapChip ) {
		nowMapChip = _mapChip;
	}

	public MapChipObject getStartMapChip() {
		return startMapChip;
	}

	public void setStartMapChip( MapChipObject _mapChip ) {
		startMapChip = _mapChip;
	}

	/// <summary>
	/// 今のマスに乗る（true）・降りる（false）
	/// </summary>
	public void setUnitObject( bool _flag ) {
		if( nowMapChip == null ) return;
		if( _flag ) {
			nowMapChip.setUnitObject( this );
		}else if( nowMapChip.getUnitObject() == this ) {
			nowMapChip.setUnitObject( null );
		}
	}

	public void deleteUnitObject() {
		setUnitObject( false );
	}

	public void setXY( float _x, float _y ) {
		transform.localPosition = new Vector3( _x, _y, transform.localPosition.z );
	}

	/// <summary>
	/// 歩く先のマスを足す（歩き終えると最後のマスに乗る）
	/// </summary>
	public void addNextMapChip( MapChipObject _mapChip ) {
		nextMapChipList.Add( _mapChip );
	}

	public void clearNextMapChip() {
		nextMapChipList.Clear();
		offScreenPositionList.Clear();
	}

	public MapChipObject getMoveEndMapChip() {
		return nextMapChipList.Count == 0 ? null : nextMapChipList[nextMapChipList.Count - 1];
	}

	/// <summary>
	/// 移動の終点（歩かないなら今のマス）
	/// </summary>
	public MapChipObject getMapChipMoveEnd() {
		MapChipObject end = getMoveEndMapChip();
		return end == null ? nowMapChip : end;
	}

	/// <summary>
	/// 最後の移動先を取り消す（マップ外へ出る時）
	/// </summary>
	public void deleteMoveEndMapChip() {
		if( 0 < nextMapChipList.Count ) nextMapChipList.RemoveAt( nextMapChipList.Count - 1 );
	}

	/// <summary>
	/// マップの外へ歩いて行く位置
	/// </summary>
	public void addMapOffScreenPosition( int _x, int _y ) {
		// Grid y grows downward while local y grows upward, hence the sign: (2, 3) becomes (2 *
		// size, -3 * size).
		offScreenPositionList.Add( new Vector2( _x * DefineData.MAP_CHIP_SIZE, -_y * DefineData.MAP_CHIP_SIZE ) );
	}

	/// <summary>
	/// 経路を通らず直接そのマスへ
	/// </summary>
	public void setMovePositionAbsolutely( int _x, int _y ) {
		clearNextMapChip();
		// A one-tile path, so the unit walks in a straight line to map[_x][_y].
		addNextMapChip( map[_x][_y] );
		setState( STATE_WALK );
	}

	public bool checkMapChipGoalNow() {
		// With no target set this is false.
		return moveTargetMapChip != null && moveTargetMapChip == nowMapChip;
	}

	/// <summary>
	/// 移動の速さ（10 で１秒に１マス）
	/// </summary>
	public void setMoveSpeed( int _speed ) {
		// E.g. 25 gives 2.5 tiles per second.
		moveSpeed = _speed / 10f;
	}

	/// <summary>
	/// 普段の移動の速さ
	/// </summary>
	public void setMoveSpeedDefault( int _speed ) {
		moveSpeedDefault = _speed / 10f;
		moveSpeed = moveSpeedDefault;
	}

	public void resetMoveFlag() {
		moveSpeed = moveSpeedDefault;
		clearNextMapChip();
	}

	public bool checkWalkFinish() {
		return state != STATE_WALK;
	}

	public bool checkWait() {
		return state == STATE_WAIT || state == STATE_WAIT_ACTIVE;
	}

	/// <summary>
	/// 動いた（移動を取り消せる）
	/// </summary>
	public bool checkMove() {
		// False when no start tile has been recorded.
		return startMapChip != null && startMapChip != nowMapChip;
	}

	public void setNonMoveSkill( bool _flag ) {
		nonMoveSkill = _flag;
	}

	public void setActionOrderValue( int _value ) {
		actionOrderValue = _value;
	}

	/// <summary>
	/// 隣（上下左右）のユニット。_attribute が負なら陣営を問わない
	/// </summary>
	public List<UnitObject> getAdjacentUnitList( int _attribute ) {
		List<UnitObject> list = new List<UnitObject>();
		foreach( MapChipObject chip in getAdjacentMapChipList() ) {
			UnitObject unit = chip.getUnitObject();
			// A negative attribute accepts units of any side.
			if( unit != null && ( _attribute < 0 || unit.attribute == _attribute ) ) list.Add( unit );
		}
		return list;
	}

	/// <summary>
	/// 隣の、まだ宝の入った宝箱か閉じた扉のマス
	/// </summary>
	public MapChipObject getAdjacentChest() {
		foreach( MapChipObject chip in getAdjacentMapChipList() ) {
			MapObject obj = chip.getMapObject();
			// && binds tighter than ||: a chest not yet opened, or any block object, is accepted.
			if( obj != null && ( obj.checkChest() && ! obj.checkOpenDoor() || obj.checkBlock() ) ) return chip;
		}
		return null;
	}

	private List<MapChipObject> getAdjacentMapChipList() {
		// The neighbours come from the chip's first route object.
		return nowMapChip.getRouteObject( 0 ).next;
	}

	/// <summary>
	/// 鍵付きの宝箱を開けられるか（開錠スキル）
	/// </summary>
	public bool checkOpenChest() {
		foreach( SkillMasterData.Data skill in getSkillList() ) {
			if( skill.type == SkillTypeDefine.SKILL_TYPE_OPEN_KEY ) return true;
		}
		return false;
	}

	//----------
	//	届く範囲（updateAttackRange が手持ちの武器から決める）
	//----------
	public int getAttackRangeMin() {
		return attackRangeMin;
	}

	public int getAttackRangeMax() {
		return attackRangeMax;
	}

	public int getHealRangeMin() {
		return healRangeMin;
	}

	public int getHealRangeMax() {
		return healRangeMax;
	}

	public int getTerrainAvoid() {
		return nowMapChip.getTerrainAvoid();
	}

	//----------
	//	巡回（AI）
	//----------
	public MapChipObject getPatrolRoute() {
		return patrolRouteList.Count == 0 ? null : patrolRouteList[patrolRouteIndex];
	}

	public void setNextPatrolRoute() {
		// The index wraps to the start: with 3 points, index 2 goes to 0.
		patrolRouteIndex = ( patrolRouteIndex + 1 ) % patrolRouteList.Count;
	}

	//======================================================================
	//	AI
	//======================================================================
	/// <summary>
	/// ステージデータの AI 設定を読む
	/// ai,id,aiState,moveState,attackPriority,counterAttack,healParcent,nearAttack[,moveTurn,linkId,moveTargetUnitMapId,chestX,chestY,patrolX,patrolY,...]
	/// </summary>
	public void readStageDataAi( int _aiId ) {
		List<int> ai;
		// An unknown AI id returns here and leaves every AI field unchanged.
		if( ! GlobalData.Get().stageData.aiData.TryGetValue( _aiId, out ai ) ) return;
		aiState = ai[0];
		aiMoveState = ai[1];
		aiAttackPriority = ai[2];
		aiCounterAttack = ai[3];
		aiHealParcent = ai[4];
		aiNearAttack = ai[5];
		// Fields after the sixth are optional; missing ones fall back to 0 or -1.
		aiMoveTurn = 6 < ai.Count ? ai[6] : 0;
		aiLinkId = 7 < ai.Count ? ai[7] : -1;
		moveTargetUnitMapId = 8 < ai.Count ? ai[8] : -1;
		// A chest needs both x and y (entries 9 and 10) and a non-negative x; otherwise it is
		// null.
		targetChestMapChip = 10 < ai.Count && 0 <= ai[9] ? map[ai[9]][ai[10]] : null;
		patrolRouteList.Clear();
		patrolRouteIndex = 0;
		// Patrol points are read as pairs from entry 11; a lone trailing value is ignored, e.g. 16
		// entries give points from 11-12 and 13-14.
		for( int i = 11; i + 1 < ai.Count; i += 2 ) patrolRouteList.Add( map[ai[i]][ai[i + 1]] );
	}

	public void setAiMoveState( int _state ) {
		aiMoveState = _state;
	}

	//======================================================================
	//	状態異常
	//======================================================================
	public void setPoison( bool _flag ) {
		poisonFlag = _flag;
		// Turning poison off clears its turns and damage; turning it on leaves them to the caller.
		if( ! _flag ) {
			poisonTurn = 0;
			poisonDamage = 0;
		}
	}

	public void setStan( bool _flag, bool _effect ) {
		stanFlag = _flag;
		if( ! _flag ) stanTurn = 0;
		// With _effect the stan effect state also starts, and setState sets stanFlag true on
		// entering it.
		if( _effect ) setState( STATE_STAN_EFFECT );
	}

	public void setDark( bool _flag, bool _effect ) {
		darkFlag = _flag;
		if( ! _flag ) {
			darkTurn = 0;
			darkDownHit = 0;
		}
		if( _effect ) setState( STATE_DARK_EFFECT );
	}

	public void setSleep( bool _flag ) {
		sleepFlag = _flag;
	}

	//======================================================================
	//	手持ちアイテム
	//======================================================================
	public ItemData getHandItem( int _index ) {
		return unitData.equipItem[_index];
	}

	public int getHandItemType( int _index ) {
		// Indexes at or past the end return 0 instead of throwing.
		return _index < unitData.equipItem.Count ? unitData.equipItem[_index].type : 0;
	}

	public int getHandItemId( int _index ) {
		return _index < unitData.equipItem.Count ? unitData.equipItem[_index].id : 0;
	}

	public int getHandItemCounter( int _index ) {
		return _index < unitData.equipItem.Count ? unitData.equipItem[_index].number : 0;
	}

	/// <summary>
	/// 一回使う。使い切ったら手持ちから消える
	/// </summary>
	public void useHandItem( int _index ) {
		ItemData item = unitData.equipItem[_index];
		item.number--;
		// E.g. a slot with 1 use drops to 0 and is removed from the hand.
		if( item.number > 0 ) return;
		unitData.equipItem.RemoveAt( _index );
		// Keeps equipItemIndex on the same item after the removal: equipped 3 with slot 1 removed
		// becomes 2; removing the equipped slot itself gives -1.
		if( _index < unitData.equipItemIndex ) unitData.equipItemIndex--;
		else if( _index == unitData.equipItemIndex ) unitData.equipItemIndex = -1;
	}

	public void repairAllWeapon() {
		foreach( ItemData item in unitData.equipItem ) {
			// Only type 1 items are refilled, to their maximum.
			if( item.type == 1 ) item.number = ItemData.getItemNumberMax( item );
		}
	}

	/// <summary>
	/// 手に入れたアイテムを空いた枠へ（耐久力・使用回数はマスタの最大）
	/// </summary>
	public void addHandItem( int _type, int _id ) {
		if( unitData.getBlankHandItemIndex() < 0 ) return;
		// Weapons and items start at their master maximum use count, any other type at 1; with a
		// full hand nothing is added.
		int number = _type == 1 ? WeaponMasterData.Get( _id ).maxUseCounter : _type == 2 ? ItemMasterData.Get( _id ).maxUseCounter : 1;
		unitData.equipItem.Add( ItemData.CreateData( _type, _id, number, null ) );
	}

	//======================================================================
	//	武器（手持ちの type 1、属性が回復なら回復の杖）
	//======================================================================
	private static readonly WeaponMasterData.Data NON_WEAPON = new WeaponMasterData.Data();

	/// <summary>
	/// 使える武器（武器でない・使い切った枠は null）
	/// </summary>
	private WeaponMasterData.Data getHandWeapon( int _index ) {
		if( _index < 0 || unitData.equipItem.Count <= _index ) return null;
		ItemData item = unitData.equipItem[_index];
		// A weapon with no uses left counts as no weapon.
		return item.type == 1 && 0 < item.number ? WeaponMasterData.Get( item.id ) : null;
	}

	/// <summary>
	/// 攻撃（_heal なら回復）に使えて、距離 _min～_max のどこかに届く武器か（_min が負なら距離を問わない）
	/// </summary>
	public bool checkWeapon( int _index, int _min, int _max, bool _heal ) {
		WeaponMasterData.Data weapon = getHandWeapon( _index );
		// The weapon's range and the asked range must overlap: a bow reaching 2 to 3 fails at
		// distance 1 but passes at 2; heal staffs pass only when _heal is true, other weapons only
		// when it is false.
		return weapon != null && ( weapon.effectId == DefineData.WEAPON_EFFECT_TYPE_HEAL ) == _heal
			&& ( _min < 0 || weapon.rangeMin <= _max && _min <= weapon.rangeMax );
	}

	private int getPossibleWeaponNumber( int _min, int _max, bool _heal ) {
		int number = 0;
		for( int i = 0; i < unitData.equipItem.Count; i++ ) {
			if( checkWeapon( i, _min, _max, _heal ) ) number++;
		}
		return number;
	}

	public int getAttackPossibleWeaponNumber( int _min, int _max ) {
		return getPossibleWeaponNumber( _min, _max, false );
	}

	public int getHealPossibleWeaponNumber( int _distance ) {
		// Healing counts only weapons that reach exactly that distance.
		return getPossibleWeaponNumber( _distance, _distance, true );
	}

	/// <summary>
	/// その距離で戦える（反撃できる）武器を持っているか
	/// </summary>
	public bool checkAttackRange( int _distance ) {
		return 0 < getAttackPossibleWeaponNumber( _distance, _distance );
	}

	/// <summary>
	/// 装備中の武器がその距離に届くか
	/// </summary>
	public bool checkEquipWeaponRange( int _distance ) {
		// With nothing equipped (-1) this is false.
		return checkWeapon( unitData.equipItemIndex, _distance, _distance, false );
	}

	/// <summary>
	/// 装備中の武器の枠（装備していなければ -1）
	/// </summary>
	public int getEquipWeaponIndex() {
		// -1 when the slot is empty, holds no weapon, or the weapon is used up.
		return getHandWeapon( unitData.equipItemIndex ) == null ? -1 : unitData.equipItemIndex;
	}

	/// <summary>
	/// 装備している枠のアイテム（使い切っていても返す）
	/// </summary>
	public ItemData getEquipItemData() {
		int index = unitData.equipItemIndex;
		// Unlike getEquipWeaponIndex, this returns a weapon slot even at 0 uses.
		return 0 <= index && index < unitData.equipItem.Count && unitData.equipItem[index].type == 1 ? unitData.equipItem[index] : null;
	}

	/// <summary>
	/// 装備中の武器（素手ならタイプ 0 の空のデータ）
	/// </summary>
	public WeaponMasterData.Data getEquipWeapon() {
		WeaponMasterData.Data weapon = getHandWeapon( unitData.equipItemIndex );
		return weapon == null ? NON_WEAPON : weapon;
	}

	public int getEquipWeaponType() {
		return getEquipWeapon().weaponType;
	}

	public int getEquipWeaponEffectType() {
		return getEquipWeapon().effectId;
	}

	public int getEquipWeaponImageId() {
		return getEquipWeapon().imageId;
	}

	/// <summary>
	/// 装備中の武器の残り耐久力
	/// </summary>
	public int getEquipWeaponCounter() {
		// 0 when no usable weapon is equipped.
		return getEquipWeaponIndex() < 0 ? 0 : unitData.equipItem[unitData.equipItemIndex].number;
	}

	/// <summary>
	/// 武器を持たせる（攻撃の武器、無ければ回復の杖）
	/// </summary>
	public void equipWeapon() {
		bestWeapon( -1 );
		// bestWeapon keeps the old index if nothing fits, so the heal staff is tried only when
		// that slot still holds no usable attack weapon.
		if( getEquipWeaponIndex() < 0 ) bestHealWeapon( -1 );
	}

	/// <summary>
	/// その距離（負ならどこでも）に届く武器のうち、使う能力（魔法は魔力、他は力）の一番高いもの。無ければそのまま
	/// </summary>
	public void bestWeapon( int _distance ) {
		selectBestWeapon( _distance, false );
	}

	public void bestHealWeapon( int _distance ) {
		selectBestWeapon( _distance, true );
	}

	private void selectBestWeapon( int _distance, bool _heal ) {
		int best = -1;
		for( int i = 0; i < unitData.equipItem.Count; i++ ) {
			// Strict < keeps the earliest of equal scores: slots 0 and 2 both scoring 10 leave
			// slot 0.
			if( checkWeapon( i, _distance, _distance, _heal ) && ( best < 0 || getWeaponPower( best ) < getWeaponPower( i ) ) ) best = i;
		}
		if( 0 <= best ) unitData.equipItemIndex = best;
	}

	private int getWeaponPower( int _index ) {
		// The score is the unit's magic or power, chosen by the weapon's type, so weapons of the
		// same kind score equally and the first of them wins.
		return getHandWeapon( _index ).weaponType == BattleManager.WEAPON_TYPE_MAGIC ? getParamMagic() : getParamPower();
	}

	/// <summary>
	/// 手持ちの次（_back なら前）の、その距離に届く武器に持ち替える。無ければそのまま
	/// </summary>
	public void nextWeapon( int _distance, bool _back ) {
		selectNextWeapon( _distance, _back, false );
	}

	public void nextHealWeapon( int _distance, bool _back ) {
		selectNextWeapon( _distance, _back, true );
	}

	private void selectNextWeapon( int _distance, bool _back, bool _heal ) {
		int count = unitData.equipItem.Count;
		// With nothing equipped the search starts as if slot 0 were held.
		int start = Mathf.Max( 0, unitData.equipItemIndex );
		for( int i = 1; i <= count; i++ ) {
			// Adding count before the second modulo wraps backward steps: count 5, start 0, back
			// gives 4; at i == count the search reaches the start slot, so the current weapon
			// stays if nothing else fits.
			int index = ( ( start + ( _back ? -i : i ) ) % count + count ) % count;
			if( checkWeapon( index, _distance, _distance, _heal ) ) {
				unitData.equipItemIndex = index;
				return;
			}
		}
	}

	/// <summary>
	/// 使える武器の届く範囲（_short なら隣に届く武器だけ）。無ければ 0～0
	/// </summary>
	private void getWeaponRange( bool _heal, bool _short, out int _min, out int _max ) {
		_min = int.MaxValue;
		_max = 0;
		for( int i = 0; i < unitData.equipItem.Count; i++ ) {
			WeaponMasterData.Data weapon = getHandWeapon( i );
			// weapon is read only after checkWeapon has passed, so null slots are skipped; _short
			// also drops weapons whose minimum reach is beyond 1.
			if( ! checkWeapon( i, -1, -1, _heal ) || _short && 1 < weapon.rangeMin ) continue;
			_min = Mathf.Min( _min, weapon.rangeMin );
			_max = Mathf.Max( _max, weapon.rangeMax );
		}
		// With no weapon _min would stay int.MaxValue, so the result becomes 0 to 0; a sword
		// reaching 1 and a bow reaching 2 to 3 give 1 to 3.
		if( _max == 0 ) _min = 0;
	}

	/// <summary>
	/// 手持ちが変わった後に：装備が無くなっていれば持ち替え、攻撃と回復の範囲を決め直す
	/// </summary>
	public void updateAttackRange() {
		// Re-equips first, since the equipped weapon may have been used up or removed.
		if( getEquipWeaponIndex() < 0 ) equipWeapon();
		// These fields keep the result; the getters with _2 or Short compute it again on each
		// call.
		getWeaponRange( false, false, out attackRangeMin, out attackRangeMax );
		getWeaponRange( true, false, out healRangeMin, out healRangeMax );
	}

	public int getAttackRangeMin_2() {
		int min, max;
		getWeaponRange( false, false, out min, out max );
		return min;
	}

	public int getAttackRangeMax_2() {
		int min, max;
		getWeaponRange( false, false, out min, out max );
		return max;
	}

	public int getAttackRangeMinShort() {
		int min, max;
		getWeaponRange( false, true, out min, out max );
		return min;
	}

	public int getAttackRangeMaxShort() {
		int min, max;
		getWeaponRange( false, true, out min, out max );
		return max;
	}

	/// <summary>
	/// AI：隣から攻撃できる武器と、もっと遠くへ届く武器の両方を持つ（まず近くから攻撃する相手を探す）
	/// </summary>
	public bool checkAiAttackTargetShortRange() {
		// A sword reaching 1 plus a bow reaching 2 to 3 gives 1 < 3, true; a bow alone gives short
		// max 0, false.
		return 0 < getAttackRangeMaxShort() && getAttackRangeMaxShort() < getAttackRangeMax_2();
	}

	/// <summary>
	/// AI：相手を探さない設定（aiNearAttack 2）でも、移動後に届く相手がいれば攻撃する
	/// </summary>
	public bool checkAiAttackTargetMoveAfterNear() {
		// Reads the stored attackRangeMax, which is current only after updateAttackRange has run.
		return aiNearAttack == 2 && 0 < attackRangeMax;
	}

	//======================================================================
	//	スキル
	//======================================================================
	/// <summary>
	/// 持っているスキルを数え直す（兵種と、手持ちの付与スキル）
	/// </summary>
	public void updataSkillIdList( bool _flag ) {
		skillList = new List<SkillMasterData.Data>();
		// Class skills come first, then skills granted by hand items in hand order.
		foreach( int id in masterData.skillIdList ) skillList.Add( SkillMasterData.Get( id ) );
		foreach( ItemData item in unitData.equipItem ) {
			if( item.addSkillList == null ) continue;
			foreach( ItemData.AddSkillData skill in item.addSkillList ) {
				// 付与の時に引いた値があればそれを使う
				SkillMasterData.Data data = SkillMasterData.Get( skill.id );
				// A non-empty rolled param list replaces data.param before the skill is added.
				if( 0 < skill.param.Count ) data.param = skill.param;
				skillList.Add( data );
			}
		}
	}

	private List<SkillMasterData.Data> getSkillList() {
		// Built on first use and again after InitSet clears it.
		if( skillList == null ) updataSkillIdList( true );
		return skillList;
	}

	private static int getSkillParam( SkillMasterData.Data _skill, int _index ) {
		// Missing params read as 0.
		return _index < _skill.param.Count ? _skill.param[_index] : 0;
	}

	/// <summary>
	/// その種類のスキル（無ければ id 0、type SKILL_TYPE_NON）
	/// </summary>
	public SkillMasterData.Data checkSkill( int _type ) {
		return findSkill( getSkillList(), _type );
	}

	private static SkillMasterData.Data getNonSkill() {
		// A new object on each call with id left at 0, so checks on id 0 and on SKILL_TYPE_NON
		// both mean no skill.
		SkillMasterData.Data non = new SkillMasterData.Data();
		non.type = SkillTypeDefine.SKILL_TYPE_NON;
		non.param = new List<int>();
		return non;
	}

	private int getSkillParamTotal( int _type ) {
		int total = 0;
		foreach( SkillMasterData.Data skill in getSkillList() ) {
			// Adds param[0] of every matching skill, e.g. two skills of +3 give +6.
			if( skill.type == _type ) total += getSkillParam( skill, 0 );
		}
		return total;
	}

	/// <summary>
	/// 経験値アップ（%）
	/// </summary>
	public int getParamGetExpValue() {
		return getSkillParamTotal( SkillTypeDefine.SKILL_TYPE_UP_EXP );
	}

	/// <summary>
	/// ターン開始のダメージ
	/// </summary>
	public int checkSkillTurnDamage() {
		return getSkillParamTotal( SkillTypeDefine.SKILL_TYPE_TURN_DAMAGE );
	}

	/// <summary>
	/// ターン開始の自己回復（最大HPの%）
	/// </summary>
	public int checkSkillSelfHeal() {
		// Integer percent of max HP: 45 HP with 10 gives 4.
		return getParamHpMax() * getSkillParamTotal( SkillTypeDefine.SKILL_TYPE_SELF_HEAL ) / 100;
	}

	/// <summary>
	/// 隣に味方が居ない時の自己回復（最大HPの%）
	/// </summary>
	public int checkSkillNonAllySelfHeal() {
		foreach( UnitObject unit in getAdjacentUnitList( -1 ) ) {
			// Any adjacent unit that is not an enemy cancels the heal; with no neighbours it
			// applies.
			if( ! RouteObject.checkEnemy( unit.attribute, attribute ) ) return 0;
		}
		return getParamHpMax() * getSkillParamTotal( SkillTypeDefine.SKILL_TYPE_AREA_NON_ALLY_SELF_HEAL ) / 100;
	}

	public bool checkSkillAreaAllyHeal() {
		return checkSkill( SkillTypeDefine.SKILL_TYPE_AREA_ALLY_HEAL ).type == SkillTypeDefine.SKILL_TYPE_AREA_ALLY_HEAL;
	}

	/// <summary>
	/// 隣の傷ついた味方を回復（最大HPの%）。一人でも回復すれば true
	/// </summary>
	public bool exeSkillAreaAllyHeal() {
		int parcent = getSkillParamTotal( SkillTypeDefine.SKILL_TYPE_AREA_ALLY_HEAL );
		bool healFlag = false;
		foreach( UnitObject unit in getAdjacentUnitList( -1 ) ) {
			// Enemies and units at full HP are skipped.
			if( RouteObject.checkEnemy( unit.attribute, attribute ) || unit.getParamHpMax() <= unit.hpNow ) continue;
			// E.g. max HP 30 with 20 heals 6, capped at max HP by healing.
			unit.healing( unit.getParamHpMax() * parcent / 100 );
			unit.setState( STATE_HEAL_EFFECT );
			healFlag = true;
		}
		return healFlag;
	}

	/// <summary>
	/// 連続攻撃（確率のものは _random の時に判定）。無ければ id 0
	/// </summary>
	public SkillMasterData.Data checkSkillDoubleAttack( bool _random ) {
		SkillMasterData.Data skill = checkSkill( SkillTypeDefine.SKILL_TYPE_DOUBLE_ATTACK );
		// The sure double attack wins; the random one is rolled only when _random is true, with
		// param[0] as the chance.
		if( skill.id != 0 ) return skill;
		skill = checkSkill( SkillTypeDefine.SKILL_TYPE_RANDOM_DOUBLE_ATTACK );
		if( skill.id != 0 && _random && Util.successCheck( getSkillParam( skill, 0 ) ) ) return skill;
		return getNonSkill();
	}

	public bool checkSkillPreventDoubleAttack() {
		return checkSkill( SkillTypeDefine.SKILL_TYPE_PREVENT_DOUBLE_ATTACK ).id != 0;
	}

	/// <summary>
	/// 先制攻撃（反撃で先に攻撃、または HP が % 以下で先制）。無ければ id 0
	/// </summary>
	public SkillMasterData.Data checkSkillFirstAttack() {
		SkillMasterData.Data skill = checkSkill( SkillTypeDefine.SKILL_TYPE_COUNTER_FIRST_ATTACK );
		if( skill.id != 0 ) return skill;
		skill = checkSkill( SkillTypeDefine.SKILL_TYPE_HP_UNDER_SELF_FIRST_ATTACK );
		// E.g. a param of 50 fires when HP is at or below half.
		if( skill.id != 0 && getParamHpNowPercent() <= getSkillParam( skill, 0 ) ) return skill;
		return getNonSkill();
	}

	/// <summary>
	/// アイテムを落とす・拾うスキル（無ければ type SKILL_TYPE_NON）
	/// </summary>
	public SkillMasterData.Data checkSkillItemDropTrigger( int _type ) {
		return checkSkill( _type );
	}

	//----------
	//	戦闘で発動するスキル（param[0] が発動率%）。_hit は何回目の攻撃か
	//----------
	// 攻撃が当たった時
	private static readonly int[] TRIGGER_AT_TYPE = {
		SkillTypeDefine.SKILL_TYPE_SP, SkillTypeDefine.SKILL_TYPE_RANDOM_LUCK_NON_COST_ATTACK, SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_DAMAGE_HEAL,
		SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP, SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN, SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON,
		SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN, SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK };
	// 状態異常を与えるもの（ガードされると消える）
	private static readonly int[] TRIGGER_ABNORMAL_TYPE = {
		SkillTypeDefine.SKILL_TYPE_ABNORMAL_POISON, SkillTypeDefine.SKILL_TYPE_ABNORMAL_STAN, SkillTypeDefine.SKILL_TYPE_ABNORMAL_DARK,
		SkillTypeDefine.SKILL_TYPE_RANDOM_ATTACK_UP_AND_STAN };
	// 攻撃を受ける時：ダメージを減らす
	private static readonly int[] TRIGGER_DT_TYPE = {
		SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_POWER, SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_MAGIC,
		SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE };
	// 攻撃が当たった後：ダメージを跳ね返す
	private static readonly int[] TRIGGER_REFLECTION_TYPE = {
		SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_ATTACK, SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_MAGIC,
		SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_SHORT_RANGE, SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_LONG_RANGE,
		SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE };
	// 回復した時
	private static readonly int[] TRIGGER_HEAL_TYPE = { SkillTypeDefine.SKILL_TYPE_RANDOM_ALLY_UP_HEAL };

	private static List<SkillMasterData.Data> getTriggerList( Dictionary<int, List<SkillMasterData.Data>> _dic, int _hit ) {
		List<SkillMasterData.Data> list;
		// A list is created and stored on first use of a hit number, so the getters never return
		// null.
		if( ! _dic.TryGetValue( _hit, out list ) ) {
			list = new List<SkillMasterData.Data>();
			_dic.Add( _hit, list );
		}
		return list;
	}

	/// <summary>
	/// その種類のスキルを発動率で引いて _list に足す（物理・魔法・近距離・遠距離用は相手の攻撃が合う時だけ）
	/// </summary>
	private void lotTriggerSkill( List<SkillMasterData.Data> _list, int[] _types, UnitObject _target ) {
		foreach( SkillMasterData.Data skill in getSkillList() ) {
			// Each matching skill rolls on its own, so several can fire on the same hit.
			if( System.Array.IndexOf( _types, skill.type ) < 0 || ! checkTriggerTarget( skill.type, _target ) ) continue;
			if( Util.successCheck( getSkillParam( skill, 0 ) ) ) _list.Add( skill );
		}
	}

	private bool checkTriggerTarget( int _type, UnitObject _target ) {
		bool magic = _target.getEquipWeaponType() == BattleManager.WEAPON_TYPE_MAGIC;
		// Power and magic variants go by the other unit's equipped weapon type; short and long
		// range go by tile distance, 1 or less being short.
		if( _type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_POWER || _type == SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_ATTACK ) return ! magic;
		if( _type == SkillTypeDefine.SKILL_TYPE_RANDOM_TECHNIQUE_CUT_DAMAGE_MAGIC || _type == SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_MAGIC ) return magic;
		if( _type == SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_SHORT_RANGE ) return MapUtil.getMapChipDistance( this, _target ) <= 1;
		if( _type == SkillTypeDefine.SKILL_TYPE_RANDOM_REFLECTION_DAMAGE_LONG_RANGE ) return 1 < MapUtil.getMapChipDistance( this, _target );
		return true;
	}

	private static SkillMasterData.Data findSkill( List<SkillMasterData.Data> _list, int _type ) {
		foreach( SkillMasterData.Data skill in _list ) {
			if( skill.type == _type ) return skill;
		}
		return getNonSkill();
	}

	/// <summary>
	/// 攻撃が当たった：発動したスキルを引き直す
	/// </summary>
	public void exeSkillBattleTriggerAT( int _hit, UnitObject _target ) {
		List<SkillMasterData.Data> list = getTriggerList( triggerATList, _hit );
		// Cleared before rolling, so a reused hit number keeps no earlier result.
		list.Clear();
		lotTriggerSkill( list, TRIGGER_AT_TYPE, _target );
	}

	/// <summary>
	/// 攻撃を受ける（命中の前）：ダメージを減らすスキルを引き直す
	/// </summary>
	public void exeSkillBattleTriggerDT( int _hit, UnitObject _attack ) {
		List<SkillMasterData.Data> list = getTriggerList( triggerDTList, _hit );
		list.Clear();
		lotTriggerSkill( list, TRIGGER_DT_TYPE, _attack );
	}

	/// <summary>
	/// 攻撃が当たった後：跳ね返すスキルを足す
	/// </summary>
	public void exeSkillBattleTriggerReflection( int _hit, UnitObject _attack ) {
		// No clear here: reflection skills are added to the same hit's list after
		// exeSkillBattleTriggerDT has filled it.
		lotTriggerSkill( getTriggerList( triggerDTList, _hit ), TRIGGER_REFLECTION_TYPE, _attack );
	}

	public void exeSkillBattleTriggerHeal( UnitObject _target ) {
		triggerHealList.Clear();
		lotTriggerSkill( triggerHealList, TRIGGER_HEAL_TYPE, _target );
	}

	public List<SkillMasterData.Data> getSkillBattleTriggerATList( int _hit ) {
		return getTriggerList( triggerATList, _hit );
	}

	public List<SkillMasterData.Data> getSkillBattleTriggerDTList( int _hit ) {
		return getTriggerList( triggerDTList, _hit );
	}

	public List<SkillMasterData.Data> getSkillBattleTriggerHealList() {
		return triggerHealList;
	}

	/// <summary>
	/// 発動したその種類のスキル（無ければ type SKILL_TYPE_NON）
	/// </summary>
	public SkillMasterData.Data checkSkillBattleTriggerAT( int _hit, int _type ) {
		return findSkill( getTriggerList( triggerATList, _hit ), _type );
	}

	public SkillMasterData.Data checkSkillBattleTriggerHeal( int _type ) {
		return findSkill( triggerHealList, _type );
	}

	/// <summary>
	/// ガードされた：状態異常のスキルは発動しなかったことに
	/// </summary>
	public void deleteAbnormalSkillBattleTriggerATList( int _hit ) {
		// Removes every ailment type, including the attack-up-and-stan skill.
		getTriggerList( triggerATList, _hit ).RemoveAll( _skill => System.Array.IndexOf( TRIGGER_ABNORMAL_TYPE, _skill.type ) >= 0 );
	}

	/// <summary>
	/// 状態異常（薬で治せる）
	/// </summary>
	public bool checkMedical() {
		return poisonFlag || stanFlag || darkFlag || sleepFlag;
	}

	/// <summary>
	/// 乗ったマスの地形に影響する（雪を踏み固める）
	/// </summary>
	public bool checkImpactTerainEffect() {
		// Move types numbered at or below MOVE_TYPE_WEIGHT count.
		return getParamMoveType() <= DefineData.MOVE_TYPE_WEIGHT;
	}

	//======================================================================
	//	説得
	//======================================================================
	/// <summary>
	/// このユニットが説得できる（説得イベントがある）
	/// </summary>
	public bool checkPersuasionEvent() {
		return 0 < persuasionEventList.Count;
	}

	/// <summary>
	/// そのユニットIDで説得できるイベント（0 はだれでも）
	/// </summary>
	public PersuasionEventData getPersuasionEvent( int _unitId ) {
		foreach( PersuasionEventData data in persuasionEventList ) {
			// The first entry in list order wins; an entry with target 0 matches any unit id.
			if( data.persuasionEventTargetUnitId == 0 || data.persuasionEventTargetUnitId == _unitId ) return data;
		}
		return null;
	}

	public int getPersuasionEventIndex( PersuasionEventData _data ) {
		return persuasionEventList.IndexOf( _data );
	}

	public void deletePersuasionEvent( PersuasionEventData _data ) {
		persuasionEventList.Remove( _data );
	}

	/// <summary>
	/// だれでも説得できる（お金の説得）
	/// </summary>
	public void setPersuasionEventParcent( int _parcent, int _counterMax, int _money ) {
		PersuasionEventData data = new PersuasionEventData();
		data.persuasionEventParcent = _parcent;
		data.persuasionCounterMax = _counterMax;
		data.persuationMoney = _money;
		persuasionEventList.Add( data );
	}

	/// <summary>
	/// 決まったユニットが説得する（成功・失敗の会話付き）
	/// </summary>
	public void setPersuasionEventParcentUnit( int _targetUnitId, int _parcent, int _counterMax, int _failSetting, int _successAdvId, int _failAdvId ) {
		PersuasionEventData data = new PersuasionEventData();
		// State and type 1 are set here, while setPersuasionEventParcent leaves both at 0.
		data.persuasionEventState = 1;
		data.persuasionEventType = 1;
		data.persuasionEventTargetUnitId = _targetUnitId;
		data.persuasionEventParcent = _parcent;
		data.persuasionCounterMax = _counterMax;
		data.persuasinEventFailSetting = _failSetting;
		data.persuasinEventSuccessAdvId = _successAdvId;
		data.persuasinEventFailAdvId = _failAdvId;
		persuasionEventList.Add( data );
	}

	public void addPersuasionEvent( PersuasionEventData _data ) {
		persuasionEventList.Add( _data );
	}

	/// <summary>
	/// 仲間になる（新たに仲間になった時 true）
	/// </summary>
	public bool getFellow() {
		// Read before fellowFlag is set, so a second call returns false.
		bool joinFlag = ! fellowFlag;
		InitAttribute( ATTRIBUTE_ALLY );
		autoFlag = false;
		growFlag = true;
		fellowFlag = true;
		persuasionEventList.Clear();
		unitData.setSortieType( 1 );
		setDefaultColor();
		return joinFlag;
	}

	//======================================================================
	//	会話
	//======================================================================
	/// <summary>
	/// _targetMapUnitId のユニットと隣り合うと会話 _advId（_unitId は会話を始めるユニット、負なら誰でも）
	/// </summary>
	public void setTalkEvent( int _unitId, int _targetMapUnitId, int _advId ) {
		TalkEventData data = new TalkEventData();
		data.unitId = _unitId;
		data.targetMapUnitId = _targetMapUnitId;
		data.advId = _advId;
		talkEventList.Add( data );
	}

	/// <summary>
	/// その相手との会話ID（無ければ -1）
	/// </summary>
	public int checkTalkEvent( int _targetMapUnitId ) {
		foreach( TalkEventData data in talkEventList ) {
			// The first entry for that target wins; the starting unitId is not checked here.
			if( data.targetMapUnitId == _targetMapUnitId ) {
				return data.advId;
			}
		}
		return -1;
	}

	/// <summary>
	/// 会話は一度きり：話した相手との会話を消す
	/// </summary>
	public void deleteTalkEvent( int _targetMapUnitId ) {
		talkEventList.RemoveAll( data => data.targetMapUnitId == _targetMapUnitId );
	}

	//======================================================================
	//	ID と出撃
	//======================================================================
	public int getMapUnitId() {
		return mapUnitId;
	}

	public void setMapUnitId( int _id ) {
		mapUnitId = _id;
	}

	public bool getAppearWaitFlag() {
		return appearWaitFlag;
	}

	public void setAppearWaitFlag( bool _flag ) {
		appearWaitFlag = _flag;
	}

	/// <summary>
	/// マップオブジェクトなど（扉・家）として置かれたユニット
	/// </summary>
	public bool checkObject() {
		// A monster with zero move counts as an object.
		return checkMonster() && getParamMove() == 0;
	}

	/// <summary>
	/// 攻撃の対象になるか
	/// </summary>
	public bool checkAttackTarget() {
		// Units still waiting to appear are excluded as well.
		return ! checkDead() && ! checkDeadResurrection() && ! appearWaitFlag;
	}

	public bool checkHealTarget() {
		return checkAttackTarget();
	}

	public UiActiveBattleIcon getUiActiveBattleIcon() {
		return uiActiveBattleIcon;
	}

	public void setUiActiveBattleIcon( UiActiveBattleIcon _icon ) {
		uiActiveBattleIcon = _icon;
	}

	public void deleteUiActiveBattleIcon() {
		if( uiActiveBattleIcon != null ) Destroy( uiActiveBattleIcon.gameObject );
		uiActiveBattleIcon = null;
	}

	/// <summary>
	/// マップから消す（アイコンとゲージも）
	/// </summary>
	public void destroyAll() {
		deleteUnitObject();
		deleteUiActiveBattleIcon();
		// The tile is freed first, so no chip keeps pointing to the destroyed unit.
		Destroy( gameObject );
	}

	//======================================================================
	//	見た目
	//======================================================================
	public void resetCharaSprite() {
		charaSprite.sprite = Resources.Load<Sprite>( "MapUnit/chara_" + getParamCharaId() );
	}

	public void setColor( float _r, float _g, float _b ) {
		// Keeps the current alpha, so recolouring does not undo a fade.
		charaSprite.color = new Color( _r, _g, _b, charaSprite.color.a );
	}

	public void setDefaultColor() {
		charaSprite.color = new Color( defaultColor.r, defaultColor.g, defaultColor.b, charaSprite.color.a );
	}

	public void setAlpha( float _alpha ) {
		Util.set_alpha( charaSprite, _alpha );
	}

	public void setDirectionLeft() {
		charaSprite.flipX = false;
	}

	public void setDirectionRight() {
		charaSprite.flipX = true;
	}

	/// <summary>
	/// 味方は右向き、他は左向き
	/// </summary>
	public void setDirectionDefault() {
		// flipX true faces right, as in setDirectionRight.
		charaSprite.flipX = attribute == ATTRIBUTE_ALLY || attribute == ATTRIBUTE_FRIEND;
	}

	/// <summary>
	/// 覚醒エフェクト（色付きの光）
	/// </summary>
	public void setEffectArousal( bool _flag, float _r, float _g, float _b, float _a ) {
		if( _flag ) {
			// Components come in as 0 to 255 and are scaled to 0 to 1: 255, 0, 0 gives 1, 0, 0.
			defaultColor = new Color( _r / 255f, _g / 255f, _b / 255f, _a / 255f );
		}else{
			defaultColor = Color.white;
		}
		setDefaultColor();
	}

	/// <summary>
	/// 乗っているマスを光らせる
	/// </summary>
	public void setMapChipFlash( int _type, float _delay ) {
		nowMapChip.setActiveFlash( _type, _delay );
	}

	/// <summary>
	/// 乗っているマスをタッチできるようにする（倒れていない時）
	/// </summary>
	public void setUnitMapChipCollider() {
		// A dead unit's tile is not made touchable.
		if( nowMapChip != null && ! checkDead() ) nowMapChip.setActiveCollider( true );
	}

	//----------
	//	短い演出の順番待ち
	//----------
	public void addShortEffectId( int _state ) {
		shortEffectList.Add( _state );
	}

	public void clearShortEffectList() {
		shortEffectList.Clear();
	}

	public void startShortEffect() {
		// First in, first out: one queued state starts per call, so the caller calls again after
		// each one ends.
		if( shortEffectList.Count == 0 ) return;
		setState( shortEffectList[0] );
		shortEffectList.RemoveAt( 0 );
	}

	//======================================================================
	//	状態
	//======================================================================
	public void setState( int _state ) {
		// 倒れたまま復活の演出に入るなら、まず起き上がる
		if( _state == STATE_RESURRECTION_EFFECT && hpNow <= 0 ) _state = STATE_RESURRECTION;
		state = _state;
		// Restarts the timer that Update compares with FADE_TIME and EFFECT_TIME.
		stateTime = 0f;
		// The fade-in states make the object active and transparent; Update then raises alpha over
		// FADE_TIME.
		if( _state == STATE_SET_EFFECT || _state == STATE_SET_EFFECT_2 || _state == STATE_RESURRECTION_EFFECT ) {
			gameObject.SetActive( true );
			setAlpha( 0f );
		}
		// 状態異常の演出で、その状態になる
		if( _state == STATE_POISON_EFFECT ) poisonFlag = true;
		if( _state == STATE_STAN_EFFECT ) stanFlag = true;
		if( _state == STATE_DARK_EFFECT ) darkFlag = true;
		// Resurrection restores full HP, the gauge, the tile and visibility; the next Update moves
		// on to STATE_RESURRECTION_EFFECT, which clears alpha again and fades in.
		if( _state == STATE_RESURRECTION ) {
			hpNow = getParamHpMax();
			setHpGaugeDraw( true );
			setUnitObject( true );
			setAlpha( 1f );
		}
	}

	/// <summary>
	/// _time 秒後に _state へ
	/// </summary>
	public void setStateWaitTime( int _state, float _time ) {
		setState( STATE_WAIT_TIME );
		stateAfterWait = _state;
		// Must come after setState, which zeroes stateTime: a 0.5 second wait starts at -0.5.
		stateTime = -_time;
	}

	void Update() {
		// Time is added before the branches, so every state sees the elapsed time.
		stateTime += Time.deltaTime;
		if( state == STATE_WAIT_TIME ) {
			if( 0f <= stateTime ) setState( stateAfterWait );
		}else if( state == STATE_WALK ) {
			updateWalk();
		}else if( state == STATE_SET_EFFECT || state == STATE_SET_EFFECT_2 || state == STATE_RESURRECTION_EFFECT ) {
			// E.g. 0.25 seconds in gives alpha 0.5.
			setAlpha( Mathf.Min( 1f, stateTime / FADE_TIME ) );
			if( FADE_TIME <= stateTime ) setState( STATE_WAIT );
		}else if( state == STATE_DEAD || state == STATE_RETREAT || state == STATE_RETREAT_2 ) {
			setAlpha( Mathf.Max( 0f, 1f - stateTime / EFFECT_TIME ) );
			if( EFFECT_TIME <= stateTime ) {
				// Retreating units free their tile here; a dead unit already freed it in dead().
				if( state != STATE_DEAD ) deleteUnitObject();
				setState( state == STATE_DEAD ? STATE_DEAD_END : state == STATE_RETREAT ? STATE_RETREAT_END : STATE_RETREAT_END_2 );
			}
		}else if( state == STATE_DEAD_3 ) {
			// Alpha is left as is; the unit stays visible until it moves to the waiting state.
			if( EFFECT_TIME <= stateTime ) setState( STATE_WAIT_RESURRECTION );
		}else if( state == STATE_RESURRECTION ) {
			// These hand-off states last a single frame.
			setState( STATE_RESURRECTION_EFFECT );
		}else if( state == STATE_MOVE_WARP_START ) {
			setState( STATE_WARP_START_EFFECT );
		}else if( STATE_DAMAGE_TEXT_EFFECT <= state && state <= STATE_GET_UP_EFFECT || state == STATE_WARP_START_EFFECT || state == STATE_WARP_END_EFFECT ) {
			if( EFFECT_TIME <= stateTime ) {
				if( state == STATE_WARP_START_EFFECT ) setAlpha( 0f );
				if( state == STATE_WARP_END_EFFECT ) setAlpha( 1f );
				setState( STATE_WAIT );
			}
		}
	}

	/// <summary>
	/// 次のマスへ歩く。着いたらそのマスに乗り換え、全部歩いたら待機
	/// </summary>
	private void updateWalk() {
		Vector3 target;
		// Tiles are walked before off-screen points; with both empty the walk ends.
		if( 0 < nextMapChipList.Count ) {
			target = new Vector3( nextMapChipList[0].x, nextMapChipList[0].y, transform.localPosition.z );
		}else if( 0 < offScreenPositionList.Count ) {
			target = new Vector3( offScreenPositionList[0].x, offScreenPositionList[0].y, transform.localPosition.z );
		}else{
			setState( STATE_WAIT );
			return;
		}
		// Distance for this frame: 4 tiles per second at 60 frames covers about a fifteenth of a
		// tile.
		float step = moveSpeed * DefineData.MAP_CHIP_SIZE * Time.deltaTime;
		Vector3 diff = target - transform.localPosition;
		// Within one step the unit snaps to the target, so it never overshoots.
		if( diff.magnitude <= step ) {
			transform.localPosition = target;
			if( 0 < nextMapChipList.Count ) {
				// The unit leaves the old chip on each arrival, but only the final tile takes it,
				// so tiles along the way never hold it.
				deleteUnitObject();
				setNowMapChip( nextMapChipList[0] );
				nextMapChipList.RemoveAt( 0 );
				if( nextMapChipList.Count == 0 ) setUnitObject( true );
			}else{
				offScreenPositionList.RemoveAt( 0 );
			}
		}else{
			// Facing follows the horizontal direction; straight vertical moves keep the current
			// facing.
			if( diff.x < 0f ) setDirectionLeft();
			if( 0f < diff.x ) setDirectionRight();
			transform.localPosition += diff.normalized * step;
		}
	}

	//======================================================================
	//	中断データ
	//======================================================================
	public JSONObject getInterruptData() {
		JSONObject data = new JSONObject();
		data.AddField( "unitId", getParamUnitId() );
		data.AddField( "classId", getParamClassId() );
		data.AddField( "level", getParamLevel() );
		data.AddField( "exp", getParamExp() );
		data.AddField( "attribute", attribute );
		data.AddField( "mapUnitId", mapUnitId );
		data.AddField( "hp", hpNow );
		// -1 marks a unit with no tile.
		data.AddField( "x", nowMapChip == null ? -1 : nowMapChip.posX );
		data.AddField( "y", nowMapChip == null ? -1 : nowMapChip.posY );
		data.AddField( "state", state );
		data.AddField( "doFlag", doFlag );
		data.AddField( "autoFlag", autoFlag );
		data.AddField( "growFlag", growFlag );
		data.AddField( "fellowFlag", fellowFlag );
		data.AddField( "nameId", paramNameId );
		data.AddField( "poison", poisonTurn );
		data.AddField( "poisonDamage", poisonDamage );
		data.AddField( "stan", stanTurn );
		data.AddField( "dark", darkTurn );
		data.AddField( "darkDownHit", darkDownHit );
		data.AddField( "deadCounter", deadCounter );
		data.AddField( "resurrection", resurrectionTurnCounter );
		data.AddField( "items", getItemString() );
		return data;
	}

	private string getItemString() {
		List<string> items = new List<string>();
		foreach( ItemData item in unitData.equipItem ) items.Add( item.type + ":" + item.id + ":" + item.number );
		// Items become "type:id:number" joined by "/", e.g. "1:5:30/2:3:2".
		return string.Join( "/", items );
	}
}
