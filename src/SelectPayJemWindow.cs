/*
 * Creates a confirmation window with three buttons, wires each one to onButton through
 * MyEventListener and tweens it open. The first press records that button's index and starts a
 * closing tween. When the tween ends, finishFlag is set and the window is destroyed. Callers poll
 * checkFinish and then read getSelectButton.
 */
using UnityEngine;

/// <summary>
/// 金塊を使うかの確認:0 : 使う 1 : やめる 2 : 金塊を買う
/// </summary>
public class SelectPayJemWindow : MonoBehaviour {
	private static readonly string[] BUTTON_NAME = { "button_pay", "button_cancel", "button_buy" };
	private static readonly string[] BUTTON_TEXT = { "復活させる", "あきらめる", "金塊を購入" };
	/// <summary>
	/// -1 means no choice yet; once it is set, onButton ignores further presses while the window
	/// closes.
	/// </summary>
	private int selectButton = -1;
	private bool finishFlag;

	/// <summary>
	/// _muteFlag : 開く時の音を鳴らさない
	/// </summary>
	public static SelectPayJemWindow CreateObject( GameObject _parent, string _message, bool _muteFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/select_pay_jem_window" ), _parent.transform );
		SelectPayJemWindow window = obj.GetComponent<SelectPayJemWindow>();
		obj.transform.Find( "label_message" ).GetComponent<UILabel>().text = _message;
		for( int i = 0; i < BUTTON_NAME.Length; i++ ) {
			GameObject button = obj.transform.Find( BUTTON_NAME[i] ).gameObject;
			button.transform.Find( "label" ).GetComponent<UILabel>().text = BUTTON_TEXT[i];
			MyEventListener.Get( button ).onUp = window.onButton;
			MyEventListener.SetHoverScale( button );
		}
		// The sound plays only when not muted and when a SoundManager has registered itself in
		// GlobalData.
		if( ! _muteFlag && GlobalData.Get().soundManager != null ) GlobalData.Get().soundManager.playSe( SoundManager.SE_PIKAN, 0f, 0f, 1f, 0f, 0 );
		Util.set_scale( obj, 1f, 0f );
		MyTween.Add( obj, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
		return window;
	}

	void onButton( GameObject _go ) {
		if( 0 <= selectButton ) return;
		// The index comes from the pressed object's name, so the prefab's button names must match
		// BUTTON_NAME; pressing button_buy gives 2.
		selectButton = System.Array.IndexOf( BUTTON_NAME, _go.name );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 1f, 0f, 1f ) ).OnFinish = onClose;
	}

	void onClose() {
		finishFlag = true;
		Destroy( gameObject );
	}

	public bool checkFinish() { return finishFlag; }
	public int getSelectButton() { return selectButton; }
}
