using UnityEngine;

/// <summary>
/// ゲームオーバー、ボタンでクエスト選択へ戻る
/// </summary>
public class UiGameoverWindow : MonoBehaviour {
	private static readonly string[] MESSAGE = { "敗北しました", "ターン制限を超えました", "敗北条件を満たしました" };
	private System.Action<int> callback;

	/// <summary>
	/// _callback が無ければ自分でシーンを移る
	/// </summary>
	public static UiGameoverWindow CreateObject( GameObject _parent, System.Action<int> _callback ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/gameover_window" ), _parent.transform );
		UiGameoverWindow window = obj.GetComponent<UiGameoverWindow>();
		window.callback = _callback;
		GameObject button = obj.transform.Find( "button_ok" ).gameObject;
		button.transform.Find( "label" ).GetComponent<UILabel>().text = "クエスト選択へ";
		MyEventListener.Get( button ).onUp = window.onButton;
		MyEventListener.Get( button ).onHover = ( _go, _isOver ) => _go.GetComponent<MyButtonScale>().CallOnHover( _isOver );
		obj.SetActive( false );
		return window;
	}

	/// <summary>
	/// _type 0 : 敗北 1 : ターン制限 2 : 敗北条件
	/// </summary>
	public void open( int _type ) {
		transform.Find( "label_message" ).GetComponent<UILabel>().text = MESSAGE[_type];
		gameObject.SetActive( true );
		GetComponent<UIPanel>().alpha = 0f;
		MyTween.Add( gameObject, 0.5f, 0f, MyTween.Loop.ONCE ).FadeInUIWidget( null );
	}

	void onButton( GameObject _go ) {
		MyEventListener.Get( _go ).onUp = null;
		if( callback != null ) {
			callback( 0 );
		} else {
			SceneTransition_2.LoadLevel( GlobalData.Get().selectQuestTypeId != 1 ? "SceneQuestSelect" : "SceneSubQuestSelect" );
		}
	}
}
