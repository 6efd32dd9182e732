/*
 * One map cell. It keeps its grid position, the stack of chip sprites drawn on it, what stands on
 * it (unit, map object, trap and treasure), and two RouteObjects for movement and attack range.
 * Terrain queries read the top sprite's chip id and look it up in MapChipData, so changing the
 * stack changes the cell's cost, avoid, repair and heal. The flash sprite and box collider mark
 * cells that can be chosen, and Update reveals a delayed flash once its timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マップの１マス：地形（重ねたマップチップ）、移動コスト、光る範囲表示とタッチの当たり、
/// 経路と攻撃範囲、乗っているユニット・マップオブジェクト・罠、イベントID、雪、修理
/// </summary>
public class MapChipObject : MonoBehaviour {

	public int posX;
	public int posY;
	public float x;
	public float y;

	public int mapChipAdvEventId = -1;
	public int mapChipAdvUnitId = -1;
	public int mapChipCallAdvEventId = -1;
	public int mapChipTriggerEventId_1 = -1;
	public int mapChipTriggerEventId_2 = -1;
	public int mapChipTriggerEventUnitId_1 = -1;
	public int mapChipTriggerEventUnitId_2 = -1;

	// 雪を除去した（また積もらせられる）
	public bool onSnowFlag;

	public RouteObject attackRangeObject;
	private RouteObject routeObject;

	private List<MapChipSprite> mapChipSpriteList = new List<MapChipSprite>();
	private UnitObject unitObject;
	private MapObject mapObject;
	private TrapObject trapObject;
	private int treasureId = -1;
	private int chestType;

	private int activeFlashType = -1;
	private float flashDelay;
	private SpriteRenderer flash;
	private BoxCollider2D boxCollider;

	/// <summary>
	/// マップ上に生成（_mapChipId は下から重ねるチップ）
	/// </summary>
	public static MapChipObject CreateObject( GameObject _parent, GameObject _spriteParent, int _posX, int _posY, List<int> _mapChipId ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Map/map_chip" ), _parent.transform );
		obj.name = "map_chip_" + _posX + "_" + _posY;
		MapChipObject component = obj.GetComponent<MapChipObject>();
		component.posX = _posX;
		component.posY = _posY;
		// Rows go downward: a cell at posX 3, posY 2 sits at (3 × MAP_CHIP_SIZE, −2 ×
		// MAP_CHIP_SIZE).
		component.x = _posX * DefineData.MAP_CHIP_SIZE;
		component.y = -_posY * DefineData.MAP_CHIP_SIZE;
		obj.transform.localPosition = new Vector3( component.x, component.y, 0f );
		component.flash = obj.transform.Find( "flash" ).GetComponent<SpriteRenderer>();
		component.boxCollider = obj.GetComponent<BoxCollider2D>();
		// Cells start with no flash and no collider, so none can be touched until the caller
		// enables them.
		component.setActiveFlash( -1, 0f );
		component.setActiveCollider( false );
		for( int i = 0; i < _mapChipId.Count; i++ ) {
			// The list index becomes the sort order, so the first id is drawn at the bottom.
			component.mapChipSpriteList.Add( MapChipSprite.CreateObject( _spriteParent, component.x, component.y, i, _mapChipId[i] ) );
		}
		component.attackRangeObject = new RouteObject( component );
		component.routeObject = new RouteObject( component );
		return component;
	}

	void Update() {
		// Only a shown type with time left counts down; for example, a delay of 0.3 keeps the
		// flash off for about 0.3 seconds.
		if( 0 <= activeFlashType && 0f < flashDelay ) {
			flashDelay -= Time.deltaTime;
			if( flashDelay <= 0f ) flash.enabled = true;
		}
	}

	//----------
	//	地形
	//----------
	public int getMapChipLastId() {
		// The list must hold at least one sprite, because every terrain lookup goes through this
		// last id.
		return mapChipSpriteList[mapChipSpriteList.Count - 1].mapChipId;
	}

	public int getMapChipLastOrder() {
		return mapChipSpriteList[mapChipSpriteList.Count - 1].order;
	}

	public void addMapChipSprite( MapChipSprite _sprite ) {
		mapChipSpriteList.Add( _sprite );
	}

	/// <summary>
	/// 一番上のチップを外す（下地は残す）
	/// </summary>
	public MapChipSprite deleteMapChipSprite() {
		// The sprite is only unlinked, not destroyed, and the caller owns it afterwards; a cell
		// left with no sprites cannot answer terrain queries.
		MapChipSprite sprite = mapChipSpriteList[mapChipSpriteList.Count - 1];
		mapChipSpriteList.RemoveAt( mapChipSpriteList.Count - 1 );
		return sprite;
	}

	private MapChipData.Data getData() {
		return MapChipData.Instance.Get( getMapChipLastId() );
	}

	/// <summary>
	/// 移動コスト（0 は通れない）。除雪した雪チップは平地と同じ
	/// </summary>
	public int getMoveCost( int _moveType ) {
		// A cleared snow cell costs 1 for every move type, whatever the chip's own costs are.
		if( onSnowFlag ) return 1;
		return getData().moveCost[_moveType];
	}

	public bool checkMoveCost( int _moveType ) {
		return 0 < getMoveCost( _moveType );
	}

	public int getTerrainAvoid() {
		return getData().avoid;
	}

	public int getBattleBgId() {
		return getData().battleBgId;
	}

	public bool checkRepair() {
		return getData().repair == 1;
	}

	public bool checkHealing() {
		return getData().heal == 1;
	}

	public void OnSnowMapChip() {
		onSnowFlag = true;
	}

	public void RebornSnowMapChip( bool _flag ) {
		// Passing true brings the snow back; passing false clears it.
		onSnowFlag = ! _flag;
	}

	//----------
	//	経路
	//----------
	public RouteObject getRouteObject( int _index ) {
		return routeObject;
	}

	public void clearRouteObject() {
		routeObject.clear();
	}

	/// <summary>
	/// 隣のマスを繋ぎ直す（チップが変わった後）
	/// </summary>
	public void createRouteObject( List<List<MapChipObject>> _map ) {
		// The route links and the attack-range links are both rebuilt from the same grid.
		routeObject.setNext( _map );
		attackRangeObject.setNext( _map );
	}

	//----------
	//	表示と当たり
	//----------
	public void setActiveFlash( int _type, float _delay ) {
		activeFlashType = _type;
		flashDelay = _delay;
		if( _type < 0 ) {
			flash.enabled = false;
			return;
		}
		// The sprite is loaded by type, so type 2 uses MapChip/flash_2; with a positive delay it
		// stays hidden until Update shows it.
		flash.sprite = Resources.Load<Sprite>( "MapChip/flash_" + _type );
		flash.enabled = _delay <= 0f;
	}

	public int getActiveFlashType() {
		return activeFlashType;
	}

	public void setActiveCollider( bool _flag ) {
		boxCollider.enabled = _flag;
	}

	//----------
	//	乗っているもの
	//----------
	public UnitObject getUnitObject() {
		return unitObject;
	}

	public void setUnitObject( UnitObject _unitObject ) {
		unitObject = _unitObject;
	}

	public MapObject getMapObject() {
		return mapObject;
	}

	public void setMapObject( MapObject _mapObject ) {
		mapObject = _mapObject;
	}

	public TrapObject getTrapObject() {
		return trapObject;
	}

	public void setTrapObject( TrapObject _trapObject ) {
		trapObject = _trapObject;
	}

	public void deleteTrapObject() {
		trapObject = null;
	}

	/// <summary>
	/// 乗っているユニットが罠を踏むか
	/// </summary>
	public bool checkTrap() {
		// A trap and a unit must both be present, and the trap decides with checkOn.
		return trapObject != null && unitObject != null && trapObject.checkOn( unitObject );
	}

	//----------
	//	宝箱
	//----------
	public void setChestId( int _id ) {
		treasureId = _id;
	}

	public void setTreasureId( int _id ) {
		treasureId = _id;
	}

	public int getTreasureId() {
		return treasureId;
	}

	public void setChestType( int _type ) {
		chestType = _type;
	}

	public int getChestType() {
		return chestType;
	}

	public void setMapChipCallAdvEventId( int _id ) {
		mapChipCallAdvEventId = _id;
	}
}
