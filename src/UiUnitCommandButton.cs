/*
 * Builds a single hidden map button at a given position, labeled by type. open pops it in from
 * zero scale after a delay, and cancel unhooks its press and shrinks it away after a delay before
 * destroying it.
 */
using UnityEngine;

/// <summary>
/// マップ下部の単独ボタン( 3 : キャンセル 11 : 配置完了 )、押した時の処理は呼び出し側が MyEventListener で受ける
/// </summary>
public class UiUnitCommandButton : MonoBehaviour {

	public static UiUnitCommandButton CreateObject( GameObject _parent, int _type, float _x, float _y ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MapUI/unit_command_button" ), _parent.transform );
		Util.set_xy( obj, _x, _y );
		// Any type other than 3 gets the 配置完了 label.
		obj.transform.Find( "face/label" ).GetComponent<UILabel>().text = _type == 3 ? "キャンセル" : "配置完了";
		MyEventListener.SetHoverScale( obj );
		obj.SetActive( false );
		return obj.GetComponent<UiUnitCommandButton>();
	}

	/// <summary>
	/// _delay 秒後に出る
	/// </summary>
	public void open( float _delay ) {
		gameObject.SetActive( true );
		// Both axes start at zero, so the button pops out from a point instead of opening
		// vertically.
		Util.set_scale( gameObject, 0f, 0f );
		MyTween.Add( gameObject, 0.15f, _delay, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	/// <summary>
	/// _delay 秒後に縮んで消える
	/// </summary>
	public void cancel( float _delay ) {
		// onUp is cleared first so the button can't be pressed while it shrinks away.
		MyEventListener.Get( gameObject ).onUp = null;
		MyTween.Add( gameObject, 0.15f, _delay, MyTween.Loop.ONCE ).Scale( Vector3.zero ).OnFinish = () => Destroy( gameObject );
	}
}
