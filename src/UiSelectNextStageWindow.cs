/*
 * Asks whether to move on at a goal. The window is built hidden with yes/no buttons, and open
 * picks the message and grows it into view. A press sends 0 for yes or 1 for no to the callback
 * and destroys the window, so each window answers once.
 */
using UnityEngine;

/// <summary>
/// 勝利地点に着いた時の確認:0 : 先へ進む 1 : 留まる、選んだボタンを _callback に渡して消える
/// </summary>
public class UiSelectNextStageWindow : MonoBehaviour {
	private System.Action<int> callback;
	private GameObject buttonYes;

	public static UiSelectNextStageWindow CreateObject( GameObject _parent, System.Action<int> _callback ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/select_next_stage_window" ), _parent.transform );
		UiSelectNextStageWindow window = obj.GetComponent<UiSelectNextStageWindow>();
		window.callback = _callback;
		window.buttonYes = window.setButton( "button_yes", "進む" );
		window.setButton( "button_no", "留まる" );
		// The window stays hidden until open.
		obj.SetActive( false );
		return window;
	}

	private GameObject setButton( string _name, string _text ) {
		return MyEventListener.SetButton( transform, _name, _text, onButton );
	}

	/// <summary>
	/// _type 0 : 階段 それ以外 : NEXT
	/// </summary>
	public void open( int _type ) {
		transform.Find( "label_message" ).GetComponent<UILabel>().text = _type == 0 ? "階段を進みますか？" : "次のエリアへ進みますか？";
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	void onButton( GameObject _go ) {
		// Anything other than the yes button counts as 1.
		int select = _go == buttonYes ? 0 : 1;
		// With a null callback the press just destroys the window.
		if( callback != null ) callback( select );
		Destroy( gameObject );
	}
}
