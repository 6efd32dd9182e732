/*
 * Message window with an OK button. CreateObject fills in the text, the frame height and the
 * optional dark backdrop, and Start plays the open sound unless it is muted. OK sets the finish
 * flag and destroys the window.
 */
using UnityEngine;

/// <summary>
/// メッセージウィンドウ、タッチで閉じる
/// </summary>
public class MessageWindow : MonoBehaviour {

	private const int LINE_HEIGHT = 40;
	private const int MARGIN_HEIGHT = 100;

	private UILabel messageLabel;
	private bool finishFlag;
	private bool soundMuteFlag;

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする
	/// </summary>
	public static MessageWindow CreateObject( GameObject _parent, string _text, int _height, bool _backFlag = false ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/Common/message_window" ), _parent.transform );
		MessageWindow window = obj.GetComponent<MessageWindow>();
		obj.transform.Find( "back_black" ).gameObject.SetActive( _backFlag );
		obj.transform.Find( "frame" ).GetComponent<UISprite>().height = _height;
		obj.transform.Find( "message_ok/label" ).GetComponent<UILabel>().text = "OK";
		window.messageLabel = obj.transform.Find( "label_message" ).GetComponent<UILabel>();
		window.messageLabel.text = _text;
		MyEventListener.Get( obj.transform.Find( "message_ok" ).gameObject ).onUp = window.OnButtonOk;
		return window;
	}

	/// <summary>
	/// 行数に合わせたウィンドウの高さ
	/// </summary>
	public static int getHeight( int _line ) {
		// For example, three lines give 100 + 3 × 40 = 220.
		return MARGIN_HEIGHT + _line * LINE_HEIGHT;
	}

	/// <summary>
	/// 開く音を鳴らさない(呼び出し側がジングルを鳴らす時)
	/// </summary>
	public void setSoundMuteFlag( bool _flag ) {
		// Takes effect only if called before Start runs, because the sound plays there.
		soundMuteFlag = _flag;
	}

	void Start() {
		// Skipped when the global sound manager is null.
		if( ! soundMuteFlag && GlobalData.Get().soundManager != null ) {
			GlobalData.Get().soundManager.playSe( SoundManager.SE_PIKAN, 0f, 0f, 1f, 0f, 0 );
		}
	}

	public void setY( float _y ) {
		Util.set_y( gameObject, _y );
	}

	public void setFontSize( int _size ) {
		messageLabel.fontSize = _size;
	}

	public void setTextWidth( int _width ) {
		messageLabel.width = _width;
	}

	public bool checkFinish() {
		return finishFlag;
	}

	private void OnButtonOk( GameObject _go ) {
		// Callers poll checkFinish, and the flag is set before the object is destroyed.
		finishFlag = true;
		Destroy( gameObject );
	}
}
