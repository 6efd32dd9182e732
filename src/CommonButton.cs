/*
 * Instantiates the shared button prefab under a parent, labels it from a text table and names its
 * sprite after the button type, optionally hidden until Open; Cancel destroys it.
 */
using UnityEngine;

/// <summary>
/// 共通ボタン( 戻るなど )
/// </summary>
public class CommonButton : MonoBehaviour {

	public enum ButtonTextType {
		BACK,
	}
	/// <summary>
	/// The table is indexed by the enum value, so entries must stay in ButtonTextType order; BACK
	/// is 0.
	/// </summary>
	private static readonly string[] BUTTON_TEXT = { "戻る" };

	public UISprite buttonSp;

	/// <summary>
	/// 生成、_openFlag でなければ Open() まで隠しておく
	/// </summary>
	public static CommonButton CreateObject( GameObject _parent, ButtonTextType _type, float _x, float _y, bool _openFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Common/common_button" ), _parent.transform );
		Util.set_xy( obj, _x, _y );
		CommonButton button = obj.GetComponent<CommonButton>();
		button.buttonSp = obj.transform.Find( "button" ).GetComponent<UISprite>();
		// ボタンは種類の名前で押す( button_back )
		button.buttonSp.gameObject.name = "button_" + _type.ToString().ToLower();
		button.buttonSp.transform.Find( "label" ).GetComponent<UILabel>().text = BUTTON_TEXT[(int)_type];
		// A hidden button stays instantiated, and Open only reactivates it.
		obj.SetActive( _openFlag );
		return button;
	}

	public void Open() {
		gameObject.SetActive( true );
	}

	public void Cancel() {
		Destroy( gameObject );
	}
}
