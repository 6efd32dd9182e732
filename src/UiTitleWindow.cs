/*
 * Holds the top-of-screen prompt label. The text is set apart from opening, and open grows the bar
 * in vertically while close hides it.
 */
using UnityEngine;

/// <summary>
/// 画面上部の案内( 「誰を攻撃しますか？」など )
/// </summary>
public class UiTitleWindow : MonoBehaviour {
	private UILabel labelTitle;

	void Awake() {
		labelTitle = transform.Find( "label_title" ).GetComponent<UILabel>();
	}

	public void setTextTitle( string _text ) {
		labelTitle.text = _text;
	}

	/// <summary>
	/// 縦に開く
	/// </summary>
	public void open() {
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	public void close() {
		gameObject.SetActive( false );
	}
}
