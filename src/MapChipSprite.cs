/*
 * One chip picture placed at a cell position, loaded as MapChip/map_chip_<id> with its stack index
 * as the sort order. fadeIn and fadeOut tween its alpha, and fadeOut destroys the object when the
 * tween ends.
 */
using UnityEngine;

/// <summary>
/// マップチップの絵（１枚）。重なり順は order
/// </summary>
public class MapChipSprite : MonoBehaviour {

	public int mapChipId;
	public int order;
	private SpriteRenderer spriteRenderer;

	public static MapChipSprite CreateObject( GameObject _parent, float _x, float _y, int _order, int _mapChipId ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Map/map_chip_sprite" ), _parent.transform );
		obj.transform.localPosition = new Vector3( _x, _y, 0f );
		MapChipSprite component = obj.GetComponent<MapChipSprite>();
		component.mapChipId = _mapChipId;
		component.order = _order;
		component.spriteRenderer = obj.GetComponent<SpriteRenderer>();
		component.spriteRenderer.sprite = Resources.Load<Sprite>( "MapChip/map_chip_" + _mapChipId );
		component.spriteRenderer.sortingOrder = _order;
		return component;
	}

	public void fadeIn( float _time ) {
		MyTween.Add( gameObject, _time, 0f, MyTween.Loop.ONCE ).Fade( 0f, 1f );
	}

	/// <summary>
	/// 消えたら破棄
	/// </summary>
	public void fadeOut( float _time ) {
		MyTween.Add( gameObject, _time, 0f, MyTween.Loop.ONCE ).Fade( 1f, 0f ).OnFinish = () => Destroy( gameObject );
	}

	/// <summary>
	/// 霧チップは隠して置く
	/// </summary>
	public void setHide() {
		// Alpha 0 hides the sprite but keeps the object, so fadeIn can later bring it from 0 to 1.
		Util.set_alpha( spriteRenderer, 0f );
	}
}
