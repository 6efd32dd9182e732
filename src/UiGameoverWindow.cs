/*
 * Builds the game-over window hidden, with up to three buttons, and fades it in with one of the
 * MESSAGE lines. Without a callback only the first button shows, and it loads the quest select
 * scene. With a callback all three show, and the pressed button's index (0 give up, 1 revive, 2
 * retreat) goes to the callback after the window is destroyed.
 */
using UnityEngine;

/// <summary>
/// ゲームオーバー、ボタンでクエスト選択へ戻る
/// </summary>
public class UiGameoverWindow : MonoBehaviour {
	private static readonly string[] MESSAGE = { "味方が倒れました", "ターン制限を超えました", "敗北条件を満たしました" };
	private System.Action<int> callback;

	/// <summary>
	/// _callback が無ければ自分でシーンを移る
	/// </summary>
	public static UiGameoverWindow CreateObject( GameObject _parent, System.Action<int> _callback ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/gameover_window" ), _parent.transform );
		UiGameoverWindow window = obj.GetComponent<UiGameoverWindow>();
		window.callback = _callback;
		// With a callback the fallen unit can also be revived ( 1 ) or retreat ( 2 ); button_ok gives up ( 0 )
		string[] names = { "button_ok", "button_continue", "button_retreat" };
		string[] labels = { _callback != null ? "あきらめる" : "クエスト選択へ", "復活させる", "退却させる" };
		for( int i = 0; i < names.Length; i++ ) {
			// Each lambda needs its own copy of the index. Capturing i directly would hand every
			// button the final value of the loop.
			int index = i;
			GameObject button = obj.transform.Find( names[i] ).gameObject;
			button.transform.Find( "label" ).GetComponent<UILabel>().text = labels[i];
			button.SetActive( i == 0 || _callback != null );
			MyEventListener.Get( button ).onUp = _go => window.onButton( _go, index );
			MyEventListener.SetHoverScale( button );
		}
		// The window stays hidden until open.
		obj.SetActive( false );
		return window;
	}

	/// <summary>
	/// _type 0 : 味方が倒れた 1 : ターン制限 2 : 敗北条件
	/// </summary>
	public void open( int _type ) {
		transform.Find( "label_message" ).GetComponent<UILabel>().text = MESSAGE[_type];
		gameObject.SetActive( true );
		// The panel alpha is zeroed first so the tween fades in from invisible.
		GetComponent<UIPanel>().alpha = 0f;
		MyTween.Add( gameObject, 0.5f, 0f, MyTween.Loop.ONCE ).FadeInUIWidget( null );
	}

	void onButton( GameObject _go, int _index ) {
		// Clearing onUp makes a second press of the same button do nothing.
		MyEventListener.Get( _go ).onUp = null;
		if( callback != null ) {
			Destroy( gameObject );
			callback( _index );
		} else {
			// A quest type of 1 goes back to the sub-quest select scene, and any other value to
			// the main quest select.
			SceneTransition_2.LoadLevel( GlobalData.Get().selectQuestTypeId != 1 ? "SceneQuestSelect" : "SceneSubQuestSelect" );
		}
	}
}
