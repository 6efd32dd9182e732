/*
 * Falling-snow effect spread over the whole map and created hidden; Open shows it and Close
 * destroys it.
 */
using UnityEngine;

/// <summary>
/// マップ全体（チップ数 _w×_h）に降る雪。Open で降らせ、Close で消す
/// </summary>
public class MapEffectFallingSnow : MonoBehaviour {

	public static MapEffectFallingSnow CreateObject( GameObject _parent, int _w, int _h, int _type, float _delay ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MapEffect/falling_snow" ), _parent.transform );
		// Centres the effect on the map: chip centres run from 0 to (w−1) × size, so with w 10 the
		// x position is 4.5 chip sizes.
		obj.transform.localPosition = new Vector3( ( _w - 1 ) * DefineData.MAP_CHIP_SIZE / 2f, -( _h - 1 ) * DefineData.MAP_CHIP_SIZE / 2f, 0f );
		obj.transform.localScale = new Vector3( _w, _h, 1f );
		obj.SetActive( false );
		return obj.GetComponent<MapEffectFallingSnow>();
	}

	public void Open() {
		gameObject.SetActive( true );
	}

	public void Close() {
		Destroy( gameObject );
	}
}
