/*
 * Instantiates a fresh info window under _parent for each call, fills it from the unit and records
 * that unit in the static drawUnitObject for the detail window. close shrinks the window
 * vertically and destroys it when the tween ends, so an instance is used once; layerUp and
 * setCharaSemitransparent adjust one that is showing.
 */
using UnityEngine;

/// <summary>
/// ユニット情報( 名前・レベル・HP・移動・攻撃範囲 )、立ち絵はマップ情報の層でユニットの上に描く
/// </summary>
public class UiUnitInfoWindow : MonoBehaviour {
	private const int LAYER_UP_DEPTH = 10;

	// 最後に情報を出したユニット( 詳細ウインドウが見る )
	public static UnitObject drawUnitObject;

	/// <summary>
	/// _actionFlag : 行動中のユニット _enemyInfoFlag : 敵の攻撃範囲も出す _animeFlag : 開く演出をする
	/// </summary>
	public static UiUnitInfoWindow CreateObject( GameObject _parent, UnitObject _unitObject, bool _actionFlag, bool _enemyInfoFlag, bool _animeFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MapUI/unit_info_window" ), _parent.transform );
		// Static and shared by every instance: the most recently created window's unit wins, even
		// while an older window is still on screen.
		drawUnitObject = _unitObject;
		obj.transform.Find( "chara" ).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "Chara/chara_" + _unitObject.getParamCharaId() );
		obj.transform.Find( "label_name" ).GetComponent<UILabel>().text = _unitObject.getParamName() + " Lv" + _unitObject.getParamLevel();
		obj.transform.Find( "label_param" ).GetComponent<UILabel>().text = "HP " + _unitObject.getParamHpNow() + "/" + _unitObject.getParamHpMax() + "\n移動 " + _unitObject.getParamMove();
		// Without _enemyInfoFlag the range label is set to an empty string rather than hidden.
		obj.transform.Find( "label_enemy_info" ).GetComponent<UILabel>().text = _enemyInfoFlag ? "攻撃範囲 " + _unitObject.getAttackRangeMin() + "～" + _unitObject.getAttackRangeMax() : string.Empty;
		obj.transform.Find( "frame_action" ).gameObject.SetActive( _actionFlag );
		// Without _animeFlag the window appears at full size at once.
		if( _animeFlag ) {
			Util.set_scale( obj, 1f, 0f );
			MyTween.Add( obj, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
		}
		return obj.GetComponent<UiUnitInfoWindow>();
	}

	/// <summary>
	/// 他のUIより手前に
	/// </summary>
	public void layerUp() {
		GetComponent<UIPanel>().depth = LAYER_UP_DEPTH;
	}

	/// <summary>
	/// 立ち絵がユニットに重なる時は半透明に
	/// </summary>
	public void setCharaSemitransparent( bool _flag ) {
		Util.set_alpha( transform.Find( "chara" ).GetComponent<SpriteRenderer>(), _flag ? 0.5f : 1f );
	}

	public void close() {
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 1f, 0f, 1f ) ).OnFinish = () => Destroy( gameObject );
	}
}
