/*
 * Fills the clear turn and the personal and overall best labels, and shows each NEW RECORD mark by
 * its flag. The window is built hidden and grown in vertically by open; the base class closes it
 * on a tap.
 */
using UnityEngine;

/// <summary>
/// クリアターン数と自己・全体の最短記録、更新した記録には NEW RECORD、タップで閉じる
/// </summary>
public class UiStageClearTurnWindow : UiTapCloseWindow {

	public static UiStageClearTurnWindow CreateObject( GameObject _parent ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/UI/stage_clear_turn_window" ), _parent.transform );
		UiStageClearTurnWindow window = obj.GetComponent<UiStageClearTurnWindow>();
		window.setTapClose();
		obj.SetActive( false );
		return window;
	}

	public void open( int _clearTurn, int _personalBest, int _worldBest, bool _personalBestFlag, bool _worldBestFlag ) {
		setLabel( "label_turn", "クリアターン " + _clearTurn );
		setLabel( "label_personal_best", "自己ベスト " + _personalBest );
		setLabel( "label_world_best", "全体ベスト " + _worldBest );
		// The flags come from the caller; this window does not compare the turn counts itself.
		transform.Find( "new_personal_best" ).gameObject.SetActive( _personalBestFlag );
		transform.Find( "new_world_best" ).gameObject.SetActive( _worldBestFlag );
		gameObject.SetActive( true );
		Util.set_scale( gameObject, 1f, 0f );
		MyTween.Add( gameObject, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
	}

	private void setLabel( string _name, string _text ) {
		transform.Find( _name ).GetComponent<UILabel>().text = _text;
	}
}
