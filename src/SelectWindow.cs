/*
 * Builds a message window with one button per given name, and each press calls select with that
 * button's index. The base select records the choice, sets finishFlag and destroys the window at
 * once, with no tween. Subclasses call Create with their own prefab and button lists, and they can
 * override select. Callers poll checkFinish or checkClose, which return the same flag, and then
 * read getSelectButton.
 */
using UnityEngine;

/// <summary>
/// はい・いいえの選択ウィンドウ
/// </summary>
public class SelectWindow : MonoBehaviour {

	protected bool finishFlag;
	protected int selectButton = -1;	// 0 : はい 1 : いいえ

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする
	/// </summary>
	public static SelectWindow CreateObject( GameObject _parent, string _text, int _height, bool _backFlag ) {
		return Create<SelectWindow>( "Prefabs/Common/select_window", _parent, _text, _height, _backFlag, new string[] { "select_yes", "select_no" }, new string[] { "はい", "いいえ" } );
	}

	/// <summary>
	/// 選択ウィンドウの生成：ボタン _buttonName[i]（文字 _buttonText[i]）で選択 i
	/// </summary>
	protected static T Create<T>( string _prefab, GameObject _parent, string _text, int _height, bool _backFlag, string[] _buttonName, string[] _buttonText ) where T : SelectWindow {
		GameObject obj = (GameObject)Instantiate( Resources.Load( _prefab ), _parent.transform );
		// The prefab must carry a component of type T.
		T window = obj.GetComponent<T>();
		obj.transform.Find( "back_black" ).gameObject.SetActive( _backFlag );
		obj.transform.Find( "frame" ).GetComponent<UISprite>().height = _height;
		obj.transform.Find( "label_message" ).GetComponent<UILabel>().text = _text;
		for( int i = 0; i < _buttonName.Length; i++ ) {
			// A copy per pass, because a C# for loop shares its variable, so lambdas capturing i
			// directly would all report its final value.
			int button = i;
			obj.transform.Find( _buttonName[i] + "/label" ).GetComponent<UILabel>().text = _buttonText[i];
			MyEventListener.Get( obj.transform.Find( _buttonName[i] ).gameObject ).onUp = _go => window.select( button );
		}
		return window;
	}

	/// <summary>
	/// 生成、_fitFlag なら高さを文の行数に合わせる
	/// </summary>
	public static SelectWindow CreateObject( GameObject _parent, string _text, bool _backFlag, bool _fitFlag ) {
		// Example: "a\nb\nc" with _fitFlag set gives 3 lines and getHeight(3); without it, the
		// height is getHeight(1).
		return CreateObject( _parent, _text, getHeight( _fitFlag ? _text.Split( '\n' ).Length : 1 ), _backFlag );
	}

	/// <summary>
	/// 行数に合わせたウィンドウの高さ
	/// </summary>
	public static int getHeight( int _line ) {
		// 60 is added on top of MessageWindow's height for the same number of lines, for example
		// getHeight(1) is MessageWindow.getHeight(1) + 60.
		return MessageWindow.getHeight( _line ) + 60;
	}

	public bool checkFinish() {
		return finishFlag;
	}

	public bool checkClose() {
		return finishFlag;
	}

	public int getSelectButton() {
		return selectButton;
	}

	protected virtual void select( int _button ) {
		selectButton = _button;
		finishFlag = true;
		Destroy( gameObject );
	}
}
