/*
 * Object placed on a map cell, such as a door or chest. It chooses its sprite from the type id, an
 * optional sprite-set prefix and the open state, and links itself to one MapChipObject. The cell
 * link must be set with setMapChipObject before setMapObject registers it, and deleteMapObject and
 * delete unregister it again. Opening or closing swaps the sprite and can start a short timer that
 * checkAnimation reports while it runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マップに置くもの：扉（1）、家（2）、宝箱（3, 4）、落ちている宝（5）、階段（7, 8 ...）、
/// 罠を置ける仮オブジェクトなど。typeId が種類、開いているかは openDoorFlag（扉と宝箱）
/// </summary>
public class MapObject : MonoBehaviour {

	public const int TYPE_DOOR = 1;
	private const float ANIMATION_TIME = 0.5f;

	/// <summary>
	/// ランキングの次ステージ候補
	/// </summary>
	public class RankingNextStageData {
		public string stageId;
		public int lotValue;
		public int addLevel;
	}

	public int typeId;
	public int mapObjectId = -1;
	public int treasureId = -1;
	public int chestType;
	public int layerId = -1;
	public int layerNumber;
	public bool openDoorFlag;
	public bool moveFlag;		// ユニットが乗れる
	public List<RankingNextStageData> rankingNextStageData;

	private string spriteSet = string.Empty;
	private MapChipObject mapChipObject;
	private SpriteRenderer spriteRenderer;
	private float animationTime;

	public static MapObject CreateObject( GameObject _parent, int _typeId, float _x, float _y, List<List<MapChipObject>> _map ) {
		// Shorter form with no sprite set, layer id −1 and layer number 0.
		return CreateObject( _parent, _typeId, _x, _y, string.Empty, -1, 0, _map );
	}

	/// <summary>
	/// 絵のセットとレイヤーを指定して生成
	/// </summary>
	public static MapObject CreateObject( GameObject _parent, int _typeId, float _x, float _y, string _spriteSet, int _layerId, int _layerNumber, List<List<MapChipObject>> _map ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Map/map_object" ), _parent.transform );
		obj.transform.localPosition = new Vector3( _x, _y, 0f );
		MapObject component = obj.GetComponent<MapObject>();
		component.typeId = _typeId;
		component.spriteSet = _spriteSet;
		component.layerId = _layerId;
		component.layerNumber = _layerNumber;
		component.spriteRenderer = obj.GetComponent<SpriteRenderer>();
		// Doors and chests (types 3 and 4) start as places a unit cannot stand on; every other
		// type can be stood on.
		component.moveFlag = _typeId != TYPE_DOOR && ! component.checkChest();
		component.setSprite();
		return component;
	}

	void Update() {
		if( 0f < animationTime ) animationTime -= Time.deltaTime;
	}

	private void setSprite() {
		// For example, an open door with no sprite set loads MapObject/map_object_1_open.
		spriteRenderer.sprite = Resources.Load<Sprite>( "MapObject/" + spriteSet + "map_object_" + typeId + ( openDoorFlag ? "_open" : "" ) );
	}

	public int getTypeId() {
		return typeId;
	}

	public void setMapObjectId( int _id ) {
		mapObjectId = _id;
	}

	public void setMapChipObject( MapChipObject _mapChipObject ) {
		mapChipObject = _mapChipObject;
	}

	public MapChipObject getMapChipObject() {
		return mapChipObject;
	}

	/// <summary>
	/// マスに登録
	/// </summary>
	public void setMapObject() {
		mapChipObject.setMapObject( this );
	}

	/// <summary>
	/// マスから外す（絵は残す）
	/// </summary>
	public void deleteMapObject() {
		// Clears the cell only if it still points at this object, so another object placed there
		// later is not removed.
		if( mapChipObject != null && mapChipObject.getMapObject() == this ) mapChipObject.setMapObject( null );
	}

	public void delete() {
		deleteMapObject();
		Destroy( gameObject );
	}

	//----------
	//	扉と宝箱
	//----------
	public bool checkChest() {
		return typeId == 3 || typeId == 4;
	}

	public bool checkOpenDoor() {
		return openDoorFlag;
	}

	/// <summary>
	/// 閉じた扉は通れない
	/// </summary>
	public bool checkBlock() {
		return typeId == TYPE_DOOR && ! openDoorFlag;
	}

	public bool checkAnimation() {
		return 0f < animationTime;
	}

	public void openDoor( bool _animation ) {
		setOpen( true, _animation );
		// Doors also change whether a unit may stand there, while openChest leaves moveFlag as it
		// is.
		moveFlag = true;
	}

	public void closeDoor( bool _animation ) {
		setOpen( false, _animation );
		moveFlag = false;
	}

	public void openChest( bool _animation ) {
		setOpen( true, _animation );
	}

	private void setOpen( bool _flag, bool _animation ) {
		openDoorFlag = _flag;
		// With animation the timer is 0.5 seconds and Update counts it down; without it,
		// checkAnimation is false at once.
		animationTime = _animation ? ANIMATION_TIME : 0f;
		setSprite();
	}

	/// <summary>
	/// 閉じた扉のマスはタッチで移動先に選べない
	/// </summary>
	public void setMapChipCollider() {
		// Needs the cell link. Only a closed door turns the collider off, and nothing here turns
		// it back on.
		if( checkBlock() ) mapChipObject.setActiveCollider( false );
	}

	//----------
	//	見た目
	//----------
	public float getAlpha() {
		return spriteRenderer.color.a;
	}

	public void setAlpha( float _alpha ) {
		Util.set_alpha( spriteRenderer, _alpha );
	}

	/// <summary>
	/// 色（0〜255）
	/// </summary>
	public void setColor( int _r, int _g, int _b ) {
		// Keeps the current alpha, so colour and fade can be set separately.
		spriteRenderer.color = new Color( _r / 255f, _g / 255f, _b / 255f, spriteRenderer.color.a );
	}
}
