/*
 * Shows a short description of a map object and sets a finish flag when its background is tapped;
 * the caller polls CheckFinished.
 */
using UnityEngine;

/// <summary>
/// マップオブジェクトの説明( 扉・宝箱・階段… )、タップで閉じる。閉じたら呼び出し側が消す
/// </summary>
public class MapObjectDetailWindow : MonoBehaviour {
	private bool finishFlag;

	public static MapObjectDetailWindow CreateObject( GameObject _parent, MapObject _mapObject ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MapUI/map_object_detail_window" ), _parent.transform );
		MapObjectDetailWindow window = obj.GetComponent<MapObjectDetailWindow>();
		string text;
		// Checked in order: a door first, then types 7 and 8 as stairs, then any object with a
		// treasure id of 0 or more, and otherwise the generic text.
		if( _mapObject.getTypeId() == MapObject.TYPE_DOOR ) {
			text = _mapObject.openDoorFlag ? "開いた扉" : "扉\n隣で開けられる";
		} else if( _mapObject.getTypeId() == 7 || _mapObject.getTypeId() == 8 ) {
			text = "階段\n着くと先へ進める";
		} else if( 0 <= _mapObject.treasureId ) {
			text = "宝箱\n隣で開けられる";
		} else {
			text = "オブジェクト";
		}
		obj.transform.Find( "label_text" ).GetComponent<UILabel>().text = text;
		MyEventListener.Get( obj.transform.Find( "bg" ).gameObject ).onUp = _go => window.finishFlag = true;
		return window;
	}

	public bool CheckFinished() { return finishFlag; }
}
