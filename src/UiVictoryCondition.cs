/*
 * Instantiates the win/lose condition panel, hands tap-to-close to the base class through
 * setTapClose and unfolds it with a scale tween. Callers then append conditions one line at a time
 * with addWinText and addLoseText.
 */
using UnityEngine;

/// <summary>
/// 勝利条件・敗北条件の表示、タップで閉じて消える
/// </summary>
public class UiVictoryCondition : UiTapCloseWindow {
	private UILabel labelWin;
	private UILabel labelLose;

	public static UiVictoryCondition CreateObject( GameObject _parent ) {
		GameObject obj = (GameObject)Instantiate( Resources.Load( "Prefabs/MapUI/victory_condition" ), _parent.transform );
		UiVictoryCondition window = obj.GetComponent<UiVictoryCondition>();
		window.labelWin = obj.transform.Find( "label_win" ).GetComponent<UILabel>();
		window.labelLose = obj.transform.Find( "label_lose" ).GetComponent<UILabel>();
		obj.transform.Find( "label_tap" ).GetComponent<UILabel>().text = "タップで閉じる";
		window.setTapClose();
		Util.set_scale( obj, 1f, 0f );
		MyTween.Add( obj, 0.15f, 0f, MyTween.Loop.ONCE ).Scale( Vector3.one );
		return window;
	}

	/// <summary>
	/// An empty label gets the heading line first, later calls only a newline; two calls with "A"
	/// and "B" give the heading, then A, then B on separate lines.
	/// </summary>
	public void addWinText( string _text ) { labelWin.text += ( labelWin.text.Length == 0 ? "勝利条件\n" : "\n" ) + _text; }
	public void addLoseText( string _text ) { labelLose.text += ( labelLose.text.Length == 0 ? "敗北条件\n" : "\n" ) + _text; }
}
