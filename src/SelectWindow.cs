using UnityEngine;

/// <summary>
/// はい・いいえの選択ウィンドウ
/// </summary>
public class SelectWindow : MonoBehaviour {

	private bool finishFlag;
	private int selectButton = -1;	// 0 : はい 1 : いいえ

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする
	/// </summary>
	public static SelectWindow CreateObject( GameObject _parent, string _text, int _height, bool _backFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Common/select_window" ), _parent.transform );
		SelectWindow window = obj.GetComponent<SelectWindow>();
		obj.transform.Find( "back_black" ).gameObject.SetActive( _backFlag );
		obj.transform.Find( "frame" ).GetComponent<UISprite>().height = _height;
		obj.transform.Find( "label_message" ).GetComponent<UILabel>().text = _text;
		obj.transform.Find( "select_yes/label" ).GetComponent<UILabel>().text = "はい";
		obj.transform.Find( "select_no/label" ).GetComponent<UILabel>().text = "いいえ";
		MyEventListener.Get( obj.transform.Find( "select_yes" ).gameObject ).onUp = _go => window.select( 0 );
		MyEventListener.Get( obj.transform.Find( "select_no" ).gameObject ).onUp = _go => window.select( 1 );
		return window;
	}

	/// <summary>
	/// 生成、_fitFlag なら高さを文の行数に合わせる
	/// </summary>
	public static SelectWindow CreateObject( GameObject _parent, string _text, bool _backFlag, bool _fitFlag ) {
		return CreateObject( _parent, _text, getHeight( _fitFlag ? _text.Split( '\n' ).Length : 1 ), _backFlag );
	}

	/// <summary>
	/// 行数に合わせたウィンドウの高さ
	/// </summary>
	public static int getHeight( int _line ) {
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

	private void select( int _button ) {
		selectButton = _button;
		finishFlag = true;
		Destroy( gameObject );
	}
}
