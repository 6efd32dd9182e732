/*
 * Shows an item-get popup on the shared UI panel. CreateObject builds it hidden, so setNew and
 * setSoundMuteFlag can be set before Open. Open plays the jingle unless muted and grows the popup
 * in. A tap on the background shrinks it and then sets finishFlag, and the caller polls
 * checkFinish before calling DestroyObj.
 */
using UnityEngine;

/// <summary>
/// アイテム入手の表示( アイコンと文 )、画面のパネル上に出し、タップで閉じる
/// </summary>
public class ItemGetWindow : MonoBehaviour {
	private bool soundMuteFlag;
	private bool finishFlag;

	/// <summary>
	/// _height : 枠の高さ
	/// </summary>
	public static ItemGetWindow CreateObject( int _itemType, int _itemId, string _text, int _height ) {
		UIPanel panel = GlobalData.Get().uiPanel;
		// If no panel is registered, the popup is placed at the scene root.
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/item_get_window" ), panel != null ? panel.transform : null );
		ItemGetWindow window = obj.GetComponent<ItemGetWindow>();
		GameObject bg = obj.transform.Find( "bg" ).gameObject;
		bg.GetComponent<UISprite>().height = _height;
		obj.transform.Find( "icon_item" ).GetComponent<UISprite>().spriteName = "item_" + _itemType + "_" + _itemId;
		obj.transform.Find( "label_text" ).GetComponent<UILabel>().text = _text;
		obj.transform.Find( "new" ).gameObject.SetActive( false );
		MyEventListener.Get( bg ).onUp = window.onTap;
		obj.SetActive( false );
		return window;
	}

	/// <summary>
	/// 入手音を鳴らさない( 呼び出し側がジングルを鳴らす )
	/// </summary>
	public void setSoundMuteFlag( bool _flag ) { soundMuteFlag = _flag; }

	public void setNew( bool _flag ) {
		transform.Find( "new" ).gameObject.SetActive( _flag );
	}

	public void Open() {
		if( ! soundMuteFlag && GlobalData.Get().soundManager != null ) GlobalData.Get().soundManager.playJingle( SoundManager.JINGLE_ITEM_GET, false );
		gameObject.SetActive( true );
		// The y scale starts at 0 and tweens to 1 over 0.15 seconds, so the popup opens
		// vertically.
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	void onTap( GameObject _go ) {
		// The handler is removed first, so more taps during the closing tween cannot start another
		// one.
		MyEventListener.Get( _go ).onUp = null;
		// checkFinish turns true only when the closing tween ends, not at the tap.
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 1f, 0f, 1f ) ).OnFinish = () => finishFlag = true;
	}

	public bool checkFinish() { return finishFlag; }

	public void DestroyObj() {
		Destroy( gameObject );
	}
}
