/*
 * Pause window for the battlefield with resume, retire and interrupt buttons, all routed to
 * onButton. open shows it with a vertical grow and sets finishFlag false. An accepted press closes
 * it again, and callers poll checkFinish.
 */
using UnityEngine;

/// <summary>
/// 戦場オプション( ポーズ ):再開、リタイア( クエスト選択へ戻る )、中断
/// </summary>
public class UiOptionWindow : MonoBehaviour {
	private UILabel labelTitle;
	private GameObject buttonRetire;
	/// <summary>
	/// True while closed, so presses on a hidden or closing window are ignored.
	/// </summary>
	private bool finishFlag = true;

	void Awake() {
		labelTitle = transform.Find( "label_title" ).GetComponent<UILabel>();
		setButton( "button_resume", "再開" );
		buttonRetire = setButton( "button_retire", "リタイア" );
		// 中断( GameManager が受ける )
		setButton( "button_interrupt", "中断" );
	}

	private GameObject setButton( string _name, string _text ) {
		return MyEventListener.SetButton( transform, _name, _text, onButton );
	}

	/// <summary>
	/// null ならいつもの見出し
	/// </summary>
	public void setTitleMessage( string _message ) {
		labelTitle.text = _message != null ? _message : "一時停止中";
	}

	/// <summary>
	/// _type 0 : リタイアあり それ以外 : 再開のみ
	/// </summary>
	public void open( int _type ) {
		finishFlag = false;
		// The retire button shows only for type 0; other types leave resume and interrupt.
		buttonRetire.SetActive( _type == 0 );
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	void onButton( GameObject _go ) {
		if( finishFlag ) return;
		if( _go == buttonRetire ) {
			// sortieBefor runs before the scene load starts.
			UserLegionData.Get().sortieBefor();
			SceneTransition_2.LoadLevel( GlobalData.Get().selectQuestTypeId != 1 ? "SceneQuestSelect" : "SceneSubQuestSelect" );
		}
		// Every accepted button ends here, retire included, and resume and interrupt do nothing
		// else in this class.
		close();
	}

	public void close() {
		finishFlag = true;
		gameObject.SetActive( false );
	}

	public bool checkFinish() { return finishFlag; }
}
