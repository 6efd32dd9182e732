/*
 * Creates a title band under a parent with the given text and keeps it inactive until open. open
 * shows it and tweens its scale to one over 0.15 seconds. close tweens the scale to (1,0,1) and
 * destroys the band when that tween ends.
 */
using UnityEngine;

/// <summary>
/// 案内の帯( UIパネル上に作る )、閉じると消える
/// </summary>
public class NGUITitleWindow : MonoBehaviour {
	private UILabel labelTitle;

	public static NGUITitleWindow CreateObject( GameObject _parent, string _text ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/ngui_title_window" ), _parent.transform );
		NGUITitleWindow window = obj.GetComponent<NGUITitleWindow>();
		window.labelTitle = obj.transform.Find( "label_title" ).GetComponent<UILabel>();
		window.labelTitle.text = _text;
		// Because the band stays hidden until open, setFontSize can be called before anything is
		// shown.
		obj.SetActive( false );
		return window;
	}

	public void setFontSize( int _size ) {
		labelTitle.fontSize = _size;
	}

	public void open() {
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	public void close() {
		// The close tween starts from whatever scale the band has at that moment.
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( new Vector3( 1f, 0f, 1f ) ).OnFinish = () => Destroy( gameObject );
	}
}
