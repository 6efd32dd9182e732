/*
 * Snowstorm effect placed at the given local position and created inactive. Open activates it, and
 * Close destroys it, so it cannot be opened again.
 */
using UnityEngine;

/// <summary>
/// 吹雪（画面に掛かる雪のエフェクト）。Open で出し、Close で消す
/// </summary>
public class MapEffectSnowstorm : MonoBehaviour {

	public static MapEffectSnowstorm CreateObject( GameObject _parent, float _x, float _y ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MapEffect/snowstorm" ), _parent.transform );
		obj.transform.localPosition = new Vector3( _x, _y, 0f );
		obj.SetActive( false );
		return obj.GetComponent<MapEffectSnowstorm>();
	}

	public void Open() {
		gameObject.SetActive( true );
	}

	public void Close() {
		Destroy( gameObject );
	}
}
