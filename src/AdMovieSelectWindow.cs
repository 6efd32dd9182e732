/*
 * Creates the advert prompt from its prefab with a cancel and a watch button; a press stores the
 * button and sets the finish flag, leaving the window's removal to whoever reads the choice.
 */
using UnityEngine;

/// <summary>
/// 広告動画を見るかの選択: 1 見る 0 やめる。選択を読んだ側が削除する
/// </summary>
public class AdMovieSelectWindow : SelectWindow {

	/// <summary>
	/// 生成、_backFlag なら後ろを暗くする
	/// </summary>
	public static new AdMovieSelectWindow CreateObject( GameObject _parent, string _text, int _height, bool _backFlag ) {
		return Create<AdMovieSelectWindow>( "Prefabs/AdMovie/ad_movie_select_window", _parent, _text, _height, _backFlag, new string[] { "select_cancel", "select_movie" }, new string[] { "やめる", "動画を見る" } );
	}

	protected override void select( int _button ) {
		selectButton = _button;
		finishFlag = true;
	}
}
