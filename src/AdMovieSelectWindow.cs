using UnityEngine;

/// <summary>
/// 広告動画を見るかの選択: 1 見る 0 やめる。選択を読んだ側が削除する
/// </summary>
public class AdMovieSelectWindow : MonoBehaviour {

	private bool finishFlag;
	private int selectButton = -1;

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする
	/// </summary>
	public static AdMovieSelectWindow CreateObject( GameObject _parent, string _text, int _height, bool _backFlag ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/AdMovie/ad_movie_select_window" ), _parent.transform );
		AdMovieSelectWindow window = obj.GetComponent<AdMovieSelectWindow>();
		obj.transform.Find( "back_black" ).gameObject.SetActive( _backFlag );
		obj.transform.Find( "frame" ).GetComponent<UISprite>().height = _height;
		obj.transform.Find( "label_message" ).GetComponent<UILabel>().text = _text;
		obj.transform.Find( "select_movie/label" ).GetComponent<UILabel>().text = "動画を見る";
		obj.transform.Find( "select_cancel/label" ).GetComponent<UILabel>().text = "やめる";
		MyEventListener.Get( obj.transform.Find( "select_movie" ).gameObject ).onUp = _go => window.select( 1 );
		MyEventListener.Get( obj.transform.Find( "select_cancel" ).gameObject ).onUp = _go => window.select( 0 );
		return window;
	}

	public bool checkFinish() {
		return finishFlag;
	}

	public int getSelectButton() {
		return selectButton;
	}

	private void select( int _button ) {
		selectButton = _button;
		finishFlag = true;
	}
}
