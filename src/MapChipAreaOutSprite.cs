/*
 * Places one out-of-area cover sprite from its prefab at the given local position under the parent
 * and returns its component.
 */
using UnityEngine;

/// <summary>
/// 移動できる範囲の外を覆う暗幕（GameManager が大きさと向きを合わせる）
/// </summary>
public class MapChipAreaOutSprite : MonoBehaviour {

	public static MapChipAreaOutSprite CreateObject( GameObject _parent, float _x, float _y ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Map/map_chip_area_out" ), _parent.transform );
		obj.transform.localPosition = new Vector3( _x, _y, 0f );
		return obj.GetComponent<MapChipAreaOutSprite>();
	}
}
